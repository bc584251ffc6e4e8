// Stand-in for Prime31's Etcetera plugin for Android (EtceteraAndroid, EtceteraAndroidManager,
// EtceteraAndroidEventListener): there is no device here. It prints what it was asked (text to speech, local
// notifications, share sheet, album and camera pickers); no picture is ever picked. textureFromFileAtPath loads the file.
using System;
using System.IO;
using UnityEngine;

public static class EtceteraAndroid
{
	public static void initTTS()
	{
		Debug.Log("[EtceteraAndroid] initTTS");
	}

	// Answers the request code, which identifies the notification for cancelNotification.
	public static int scheduleNotification(int secondsFromNow, string title, string subtitle, string tickerText, string extraData, int requestCode)
	{
		Debug.Log("[EtceteraAndroid] scheduleNotification #" + requestCode + " in " + secondsFromNow + " s: " + title + " / " + subtitle);
		return requestCode;
	}

	public static void cancelNotification(int requestCode)
	{
		Debug.Log("[EtceteraAndroid] cancelNotification #" + requestCode);
	}

	public static void shareWithNativeShareIntent(string text, string subject, string chooserTitle, string fileUri = null)
	{
		Debug.Log("[EtceteraAndroid] shareWithNativeShareIntent text=\"" + text + "\" subject=\"" + subject + "\" chooser=\"" + chooserTitle + "\" file=" + fileUri);
	}

	public static void promptForPictureFromAlbum(string name)
	{
		Debug.Log("[EtceteraAndroid] promptForPictureFromAlbum " + name + ": nothing picked");
	}

	public static void promptToTakePhoto(string name)
	{
		Debug.Log("[EtceteraAndroid] promptToTakePhoto " + name + ": nothing taken");
	}

	public static void scaleImageAtPath(string path, float scale)
	{
		Debug.Log("[EtceteraAndroid] scaleImageAtPath " + path + " x" + scale);
	}

	// Null when the file is missing or is not a PNG/JPEG.
	public static Texture2D textureFromFileAtPath(string path)
	{
		if (!File.Exists(path))
		{
			return null;
		}
		Texture2D texture = new Texture2D(1, 1);
		return texture.LoadImage(File.ReadAllBytes(path)) ? texture : null;
	}
}

#pragma warning disable 0067 // never raised: no picture is picked here.
public static class EtceteraAndroidManager
{
	public static event Action<string> albumChooserSucceededEvent;
	public static event Action<string> photoChooserSucceededEvent;
}
#pragma warning restore 0067

// The plugin's component that receives the device's messages; nothing arrives here.
public class EtceteraAndroidEventListener : MonoBehaviour
{
}
