/*
 * Static helpers that load JSON from Resources or raw UTF-8 bytes through LitJson, and build
 * versioned download URLs and streaming-asset paths. Load failures are logged and return the
 * default value instead of throwing.
 */
using System;
using System.IO;
using UnityEngine;
using LitJson;
	
public static class TCommon
{
	public static T LoadJsonAtResources<T>(String resPath)
	{
		T data = default(T);
		// Resources.Load takes paths without an extension, so "Data/config.json" becomes
		// "Data/config".
		string filePath = resPath.Substring(0, resPath.Length - Path.GetExtension(resPath).Length);
		TextAsset text = Resources.Load(filePath, typeof(TextAsset)) as TextAsset;

		if(text == null || text.bytes == null || text.bytes.Length == 0)
		{
			Debug.LogError("載入檔案失敗：" + resPath);
		}
		else
		{
			data = LoadJson<T>(text.bytes);
			
			if(data == null)
			{
				Debug.LogError(string.Format("讀取檔案失敗：{0}", resPath));
			}
		}
		
		return data;
	}
	
	public static T LoadJson<T>(byte[] bytes)
	{
		T data = default(T);

		if(bytes == null)
		{
			Debug.LogError("讀取資料失敗：空資料");
			return data;
		}

		try
		{
			using(MemoryStream ms = new MemoryStream(bytes))
			{
				// StreamReader skips a UTF-8 byte order mark, which would otherwise come before
				// the JSON text.
				using(StreamReader stream = new StreamReader(ms, System.Text.Encoding.UTF8))
				{
					string json = stream.ReadToEnd();
					data = JsonMapper.ToObject<T>(json);
				}
			}
		}
		catch(Exception ex)
		{
			Debug.LogError(string.Format("讀取資料失敗：{0}", ex.Message));
			return data;
		}

		return data;
	}
	
	public static JsonData LoadJsonAtResources(String resPath)
	{
		JsonData data = null;
		string filePath = resPath.Substring(0, resPath.Length - Path.GetExtension(resPath).Length);
		TextAsset text = Resources.Load(filePath, typeof(TextAsset)) as TextAsset;

		if(text == null || text.bytes == null || text.bytes.Length == 0)
		{
			Debug.LogError("載入檔案失敗：" + resPath);
		}
		else
		{
			data = LoadJson(text.bytes);
			
			if(data == null)
			{
				Debug.LogError(string.Format("讀取檔案失敗：{0}", resPath));
			}
		}
		
		return data;
	}
	
	public static JsonData LoadJson(byte[] bytes)
	{
		if(bytes == null)
		{
			Debug.LogError("讀取失敗：null");
			return null;
		}

		JsonData data = null;
		
		try
		{
			using(MemoryStream ms = new MemoryStream(bytes))
			{
				using(StreamReader stream = new StreamReader(ms, System.Text.Encoding.UTF8))
				{
					string json = stream.ReadToEnd();
					data = JsonMapper.ToObject(json);
				}
			}
		}
		catch(Exception ex)
		{
			Debug.LogError(string.Format("讀取失敗：{0}", ex.Message));
			return data;
		}

		return data;
	}

	/// <summary>
	/// Only a "192.168." prefix is checked; other private ranges return false.
	/// </summary>
	public static bool IsPrivateIP(string strIP)
	{
		if(strIP.StartsWith("192.168."))
		{
			return true;
		}

		return false;
	}

	public static string EncodeDownloadUrl(string filePath)
	{
		long ticks = DateTime.Now.Ticks;
		// For filePath "a/b.bundle" this gives "android-{AssetBundleVersion}/a/b.bundle", before
		// the time query is added.
		string url = string.Format("{0}-{1}/{2}", "android", AppSettings.AssetBundleVersion, filePath);
		
		// Appends the current tick count as 16 hex digits, as a bare query or as "&t=" when
		// filePath already has a query, so each call produces a different URL.
		if(filePath.IndexOf('?') < 0)
		{
			return url + string.Format("?{0:x16}", ticks);
		}
		else
		{
			return url + string.Format("&t={0:x16}", ticks);
		}
	}

	public static string GetStreamingAssetPath(string assetPath)
	{
		// Path.Combine returns assetPath unchanged when it is rooted.
		string path = Path.Combine(Application.streamingAssetsPath, assetPath);

		return path;
	}
}
