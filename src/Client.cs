/*
 * Boots the client as a Unity component. Start logs device, application and path details, creates
 * the notification, listener, plugin and ClientTask objects, runs Init, then sets the first
 * connection state. Init keeps the screen awake, starts downloads, and launches ReadDataFile,
 * which waits on the bundle list, downloads and UI readiness before it requests table loading.
 * Each frame, Update drives ClientTask and from time to time asks Unity to unload unused assets.
 * The static FileIP and PictureIP turn raw hosts into base URLs whose scheme follows
 * IsHttpsFileIP.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;

public sealed class Client : MonoBehaviour
{
	public static Client Instance;

	/// <summary>
	/// Holds the screen sleep timeout read in Init just before it is switched to NeverSleep.
	/// </summary>
	public int SleepTimeout;
	/// <summary>
	/// Gap between unload passes in minutes, converted to seconds by CommonFunction.MinuteToSecond
	/// before the comparison.
	/// </summary>
	public readonly float FreeTimeGap = 20f;
	/// <summary>
	/// Seconds accumulated since the last unload pass.
	/// </summary>
	private float _freeTime;
	/// <summary>
	/// Last unload operation; a new one starts only when none exists or the previous one has
	/// finished.
	/// </summary>
	private AsyncOperation _freeOperation;

	/// <summary>
	/// Update calls this every frame, adding the frame time to _freeTime; if MinuteToSecond
	/// multiplies by 60, the 20-minute gap becomes 1200 seconds before a pass starts.
	/// </summary>
	private void CheckFreeResourcesTime()
	{
		_freeTime += Time.deltaTime;

		if (_freeTime > CommonFunction.MinuteToSecond(FreeTimeGap))
		{
			if (_freeOperation == null || _freeOperation.isDone)
				_freeOperation = Resources.UnloadUnusedAssets();

			// The timer resets even when the previous unload is still running, so a skipped pass
			// waits another full gap.
			_freeTime = 0;
		}
	}

	private void Start()
	{

		DumpSystemInfo();
		DumpApplicationInfo();
		DumpApplicationPath();
		
		Notification.CreateInstance();
		CommonObject<ClientListener>.Object = new ClientListener();
		CommonUnity.AddChildren<EtceteraPlugin>(App.goObjects);
		ClientTask.CreateInstance();
		Init();
		// This is set last, after ClientTask exists and PlayerControl.InitControl has run in Init,
		// because the setter calls ClientTask.Start, which reads PlayerControl.CurrentControl, and
		// does so only when the value actually changes.
		ClientTask.Instance.State = ClientState.ConnectNone;
	}

	private void Update()
	{
		// ClientTask.Instance is used without a null check, so Start must have created it before
		// the first Update.
		ClientTask.Instance.Update();
		CheckFreeResourcesTime();

		// On Android, the back button arrives as KeyCode.Escape; UGUI.OnBackPressed receives the
		// press first.
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			if (UGUI.OnBackPressed()) return;
		}
	}

	public void Quit()
	{
		StartCoroutine(CloseApp());
	}

	/// <summary>
	/// Disables every live camera so nothing more renders, waits two seconds as a coroutine so the
	/// frame is not blocked, then quits.
	/// </summary>
	private IEnumerator CloseApp()
	{
		foreach (Camera cam in Camera.allCameras)
		{
			// The implicit bool check skips cameras whose native object is already destroyed.
			if (cam)
				cam.enabled = false;
		}

		yield return new WaitForSeconds(2);
		Application.Quit();
	}

	private static bool _IsHttpsFileIP;
	/// <summary>
	/// Stores the flag first, then reassigns FileIP and PictureIP from their raw values so both
	/// cached URLs are rebuilt with the new scheme.
	/// </summary>
	public static bool IsHttpsFileIP
	{
		get
		{
			return _IsHttpsFileIP;
		}
		set
		{
			_IsHttpsFileIP = value;
			FileIP = _FileIP;
			PictureIP = _PictureIP;
		}
	}
	private static string _FileIP;
	private static string _finalFileIP;
	public static string FileIP
	{
		get
		{
			return _finalFileIP;
		}
		set
		{
			_FileIP = value;
			_finalFileIP = string.IsNullOrEmpty(value) ? value : string.Format("{0}://{1}/", (IsHttpsFileIP ? "https" : "http"), value);
		}
	}

	private static string _PictureIP;
	private static string _finalPictureIP;
	/// <summary>
	/// Built the same way as FileIP and sharing its scheme flag.
	/// </summary>
	public static string PictureIP
	{
		get
		{
			return _finalPictureIP;
		}
		set
		{
			_PictureIP = value;
			_finalPictureIP = string.IsNullOrEmpty(value) ? value : string.Format("{0}://{1}/", (IsHttpsFileIP ? "https" : "http"), value);
		}
	}

	/// <summary>
	/// ClientTask is shut down only if it still exists; the unload is started without being
	/// awaited, and ObjectInstance.Remove runs last.
	/// </summary>
	private void OnDestroy()
	{

		if (ClientTask.Instance != null)
		{
			ClientTask.Instance.Destroy();
			ClientTask.DestroyInstance();
		}

		Resources.UnloadUnusedAssets();

		ObjectInstance.Remove();
	}

	/// <summary>
	/// Writes one multi-line log entry; reading DeviceIMEI here fills its cache on first use.
	/// </summary>
	public void DumpSystemInfo()
	{
		StringBuilder sb = new StringBuilder();

		sb.AppendFormat("Operating System: {0}\n", SystemInfo.operatingSystem);
		sb.AppendFormat("Processor Type: {0}\n", SystemInfo.processorType);
		sb.AppendFormat("Processor Count: {0}\n", SystemInfo.processorCount);
		sb.AppendFormat("System Memory Size: {0}\n", SystemInfo.systemMemorySize);
		sb.AppendFormat("Graphics Memory Size: {0}\n", SystemInfo.graphicsMemorySize);
		sb.AppendFormat("Graphics Device Name: {0}\n", SystemInfo.graphicsDeviceName);
		sb.AppendFormat("Graphics Device Vendor: {0}\n", SystemInfo.graphicsDeviceVendor);
		sb.AppendFormat("Graphics Device ID: {0}\n", SystemInfo.graphicsDeviceID);
		sb.AppendFormat("Graphics Device Vendor ID: {0}\n", SystemInfo.graphicsDeviceVendorID);
		sb.AppendFormat("Graphics Device Version: {0}\n", SystemInfo.graphicsDeviceVersion);
		sb.AppendFormat("Graphics Shader Level: {0}\n", SystemInfo.graphicsShaderLevel);
		sb.AppendFormat("Supports Shadows: {0}\n", SystemInfo.supportsShadows);
		sb.AppendFormat("Supports Image Effects: {0}\n", SystemInfo.supportsImageEffects);
		sb.AppendFormat("Supports 3D Textures: {0}\n", SystemInfo.supports3DTextures);
		sb.AppendFormat("Supports Compute Shaders: {0}\n", SystemInfo.supportsComputeShaders);
		sb.AppendFormat("Supports Instancing: {0}\n", SystemInfo.supportsInstancing);
		sb.AppendFormat("Supported Render Target Count: {0}\n", SystemInfo.supportedRenderTargetCount);
		sb.AppendFormat("Npot Support: {0}\n", SystemInfo.npotSupport);
		sb.AppendFormat("Device Name: {0}\n", SystemInfo.deviceName);
		sb.AppendFormat("Device Model: {0}\n", SystemInfo.deviceModel);
		sb.AppendFormat("Supports Accelerometer: {0}\n", SystemInfo.supportsAccelerometer);
		sb.AppendFormat("Supports Gyroscope: {0}\n", SystemInfo.supportsGyroscope);
		sb.AppendFormat("Supports Location Service: {0}\n", SystemInfo.supportsLocationService);
		sb.AppendFormat("Supports Vibration: {0}\n", SystemInfo.supportsVibration);
		sb.AppendFormat("Device Type: {0}\n", SystemInfo.deviceType);
		sb.AppendFormat("Max Texture Size: {0}\n", SystemInfo.maxTextureSize);
		sb.AppendFormat("Device Unique Identifier: {0}\n", SystemInfo.deviceUniqueIdentifier);
		sb.AppendFormat("Device IMEI: {0}\n", DeviceIMEI);

		Debug.Log(sb.ToString());
	}

	public void DumpApplicationInfo()
	{
		StringBuilder sb = new StringBuilder();

		sb.AppendFormat("Platform: {0}, Version: {1}, Language: {2}, Internet: {3}\n", Application.platform, Application.unityVersion, Application.systemLanguage, Application.internetReachability);
		sb.AppendFormat("Current Version: {0}\n", AppSettings.Version);
		sb.AppendFormat("Screen Size: {0} x {1}\n", Screen.width, Screen.height);
		Debug.Log(sb.ToString());
	}

	public void DumpApplicationPath()
	{
		StringBuilder sb = new StringBuilder();

		sb.AppendFormat("App DataPath: {0}\n", Application.dataPath);
		sb.AppendFormat("App StreamPath: {0}\n", Application.streamingAssetsPath);
		sb.AppendFormat("App PersistentPath: {0}\n", Application.persistentDataPath);
		sb.AppendFormat("App CachePath: {0}\n", Application.temporaryCachePath);

		Debug.Log(sb.ToString());
	}

	/// <summary>
	/// Null means not looked up yet; after the first read it is never null again, and it is empty
	/// when both attempts fail.
	/// </summary>
	private string _imei;
	public string DeviceIMEI
	{
		get
		{
			// Tries the telephony service of the current activity first, then a directly
			// constructed TelephonyManager if the result is null or empty; exceptions from either
			// attempt are swallowed.
			if (_imei == null)
			{
				// 取得手機IMEI
				try
				{
					AndroidJavaClass cls_UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
					AndroidJavaObject obj_Activity = cls_UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
					AndroidJavaObject obj_Context = obj_Activity.Call<AndroidJavaObject>("getApplicationContext");
					AndroidJavaObject obj_telephonyManager = obj_Context.Call<AndroidJavaObject>("getSystemService", "phone");
					_imei = obj_telephonyManager.Call<string>("getDeviceId");
				}
				catch (Exception) { }

				// 模擬器身分證安碼
				try
				{
					if (string.IsNullOrEmpty(_imei))
					{
						AndroidJavaObject obj_telephonyManager = new AndroidJavaObject("android.telephony.TelephonyManager");
						_imei = obj_telephonyManager.Call<string>("getDeviceId");
					}
				}
				catch (Exception) { }

				// Storing an empty string marks the lookup as done, so later reads skip the Java
				// calls.
				if (_imei == null)
					_imei = string.Empty;
			}

			return _imei;
		}
	}

	private string _Guid;
	public string DeviceGUID
	{
		get
		{
			if (_Guid == null)
			{
				if (_Guid == null)
					_Guid = string.Empty;
			}

			return _Guid;
		}
	}

	/// <summary>
	/// Saves the current sleep timeout before forcing NeverSleep, keeps the app running in the
	/// background, then starts downloads and setup; ReadDataFile runs as a coroutine on
	/// GameLaunchTask, not on this component.
	/// </summary>
	private void Init()
	{
		SleepTimeout = Screen.sleepTimeout;
		Screen.sleepTimeout = UnityEngine.SleepTimeout.NeverSleep;
		Application.runInBackground = true;
		
		ResourceDownloader.Instance.StartDownloadFile();
		PlayerControl.InitControl(gameObject);
		FacebookClient.Init();
		GameLaunchTask.Instance.StartCoroutine(ReadDataFile());
	}

	/// <summary>
	/// Polls once per frame through each stage in order: bundle list ready, downloads done,
	/// CommonUI shown and ready, MessageUI shown and ready, LoadingUI hidden and ready. A stage
	/// that never completes stalls every stage after it.
	/// </summary>
	private IEnumerator ReadDataFile()
	{
		while (!GameLaunchTask.Instance.IsBundleListReady)
			yield return null;

		while (!ResourceDownloader.Instance.IsDone)
			yield return null;

		UIStation.Class<CommonUI>().Show();
		while (!UIStation.Class<CommonUI>().IsReady)
			yield return null;

		UIStation.Class<MessageUI>().Show();
		while (!UIStation.Class<MessageUI>().IsReady)
			yield return null;

		UIStation.Class<LoadingUI>().Hide();
		while (!UIStation.Class<LoadingUI>().IsReady)
			yield return null;

		// The finish callback is assigned before RequestLoad so it is in place for the load that
		// call starts.
		GameTableLoader.Instance.OnFinished = TableExtra.ReadData;

		GameTableLoader.Instance.RequestLoad();
	}

	public static string GameServerIP = string.Empty;
}
