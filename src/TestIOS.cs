/*
 * Test screen that captures a UI camera into a pool of three render textures for recording, chat
 * or live sharing. Start points UI camera 2 at an offscreen texture, builds the pool in dict, and
 * shows the front camera's feed. While a share runs, Update calls OnPost each frame until
 * ChangeUsedTexture takes a free texture and renders the UI camera into it. onFrameApply returns a
 * texture to frees by id and asks for the next frame. When texPig is assigned, it stands in for
 * the pool.
 */
using UnityEngine;
using System.Collections;
using presto;
using UnityEngine.UI;
using System.Collections.Generic;
using System.IO;

public class TestIOS : MonoBehaviour {

	 const  int PUBLISH_KIND_RECORD  =   1;
	 const  int PUBLISH_KIND_CHAT    =   2;
	 const  int PUBLISH_KIND_LIVE    =   3;
	 const  string END_CHAT 			 =   "Chat Live End";
	 const  string END_LIVE   			 =   "Live End";
	 const  string END_RECORD 		 =   "Video Record End";
	 enum ShareType
	 {
		None = 0,
		Recording = PUBLISH_KIND_RECORD,
		Chat = PUBLISH_KIND_CHAT,
		Live = PUBLISH_KIND_LIVE
	}
	public Material matCam;
	public Texture2D texPig;
	public RawImage img; 
	public RawImage img2; 
	/// <summary>
	/// cam2D and camera2D hold the same three render textures, one typed as Texture and one as
	/// RenderTexture.
	/// </summary>
	Texture[] cam2D = new Texture[3];
	RenderTexture[] camera2D = new RenderTexture[3];
	private static string LIVE_ERR = "Err: ";
	private static string LIVE_CREATE = "Create: ";
	private static string LIVE_CREATE_ERR = "Create Err: ";
	private static string LIVE_START = "Start: ";
	private static string LIVE_START_ERR = "Start Err: ";
	private static string LIVE_ACTIVE = "Active: ";
	private static string LIVE_ACTIVE_TIMEOUT = "Active TimeOut: ";
	private static string LIVE_RETRY = "Please retry";
	/// <summary>
	/// Keyed by the low 32 bits of each render texture's native pointer, the same number the plugin
	/// returns in onFrameApply.
	/// </summary>
	Dictionary<int, Texinfo>  dict = new Dictionary<int, Texinfo>();
	/// <summary>
	/// Pool textures ready to draw, taken from the front; refilled with every pooled texture when a
	/// share or setIMG starts.
	/// </summary>
	List<Texinfo>  frees = new List<Texinfo>(); 
	private string serverHost = "192.168.33.109";
	internal class Texinfo
	{
		internal int id;
		internal Texture tex;
		internal RenderTexture rtex;
	}
	
	public Camera MainCamera;
	private RenderTexture rts;
	ShareType shareType = ShareType.None;
	bool isChatting = false;
	bool isLive = false;
	/// <summary>
	/// Frames skipped because no texture was free; shown by Update while a share is active.
	/// </summary>
	int dropnum = 0;
	string sinfo = string.Empty;
	string savename = "testrec.mp4";
	WebCamTexture webTex;
	/// <summary>
	/// Set when a new frame is wanted; cleared by OnPost once one is rendered.
	/// </summary>
	bool waitDrop = false;
	/// <summary>
	/// The texture most recently drawn, or texPig when that is assigned.
	/// </summary>
	Texinfo used;
	string sid = string.Empty;
	int port = 32344;

