/*
 * Runs in-app purchases through the Prime31 Google billing plugin and reports each result by
 * posting the purchase to a top-up server. Init creates the single IAP instance, builds one
 * IAPData per shop-table row, attaches billing handlers and starts billing. Billing support
 * triggers an inventory query; a successful query sets the shared static m_IsBuy, which
 * PurchaseProduct needs and clears. A successful purchase is sent with an MD5 hash to m_MoneyUrl,
 * and the numeric reply raises SuccessEvent or FailEvent. The file also holds payment-gateway
 * settings and data classes for its replies and orders.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using System;
using Prime31;
using System.Security.Cryptography;
using LitJson;

/// <summary>
/// Pairs a shop-table row with an open flag; SetIAPData and GetProductSuccessEvent only ever set
/// the flag to true.
/// </summary>
public class IAPData
{
    public R_ShopItem m_ItemData;
    public bool m_IsOpen;
}

public static class IAPMD5
{
    /// <summary>
    /// Extension that MD5-hashes the bytes and writes each digest byte as two uppercase hex digits,
    /// so a byte 0x0A becomes "0A" rather than "a".
    /// </summary>
    public static string ToMD5(this byte[] iValueAy)
    {
        MD5CryptoServiceProvider TmpPro = new System.Security.Cryptography.MD5CryptoServiceProvider();
        byte[] TmpAy = TmpPro.ComputeHash(iValueAy);
        string TmpStr = string.Empty;

        for (int i = 0; i < TmpAy.Length; i++)
        {
            TmpStr += Convert.ToString(TmpAy[i], 16).ToUpper().PadLeft(2, '0');
        }

        // The 16-byte digest already yields 32 characters, so this pad leaves the string
        // unchanged.
        return TmpStr.PadLeft(32, '0');
    }
}
public class IAP
{

    /// <summary>
    /// The single instance; Init and TestInit return early once it is set, so a second call has no
    /// effect.
    /// </summary>
    public static IAP m_Self;
    public List<IAPData> m_IAPDataList;

    /// <summary>
    /// Purchase gate shared across callbacks: inventory success, a purchase failure or the end of
    /// the server post sets it, and PurchaseProduct clears it.
    /// </summary>
    public static bool m_IsBuy;

    public static string m_Key = "YOUR_GOOGLE_PLAY_PUBLIC_KEY";
    public static string m_MoneyUrl = "http://money.game-billing.example/GoogleAddPoint.aspx";
    public static string m_ServerKey = "YOUR_SERVER_KEY";

    /// <summary>
    /// Raised only from PostToServer after the server replies; FailEvent listeners read ErrMsg for
    /// the reason.
    /// </summary>
    public static event System.Action SuccessEvent;
    public static event System.Action FailEvent;
    public static string ErrMsg;

    /// <summary>
    /// Builds the product list only, with no billing handlers, so m_IsBuy stays false and
    /// PurchaseProduct does nothing.
    /// </summary>
    public static void TestInit()
    {
        if (m_Self != null)
            return;

        m_Self = new IAP();
        m_IsBuy = false;

        m_Self.SetIAPData();
    }

    public static void Init()
    {
        if (m_Self != null)
            return;

        m_Self = new IAP();
        m_IsBuy = false;

        // In test-money mode the top-up page is taken from Client.FileIP instead of the fixed
        // address.
        if (AppSettings.TestMoneyFlag)
        {
            m_MoneyUrl = Client.FileIP + "GoogleAddPoint.aspx";
        }

        m_Self.SetIAPData();
        // Handlers are attached before billing starts, so the callbacks that init leads to reach
        // this instance.
        m_Self.AddEvent();
        m_Self.InitIAP();
    }

    public void SetIAPData()
    {
        m_IAPDataList = new List<IAPData>();

        var TmpList = TableData.GetList<R_ShopItem>();

        for (int i = 0; i < TmpList.Count; i++)
        {
            IAPData TmpPayData = new IAPData();

            TmpPayData.m_ItemData = TmpList[i];
            TmpPayData.m_IsOpen = true;

            m_IAPDataList.Add(TmpPayData);
        }
    }

    public void AddEvent()
    {
        GoogleIABManager.billingSupportedEvent += IAPSupportEvent;
        GoogleIABManager.billingNotSupportedEvent += IAPNotSupportEvent;
        GoogleIABManager.queryInventorySucceededEvent += GetProductSuccessEvent;
        GoogleIABManager.queryInventoryFailedEvent += GetProductFailEvent;
        GoogleIABManager.purchaseSucceededEvent += PurchaseProductSuccessEvent;
        GoogleIABManager.purchaseFailedEvent += PurchaseProductFailEvent;
        GoogleIABManager.consumePurchaseSucceededEvent += ConsumeProductSuccessEvent;
        GoogleIABManager.consumePurchaseFailedEvent += ConsumeProductFailEvent;
    }

    public void InitIAP()
    {
        GoogleIAB.init(m_Key);
    }

    /// <summary>
    /// Queries every shop item ID in list order; an empty list sends an empty array.
    /// </summary>
    public void GetProductList()
    {
        string[] TmpProductIDAy = new string[m_IAPDataList.Count];

        for (int i = 0; i < m_IAPDataList.Count; i++)
        {
            TmpProductIDAy[i] = m_IAPDataList[i].m_ItemData.ItemID;
        }
        GoogleIAB.queryInventory(TmpProductIDAy);
    }

    /// <summary>
    /// Does nothing unless m_IsBuy is set, and clears it first so a second call cannot start
    /// another purchase before a callback sets it again; it requests a consume of the ID and then
    /// starts the purchase.
    /// </summary>
    public void PurchaseProduct(string iProductID)
    {
        if (m_IsBuy)
        {
            m_IsBuy = false;
            GoogleIAB.consumeProduct(iProductID);
            GoogleIAB.purchaseProduct(iProductID);
        }
    }

    public void IAPSupportEvent()
    {
        GetProductList();
    }

    public void IAPNotSupportEvent(string iErrorStr)
    {
    }

    /// <summary>
    /// Sets m_IsBuy even if no SKUs come back, which opens purchasing; SKUs with no matching shop
    /// item are ignored.
    /// </summary>
    public void GetProductSuccessEvent(List<GooglePurchase> iPurchaseList, List<GoogleSkuInfo> iSkuInfoList)
    {
        m_IsBuy = true;


        for (int i = 0; i < iSkuInfoList.Count; i++)
        {
            if (m_IAPDataList.Exists(Item => Item.m_ItemData.ItemID == iSkuInfoList[i].productId))
            {
                m_IAPDataList.Find(Item => Item.m_ItemData.ItemID == iSkuInfoList[i].productId).m_IsOpen = true;
            }
        }
    }

    public void GetProductFailEvent(string iErrorStr)
    {
    }

    /// <summary>
    /// Consumes the product, then posts the purchase to the server together with the player's
    /// account and server fields.
    /// </summary>
    public void PurchaseProductSuccessEvent(GooglePurchase iPurchase)
    {
        GoogleIAB.consumeProduct(iPurchase.productId);

        string UserName;

        // Facebook logins are identified as the Facebook user ID plus "@fb"; any other login uses
        // the account name.
        if (Login.Instance.LoginAccountType == Login.AccountType.Facebook)
        {
            UserName = FacebookClient.UserId + "@fb";
        }
        else
        {
            UserName = Login.Instance.AccountName;
        }

        string ServerNo = PlayerControl.CurrentControl.PlayerData.ServerNo.ToString();
        string ServerFlow = PlayerControl.CurrentControl.PlayerData.ServerFlow.ToString();
        string Message = iPurchase.originalJson;
        string Signature = iPurchase.signature;
        // Hashes user, server number, flow, the raw signature and the server key joined with no
        // separators; user "abc", server 3 and flow 7 give "abc37" followed by the signature and
        // key.
        string HashMD5 = Encoding.ASCII.GetBytes(UserName + ServerNo + ServerFlow + Signature + m_ServerKey).ToMD5();

        // The posted signature has '+' replaced by '_' and the hash is lowercased, while the hash
        // itself was taken over the unmodified signature.
        App.Behaviour.StartCoroutine(PostToServer(m_MoneyUrl, "uid=" + UserName + "&serverno=" + ServerNo + "&flow=" + ServerFlow + "&signature=" + Signature.Replace("+", "_") + "&message=" + Message + "&hash=" + HashMD5.ToLower(), iPurchase));
    }

    /// <summary>
    /// A failed purchase reopens purchasing without contacting the server.
    /// </summary>
    public void PurchaseProductFailEvent(string iErrorStr, int iResponce)
    {
        m_IsBuy = true;
    }

    public void ConsumeProductSuccessEvent(GooglePurchase iPurchase)
    {
    }

    public void ConsumeProductFailEvent(string iErrorStr)
    {
    }


    /// <summary>
    /// Coroutine that posts the ASCII-encoded form text and waits for the reply; a network error
    /// raises neither event.
    /// </summary>
    public static IEnumerator PostToServer(string iStrURL, string iStrParm, GooglePurchase iPurchase)
    {
        WWW _WWW = new WWW(iStrURL, Encoding.ASCII.GetBytes(iStrParm));
        yield return _WWW;

        if (_WWW.error != null)
        {
        }
        else
        {
            // The reply body is parsed as an integer code: 0 is success, 1 to 4 have fixed
            // messages, and any other code, such as 7, gives ErrMsg "錯誤7".
            int RebKey = Convert.ToInt32(_WWW.text);

            switch (RebKey)
            {
                case 0:
                    SuccessEvent?.Invoke();
                    break;
                case 1:
                    ErrMsg = "1: 購買資料有誤";
                    FailEvent?.Invoke();
                    break;
                case 2:
                    ErrMsg = "2: 此訂單已存在";
                    FailEvent?.Invoke();
                    break;
                case 3:
                    ErrMsg = "3: 伺服器維護中";
                    FailEvent?.Invoke();
                    break;
                case 4:
                    ErrMsg = "4: 儲值失敗";
                    FailEvent?.Invoke();
                    break;
                default:
                    ErrMsg = "錯誤" + RebKey;
                    FailEvent?.Invoke();
                    break;
            }
        }

        // Reached after both a network error and a parsed reply, so purchasing reopens once the
        // server round trip ends.
        m_IsBuy = true;
    }
}

/// <summary>
/// MPG(智付寶)設定檔，請依需求進行調整
/// </summary>
public static class MPGConfig
{
    //MPG會員會有自動登入功能(headless)，請依照需求設定
    public static int LoginType = 0;
    /// <summary>
    /// Plain static int with no meaning shown here.
    /// </summary>
    public static int CUSTOM = 0;

    #region 智付寶基本設定
    /// <summary>
    /// Merchant credentials held as mutable statics, so any code can overwrite them at run time.
    /// </summary>
    public static string MerchantID = "YOUR_MERCHANT_ID";
    public static string HashKey = "YOUR_HASH_KEY";
    public static string HashIV = "YOUR_HASH_IV";
    #endregion

    #region 智付寶API網址
    /// <summary>
    /// Separate gateway addresses for test and live use, plus a test trade query address.
    /// </summary>
    public static string Pay2go_TestURL = "https://capi.pay2go.com/MPG/mpg_gateway";
    public static string Pay2go_URL = "https://api.pay2go.com/MPG/mpg_gateway";
    public static string Pay2go_TestQuery = "https://capi.pay2go.com/API/QueryTradeInfo";
    #endregion

    /// <summary>
    /// 交易查詢版本號
    /// </summary>
    public static string QueryVersion = "1.1";

    /// <summary>
    /// Response回傳格式(String/JSON)
    /// 在測試階段建議以String格式解析
    /// </summary>
    public static string RespondType = "String";
    /// <summary>
    /// 介接版號
    /// </summary>
    public static string Version = "1.2";
    /// <summary>
    /// 繁體中文(zh-tw) / 英文(en)
    /// </summary>
    public static string LangType = "zh-tw";
    /// <summary>
    /// 交易憑證有效期限(值)
    /// ※ 請輸入60~14400整數
    /// ※ 一般信用卡：預設為15分鐘，一併決定交易result page時間限制
    /// </summary>
    public static int TradeLimit = 60;
    /// <summary>
    /// 支付完成 返回商店網址
    /// ※ 將帶出 Status 及 Message 變數
    /// ※ 可忽略
    /// </summary>
    public static string ReturnURL = "";
    /// <summary>
    /// 支付通知網址 (Server端)
    /// ※ 可忽略
    /// </summary>
    public static string NotifyURL = "http://billing.game-billing.example/pay2go/addpoint.aspx?";
    /// <summary>
    /// 商店取號網址 ※ 請記得切換為啟用狀態
    /// ※ 將回傳智付寶繳費代碼、繳費期限(7日)，需自行透過email或SMS發送
    /// ※ 可忽略
    /// </summary>
    public static string CustomerURL = "";
    /// <summary>
    /// 支付取消 返回商店網址 ※ 請記得切換為啟用狀態
    /// ※ 用戶端返回商店顯示
    /// ※ 將帶出 Status 及 Message 變數
    /// ※ 可忽略
    /// </summary>
    public static string ClientBackURL = "";
    /// <summary>
    /// 付款人電子信箱是否開放修改
    /// 0：不開放        1：開放付款人修改
    /// ※ 可忽略
    /// </summary>
    public static int EmailModify = 1;
    /// <summary>
    /// 付款備註說明
    /// ※ 字串於智付寶頁面呈現格式範例
    /// ※ "測試/122、測試12、測2試、測試123"
    /// </summary>
    public static string OrderComment = "TestTest123";

    #region 支付工具啟用設定
    /// <summary>
    /// Payment-method switch set to 1, in the same 0/1 style as CreditRed below.
    /// </summary>
    public static int CREDIT = 1;

    #region 紅利折抵功能
    ///<summary>
    /// 信用卡支付啟用紅利回饋折抵
    /// 0：不啟用
    /// 1：啟用
    /// 啟用紅利回饋時，需輸入MobileCode、Birthdate參數
    /// MobileCode : 手機號碼
    /// Brithdate：生日(ex: 19930101)
    /// </summary>
    public static int CreditRed = 1;
    #endregion

    #region 信用卡分期付款
    /// <summary>
    /// 分期-啟用的期別
    /// 設定為3，即啟用3期分期。
    /// 4，即啟用4期分期
    /// 5，即啟用5期分期
    /// 6，即啟用6期分期
    /// 12，即啟用12期分期
    /// 18，即啟用18期分期
    /// 24，即啟用24期分期
    /// 30，即啟用30期分期
    /// 若同時啟用多期別，則以逗號分隔
    /// 例：設定值 3,6,12，即啟用3、6、12期分期付款
    /// 未啟用任何分期期別，則設定空值
    /// 若有啟用該功能，消費者才可設定刷卡分期
    /// </summary>
    public static string InstFlag = "0";
    #endregion

    #endregion

    /// <summary>
    /// Further payment-method switches, each set to 1 like CREDIT.
    /// </summary>
    public static int UNIONPAY = 1;
    public static int WEBATM = 1;
    public static int VACC = 1;
    public static int CVS = 1;
    public static int BARCODE = 1;

}
/// <summary>
/// webview 測試
/// </summary>
public class WebViewCallbackTest : Kogarasi.WebView.IWebViewCallback
{
    /// <summary>
    /// Empty webview callbacks, so page start, finish and failure are all ignored.
    /// </summary>
    public void onLoadStart(string url)
    {
    }

    public void onLoadFinish(string url)
    {
    }

    public void onLoadFail(string url)
    {
    }
}

/// <summary>
/// Holds gateway reply fields; Result stays as an untyped LitJson JsonData value, and the
/// credit-card fields apply only to card payments.
/// </summary>
public class ReturnData
{
    /// <summary>
    /// 回傳狀態
    /// </summary>
    public string Status;

    /// <summary>
    /// 回傳狀態說明
    /// </summary>
    public string Message;

    /// <summary>
    /// 回傳結果
    /// </summary>
    public JsonData Result;

    /// <summary>
    /// MerchantID	Pay2go會員代碼
    /// </summary>
    public string MerchantID;

    /// <summary>
    /// Amt	交易金額
    /// </summary>
    public int Amt;

    /// <summary>
    /// TradeNo	Pay2go交易序號
    /// </summary>
    public string TradeNo;

    /// <summary>
    /// MerchantOrderNo	訂單編號
    /// </summary>
    public string MerchantOrderNo;

    /// <summary>
    /// PaymentType	支付方式
    /// </summary>
    public string PaymentType;

    /// <summary>
    /// RespondType	回傳格式
    /// </summary>
    public string RespondType;

    /// <summary>
    /// CheckCode	SHA256雜湊
    /// </summary>
    public string CheckCode;

    /// <summary>
    /// PayTime	交易時間
    /// </summary>
    public DateTime PayTime;

    /// <summary>
    /// IP	消費者IP
    /// </summary>
    public string IP;

    /// <summary>
    /// EscrowBank	金流機構
    /// </summary>
    public string EscrowBank;

    /// <summary>
    /// 使用智付寶支付系統所輸入之交易商品名稱	商品名稱
    /// </summary>
    public string ItemDesc;

    /// <summary>
    /// 智付通紅利折抵狀態
    /// </summary>
    public int TokenUseStatus;

    #region 信用卡回傳參數
    /// <summary>
    /// RespondCode	銀行回應代碼
    /// </summary>
    public string RespondCode;

    /// <summary>
    /// Auth	授權號碼
    /// </summary>
    public string Auth;

    /// <summary>
    /// Card6No	卡號前六碼
    /// </summary>
    public string Card6No;

    /// <summary>
    /// Card4No	卡號末四碼
    /// </summary>
    public string Card4No;

    /// <summary>
    /// Inst	分期-期別
    /// </summary>
    public int Inst;

    /// <summary>
    /// InstFirst	分期-首期金額
    /// </summary>
    public int InstFirst;

    /// <summary>
    /// InstEach	分期-每期金額
    /// </summary>
    public int InstEach;

    /// <summary>
    /// ECI	ECI 值
    /// </summary>
    public string ECI;
    #endregion
}

/// <summary>
/// MonoBehaviour that stores one order's values as public fields for scenes or other scripts to
/// fill in.
/// </summary>
public class MPGData : MonoBehaviour
{

    /// <summary>
    /// Order identity, amount and description, kept with the check value computed for them.
    /// </summary>
    public string TimeStamp;
    public string MerchantOrderNo;
    public int Amt;
    public string ItemDesc;
    public string CheckValue;

    /// <summary>
    /// 虛擬帳號繳款截止日
    /// ※ 有使用ATM、ATM轉帳匯款或超商代碼支付因應必填
    /// ※ 如為空值則預設為交易日+7天
    /// </summary>
    public string ExpireDate;
}
