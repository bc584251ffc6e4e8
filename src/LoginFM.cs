/*
 * Holds the inspector-assigned widgets of the login form: server dropdown, login and
 * account-creation pages, terms toggle and popup, mask and version labels. Awake only fills static
 * labels with strings looked up by ID from R_String. LoginUI reads these fields and wires up all
 * behaviour.
 */
using UnityEngine;
using UnityEngine.UI;

public class LoginFM : MonoBehaviour
{

    #region Fields
	[Header("LOGO")]
    public RawImage ic_Background;

    [Header("遊戲伺服器列表")]
	public GameObject page_GameIP;
    public Dropdown ic_SelectIP;
	
	[Header("登入帳號")]
    public GameObject page_Account;
    public Text AccTxt;
    public Text PwdTxt;
    public Text SAccTxt;
    public Text SPwdTxt;
    public InputField ic_Account;
    public InputField ic_Password;
	
	[Header("自設帳號")]
    public GameObject pgset_Account;
    public Text NAccTxt;
    public Text NPwdTxt;
    public Text CPwdTxt;
    public Text NSAccTxt;
    public Text NSPwdTxt;
    public Text CSPwdTxt;
    public InputField set_Account;
    public InputField set_Password;
    public InputField set_chkPassword;

	[Header("登入")]
    public Button ic_UserLogin;    
	public Text LoginTxt;
    public Text ShowCreat;
    public Button ic_CreatAcc;
    public Text CreatTxt;
    public Text RetToLogin;

	[Header("條款Toggle")]
    public Button ic_Terms_Button;
    public Toggle ic_Terms_Toggle;
    public Text ic_Terms_Text;
    
	[Header("遮畫面")]
    public GameObject ic_MaskScreen;

	[Header("條款UI")]
    public Message_02 ic_TermsUI;


	[Header("版本")]
	public Text ic_Version;
    public Text FixTime;
    #endregion
    #region MonoBehaviour

    void Awake()
    {
        AccTxt.text = R_String.Get(31);
        SAccTxt.text = R_String.Get(32);
        PwdTxt.text = R_String.Get(33);
        SPwdTxt.text = R_String.Get(34);

        // The creation page reuses the login page's string IDs 31 and 33 for its account and
        // password labels, so both pages show the same captions.
        NAccTxt.text = R_String.Get(31);
        NPwdTxt.text = R_String.Get(33);
        CPwdTxt.text = R_String.Get(39);

        NSAccTxt.text = R_String.Get(37);
        NSPwdTxt.text = R_String.Get(38);
        CSPwdTxt.text = R_String.Get(40);

        LoginTxt.text = R_String.Get(35);
        ShowCreat.text = R_String.Get(36);

        CreatTxt.text = R_String.Get(42);
        RetToLogin.text = R_String.Get(41);

        ic_Terms_Text.text = R_String.Get(43);

        FixTime.text = R_String.Get(44);
    }

	/// <summary>
	/// Unity calls this when the RectTransform size changes; the body is empty, so resizing
	/// triggers nothing here.
	/// </summary>
	private void OnRectTransformDimensionsChange()
	{

	}

    #endregion
}