	void Start () {
		RenderShare.LogingUIisSet = true;
		rts = new RenderTexture(640,1136, 24) ;//新增一張"RenderTexture",設定大小。
		rts.name = "Cameratexture";	//更改RenderTexture的名稱

		UGUI.Hierarchies [2].canvas.gameObject.SetActive(true);
		UGUI.Hierarchies [2].camera.targetTexture = rts;
		// UI camera 2 renders here with a 24-bit depth buffer and a transparent background; the
		// pool textures below have no depth buffer.
		UGUI.Hierarchies [2].camera.targetTexture.Create();
		UGUI.Hierarchies [2].camera.backgroundColor = new Color(0, 0, 0, 0);
		if(texPig)
		{
			used = new Texinfo();
			// Same truncated pointer as used for the dict keys.
			used.id =  (int)(texPig).GetNativeTexturePtr().ToInt64();
			used.tex = texPig;
			Debug.Log(used.id);
		}
		for(int i = 0; i < camera2D.Length; i++)
		{
			RenderTexture cam = new RenderTexture(640,1136, 0, RenderTextureFormat.ARGB32);
			cam.filterMode = FilterMode.Trilinear;
			cam.Create();
			cam2D[i] = cam;
			camera2D[i] = cam;
			Texinfo t = new Texinfo();
			System.IntPtr p = (camera2D[i]).GetNativeTexturePtr();
			t.id = (int)p.ToInt64();
			t.tex = cam2D[i];
			t.rtex = camera2D[i];
			dict.Add((int)p.ToInt64(), t);
		}
		for ( int index=0; index<WebCamTexture.devices.Length; index++)
		{
			if(WebCamTexture.devices[index].isFrontFacing == true)//前置鏡頭
			{
				// Each front-facing camera replaces webTex in turn, so with several the last one
				// is used.
				webTex = new WebCamTexture(UnityEngine.WebCamTexture.devices[index].name,640,1136,30);
				webTex.Play();
				if(UGUI.Hierarchies [2].layers[0].transform.Find("RawImage"))
				{
					(UGUI.Hierarchies [2].layers[0].transform.Find("RawImage")).GetComponent<RawImage>().texture = webTex; 
					img.texture =(UGUI.Hierarchies [2].layers[0].transform.Find("RawImage")).GetComponent<RawImage>().texture;
				}
			}
		}
	}
	
	// Update is called once per frame
	void Update () {
		if(shareType != ShareType.None && dropnum > 0)
		{
			sinfo = "drop frames: " + dropnum;
		}
		if(waitDrop)
			OnPost();
	}

	void OnApplicationPause(bool isPause)
	{
		if(isPause)
		{
			// Only stops capture; the chat, live and record buttons call Play again.
			webTex.Stop();
		}
	}
	void onFrameApply(string sid)
	{
		Debug.Log("sid Start:" + sid);

		// End notices carry no texture id and free nothing.
		if(sid == END_CHAT || sid == END_RECORD || sid == END_LIVE)
		{

			return;
		}
		if(!texPig)
		{
			// Any other reply must be the decimal id of a pool texture: text that is not a number
			// throws, and an id missing from dict throws KeyNotFoundException.
			int textureId	= int.Parse (sid);
			frees.Add(dict[textureId]);
			waitDrop = true;
			Debug.Log("sid End:" + sid);
		}

	}
	bool ChangeUsedTexture()
	{
		Debug.Log("ChangeUsedTexture() Start");
		// A live share draws nothing until OnLiveReply sees a "Create: " reply.
		if(shareType == ShareType.Live && !isLive)
		{
			return false;
		}
		if(texPig)
		{
			return true;
		}
		// With no free texture the frame counts as dropped and waitDrop stays set, so the next
		// Update tries again.
		if(frees.Count == 0)
		{
			dropnum ++;
			return false;
		}
		used = frees[0];
		frees.RemoveAt(0);

		RenderTexture cam = used.rtex;
		if(UGUI.Hierarchies [2].camera != null)
		{
			Debug.Log("渲染Camera");
			RenderTexture targetTexture =  UGUI.Hierarchies [2].camera.targetTexture;
			// The camera's own target is restored after rendering into the pool texture.
			UGUI.Hierarchies [2].camera.targetTexture = cam;
			UGUI.Hierarchies [2].camera.Render();
			UGUI.Hierarchies [2].camera.targetTexture = targetTexture;
		}
		
		Debug.Log("ChangeUsedTexture() End");
		return true;
	}
	void OnPost()
	{
		if(shareType != ShareType.None && ChangeUsedTexture())
		{
			Debug.Log("AddCameraFrame() Start");
			waitDrop = false;
			Debug.Log("AddCameraFrame() End");
		}
	}
	void SetImg()
	{
		// Shows the first free texture without removing it from frees.
		used = frees[0];
		
		RenderTexture cam = used.rtex;
		if(UGUI.Hierarchies [2].camera != null)
		{
			Debug.Log("渲染Camera");
			RenderTexture targetTexture =  UGUI.Hierarchies [2].camera.targetTexture;
			UGUI.Hierarchies [2].camera.targetTexture = cam;
			UGUI.Hierarchies [2].camera.Render();
			img2.texture =  UGUI.Hierarchies [2].camera.targetTexture;
			UGUI.Hierarchies [2].camera.targetTexture = targetTexture;
		}
		
	}
	private void UploadCallback(string msg) {
	}

