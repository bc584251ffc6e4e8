/*
 * Test screen for an Android video recorder and uploader reached through AndroidJavaObject. Start
 * creates it with the activity and a 426x240 video size. Buttons start and end preview, record to
 * a file under persistentDataPath named by the text field, stop recording, and start an upload
 * whose result arrives in UploadCallback.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using presto;

public class VideoUpload : MonoBehaviour {
	private AndroidJavaObject 	uploader;
	private AndroidJavaObject 	activity;
	StateObject client;
	// Use this for initialization
	private string savename = "myvideo.mp4";
	private string sinfo = string.Empty;
	void Start () {
		AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"); 
		activity = unityPlayer.GetStatic<AndroidJavaObject> ("currentActivity");
		uploader = new AndroidJavaObject ("com.wanbantest.glviewlibrary.VideoRecordUploader", activity);
		uploader.Call ("SetVideoSize", 426, 240);
	}
	
	// Update is called once per frame
	void Update () {

	}
	
	IEnumerator startPreview()
	{
		// Layout is set first, and preview starts 0.2 seconds later.
		uploader.Call ("SetViewLayout", 40, 400, 640, 360);
		yield return new WaitForSeconds (0.2f);
		uploader.Call ("StartPreview");
	}

	IEnumerator uploadFile(string fname) {
		sinfo = "start upload ... " + fname;
		string title = "test " + System.DateTime.Now.ToString();
		string desp = fname;
		string privacy = "public";
		try {
			uploader.Call ("UploadToYoutube", fname, title, desp, privacy, "tag1;temp");
		} catch(System.Exception e) {
			sinfo = e.Message;
			yield break;
		}

		string info = null;
		// Polls once per frame until the uploader reports non-empty info, with no time limit.
		while(true) {
			info = uploader.Call<string>("GetLastInfo");
			if(string.IsNullOrEmpty(info))
				yield return null;
			else
				break;
		}
		// "Upload OK" means success, so the video id is shown; any other text is shown as the
		// error.
		if(info == "Upload OK") {
			sinfo = uploader.Call<string>("GetVideoId");
		} else {
			sinfo = info;
		}
	}
	
	private void UploadCallback(string msg) {
		if(msg == "Upload OK") {
			sinfo = "callback: " + uploader.Call<string>("GetVideoId");
		} else {
			sinfo = msg;
		}
	}

	IEnumerator uploadFileFromUnity(string fname) {
		sinfo = "start upload from Unity ... " + fname;
		string title = "test " + System.DateTime.Now.ToString();
		string desp = fname;
		string privacy = "public";
		try {
			// The last two arguments name the game object and the method, UploadCallback, that
			// receive the result.
			uploader.Call("UploadToYoutubeFromUnity", fname, title, desp, privacy, "tag1;temp", "MainUI(Clone)", "UploadCallback");
		} catch (System.Exception e) {
			sinfo = e.Message;
		}
		yield break;
	}
	
	void OnGUI() 
	{
		if(GUI.Button (new Rect(20,20,160,100), "preview")) {
			StartCoroutine(startPreview());
		}
		if(GUI.Button (new Rect(200,20,160,100), "end preview")) {
			uploader.Call ("EndPreview");
		}
		// Recording and upload both use this name under persistentDataPath.
		savename = GUI.TextField(new Rect(20, 260, 300, 48), savename);
		GUI.TextArea(new Rect(700, 320, 400, 240), sinfo);
		if(GUI.Button(new Rect(380,20,160,100), "record")) {
			uploader.Call ("StartRecord", Application.persistentDataPath + "/" + savename);
			sinfo = "begin rec: " + Application.persistentDataPath + "/" + savename;
		}

		if(GUI.Button(new Rect(540,20,160,100), "stoprecord")) {
			uploader.Call ("EndRecord");
			sinfo = "end rec";
		}

		if(GUI.Button(new Rect(720,20,160,100), "start upload")) {
			StartCoroutine(uploadFileFromUnity(Application.persistentDataPath + "/" + savename));
		}
	}
}
