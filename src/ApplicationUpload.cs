/*
 * Sends multipart/form-data POST requests with HttpWebRequest: form fields only, fields plus one
 * in-memory file, or fields plus files read from disk, and returns the server's reply as text or
 * raw bytes. Each builder writes the whole body into a MemoryStream first so Content-Length is
 * known before the request stream is opened, then reads the response synchronously.
 * UploadPlayerPicture uploads a picture for the current player and, on the server's success reply,
 * notifies the game server and stores the image.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

public class ApplicationUpload {
	public delegate void OnCompletedUploadPicture(Texture2D picture, byte[] pictureBytes);

	public ApplicationUpload() {}

	public static void UploadPlayerPicture(Texture2D picture, byte[] pictureBytes, Action delegateUpdate) {
		PlayerControl control = PlayerControl.CurrentControl;
		PlayerData playerData = control.PlayerData;
		// control and playerData are captured now; the callback checks that control still exists
		// (Unity null check), the game server is connected and the user is logged in before it
		// sends the completion message, stores the image and runs delegateUpdate.
		App.Behaviour.StartCoroutine(UploadPictureForm(playerData.CardID, playerData.FacebookUserID, picture, pictureBytes, (Texture2D image, byte[] imageBytes) => {
			if (control && control.IsGameServerConnected && Login.Instance.IsLogin) {
				control.Send_CompleteUploadImage(1);
				playerData.PersonalImage = image;
				if (delegateUpdate != null) {
					delegateUpdate();
				}
			}
		}));
	}

	/// <summary>
	/// All work happens before yield break, so the whole body runs inside the StartCoroutine call
	/// and no frame passes.
	/// </summary>
	private static IEnumerator UploadPictureForm(uint cardID, string facebookUserID, Texture2D image, byte[] imageBytes, OnCompletedUploadPicture callback) {
		string os = "Android";
		// Lowercase hex MD5 of the image bytes, 32 characters, sent as the "hash" field.
		byte[] hashBytes = MD5.Create().ComputeHash(imageBytes);
		StringBuilder hash = new StringBuilder();
		for (int i = 0; i < hashBytes.Length; i++) {
			hash.Append(hashBytes[i].ToString("x2"));
		}
		string url = Client.PictureIP + Downloader.EncodeUploadUrl("PhotoUpload.aspx");
		string fileName = string.Format("{0}.jpg", cardID);
		NameValueCollection param = new NameValueCollection();
		param.Add("id", cardID.ToString());
		param.Add("fbid", FacebookClient.UserId);
		param.Add("hash", hash.ToString());
		param.Add("os", os);
		param.Add("ver", AppSettings.AssetBundleVersion.ToString());
		string response = UploadFile.UploadOneFile(url, fileName, imageBytes, param);
		// The callback runs only on an exact reply such as "UploadSuccess 12345" for card ID
		// 12345; any other text, failure messages included, is dropped silently.
		if (response.CompareTo("UploadSuccess " + cardID) == 0 && callback != null) {
			callback(image, imageBytes);
		}
		yield break;
	}

	public static string UploadOneFile(string url, string fileName, byte[] fileData, NameValueCollection param) {
		// The boundary comes from the current tick count in hex, so each request gets its own.
		string boundary = "------WebKitFormBoundary" + DateTime.Now.Ticks.ToString("x");
		HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
		request.ContentType = string.Format("multipart/form-data; boundary={0}", boundary);
		request.Method = "POST";
		request.KeepAlive = true;
		request.Credentials = CredentialCache.DefaultCredentials;
		MemoryStream body = new MemoryStream();
		StringBuilder form = new StringBuilder();
		// Each field becomes "\r\n--boundary\r\nContent-Disposition: form-data;
		// name=\"key\";\r\n\r\nvalue"; a part ends without a newline because the next part begins
		// with "\r\n".
		foreach (string key in param.Keys) {
			form.Append("\r\n");
			form.Append(string.Format("--{0}\r\n", boundary));
			form.Append(string.Format("Content-Disposition: form-data; name=\"{0}\";\r\n", key));
			form.Append("\r\n");
			form.Append(param[key]);
		}
		if (form.Length > 0) {
			byte[] formBytes = Encoding.UTF8.GetBytes(form.ToString());
			body.Write(formBytes, 0, formBytes.Length);
		}
		form.Remove(0, form.Length);
		byte[] boundaryBytes = Encoding.UTF8.GetBytes(string.Format("\r\n--{0}\r\n", boundary));
		body.Write(boundaryBytes, 0, boundaryBytes.Length);
		// The file part's field name is the file name without extension: "12345.jpg" is sent as
		// field "12345" with filename "12345.jpg".
		string header = string.Format("Content-Disposition: form-data; name=\"{0}\"; filename=\"{1}\"\r\n Content-Type: application/octet-stream\r\n\r\n", Path.GetFileNameWithoutExtension(fileName), fileName);
		byte[] headerBytes = Encoding.UTF8.GetBytes(header);
		body.Write(headerBytes, 0, headerBytes.Length);
		body.Write(fileData, 0, fileData.Length);
		body.Write(boundaryBytes, 0, boundaryBytes.Length);
		// ContentLength must be set before GetRequestStream; buffering the body in memory makes
		// the length known, but the whole payload is held twice, in the stream and in the buffer.
		request.ContentLength = body.Length;
		body.Position = 0L;
		byte[] buffer = new byte[body.Length];
		body.Read(buffer, 0, buffer.Length);
		body.Close();
		// Failures while connecting or writing the request are not caught here and reach the
		// caller; only reading the response is guarded.
		using (Stream requestStream = request.GetRequestStream()) {
			requestStream.Write(buffer, 0, buffer.Length);
		}
		WebResponse response = null;
		string result = string.Empty;
		try {
			response = request.GetResponse();
			Stream responseStream = response.GetResponseStream();
			StreamReader reader = new StreamReader(responseStream, true);
			result = reader.ReadToEnd();
			reader.Close();
			response.Close();
		} catch (Exception e) {
			result = "上傳失敗：" + e.Message;
			if (response != null) {
				response.Close();
			}
		}
		response = null;
		return result;
	}

	/// <summary>
	/// Like UploadOneFile, but each non-empty path in filePaths is copied from disk into the body
	/// in 8 KB chunks and followed by a boundary; null or empty entries are skipped, and a missing
	/// file throws from FileStream.
	/// </summary>
	public static string UploadFilesToRemoteUrl(string url, IEnumerable filePaths, NameValueCollection param) {
		string boundary = "------WebKitFormBoundary" + DateTime.Now.Ticks.ToString("x");
		HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
		request.ContentType = string.Format("multipart/form-data; boundary={0}", boundary);
		request.Method = "POST";
		request.KeepAlive = true;
		request.Credentials = CredentialCache.DefaultCredentials;
		MemoryStream body = new MemoryStream();
		StringBuilder form = new StringBuilder();
		foreach (string key in param.Keys) {
			form.Append("\r\n");
			form.Append(string.Format("--{0}\r\n", boundary));
			form.Append(string.Format("Content-Disposition: form-data; name=\"{0}\";\r\n", key));
			form.Append("\r\n");
			form.Append(param[key]);
		}
		if (form.Length > 0) {
			byte[] formBytes = Encoding.UTF8.GetBytes(form.ToString());
			body.Write(formBytes, 0, formBytes.Length);
		}
		form.Remove(0, form.Length);
		byte[] boundaryBytes = Encoding.UTF8.GetBytes(string.Format("\r\n--{0}\r\n", boundary));
		body.Write(boundaryBytes, 0, boundaryBytes.Length);
		foreach (string filePath in filePaths) {
			if (string.IsNullOrEmpty(filePath)) {
				continue;
			}
			string header = string.Format("Content-Disposition: form-data; name=\"{0}\"; filename=\"{1}\"\r\n Content-Type: application/octet-stream\r\n\r\n", Path.GetFileNameWithoutExtension(filePath), Path.GetFileName(filePath));
			byte[] headerBytes = Encoding.UTF8.GetBytes(header);
			body.Write(headerBytes, 0, headerBytes.Length);
			FileStream fileStream = new FileStream(filePath, FileMode.Open, FileAccess.Read);
			byte[] chunk = new byte[8192];
			int bytesRead;
			while ((bytesRead = fileStream.Read(chunk, 0, chunk.Length)) != 0) {
				body.Write(chunk, 0, bytesRead);
			}
			body.Write(boundaryBytes, 0, boundaryBytes.Length);
			fileStream.Close();
		}
		request.ContentLength = body.Length;
		body.Position = 0L;
		byte[] buffer = new byte[body.Length];
		body.Read(buffer, 0, buffer.Length);
		body.Close();
		using (Stream requestStream = request.GetRequestStream()) {
			requestStream.Write(buffer, 0, buffer.Length);
		}
		WebResponse response = null;
		string result = string.Empty;
		try {
			response = request.GetResponse();
			Stream responseStream = response.GetResponseStream();
			StreamReader reader = new StreamReader(responseStream, true);
			result = reader.ReadToEnd();
			reader.Close();
			response.Close();
		} catch (Exception e) {
			result = "上傳失敗：" + e.Message;
			if (response != null) {
				response.Close();
			}
		}
		response = null;
		return result;
	}

	/// <summary>
	/// Sends only the form fields; on failure it returns the bare exception message, without the
	/// prefix the two methods above use.
	/// </summary>
	public static string UploadForm(string url, NameValueCollection param) {
		string boundary = "------WebKitFormBoundary" + DateTime.Now.Ticks.ToString("x");
		HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
		request.ContentType = string.Format("multipart/form-data; boundary={0}", boundary);
		request.Method = "POST";
		request.KeepAlive = true;
		request.Credentials = CredentialCache.DefaultCredentials;
		MemoryStream body = new MemoryStream();
		StringBuilder form = new StringBuilder();
		foreach (string key in param.Keys) {
			form.Append("\r\n");
			form.Append(string.Format("--{0}\r\n", boundary));
			form.Append(string.Format("Content-Disposition: form-data; name=\"{0}\";\r\n", key));
			form.Append("\r\n");
			form.Append(param[key]);
		}
		if (form.Length > 0) {
			byte[] formBytes = Encoding.UTF8.GetBytes(form.ToString());
			body.Write(formBytes, 0, formBytes.Length);
		}
		form.Remove(0, form.Length);
		byte[] boundaryBytes = Encoding.UTF8.GetBytes(string.Format("\r\n--{0}\r\n", boundary));
		body.Write(boundaryBytes, 0, boundaryBytes.Length);
		request.ContentLength = body.Length;
		body.Position = 0L;
		byte[] buffer = new byte[body.Length];
		body.Read(buffer, 0, buffer.Length);
		body.Close();
		using (Stream requestStream = request.GetRequestStream()) {
			requestStream.Write(buffer, 0, buffer.Length);
		}
		WebResponse response = null;
		string result = string.Empty;
		try {
			response = request.GetResponse();
			Stream responseStream = response.GetResponseStream();
			StreamReader reader = new StreamReader(responseStream, true);
			result = reader.ReadToEnd();
			reader.Close();
			response.Close();
		} catch (Exception e) {
			result = e.Message;
			if (response != null) {
				response.Close();
			}
		}
		response = null;
		return result;
	}

	/// <summary>
	/// Returns true with the reply bytes in responseData when no exception occurs; otherwise false,
	/// with the message in error and responseData left null.
	/// </summary>
	public static bool Upload(string url, NameValueCollection param, out byte[] responseData, out string error) {
		error = null;
		responseData = null;
		string boundary = "------WebKitFormBoundary" + DateTime.Now.Ticks.ToString("x");
		HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
		request.ContentType = string.Format("multipart/form-data; boundary={0}", boundary);
		request.Method = "POST";
		request.KeepAlive = true;
		request.Credentials = CredentialCache.DefaultCredentials;
		MemoryStream body = new MemoryStream();
		StringBuilder form = new StringBuilder();
		foreach (string key in param.Keys) {
			form.Append("\r\n");
			form.Append(string.Format("--{0}\r\n", boundary));
			form.Append(string.Format("Content-Disposition: form-data; name=\"{0}\";\r\n", key));
			form.Append("\r\n");
			form.Append(param[key]);
		}
		if (form.Length > 0) {
			byte[] formBytes = Encoding.UTF8.GetBytes(form.ToString());
			body.Write(formBytes, 0, formBytes.Length);
		}
		form.Remove(0, form.Length);
		byte[] boundaryBytes = Encoding.UTF8.GetBytes(string.Format("\r\n--{0}\r\n", boundary));
		body.Write(boundaryBytes, 0, boundaryBytes.Length);
		request.ContentLength = body.Length;
		body.Position = 0L;
		byte[] buffer = new byte[body.Length];
		body.Read(buffer, 0, buffer.Length);
		body.Close();
		request.GetRequestStream().Write(buffer, 0, buffer.Length);
		WebResponse response = null;
		try {
			response = request.GetResponse();
			Stream responseStream = response.GetResponseStream();
			Debug.Log(response.ContentLength);
			StreamReader reader = new StreamReader(responseStream);
			// The buffer is sized from the response's Content-Length; the loop reads until it is
			// full or the stream ends, so a shorter body leaves trailing zero bytes.
			byte[] data = new byte[response.ContentLength];
			int offset = 0;
			int bytesRead;
			while (offset < data.Length && (bytesRead = responseStream.Read(data, offset, data.Length - offset)) > 0) {
				offset += bytesRead;
			}
			responseData = data;
			// The reader wraps responseStream and serves only to close it.
			reader.Close();
		} catch (Exception e) {
			error = e.Message;
			if (response != null) {
				response.Close();
			}
		}
		response = null;
		return error == null;
	}
}