	IEnumerator uploadFileFromUnity(string fname) {
		sinfo = "start upload from Unity ... " + fname;
		string title = "test " + System.DateTime.Now.ToString();
		string desp = fname;
		string privacy = "public";
		try {
		} catch (System.Exception e) {
			sinfo = e.Message;
		}
		yield break;
	}
	
	private void OnLiveReply(string res)
	{
		sinfo = res;
		// A "Create: " reply marks the live stream as created, which lets ChangeUsedTexture draw
		// frames.
		if(sinfo.StartsWith(LIVE_CREATE)) {
			isLive = true;
		} else if(sinfo.StartsWith(LIVE_ACTIVE)) {
			sid = sinfo.Substring(LIVE_ACTIVE.Length);
		}
	}
	
	void OnGUI() 
	{
		if(GUI.Button (new Rect(20,20,160,100), "chat")) {
			// Only one share runs at a time; pressing another while one is active returns from
			// OnGUI at once.
			if(shareType != ShareType.None)
				return;
			try {
				webTex.Play();
				shareType = ShareType.Chat;
				dropnum = 0;
				sinfo = "chatting";
				waitDrop = true;
				
			} catch (System.Exception e) {
				sinfo = e.Message;
			}
			// The pool is refilled even if starting the camera threw.
			frees.Clear();
			
			foreach (Texinfo kv in dict.Values)
				frees.Add(kv);
		}
		if(GUI.Button (new Rect(20,160,160,100), "live")) {
			if(shareType != ShareType.None)
				return;
			try {
				string t = "test " + System.DateTime.Now.ToString();
				webTex.Play();

				shareType = ShareType.Live;
				dropnum = 0;
				sinfo = "live show";
				isLive = false;
				waitDrop = true;
			} catch (System.Exception e) {
				sinfo = e.Message;
			} 
			frees.Clear();

			foreach (Texinfo kv in dict.Values)
				frees.Add(kv);
		}
		if(GUI.Button (new Rect(200,160,160,100), "setIMG")) {



			frees.Clear();
			foreach (Texinfo kv in dict.Values)
				frees.Add(kv);
			SetImg();
			Debug.Log("OpenCamera");
		}
		if(GUI.Button (new Rect(200,20,160,100), "record")) {
			if(shareType != ShareType.None)
				return;
			try {
				string fn = Application.persistentDataPath + "/" + savename;
				// A previous recording at the same path is removed first.
				if(File.Exists(fn))
				{
					File.Delete(fn);
				}
				shareType = ShareType.Recording;
				dropnum = 0;
				webTex.Play();
				waitDrop = true;
			} catch (System.Exception e) {
				sinfo = e.Message;
			} 
			frees.Clear();
			foreach (Texinfo kv in dict.Values)
				frees.Add(kv);
		}
		if(GUI.Button(new Rect(380,20,160,100), "upload")) {
			StartCoroutine(uploadFileFromUnity(Application.persistentDataPath + "/" + savename));
		}

		if(GUI.Button(new Rect(560,20,160,100), "end share")) {
			if(shareType != ShareType.None) {
				// Stops per-frame drawing by clearing waitDrop; frees is refilled on the next
				// start.
				shareType = ShareType.None;
				sinfo = string.Empty;
				waitDrop = false;
			}
		}
		GUI.Label(new Rect(200,140,400,32), sinfo);
		
		serverHost = GUI.TextField(new Rect(200, 180, 300, 32), serverHost);
		if (sid.Length > 0) {
			GUI.Label(new Rect(400, 140, 300, 60), sid);
		}
	}
}
