/*
 * Test screen for an Android live-streaming publisher reached through AndroidJavaObject calls.
 * Start creates the publisher with the current activity. IMGUI buttons then set video size and
 * view layout, start and end preview, start a live stream, and wrap the publisher's texture in a
 * RawImage. Text replies arrive in OnLiveReply and are shown in a text area.
 */
using UnityEngine;
using System.Collections;
using presto;
using UnityEngine.UI;

public class Test1 : MonoBehaviour {
	private static string LIVE_ERR = "Err: ";
	private static string LIVE_CREATE = "Create: ";
	private static string LIVE_CREATE_ERR = "Create Err: ";
	private static string LIVE_START = "Start: ";
	private static string LIVE_START_ERR = "Start Err: ";
	private static string LIVE_ACTIVE = "Active: ";
	private static string LIVE_ACTIVE_TIMEOUT = "Active TimeOut: ";
	private static string LIVE_RETRY = "Please retry";
	
	public RawImage Pic;

	private Texture2D _inputTexture;
	private System.IntPtr _nativePtr;
	private AndroidJavaObject 	livemgr;
	private AndroidJavaObject 	activity;
	private bool drawSet = false;
	private string sinfo = string.Empty;
	private string sid = string.Empty;
	private int sizeW = 720;
	private int sizeH = 1080;
	private int layoutW = 640;
	private int layoutH = 480;
	
	private GUIStyle style = new GUIStyle();
	// Use this for initialization
	void Start () {
		AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"); 
		activity = jc.GetStatic<AndroidJavaObject> ("currentActivity");
		// Every button and the Update draw call go through this object, so Start must run before
		// them.
		livemgr = new AndroidJavaObject ("com.wanbantest.glviewlibrary.LiveStreamPublisher", activity);
	}
	
	// Update is called once per frame
	void Update () {
		if (drawSet) {
			// After InitAndroidStreamerObject the publisher is asked to draw once per frame.
			livemgr.Call("onDraw");
		}
	}

	private void OnLiveReply(string res)
	{
		sinfo = res;
		if(sinfo.StartsWith(LIVE_ACTIVE)) {
			// An "Active: " reply carries an id after the prefix; for "Active: abc", sid becomes
			// "abc" and is shown beside the start button.
			sid = sinfo.Substring(LIVE_ACTIVE.Length);
		}
	}
	private void OnGUI()
	{
		style.fontSize = 30;
		style.normal.textColor = Color.white;
		if (GUI.Button(new Rect(20,20,160,100), "add view")) {
			StartCoroutine(addView());
		}
		if (GUI.Button(new Rect(200,20,160,100), "preview")) {
			livemgr.Call ("StartPreview");
			sinfo = "preview";
		}
		if (GUI.Button(new Rect(380,20,160,100), "end preview")) {
			livemgr.Call ("EndPreview");
			sinfo = "end live";
		}
		if (GUI.Button(new Rect(560,20,160,100), "InitStreamObj")) {
			InitAndroidStreamerObject();
		}
		GUI.Label(new Rect(180, 140, 40, 20), "SizeW", style);
		// Text that is not a number, such as a field cleared mid-edit, reads as 0.
		int.TryParse(GUI.TextField(new Rect(300, 140, 100, 30), sizeW.ToString()), out sizeW);
		GUI.Label(new Rect(180, 200, 40, 20), "SizeH", style);
		int.TryParse(GUI.TextField(new Rect(300, 200, 100, 30), sizeH.ToString()), out sizeH);
		
		GUI.Label(new Rect(180, 260, 40, 20), "LayoutW", style);
		int.TryParse(GUI.TextField(new Rect(300, 260, 100, 30), layoutW.ToString()), out layoutW);
		GUI.Label(new Rect(180, 320, 40, 20), "LayoutH", style);
		int.TryParse(GUI.TextField(new Rect(300, 320, 100, 30), layoutH.ToString()), out layoutH);
		
		GUI.TextArea(new Rect(700, 320, 400, 240), sinfo);
		if (GUI.Button(new Rect(20,140,160,100), "start live")) {
			string t = "test " + System.DateTime.Now.ToString();
			// Besides the title and stream settings, this passes a game object name and the method
			// name OnLiveReply to receive replies.
			livemgr.Call ("StartLiveFromUnity", t, "test live movie", "unlisted", 
			              "720p", "LoginUI(Clone)", "OnLiveReply");
			sinfo = "start live";
		}
		if (sid.Length > 0) {
			GUI.Label(new Rect(200, 140, 400, 100), sid);
		}
	}

	private void InitAndroidStreamerObject()
	{
		int texptr = livemgr.Call<int>("GetTexturePtr");
		Debug.Log("texture pointer:"+ texptr);
		// Wraps the texture the publisher reports as 128x128 RGBA32 without mipmaps; the int
		// pointer is widened to IntPtr.
		var externalTexture = Texture2D.CreateExternalTexture(128, 128, TextureFormat.RGBA32, false, false, new System.IntPtr(texptr));
		Pic.texture = externalTexture;
		drawSet = true;
	}
	
	IEnumerator addView()
	{
		// The layout is set 0.2 seconds after the size, placing the view at 40, 400 with the typed
		// layout width and height.
		livemgr.Call ("SetVideoSize", sizeW, sizeH);
		yield return new WaitForSeconds (0.2f);
		livemgr.Call ("SetViewLayout", 40, 400, layoutW, layoutH);
		sinfo = "add view";
	}
}
