/*
 * Passes payment parameters to an Android Java SDK through AndroidJavaClass. Start looks up the
 * SDK class and the current Unity activity. Initial, ChangeCharacter and ChangeRealm only store
 * strings in fields. MakeTransaction turns the two bool flags into "true" or "false" and calls the
 * SDK's static StartWebView with the stored values and the transaction data. Start must run before
 * MakeTransaction, since MyCardSDKClass is null until then.
 */
using UnityEngine;

public class MyCard_SDK_Plugin : MonoBehaviour {

    private AndroidJavaClass UnityPlayerInstance;
    private AndroidJavaObject UnityCurrentActivity;
    private AndroidJavaClass MyCardSDKClass;

    //MyCard 初始化參數
    private string Game_ID = string.Empty;
    private string Realm_ID = string.Empty;
    private string Realm_Name = string.Empty;
    private string Character_ID = string.Empty;
    private string Character_Name = string.Empty;
    private string CompanySecurityKey = string.Empty;
    /// <summary>
    /// 是否显示开发者讯息(开启交易成功后「交易结果讯息」，主要提供给 Android 测试使用)
    /// </summary>
    public bool showDebugger = true;
    /// <summary>
    /// 测试中所发出的交易，请一律将「isTestServer」参数设为「true」，以避免交易资料被送到正式环境
    /// </summary>
    public bool isTestServer = true;

    //注意：string only，“true” or “false”，不可用boolean传值给SDK
    private string send_showDebugger = string.Empty;
    private string send_isTestServer = string.Empty;
	
	// Use this for initialization
	void Start () {
        // These Java lookups run once per component, when Unity calls Start.
        UnityPlayerInstance = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        MyCardSDKClass = new AndroidJavaClass("tw.com.mycard.mycardsdk_unity.MainActivity");
        UnityCurrentActivity = UnityPlayerInstance.GetStatic<AndroidJavaObject>("currentActivity");
	}

    /// <summary>
    /// 初始化資料
    /// </summary>
    /// <param name="game_ID"></param>
    /// <param name="realm_ID"></param>
    /// <param name="realm_Name"></param>
    /// <param name="character_ID"></param>
    /// <param name="character_Name"></param>
    /// <param name="companySecurityKey"></param>
    /// <param name="_showDebugger"></param>
    /// <param name="_isTestServer"></param>
    public void Initial(string game_ID, string realm_ID,string realm_Name, string character_ID,string character_Name, string companySecurityKey, bool _showDebugger, bool _isTestServer)
    {
        Game_ID = game_ID;
        Realm_ID = realm_ID;
        Realm_Name = realm_Name;
        Character_ID = character_ID;
        Character_Name = character_Name;
        CompanySecurityKey = companySecurityKey;
        // These overwrite whatever values the two public flags had in the Inspector.
        showDebugger = _showDebugger;
        isTestServer = _isTestServer;
    }
    /// <summary>
    /// 更换角色
    /// </summary>
    /// <param name="New_Character_ID"></param>
    /// <param name="New_Character_Name"></param>
    public void ChangeCharacter(string New_Character_ID,string New_Character_Name)
    {
        // Only the fields change; the new values reach the SDK with the next MakeTransaction call.
        this.Character_ID = New_Character_ID;
        this.Character_Name = New_Character_Name;
    }
    /// <summary>
    /// 更换伺服器
    /// </summary>
    /// <param name="New_Realm_ID"></param>
    /// <param name="New_Realm_Name"></param>
    public void ChangeRealm(string New_Realm_ID, string New_Realm_Name)
    {
        this.Realm_ID = New_Realm_ID;
        this.Realm_Name = New_Realm_Name;
    }
    /// <summary>
    /// 开启SDK拜订付费画面
    /// </summary>
    /// <param name="CP_TXid">代表每则交易唯一交易编号，建议此编号金额、商品等会影响金流的情境下，由 CP 交易平台主机端产生，主要用作 MyCard 客服问题回报时的交易查询依据</param>
    /// <param name="NTD"> 玩家此次购买价格，请使用台币扣款</param>
    /// <param name="Product_Desc">代表此次交易商品内容，显示于交易记录</param>
    public void MakeTransaction(string CP_TXid, string NTD, string Product_Desc)
    {
        // The flags are read on each call, so changing the public fields after Initial still takes
        // effect.
        if (showDebugger)
        {
            send_showDebugger = "true";
        }
        else
        {
            send_showDebugger = "false";
        }
        if (isTestServer)
        {
            send_isTestServer = "true";
        }
        else
        {
            send_isTestServer = "false";
        }
        Debug.Log("Game_ID:" + Game_ID + " ,Character_ID" + Character_ID + " ,Realm_ID" + Realm_ID + " ,Realm_Name" + Realm_Name);
        // The argument order differs from this method's parameters: Product_Desc goes before NTD,
        // and the two flag strings come last.
        MyCardSDKClass.CallStatic("StartWebView", CP_TXid, Product_Desc, NTD, 
            Game_ID, Realm_ID, Realm_Name, Character_ID, Character_Name, CompanySecurityKey, send_showDebugger, send_isTestServer);
    }
}
