/*
 * Sets up the login screen once on Create: copies the launch task's servers into the list Login
 * also uses, fills the dropdown, preselects the saved server name and wires the buttons. Each time
 * the form is shown, it initialises the player control and copies Login's stored credentials into
 * the input fields. It also opens the terms popup unless acceptance was saved. Login and account
 * creation both require accepted terms, pick a random server and hand off to Login.RequestLogin.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LoginUI : UIController
{
    #region Const

    private const ushort MESSAGE_8 = 8;
	

    #endregion
    #region Fields

    public static LoginUI ObjectInstance;

    /// <summary>
    /// 遊戲 IP 清單
    /// </summary>
    private List<GameServerData> _serverList;
    public LoginFM form;
    private int selectServer;

    UnityEngine.Events.UnityAction _callLoginByFacebookAccount = null;
    

	//===
	// Terms UI
	//===
	private const string Prefs_Terms_Accepted = "Terms_Accepted";
	private bool _terms_activated = false;


    #endregion

    #region UIController 實作

    protected override void Create()
    {
        // Static handle that Login uses to clear the mask screen after a reply or a failed
        // Facebook login.
        ObjectInstance = this;
        form = PrefabObject.GetComponent<LoginFM>();

        form.ic_MaskScreen.SetActive(false);

        // This is the same list object as Login.ServerList, so clearing and refilling it here
        // replaces Login's entries; IsLoginDataReady becomes true once any server exists.
        _serverList = Login.Instance.ServerList;
        _serverList.Clear();
        _serverList.AddRange(GameLaunchTask.Instance.GameServerList);

        List<string> serverNames = new List<string>();

        foreach (var server in _serverList)
        {
            serverNames.Add(server.Name);
        }

        form.ic_SelectIP.ClearOptions();

		form.ic_SelectIP.AddOptions(serverNames);
        
		//=== 選擇伺服器清單
        string savedGameIP = Login.GetPref_GameIP();
        // IndexOf gives -1 when the saved name is empty or no longer listed, which falls back to
        // the first server.
        int selectedIndex = serverNames.IndexOf(savedGameIP);
        if (selectedIndex < 0) selectedIndex = 0;
        form.ic_SelectIP.value = selectedIndex;
		//--

		form.page_GameIP.SetActive(false);

		form.page_Account.SetActive(AppSettings.enableUserAccount);

		form.ic_Version.text = string.Format("版本號：{0}"
            , AppSettings.Version);
		

        // 初始化處理
        EventHandler.OnShowForm = () =>
        {
            #region 初始化電話與玩家編號
            
            PlayerControl.InitControl();
			#endregion

			string account, password;
			Login.Instance.GetAccount(out account, out password);

			UserAccount = account;
			UserPassword = password;

			#region 條約處理

			// Reading the pref also sets _terms_activated, the flag both login buttons check.
			bool isShowTerms = !PlayerPrefs_Get_Terms_Accepted();

			OpenTermsUI(isShowTerms);

			#endregion

		};

		#region 登入按鈕

		form.ic_UserLogin.onClick.AddListener(() =>
		{

			if (!_terms_activated) // error
			{
				MessageDialog.Show((ushort)MessageTexture.No8_NoAccept, null, null, null);
				return;
			}

			DoLoginByUserAccount();

		});

		#endregion

		#region 建立帳號按鈕

		form.ic_CreatAcc.onClick.AddListener(() =>
		{
			// Creation checks run in order: account and password of six or more characters, then a
			// matching confirmation (a mismatch clears both password fields). After that come
			// letters and digits only, then accepted terms. For example abc12 fails the length
			// check and abc_123 the character check.
			if (form.set_Account.text.Length < 6)
			{
				MessageDialog.Hide();
				MessageDialog.Show((ushort)MessageTexture.上線連線步驟_012, null, null, null);
				return;
			}

			if (form.set_Password.text.Length < 6)
			{
				MessageDialog.Hide();
				MessageDialog.Show((ushort)MessageTexture.上線連線步驟_012, null, null, null);

				return;
			}

			if (!form.set_Password.text.Equals(form.set_chkPassword.text))
			{
				MessageDialog.Hide();
				MessageDialog.Show((ushort)MessageTexture.LoadingActivity10, null, null, null);
				form.set_Password.text = string.Empty;
				form.set_chkPassword.text = string.Empty;
				return;
			}

			if (!IsAlphanumeric(form.set_Account.text))
			{ MessageDialog.Hide(); MessageDialog.Show((ushort)MessageTexture.mask_10, null, null, null); return; }

			if (!IsAlphanumeric(form.set_Password.text))
			{ MessageDialog.Hide(); MessageDialog.Show((ushort)MessageTexture.mask_10, null, null, null); return; }

			if (!_terms_activated) // error
			{
				MessageDialog.Show((ushort)MessageTexture.No8_NoAccept, null, null, null);
				return;
			}

			// The server is drawn before the IsConnecting check, so DefaultServerID changes even
			// when the click is then ignored.
			RandomSelectServer();

			if (Login.Instance.IsConnecting)
			{
				return;
			}

			string account = form.set_Account.text;
			string password = form.set_Password.text;

			Login.Instance.ServerIP2 = string.Empty;
			Login.Instance.LoginAccountType = Login.AccountType.Normal;
			// Passes howLogin 1 for account creation, where the other paths pass 0.
			Login.Instance.RequestLogin(account, password, selectServer, 1);

		});

		#endregion

		#region 條約按鈕

		form.ic_Terms_Button.onClick.AddListener(() =>
		{
			OpenTermsUI(true);

		});

		#endregion

		#region 條約確定或否定按鈕

		form.ic_TermsUI.gameObject.SetActive(false);

		// Listeners go on the Button that is the parent of each label: the first button rejects
		// the terms, the second accepts.
		form.ic_TermsUI.ic_Button_1.transform.parent.GetComponent<Button>().onClick.AddListener(() =>
		{
			ButtonCommand_TermsUI(false);
		});

		form.ic_TermsUI.ic_Button_2.transform.parent.GetComponent<Button>().onClick.AddListener(() =>
		{
			ButtonCommand_TermsUI(true);
		});

		#endregion

	}
    public bool IsAlphanumeric(string str)
    {
        // ASCII letters and digits only; the + quantifier makes an empty string fail.
        System.Text.RegularExpressions.Regex regx = new System.Text.RegularExpressions.Regex("^[A-Za-z0-9]+$");
        return regx.IsMatch(str);
    }

	private void OnVideoEnd()
	{
		DoLoginNow();
	}

	#endregion

	#region Method

	/// <summary>
	/// 影片播完了 進行登入
	/// </summary>
	private void DoLoginNow()
	{
		// Runs only on the first call, because IsLoginNow is consumed. A Facebook login starts
		// only when user accounts are disabled, Facebook is already logged in and a callback is
		// set.
		if (Login.Instance.IsLoginNow)
		{
			Login.Instance.IsLoginNow = false;

			if (!AppSettings.enableUserAccount && FacebookClient.IsLoggedIn && _callLoginByFacebookAccount != null)
			{
				_callLoginByFacebookAccount();
			}

			return;
		}
	}
    private void RandomSelectServer()
    {
        // Random.Range with ints excludes the upper bound, so with three servers this yields 1 to
        // 3, matching the 1-based IDs RequestLogin expects.
        selectServer = UnityEngine.Random.Range(0, _serverList.Count) + 1;
        Login.Instance.DefaultServerID = selectServer;
	}

	private void DoFastLogin()
	{
		if (Login.Instance.IsConnecting)
		{
			return;
		}

		RandomSelectServer();

		string account, password;
		Login.Instance.GetAccount(out account, out password);

		// Without saved credentials, fast login falls back to the device-derived pair from
		// GenerateAccount.
		if (string.IsNullOrEmpty(account) || string.IsNullOrEmpty(password))
		{
			Login.Instance.GenerateAccount(out account, out password);
		}

		Login.Instance.ServerIP2 = string.Empty;
		Login.Instance.LoginAccountType = Login.AccountType.Fast;
		Login.Instance.RequestLogin(account, password, selectServer, 0);
	}

	private void DoLoginByUserAccount()
	{
		RandomSelectServer();

		if (Login.Instance.IsConnecting)
		{
			return;
		}

		string account = form.ic_Account.text;
		string password = form.ic_Password.text;

		Login.Instance.ServerIP2 = string.Empty;
		Login.Instance.LoginAccountType = Login.AccountType.Normal;
		Login.Instance.RequestLogin(account, password, selectServer, 0);
	}

	private void DoLoginByFacebookAccount()
	{
		RandomSelectServer();

		Login.Instance.LoginByFacebook();
	}

	/// <summary>
	/// 開啟遮幕
	/// </summary>
	/// <param name="visible"></param>
	public void SetMaskScreen(bool visible)
	{
		form.ic_MaskScreen.SetActive(visible);
	}

    public string UserAccount
    {
        get { return form.ic_Account.text; }
        set
        {
            // Null is turned into an empty string before being written to the input field.
            if (value == null)
                value = string.Empty;

            form.ic_Account.text = value;
        }
    }

    public string UserPassword
    {
        get { return form.ic_Password.text; }
        set
        {
            if (value == null)
                value = string.Empty;

            form.ic_Password.text = value;
        }
    }

	#region Terms UI 功能

	private bool PlayerPrefs_Get_Terms_Accepted()
	{
		// Any stored value other than 0 counts as accepted; a missing key reads as 0.
		_terms_activated = PlayerPrefs.GetInt(Prefs_Terms_Accepted, 0) == 0 ? false : true;

		return _terms_activated;
	}

	private void PlayerPrefs_Set_Terms_Accepted()
	{
		PlayerPrefs.SetInt(Prefs_Terms_Accepted, _terms_activated ? 1 : 0);
	}

	private void OpenTermsUI(bool active)
	{
		if (active) // [開啟] UI
		{
			form.ic_TermsUI.ic_Title.text = R_String.Get(351);
			form.ic_TermsUI.ic_Context.text = R_Term.Get(1);
			form.ic_TermsUI.ic_Button_1.text = R_String.Get(353);
			form.ic_TermsUI.ic_Button_2.text = R_String.Get(354);

			// 移動內容到起始位置
			RectTransform rectTran = form.ic_TermsUI.ic_Context.GetComponent<RectTransform>();
			// Done on every open, so text scrolled during an earlier viewing starts again from y
			// 0.
			Vector3 vec3 = rectTran.localPosition;
			vec3.y = 0;
			rectTran.localPosition = vec3;
		}

		// 開關
		form.ic_TermsUI.gameObject.SetActive(active);
		form.ic_MaskScreen.SetActive(active);
	}

	/// <summary>
	/// Both choices close the popup and save the result, so a rejection is stored too and overrides
	/// an earlier acceptance.
	/// </summary>
	private void ButtonCommand_TermsUI(bool isAccept)
	{
		if (isAccept) //[接受]
		{
			form.ic_TermsUI.gameObject.SetActive(false);
			form.ic_MaskScreen.SetActive(false);
			form.ic_Terms_Toggle.isOn = true;
			_terms_activated = true;
			PlayerPrefs_Set_Terms_Accepted();
		}
		else //[拒絕]
		{
			form.ic_TermsUI.gameObject.SetActive(false);
			form.ic_MaskScreen.SetActive(false);
			form.ic_Terms_Toggle.isOn = false;
			_terms_activated = false;
			PlayerPrefs_Set_Terms_Accepted();
		}
	}

	#endregion

	#region 啟動連動

	//===
	// 啟動連動
	//===
	private const string PREFS_OPENING_VIDEO_ID = "OPENING_VIDEO_ID";
	private const string PREFS_OPENING_VIDEO_URL = "OPENING_VIDEO_URL"; // depricated

	string _videoID = string.Empty;
	string _videoUrl = string.Empty;

	private void GetPrefs_OpeningVideo()
	{
		_videoID = AppSettings.OpeningVideoID;

		_videoUrl = string.Empty; // depricated -> 保留空字串 讓以前的處理流程一併兼容
	}

	private void SetPrefs_OpeningVideo()
	{
	}

	#endregion

	#endregion

}
