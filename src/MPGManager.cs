/*
 * Drives an in-app payment flow through a web view. OpenMPGPayment builds an order with a
 * timestamp and a SHA-256 CheckValue. MPGPayment posts that order as a form with merchant settings
 * from MPGConfig and a notify URL carrying account and server details, and shows the response in
 * the WebViewBehavior on App.goObjects. OnReturnAndroidValue parses the JSON result into
 * ReturnData. The class is a lazily created singleton whose mpgData, webview and callback are
 * replaced on each call.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Kogarasi.WebView;
using LitJson;
using System;
using System.Text;
using System.Security.Cryptography;
using System.IO;
using UnityEngine.UI;

public class MPGManager   {

	//單例模式
	private static MPGManager _instance;

	/// <summary>
	/// Replaced on every OnReturnAndroidValue call, so it holds only the last parsed result.
	/// </summary>
	private ReturnData  returnData;
	/// <summary>
	/// The last order built; ClickPayment resends it, and before any OpenMPGPayment call it is the
	/// empty instance made by the constructor.
	/// </summary>
	private MPGData mpgData;
	private WebViewCallbackTest m_callback;
	/// <summary>
	/// Looked up again from App.goObjects on each payment or query; GetBack and TestWebViewReturn
	/// act on whatever value it last held.
	/// </summary>
	public WebViewBehavior webview;
	private GUIStyle style;

	public string Url = "sample.html";

	private MPGManager (){
		mpgData = new MPGData ();
	}

	public static MPGManager Instance{
		get{ 
			if (_instance == null) {
				_instance = new MPGManager ();
			}

			return _instance;
		}

	}

	/// <summary>
	/// Expects a JSON object whose Result field holds JSON text, which is stringified and parsed a
	/// second time. Every listed key must be present, the int casts need integer values, and
	/// PayTime must parse with Convert.ToDateTime under the current culture. Otherwise an exception
	/// leaves returnData partly filled and resString unchanged.
	/// </summary>
	public void OnReturnAndroidValue(String str){
		returnData = new ReturnData ();
		JsonData Obj = JsonMapper.ToObject (str);
		returnData.Status = Obj ["Status"].ToString ();
		returnData.Message = Obj ["Message"].ToString ();
		returnData.Result = JsonMapper.ToObject (Obj ["Result"].ToString ());
		returnData.MerchantID = returnData.Result ["MerchantID"].ToString ();
		returnData.Amt = (int)returnData.Result ["Amt"];
		returnData.TradeNo = returnData.Result ["TradeNo"].ToString ();
		returnData.MerchantOrderNo = returnData.Result ["MerchantOrderNo"].ToString ();
		returnData.RespondType = returnData.Result ["RespondType"].ToString ();
		returnData.CheckCode = returnData.Result ["CheckCode"].ToString ();
		returnData.IP = returnData.Result ["IP"].ToString ();
		returnData.EscrowBank = returnData.Result ["EscrowBank"].ToString ();
		returnData.ItemDesc = returnData.Result ["ItemDesc"].ToString ();
		returnData.PaymentType = returnData.Result ["PaymentType"].ToString ();
		returnData.PayTime = Convert.ToDateTime (returnData.Result["PayTime"].ToString ());
		returnData.RespondCode = returnData.Result ["RespondCode"].ToString ();
		returnData.Auth = returnData.Result ["Auth"].ToString ();
		returnData.Card6No = returnData.Result ["Card6No"].ToString ();
		returnData.Card4No = returnData.Result ["Card4No"].ToString ();
		returnData.TokenUseStatus = (int)returnData.Result ["TokenUseStatus"];
		returnData.Inst = (int)returnData.Result ["Inst"];
		returnData.InstFirst = (int)returnData.Result ["InstFirst"];
		returnData.InstEach = (int)returnData.Result ["InstEach"];
		returnData.ECI = returnData.Result ["ECI"].ToString ();

		resString = str;

	}

	/// <summary>
	/// Forwards the Android back key to the web view as GetBack(4); because it reads
	/// Input.GetKeyDown, it sees the press only when called during the frame it happens.
	/// </summary>
	public void GetBack()
	{
		if (Application.platform == RuntimePlatform.Android)
		{
			if (Input.GetKeyDown(KeyCode.Escape))
			{
				if (webview != null)
				{
					webview.GetBack(4);
				}
			}
		}
	}

	//webview 載入本機HTML檔案
	IEnumerator LoadFile()
	{
		string src = System.IO.Path.Combine (Application.streamingAssetsPath, "index.html"); 
		string dst = System.IO.Path.Combine (Application.persistentDataPath, "index.html");
		string result = string.Empty;
		WWW[] loader = new WWW[2];
		loader[0] = new WWW(src);
		yield return loader[0];
		if (loader[0].error == null) {
			result = loader [0].text;
			System.IO.File.WriteAllText (dst, result);
			string url = "file://" + dst.Replace (" ", "%20");
			m_callback = new WebViewCallbackTest ();
			webview = App.goObjects.GetComponent<WebViewBehavior> ();
			if (webview != null) {
				webview.Awake ();
				webview.SetVisibility (true);
				webview.setCallback (m_callback);
				webview.LoadURL ("file://" + dst.Replace(" ","%20"));
			}
		}
	}

	/// <summary>
	/// Resends the stored mpgData without recomputing TimeStamp or CheckValue.
	/// </summary>
	public void ClickPayment(){
		MPGPayment (mpgData);

	}

	public void OpenMPGPayment(string orderNo, int amt, string itemDesc ){

		mpgData = new MPGData ();

		// Seconds from the Unix epoch to the current UTC time shifted by eight hours, truncated to
		// Int32; at the UTC epoch instant this would be 28800.
		int vtimeStamp = Convert.ToInt32 (DateTime.UtcNow.AddHours (8).Subtract (new DateTime (1970, 01, 01)).TotalSeconds);
		mpgData.TimeStamp = vtimeStamp.ToString ();
		mpgData.MerchantOrderNo = orderNo;
		mpgData.Amt = amt;
		mpgData.ItemDesc = itemDesc;
		// Computed last because setCheckValue reads the timestamp, order number and amount set
		// above.
		mpgData.CheckValue = setCheckValue (mpgData);

		MPGPayment (mpgData);

	}



	/// <summary>
	/// Login.Instance and PlayerControl.CurrentControl must exist. NotifyURL appends the g, id, db
	/// and s parameters directly to MPGConfig.NotifyURL, so that base must already end with a query
	/// separator. The web view posts form.data, the URL-encoded body of all the fields.
	/// </summary>
	private void MPGPayment(MPGData aMPGData){
		
		WWWForm mpgForm = new WWWForm ();
		mpgForm.AddField ("MerchantID", MPGConfig.MerchantID);
		mpgForm.AddField ("RespondType", MPGConfig.RespondType);
		mpgForm.AddField ("CheckValue", aMPGData.CheckValue);
		mpgForm.AddField ("TimeStamp", aMPGData.TimeStamp);
		mpgForm.AddField ("Version", MPGConfig.Version);
		mpgForm.AddField ("MerchantOrderNo", aMPGData.MerchantOrderNo);
		mpgForm.AddField ("Amt", aMPGData.Amt);
		mpgForm.AddField ("ItemDesc", aMPGData.ItemDesc); 
		string gameId = "76";
		string accountName = Login.Instance.AccountName;
		string serverNo = PlayerControl.CurrentControl.PlayerData.ServerNo.ToString();
		string serverFlow = PlayerControl.CurrentControl.PlayerData.ServerFlow.ToString();
		string notifyUrl = string.Format("{0}g={1}&id={2}&db={3}&s={4}", MPGConfig.NotifyURL, gameId, accountName, serverNo, serverFlow);
		mpgForm.AddField("NotifyURL", notifyUrl);
		mpgForm.AddField("LoginType",MPGConfig.LoginType);
		mpgForm.AddField("CREDIT",MPGConfig.CREDIT);

		m_callback = new WebViewCallbackTest();
		webview = App.goObjects.GetComponent<WebViewBehavior>();
		if (webview != null)
		{
			webview.Awake();
			webview.LoadPostURL(MPGConfig.Pay2go_TestURL,mpgForm.data);
			webview.SetVisibility(true);
			webview.setCallback(m_callback);
		}
	}

	/// <summary>
	/// Signs a string that starts with IV and ends with Key, which differs in fields and order from
	/// setCheckValue. It then sends the same form twice: once through postServer on App.Behaviour
	/// and once in the web view.
	/// </summary>
	public void SearchQuery(){
		MPGData query = new MPGData ();
		query.Amt = 100;
		query.MerchantOrderNo = "20160505175649465";

		string orgValue = string.Format("IV={0}&Amt={1}&MerchantID={2}&MerchantOrderNo={3}&Key={4}", MPGConfig.HashIV, query.Amt, MPGConfig.MerchantID, query.MerchantOrderNo, MPGConfig.HashKey);
		query.CheckValue = getHashSha256 (orgValue);
		int vtimeStamp = Convert.ToInt32 (DateTime.UtcNow.AddHours (8).Subtract(new DateTime (1970, 01, 01)).TotalSeconds);
		query.TimeStamp = vtimeStamp.ToString ();

		WWWForm queryForm = new WWWForm ();
		queryForm.AddField("MerchantID",MPGConfig.MerchantID);
		queryForm.AddField("Version",MPGConfig.QueryVersion);
		queryForm.AddField("RespondType",MPGConfig.RespondType);
		queryForm.AddField("CheckValue",query.CheckValue);
		queryForm.AddField("TimeStamp",query.TimeStamp);
		queryForm.AddField("MerchantOrderNo",query.MerchantOrderNo);
		queryForm.AddField("Amt",query.Amt.ToString());

		App.Behaviour.StartCoroutine (postServer(queryForm, MPGConfig.Pay2go_TestQuery));

		m_callback = new WebViewCallbackTest();
		webview = App.goObjects.GetComponent<WebViewBehavior>();
		if (webview != null)
		{
			webview.Awake();
			webview.LoadPostURL(MPGConfig.Pay2go_TestQuery,queryForm.data);
			webview.SetVisibility(true);
			webview.setCallback(m_callback);
		}
	}

	/// <summary>
	/// Reuses the current webview and m_callback without looking them up again, so it does anything
	/// only after a payment or query has set webview.
	/// </summary>
	public void TestWebViewReturn(){

		if (webview != null)
		{
			webview.Awake();
			webview.LoadURL("http://203.0.113.15/hello.php");
			webview.SetVisibility(true);
			webview.setCallback(m_callback);
		}
	}

	//測試 POST HTTP 網頁的HTML 內容呈現
	public static IEnumerator postServer(WWWForm form, string url){

		WWW wwwform = new WWW (url,form);

		yield return wwwform;
		if (wwwform.error != null) {
		} else {
			resString = wwwform.text;
			File.Delete("Save.html");

			using (StreamWriter writer = new StreamWriter("Save.html"))
			{
				writer.Write(wwwform.text);
			}
		}
	}


	private string Random_FacTradeSeq()	//MerchantOrderNo
	{
		DateTime dt = DateTime.Now;
		String getDataTime = dt.ToString("yyyyMMddHHmmssfff");
		String faxFactoryId = String.Format("{0}",getDataTime);
		return faxFactoryId;
	}

	/// <summary>
	/// Joins the fields in this fixed order and spelling, and any change to either changes the
	/// hash.
	/// </summary>
	private string setCheckValue(MPGData aMPGData){
		
		String orgValue = string.Format("HashKey={0}&Amt={1}&MerchantID={2}&MerchantOrderNo={3}&TimeStamp={4}&Version={5}&HashIV={6}", MPGConfig.HashKey, aMPGData.Amt, MPGConfig.MerchantID, aMPGData.MerchantOrderNo, aMPGData.TimeStamp , MPGConfig.Version, MPGConfig.HashIV );//假設我要轉換sha256的字串
		return getHashSha256 (orgValue);
	}

	/// <summary>
	/// Hashes the UTF-8 bytes, writes each byte as two lowercase hex digits, then uppercases the
	/// result: byte 0x0A becomes "0a" and then "0A", giving 64 characters for the 32-byte digest.
	/// </summary>
	private string getHashSha256(string aString){
		byte[] bytes = Encoding.UTF8.GetBytes (aString); 
		SHA256Managed hashstring = new SHA256Managed ();
		byte[] hash = hashstring.ComputeHash(bytes);
		string hashString = string.Empty;

		foreach (byte x in hash)
		{
			hashString += String.Format("{0:x2}", x);
		}
		return hashString.ToUpper();

	}

	/// <summary>
	/// Shared by all instances and calls; whichever of OnReturnAndroidValue or postServer writes
	/// last wins.
	/// </summary>
	private static string resString = string.Empty;

}
