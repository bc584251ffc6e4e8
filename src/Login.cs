/*
 * Singleton that drives logging in to a game server. RequestLogin checks the server ID and the
 * credential lengths, picks the IP from ServerList or ServerIP2, stores the credentials and calls
 * DoLogin. DoLogin rejects empty fields or a login already underway, then starts the LoginProcess
 * coroutine. That coroutine connects through PlayerControl and waits up to ten seconds, then
 * retries or reports failure. On connection it sends the credentials and waits on IsResponsed,
 * LoginResult, DisconnectResult and IsLoginSucceed. Credentials and the chosen server name persist
 * in PlayerPrefs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Security.Cryptography;
using UnityEngine;
using System.Collections;
using System.Net.Sockets;

/// <summary>
/// One entry of the server list: SetLoginIP matches Name and the login dropdown shows it, while
/// RequestLogin hands IP to the connection.
/// </summary>
public class GameServerData
{
	public string Name;
	public string IP;
	public byte state;
}

/// <summary>
/// 玩家登入資料
/// </summary>
public class PlayerLoginData
{
	public byte LoginWay;//登入的方式(方式不同資料也不同)

	public uint CardID;//卡號
	public string Name;
	public R_Date Birth = new R_Date();
	public byte Gender;
	public byte CityID;
	public string AliasName;
	public string PhoneNumber;
	/// <summary>歲數</summary>
	public byte Age;
	public byte Star;
	public uint Diamond;
	public System.UInt64 Gold;
	/// <summary>角色Lv</summary>
	public ushort Lv;
	public uint Exp;
	public ushort ADVer;
	public ushort MovieVer;
}

/// <summary>
/// 玩家登入動作
/// </summary>
public class Login
{
	/// <summary>
	/// PlayerPrefs key holding the name of the last server chosen through SetLoginIP; LoginUI reads
	/// it to preselect the dropdown.
	/// </summary>
	private const string PREFS_ID_GAME_IP = "DEBUG_GAME_IP";
	private const float LOGIN_WAIT_SECOND = 10.0f; // 延遲限時為 10 秒

	#region Fields

	/// <summary>遊戲伺服器清單</summary>
	private List<GameServerData> _serverList = new List<GameServerData>();

	#region UI Login

	public bool IsLoginNow = true; // for 廣告播完直接進入登入
	/// <summary>
	/// While true, a NORMAL login that fails to connect calls DoLogin again at once, skipping the
	/// one-retry-then-dialog path.
	/// </summary>
	public bool IsKeepDisconnectScreen = true; // for 「斷線時是否回到登入頁」控制開關   // 繼續在登入頁倒數等待
	#endregion

	/// <summary> 伺服器ip </summary>
	private string _ServerIP = string.Empty;

	/// <summary> 帳號 </summary>
	private string _account = string.Empty;
	/// <summary> 密碼 </summary>
	private string _password = string.Empty;

	public bool IsLogin;
	public bool IsOpenSimulate;

	#endregion //Fields

	/// <summary>
	/// When non-empty, RequestLogin uses this instead of the list entry's IP; each login path in
	/// LoginUI and LoginByFacebook clears it first.
	/// </summary>
	public string ServerIP2 = string.Empty;


	#region Constructor

	public Login()
	{
		GetAccountPrefs();
	}

	#endregion

	#region Properties

	/// <summary>
	/// 遊戲 IP 清單
	/// </summary>
	public List<GameServerData> ServerList { get { return _serverList; } }

	/// <summary>
	/// 從外部給予 IP 位置
	/// </summary>
	public string ServerIP { set { _ServerIP = value; } }

	/// <summary>
	/// 取得帳號名行
	/// </summary>
	public string AccountName { get { return _account; } }

	public static Login Instance
	{
		get;
		private set;
	}

	public static Login CreateInstance()
	{
		if (Instance == null)
		{
			Instance = new Login();
		}

		return Instance;
	}

	public static void DestroyInstance()
	{
		if (Instance != null)
		{
			Instance = null;
		}
	}

	/// <summary>
	/// 登入資料是否可供取用
	/// </summary>
	public bool IsLoginDataReady
	{
		get { return this.ServerList.Count > 0; }
	}

	#endregion Properties

	#region Methods

	public static string GetPref_GameIP()
	{
		return PlayerPrefs.GetString(PREFS_ID_GAME_IP, string.Empty);
	}

	public static void SetPref_GameIP(string text)
	{
		PlayerPrefs.SetString(PREFS_ID_GAME_IP, text);
	}

	/// <summary>
	/// Looks the server up by Name, not by IP. On a match the list is reduced to that single entry
	/// and the name is saved; with no match, list and prefs stay unchanged.
	/// </summary>
	public void SetLoginIP(string gameIP)
	{
		var result = GameLaunchTask.Instance.GameServerList.Find(it =>
		{
			return it.Name == gameIP;
		});

		if (result != null)
		{
			this.ServerList.Clear();
			this.ServerList.Add(result);

			SetPref_GameIP(gameIP);
		}
	}

	#region Public Method


	/// <summary>
	/// 做遊戲登入的實作
	/// </summary>
	public void DoLogin(int howLogin = 0)
	{
		// Each guard returns silently with no dialog, so a click during a running attempt or with
		// a blank field does nothing.
		if (this.isConnecting)
		{
			return;
		}

		if (_ServerIP == string.Empty)
		{
			return;
		}

		if (_account == string.Empty)
		{
			return;
		}

		if (_password == string.Empty)
		{
			return;
		}

		this.isConnecting = true;
		// Login is not a MonoBehaviour, so the coroutine runs on App.Behaviour; the int is cast to
		// LOGIN_WAY as is.
		App.Behaviour.StartCoroutine(LoginProcess((LOGIN_WAY)howLogin));
	}

	/// <summary>
	/// Counts connect timeouts for NORMAL logins when IsKeepDisconnectScreen is false. At 0, the
	/// next timeout retries after one second; at 1, it shows the retry dialog.
	/// </summary>
	int _accInitTimeout = 0; // 帳號初始化逾時

	/// <summary>
	/// 登入流程
	/// </summary>
	private IEnumerator LoginProcess(LOGIN_WAY loginType)
	{
		#region Do not login

		if (!GlobalDefine.DO_LOGIN)
		{
			UIStation.Class<LoginUI>().Hide();
			yield break;
		}

		#endregion

		yield return new WaitForSeconds(1.5f);

		PlayerControl player = PlayerControl.CurrentControl;

		this.isConnecting = true;

		this.HowLogin = loginType;

		//建立連線
		if (!player.IsGameServerConnected)
		{
			player.ChangeGameServerConfig(_ServerIP);
			player.OpenConnection();

			CommonObject<Loading>.Object.Show(LoadingKind.Connect, true);
		}

		//等待連線
		DateTime endWaitTime = DateTime.Now.AddSeconds(LOGIN_WAIT_SECOND); //要跑 10 秒

		// Leaves the loop on the first of three events: connected, ten seconds passed, or the
		// connection reporting any result.
		while (!player.IsGameServerConnected && DateTime.Now <= endWaitTime && !player.ConnectResult.HasValue)
		{
			yield return null;
		}

		//登入前處理錯誤
		if (player.ConnectResult.HasValue)
		{
			if (player.ConnectResult != SocketError.Success)
			{
				isConnecting = false;
				_accInitTimeout = 0;

				CommonObject<Loading>.Object.Show(LoadingKind.Connect, false);
				// 連線異常，請再嘗試連線。
				MessageDialog.Hide();
				MessageDialog.Show((ushort)MessageTexture.No16_Connection_Exception, null, null, null);

				yield break;
			}
		}

		//登入前處理錯誤
		if (!player.IsGameServerConnected)
		{
			isConnecting = false;

			if (loginType == LOGIN_WAY.NORMAL)
			{
				if (IsKeepDisconnectScreen) // 繼續在登入頁倒數等待
				{
					DoLogin();
				}
				else if (_accInitTimeout == 0) // 自動連線 -> 逾時一次
				{
					// Example with IsKeepDisconnectScreen false: the first timeout sets the
					// counter to 1 and retries after 1 s. If that retry also times out, the else
					// branch resets it to 0 and shows a dialog whose button starts another round.
					_accInitTimeout++;

					yield return new WaitForSeconds(1);
					DoLogin();
				}
				else // 自動連線 -> 試過一次 -> 顯示 重新連線訊息
				{
					_accInitTimeout = 0;
					CommonObject<Loading>.Object.Show(LoadingKind.Connect, false);
					MessageDialog.Hide();
					MessageDialog.Show("連線逾時", () =>
					{
						DoLogin();
					}, null, null);
				}
			}
			else
			{
				// Other login ways retry straight away; the retries pass no argument, so they run
				// with the LOGIN_WAY whose value is 0.
				_accInitTimeout = 0;
				DoLogin();
			}

			yield break;
		}

		_accInitTimeout = 0;

		//發送資料
		this.IsResponsed = false;
		this.LoginResult = 0;
		this.DisconnectResult = 0;
		player.SendLogin(_account, _password, loginType);


		endWaitTime = DateTime.Now.AddSeconds(LOGIN_WAIT_SECOND); //要跑 10 秒

		//處理等待
		while (!this.IsResponsed)
		{
			// Losing the connection or passing the ten-second reply window both end in a
			// disconnect, a message and LogoutAndReturnToLoginUI.
			if (!player.IsGameServerConnected)
			{
				isConnecting = false;

				CommonObject<Loading>.Object.Show(LoadingKind.Connect, false);

				MessageDialog.Show("登入失敗，請重新再試", () =>
				{
				}, null, null);

				player.Disconnect();
				LogoutAndReturnToLoginUI();

				yield break;
			}

			if (DateTime.Now >= endWaitTime)
			{
				isConnecting = false;

				CommonObject<Loading>.Object.Show(LoadingKind.Connect, false);

				MessageDialog.Show("登入逾時，請重新再試", () =>
				{
				}, null, null);

				player.Disconnect();
				LogoutAndReturnToLoginUI();

				yield break;
			}

			yield return null;
		}

		if (LoginUI.ObjectInstance && LoginUI.ObjectInstance.Visible)
		{
			LoginUI.ObjectInstance.SetMaskScreen(false);
		}

		// When the server does not know the Facebook account, this logs out of Facebook and starts
		// a new Facebook login instead of showing an error.
		if (LoginAccountType == AccountType.Facebook && LoginResult == (byte)LoginResultCode.ACCOUNT_NOT_FOUND)
		{
			FacebookClient.Logout();

			Instance.LoginByFacebook();
		}
		else if (LoginResult != 0)
		{
			CommonObject<Loading>.Object.Show(LoadingKind.Connect, false);
			ShowLoginResultDialog(LoginResult); //加入錯誤原因訊息

			isConnecting = false;

			yield break;
		}
		else if (DisconnectResult != 0)
		{
			CommonObject<Loading>.Object.Show(LoadingKind.Connect, false);

			isConnecting = false;
			yield break;
		}

		//等待登入成功
		while (!IsLoginSucceed)
		{
			// No time limit here: the wait for IsLoginSucceed ends only on success or on losing
			// the connection.
			if (!player.IsGameServerConnected)
			{
				Debug.LogError("登入失敗：連線異常");
				MessageDialog.Show("連線異常", null, null, null);

				isConnecting = false;
				LogoutAndReturnToLoginUI();
				yield break;
			}

			yield return null;
		}

		isConnecting = false;
	}

	/// <summary>
	/// 發起遊戲登入
	/// </summary>
	/// <param name="account">遊戲帳號</param>
	/// <param name="password">密碼</param>
	public void RequestLogin(string account, string password, int serverID, int howLogin = 0)
	{
		// Zero or negative IDs stop here, which is what DefaultServerID returns while no servers
		// are loaded. The advertisement flag is set before the credential checks, so rejected
		// input still sets it.
		if (serverID <= 0)
		{
			return;
		}

		CommonObject<AdvertiseControl>.Object.IsLoginOpen = true;

		// IDs are 1-based: with three servers, ID 2 uses ServerList[1]. An ID above Count leaves
		// _ServerIP as it was.
		if (serverID > 0 && serverID <= ServerList.Count)
		{
			_serverID = serverID;

			if (string.IsNullOrEmpty(this.ServerIP2))
			{
				_ServerIP = ServerList[_serverID - 1].IP;
			}
			else
			{
				_ServerIP = this.ServerIP2;
			}
		}

		//角色及密碼必須要四碼以上
		if (account.Length < 4)
		{
			MessageDialog.Hide();
			MessageDialog.Show(CStr.STR_AC_PW_ERROR[0], null, null, null);
			return;
		}
		else if (password.Length < 4)
		{
			MessageDialog.Hide();
			MessageDialog.Show(CStr.STR_AC_PW_ERROR[1], null, null, null);
			return;
		}

		SetAccount(account, password);
		DoLogin(howLogin);
	}

	/// <summary>
	/// 記錄帳密
	/// </summary>
	/// <param name="account"></param>
	/// <param name="password"></param>
	public void SetAccount(string account, string password)
	{
		_account = account;
		_password = password;
	}

	/// <summary>
	/// 讀取帳密
	/// </summary>
	/// <param name="account"></param>
	/// <param name="password"></param>
	public void GetAccount(out string account, out string password)
	{
		account = _account;
		password = _password;
	}

	/// <summary>
	/// 讀取帳密
	/// </summary>
	public void GetAccountPrefs()
	{
		_account = PlayerPrefs.GetString(PREFS_ACCOUNT, string.Empty);
		_password = PlayerPrefs.GetString(PREFS_PASSWORD, string.Empty);
	}

	/// <summary>
	/// 記錄密碼快取
	/// </summary>
	public void SaveAccountPrefs()
	{
		if (HowLogin == LOGIN_WAY.NEWACCOUNT)
		{
			MessageDialog.ShowFloatText((ushort)MessageTexture.No15_Account_Regist_Success);
		}

		PlayerPrefs.SetString(PREFS_ACCOUNT, _account);
		PlayerPrefs.SetString(PREFS_PASSWORD, _password);
	}

	/// <summary>
	/// 清除登入密碼快取
	/// </summary>
	public void ClearAccountPrefs()
	{
		_account = string.Empty;
		_password = string.Empty;

		PlayerPrefs.SetString(PREFS_ACCOUNT, _account);
		PlayerPrefs.SetString(PREFS_PASSWORD, _password);
	}

	/// <summary>
	/// 取得一組裝置唯一的帳號密碼
	/// </summary>
	/// <param name="account"></param>
	/// <param name="password"></param>
	public void GenerateAccount(out string account, out string password)
	{
		// Builds device-bound credentials: the IMEI without hyphens becomes the account, and its
		// reversed UTF-8 bytes are MD5-hashed into the password.
		account = Client.Instance.DeviceIMEI.Replace("-", string.Empty);

		// 將IMIE 反轉
		var chars = account.ToCharArray();
		System.Array.Reverse(chars);
		byte[] data = System.Text.Encoding.UTF8.GetBytes(new string(chars));

		//轉換成MD5
		MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
		// The 16-byte hash becomes hex pairs like 9F-0A-…; removing the hyphens and lowering the
		// case gives a 32-character password such as 9f0a….
		byte[] hash = md5.ComputeHash(data);

		//重新產生密碼
		password = BitConverter.ToString(hash).Replace("-", string.Empty).ToLower();
	}

	/// <summary>
	/// 供快取使用的 ServerID
	/// </summary>
	public int DefaultServerID
	{
		get
		{
			if (IsLoginDataReady)
			{
				return _serverID;
			}

			return 0;
		}
		set
		{
			_serverID = value;
		}
	}

	#region Connect 處理
	public enum AccountType
	{
		/// <summary>
		/// 正常方式登入
		/// </summary>
		Normal = 0,

		/// <summary>
		/// 使用 Facebook 帳號登入
		/// </summary>
		Facebook = 1,

		/// <summary>
		/// 使用社群帳號登入
		/// </summary>
		Social = 2,

		/// <summary>
		/// 快速登入
		/// </summary>
		Fast = 3
	}

	public const String PREFS_ACCOUNT = "USER_ACCOUNT_2";
	public const String PREFS_PASSWORD = "USER_PASSWORD_2";

	private int _serverID; //存入該次選擇 ServerID
	private bool isConnecting = false;

	public bool IsConnecting { get { return isConnecting; } }
	public bool IsLoginSucceed = false;

	LOGIN_WAY HowLogin;

	public bool IsResponsed = false;
	public byte LoginResult = 0;
	public byte DisconnectResult = 0;

	public AccountType LoginAccountType = AccountType.Normal;

	public void LoginByFacebook()
	{
		if (isConnecting)
		{
			return;
		}

		this.ServerIP2 = string.Empty;
		LoginAccountType = AccountType.Facebook;
		FacebookClient.Login(Facebook_LoginCallback);
	}

	/// <summary>
	/// Facebook 登入 Callback
	/// </summary>
	private void Facebook_LoginCallback()
	{
		if (FacebookClient.IsLoggedIn)
		{
			// The Facebook user ID and access token serve as account and password; RequestLogin
			// rejects either if shorter than four characters.
			Instance.RequestLogin(FacebookClient.UserId, FacebookClient.AccessToken, DefaultServerID, 0);

			FacebookClient.RequestGetProfile(SendUserFacebookName);

			if (FacebookClient.FacebookFriendList == null)
			{
				FacebookClient.RequestGetFriends(null);
			}
		}
		else
		{
			if (LoginUI.ObjectInstance && LoginUI.ObjectInstance.Visible)
			{
				LoginUI.ObjectInstance.SetMaskScreen(false);
			}
		}
	}

	/// <summary>
	/// 顯示登入結果的提示內容
	/// </summary>
	/// <param name="resultCode">錯誤結果編號</param>
	public void ShowLoginResultDialog(byte resultCode)
	{
		// Only codes 1 to CStr.LoginResult.Length - 1 show a dialog. A LoginResultIdx entry of 0
		// selects text from CStr.LoginResult; any other entry is used as a message ID. Both
		// dialogs return to the login UI when closed.
		if (resultCode < CStr.LoginResult.Length && resultCode > 0)
		{
			MessageDialog.Hide();

			if (GlobalConst.LoginResultIdx[resultCode] == 0)
			{
				MessageDialog.Show(CStr.LoginResult[resultCode], LogoutAndReturnToLoginUI, null, null);
			}
			else
			{
				MessageDialog.Show(GlobalConst.LoginResultIdx[resultCode], LogoutAndReturnToLoginUI, null, null);
			}
		}
	}

	public void LogoutAndReturnToLoginUI()
	{
		PlayerControl.CurrentControl.NeverLoginSuccessfully = true;
		ClientTask.Instance.State = ClientState.ConnectNone;
	} 

	#endregion

	#region Install state

	public byte InstallState
	{
		get
		{
			int result = 0;
			if (IsLowOS) result = 4;

			result = 0; // 恆為 0

			return (byte)result;
		}
	}

	public bool IsLowOS = false;
	public int InstallStateA = 0;
	public int InstallStateB = 0;

	#endregion

	#region Send Facebook/Social UserName

	/// <summary>
	/// Sends the Facebook name at most once per player control, and only while its network exists
	/// and is connected; otherwise it returns quietly.
	/// </summary>
	public void SendUserFacebookName()
	{
		if (PlayerControl.CurrentControl == null) return;
		if (PlayerControl.CurrentControl.Network == null) return;
		if (!PlayerControl.CurrentControl.Network.IsConnected) return;
		if (PlayerControl.CurrentControl.HasSendFacebookUserName) return;

		PlayerControl.CurrentControl.Send_MyFBName();
	}

	#endregion

	#endregion

	#endregion //Method

}
