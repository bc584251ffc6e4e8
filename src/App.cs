/*
 * Boots the app: Run builds an App whose Init clones the AppLaunch prefab from Resources as
 * "Root", finds its "Objects" child, attaches the startup components to it and to the first UI
 * canvas, then plays the logo movie. The static accessors read the shared Instance, so they work
 * only after Run.
 */
using UnityEngine;
using Kogarasi.WebView;

public sealed class App {
	private static App Instance;
	private GameObject _goObjects;
	private GameObject _assetPrefab;
	private GameObject _clonePrefab;

	public App() {}

	public static void Run(GameObject aRoot) {
		Instance = new App();
		Instance.Init();
	}

	public static void OnApplicationPause(bool pause) {
		if (pause) {
			// vSyncCount must be 0 because Unity ignores targetFrameRate while vSync is on; a
			// paused app runs at 1 frame per second and a resumed one at 30.
			Application.targetFrameRate = 1;
			QualitySettings.vSyncCount = 0;
		} else {
			Application.targetFrameRate = 30;
			QualitySettings.vSyncCount = 0;
		}
	}

	public void Init() {
		Instance = this;
		// Must come before the AddComponent calls below, because it is what sets _goObjects.
		InitEnvironment();
		UGUI.Create();
		UGUI.Hierarchies[0].canvas.gameObject.AddComponent<UIStation>();
		_goObjects.AddComponent<MoviePlayer>();
		_goObjects.AddComponent<FontStation>();
		_goObjects.AddComponent<ResourceDownloader>();
		_goObjects.AddComponent<GameLaunchTask>();
		_goObjects.AddComponent<PrefabManager>();
		_goObjects.AddComponent<WebViewBehavior>();
		MoviePlayer.Instance.PlayLogoMovie();
	}

	private void InitEnvironment() {
		InitSceneHierarchy();
	}

	private void InitSceneHierarchy() {
		_assetPrefab = Resources.Load("AppLaunch", typeof(GameObject)) as GameObject;
		_clonePrefab = Object.Instantiate<GameObject>(_assetPrefab);
		_clonePrefab.name = "Root";
		Transform rootTransform = _clonePrefab.transform;
		_goObjects = rootTransform.Find("Objects").gameObject;
	}

	public static GameObject Root {
		get { return Instance._clonePrefab; }
	}

	public static GameObject goObjects {
		get { return Instance._goObjects; }
	}

	public static MonoBehaviour Behaviour {
		get { return UGUI.Behaviour; }
	}
}
