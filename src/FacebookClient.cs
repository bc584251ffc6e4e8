/*
 * Wraps the Facebook Unity SDK in static calls for init, login, profile, friend list, profile
 * picture, link sharing and friend invites. Each request method starts a coroutine on
 * App.Behaviour that makes the SDK call with a callback setting a captured isDone flag. The
 * coroutine yields each frame until that flag is set, then runs the caller's optional callback.
 * Results land in shared static state: the friend list and its ID dictionary, the user name (also
 * cached in PlayerPrefs per user ID) and the downloaded picture. The small classes are LitJson
 * mapping targets for the returned JSON.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using LitJson;

using Facebook.Unity;
using UnityEngine.Networking;

/// <summary>
/// Field names in these classes must match the JSON keys, since LitJson maps values by member name.
/// </summary>
public class FBPage
{
	public string next;
}
public class FBFriend
{
	public string name;
	public string id;
    public UInt16 stage;
	public FBPictire picture;
}

public class FBPictire
{
	public PictireData data {
		get;
		set;
	}
}

public class PictireData
{
	public string url {
		get;
		set;
	}
	
	public bool is_silhouette {
		get;
		set;
	}
}

public class FB_Friends
{
	public FBFriend[] data;
	public FBPage paging;
}

public class FBPage2
{
	public string previous ;
	public string next;
}
public class FB_AppRequest
{
	public string to;
	public string request;
}

public class FacebookClient
{
    private const string Facebook_APP_ID					= " YOUR_FACEBOOK_APP_ID";  //釋出FB APPID(占格加 APPID 的原因不明,保留之)
    const int MajorVersion								= 2;
	const int MinorVersion								= 5;

	private static string _userName;

	//應用程式發送的訊息
    const string INVITE_MSG = "打造明星or成為明星? 現實版的\"明星養成\"等你來體驗!";

    public static FB_Friends FacebookFriendList = null;
	/// <summary>
	/// Maps friend ID to friend; it is rebuilt from the list on each successful friend request and
	/// read by SearchFriend.
	/// </summary>
	public static Dictionary<string , FBFriend> FriendDict = new Dictionary<string, FBFriend>();
    
	//發佈得到的回呼
	private static InitDelegate			initDelegate;
	private static HideUnityDelegate	hideUnityDelegate;
	private static FacebookDelegate<IShareResult> shareDelegate;
	private static FacebookDelegate<IShareResult> feedDelegate;

	public static void Init()
	{
		// Both init callbacks only log.
		InitDelegate onInitComplete = delegate
		{
			UnityEngine.Debug.Log("FB.Init completed.");
		};
		HideUnityDelegate onHideUnity = delegate(bool isGameShown)
		{
			UnityEngine.Debug.Log("Is game showing? " + isGameShown);
		};
		FB.Init(onInitComplete, onHideUnity, null);
    }	

	//登入/////////////////////////////////////////////////////////////////////////////////////////////
	public static void Login(System.Action callback) {
		App.Behaviour.StartCoroutine(CallFB_Login(callback));
	}
		
	private static IEnumerator CallFB_Login(System.Action callback) {
		// When already logged in, the dialog is skipped but the callback still runs.
		if (!IsLoggedIn) {

		string[] permissions = new string[]{ "public_profile" , "email", "user_friends" };

		bool isDone = false;
		// handleResult only logs failures; nothing in this callback stores the login result.
		FB.LogInWithReadPermissions(permissions, delegate(ILoginResult result) {
			handleResult (result);
			isDone = true;
		});

		while (!isDone) {
			yield return null;
		}
		}
		if (callback != null) {
			callback();
		}
	}


	private static void handleResult(IResult result) {
		string message;
		if (result == null) {
			message = "Null Response\n";
            CommonFunction.DebugError(message);
			return;
		}
		if (!string.IsNullOrEmpty(result.Error)) {
			message = "Error Response:\n" + result.Error;
            CommonFunction.DebugError(message);
			return;
		}
		// Only the null, error and empty cases are logged; a success builds its message without
		// logging it.
		if (!string.IsNullOrEmpty(result.RawResult)) {
			message = "Success Response:\n" + result.RawResult;
		}
		else {
			message = "Empty Response\n";
            CommonFunction.DebugError(message);
		}	
	}

	//ログアウト
	public static void Logout()
	{
		Facebook.Unity.FB.LogOut();
	}

	//用於儲存登入後的狀態
	public static bool IsLoggedIn{	get{ return FB.IsLoggedIn;}}


	//ユーザーID
    public static string UserId
    {
        get
        {
            // With no current access token, a fixed ID string is returned rather than an empty
            // one.
            return Facebook.Unity.AccessToken.CurrentAccessToken == null ? "000123" : Facebook.Unity.AccessToken.CurrentAccessToken.UserId;
        }
    }
    // アクセストークン
	public static string AccessToken{get
		{
			return Facebook.Unity.AccessToken.CurrentAccessToken == null ? string.Empty : Facebook.Unity.AccessToken.CurrentAccessToken.TokenString;
		}	
	}
	// ユーザー名
	public static string UserName{
		get {
			// With no name in memory, a logged-in user's name comes from the PlayerPrefs key
			// FB_USER_NAME_{UserId}, written by FacebookProfileCallback, so a name saved earlier
			// is available before the profile request returns.
			if (string.IsNullOrEmpty(_userName)
				&& !string.IsNullOrEmpty(UserId)
				&& IsLoggedIn)
			{
				return PlayerPrefs.GetString(string.Format("FB_USER_NAME_{0}", UserId), string.Empty);
			}
				return _userName ?? string.Empty;
			}
	}

	//获取自己朋友列表/////////////////////////////////////////////////////////////
	public static void RequestGetFriends(System.Action callback) {
		App.Behaviour.StartCoroutine(CallFB_GetFriends(callback));
	}

	private static IEnumerator CallFB_GetFriends(System.Action callback) {
		// FriendDict keeps its old entries until the response replaces it.
		FacebookFriendList = null;//清空以前的
		Dictionary<string, string> parameters = new Dictionary<string, string> {{"fields", "name,picture"}};//指定抓什么值,這邊指定為使用者名稱與FB照片(但貌似無效)
		bool isDone = false;
		FacebookDelegate<IGraphResult> friendCallback = delegate(IGraphResult result){
			handleResult(result);
			ConvertJSONToFriendDataList(result);
			isDone = true;
		};
		FB.API("me/friends", HttpMethod.GET, friendCallback, parameters);
		while(!isDone){//回到主執行緒
			yield return null;	
		}

		if (callback != null){
			callback();
		}
	}

	//提示/////////////////////////////////////////////////////////////
	public static void Feed(string link, string title, string description, string picture, FacebookDelegate<IShareResult> callback) {
		
		// The caller's callback goes straight into the share chain, without the success and error
		// split that ShareLink adds.
		App.Behaviour.StartCoroutine(CallFB_SahreLink(link, title, description, picture, callback));
	}
	public static void ShareLink(string link, string title, string description, string picture, System.Action responseSuccess, System.Action responseError) {
		FacebookDelegate<IShareResult> callback = delegate(IShareResult result){
			CallbackFBFeed(result, responseSuccess, responseError);
		};
		App.Behaviour.StartCoroutine(CallFB_SahreLink(link, title, description, picture, callback));
	}

	
	private static IEnumerator CallFB_SahreLink(
		string link,
		string title,
		string description,
		string picture,
		FacebookDelegate<IShareResult> callback) {
		
		// The share dialog opens one frame after the call.
		yield return null;
		//提示得到的回呼
		FacebookDelegate<IShareResult> feedCallback = handleResult;
		feedCallback += callback;
		feedCallback += CallFB_SahreLink_GetExp;

		//FB提示的指令
		FB.ShareLink(
			new Uri(link),
			title,
			description,
			new Uri(picture),
			feedCallback
			);	
	}
	/// <summary>
	/// A null result calls neither callback. Success needs RawResult to parse as JSON with a
	/// boolean "posted" set to true; a parse failure, a missing key or false also calls neither
	/// callback.
	/// </summary>
	private static void CallbackFBFeed(IShareResult result, System.Action responseSuccess, System.Action responseError)
	{
		if (result == null) {
			return;
		}
		if (result.Error != null) {
			Debug.LogError("FB發文回傳錯誤：" + result.Error);
			if (responseError != null)
			{
				responseError();
			}
		} else {
			bool isSuccess = false;
			try
			{
				JsonData jdata = JsonMapper.ToObject(result.RawResult);
				JsonData posted = jdata["posted"];
			
				if(posted != null && posted.IsBoolean && (bool) posted){
				isSuccess = true;
				}
			}
			catch{
			}

			if (isSuccess && responseSuccess != null )
			{
				responseSuccess();
				
			}
		}
	}
	/// <summary>
	/// Uses the same "posted" check as CallbackFBFeed; only a confirmed post requests the share
	/// experience from PlayerControl.
	/// </summary>
	private static void CallFB_SahreLink_GetExp(IShareResult result)
	{
		if(result == null){
			return;
		}
		if (result.Error != null) {
			return;
		} else {
			bool isSuccess = false;
			try
			{
				JsonData jdata = JsonMapper.ToObject(result.RawResult);
				JsonData posted = jdata["posted"];
				
				if(posted != null && posted.IsBoolean && (bool) posted){
					isSuccess = true;
				}
			}
			catch{
			}

			if (isSuccess)
			{
				PlayerControl.CurrentControl.Send_Facebook_ShareLink_GetExp();
			}			
		}
	}
    private static void ConvertJSONToFriendDataList(IGraphResult result)
	{
		if (result == null) {
			return;
		}
		if (result.Error != null) {
			Debug.LogError(result.Error);
		} else {
			// Dictionary keys are friend IDs, so a repeated ID makes Dictionary.Add throw.
			FacebookFriendList = JsonMapper.ToObject<FB_Friends>(result.RawResult);
			if(FacebookFriendList == null){
				FriendDict = new Dictionary<string, FBFriend>();
			}else{
				FriendDict = new Dictionary<string, FBFriend>(FacebookFriendList.data.Length);
				foreach( FBFriend friend in FacebookFriendList.data ){
					FriendDict.Add(friend.id, friend);
				}
			}
		}
	}
    public static FBFriend SearchFriend(string fbID)
    {
		// Returns null for an empty ID or for an ID not in FriendDict.
		if (string.IsNullOrEmpty(fbID))
		{
			return null;
		}

        FBFriend aFriend;
		FriendDict.TryGetValue(fbID, out aFriend);
		return aFriend;
    }
		
	public string FriendListInfo{
		get{
			// Each friend adds a block with its id and name; with no list the result is an empty
			// string.
			if(FacebookFriendList != null){
                string strFriendList = string.Empty;
                for (int i = 0; i < FacebookFriendList.data.Length; i++)
                {
					strFriendList += string.Format("\nid: {0}\nname: {1}\n", FacebookFriendList.data[i].id, FacebookFriendList.data[i].name);
				}
				return strFriendList;
			}
			return string.Empty;
		}
	}
    /// <summary>
    /// 回傳FB個人資訊
    /// </summary>
    /// <param name="callback"></param>
    public static void RequestGetProfile(System.Action callback)
    {
        App.Behaviour.StartCoroutine(CallFB_GetProfile(callback));
    }
    public static IEnumerator CallFB_GetProfile(System.Action callback) {
		bool isDone = false;
		FacebookDelegate<IGraphResult> apiCallback = delegate(IGraphResult result){
			handleResult(result);
			FacebookProfileCallback(result);
			isDone = true;
		};
        // The fields are given in the path, so the parameters argument is null.
        FB.API("me?fields=id,name,picture", HttpMethod.GET, apiCallback,null);

		while(!isDone){//回到主執行緒
			yield return null;
		}
		if (callback != null){
			callback();
		}
	}
    private static void FacebookProfileCallback(IGraphResult result) {
		// The error case only logs and keeps any earlier _userName, which is then written to
		// PlayerPrefs again below.
		if (result.Error != null) {
			Debug.LogError(result.Error);
		} else if (!IsLoggedIn) {
			Debug.LogError("尚未登入FB");
		} else {
			JsonData jdata = null;

			// Reset first so that a failed parse leaves no stale name.
			_userName = null;
			try {
				jdata = JsonMapper.ToObject(result.RawResult);
				_userName = (string) jdata["name"];
			}catch(Exception ex) {
				Debug.LogError(ex.Message);
			}

			if (jdata != null && string.IsNullOrEmpty(_userName)) {
				Debug.LogError("無法獲取FB姓名");	
			}
		}
		// Saved under the same key that UserName reads from.
		if (!string.IsNullOrEmpty(_userName))
		{
			PlayerPrefs.SetString(string.Format("FB_USER_NAME_{0}", UserId), _userName);
		}
	}
    public static Texture2D Picture { get; private set; }
    public static byte[] PictureBytes { get; private set; }

    /// <summary>
    /// Returned as an IEnumerator for the caller to run as a coroutine. It tries at most three
    /// times, one second apart. Success needs a texture and a non-empty body, and the bytes are
    /// copied out before the request is disposed. Each failure clears Picture and PictureBytes, so
    /// after three failures both are null.
    /// </summary>
    public static IEnumerator RequestGetPicture(string facebookUserId)
    {
        if (string.IsNullOrEmpty(facebookUserId))
        {
            yield break;
        }
        string pictureUrl = "https://graph.facebook.com/" + facebookUserId + "/picture?width=320&height=320";
        for (int i = 0; i < 3; i++)
        {
            UnityWebRequest loader = new UnityWebRequest(pictureUrl, UnityWebRequest.kHttpVerbGET, new DownloadHandlerTexture(), null);
            yield return loader.Send();
            var texture = DownloadHandlerTexture.GetContent(loader);
            if (texture && loader.downloadHandler.data.Length > 0)
            {
                Picture = texture;
                PictureBytes = new byte[loader.downloadHandler.data.Length];
                Array.Copy(loader.downloadHandler.data, PictureBytes, loader.downloadHandler.data.Length);
                loader.Dispose();
                yield break;
            }
            Picture = null;
            PictureBytes = null;
            Debug.LogError("獲取FB頭圖失敗：{0}" + loader.error);
            loader.Dispose();
            yield return new WaitForSeconds(1.0f);
        }
    }


	//发送對象/////////////////////////////////////////////////////////////
	public static void InviteFriends() {		
		App.Behaviour.StartCoroutine(CallFB_InviteFriends());
	}

    /// <summary>
    /// 叫出選取邀請好友畫面
    /// </summary>
    /// <returns></returns>
	private static IEnumerator CallFB_InviteFriends() {
		bool isDone = false;
		IAppRequestResult doneResult = null;
		FB.AppRequest(
			INVITE_MSG,
			null,
			null,
			null,
			null,
			string.Empty,
			string.Empty,
			delegate(IAppRequestResult result)
			{
				doneResult = result;
				isDone = true;
			}
		);
		while(!isDone){//回到主執行緒
			yield return null;
		}
		// An error or an empty result picks no one.
		if (!string.IsNullOrEmpty(doneResult.Error) || string.IsNullOrEmpty(doneResult.RawResult))
		{
			yield break;
		}
		// "to" holds the chosen IDs as one comma-separated string.
		FB_AppRequest selectFriends = JsonMapper.ToObject<FB_AppRequest>(doneResult.RawResult);//解析得到的選取好友資訊
		if (selectFriends.to == null || selectFriends.to.Length <= 0)
		{
			yield break;
		}
		//叫出發送邀請畫面
		isDone = false;
		doneResult = null;
		// The comma-split IDs become the recipients; this second result is only logged.
		FB.AppRequest(
			INVITE_MSG,
			selectFriends.to.Split(new char[] { ',' }),
			null,
			null,
			null,
			string.Empty,
			string.Empty,
			delegate(IAppRequestResult result) {
				handleResult(result);
				doneResult = result;
				isDone = true;
			});
		while(!isDone){//回到主執行緒
			yield return null;
		}
	}	
}
