// Stand-in for Prime31's Etcetera plugin for Android (EtceteraAndroid, EtceteraAndroidManager,
// EtceteraAndroidEventListener): there is no device here. It prints what it was asked (text to speech, local
// notifications, share sheet, album and camera pickers). The album picker picks the newest picture of the device's
// album folders (/sdcard/DCIM, /sdcard/Pictures) and raises albumChooserSucceededEvent at once, or is cancelled when
// there is none; there is no camera, so taking a photo is cancelled. textureFromFileAtPath loads the file.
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
		string picked = null;
		foreach (string folder in new[] { "/sdcard/DCIM", "/sdcard/Pictures" })
		{
			if (!Directory.Exists(folder)) continue;
			foreach (string file in Directory.GetFiles(folder, "*", SearchOption.AllDirectories))
			{
				string ext = Path.GetExtension(file).ToLowerInvariant();
				if ((ext == ".png" || ext == ".jpg" || ext == ".jpeg") && (picked == null || File.GetLastWriteTimeUtc(file) > File.GetLastWriteTimeUtc(picked)))
					picked = file;
			}
		}
		Debug.Log("[EtceteraAndroid] promptForPictureFromAlbum " + name + ": " + (picked ?? "cancelled, no picture in the album"));
		if (picked != null)
			EtceteraAndroidManager.AlbumChooserSucceeded(picked);
	}

	public static void promptToTakePhoto(string name)
	{
		Debug.Log("[EtceteraAndroid] promptToTakePhoto " + name + ": cancelled, no camera here");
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

#pragma warning disable 0067 // photoChooserSucceededEvent is never raised: there is no camera here.
public static class EtceteraAndroidManager
{
	public static event Action<string> albumChooserSucceededEvent;
	public static event Action<string> photoChooserSucceededEvent;

	internal static void AlbumChooserSucceeded(string path) { if (albumChooserSucceededEvent != null) albumChooserSucceededEvent(path); }
}
#pragma warning restore 0067

// The plugin's component that receives the device's messages; nothing arrives here.
public class EtceteraAndroidEventListener : MonoBehaviour
{
}
