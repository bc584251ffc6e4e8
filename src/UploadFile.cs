/*
 * Builds multipart/form-data POST bodies by hand and sends them synchronously with HttpWebRequest.
 * Each static method writes form fields, then a boundary, then any file parts into a MemoryStream,
 * copies the whole body to the request stream with ContentLength set, and reads the reply.
 * UploadOneFile and UploadFilesToRemoteUrl return the response text or a prefixed failure message,
 * UploadForm returns the text or the bare exception message, and Upload returns success and hands
 * back raw response bytes. Every call blocks the calling thread until the server replies.
 */
using System;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Text;

/// <summary>
/// 使用 HttpWebRequest 上傳檔案到 Server
/// </summary>
public class UploadFile : UnityEngine.MonoBehaviour {
    private string path;
    private string[] FilePaths;
    private string id;

    private void Awake() {
        FilePaths = new string[] { UnityEngine.Application.dataPath + "/_ART/Image/UI/BOD_02.png" };
        id = "BOD_02.png";
    }

    /// <summary>
    /// 上傳單個檔案
    /// </summary>
    /// <param name="url">上傳位置</param>
    /// <param name="fileName">檔案名稱</param>
    /// <param name="fileData">檔案資料</param>
    /// <param name="param">額外資料</param>
    /// <returns></returns>
    public static string UploadOneFile(string url, string fileName, byte[] fileData, NameValueCollection param) {
        // Boundary is a fixed prefix plus the current tick count in hex, so it differs between
        // calls made at different ticks.
        var boundary = "------WebKitFormBoundary" + DateTime.Now.Ticks.ToString("x");

        HttpWebRequest request = WebRequest.Create(url) as HttpWebRequest;
        request.ContentType = string.Format("multipart/form-data; boundary={0}", boundary);
        request.Method = "POST";
        request.KeepAlive = true;
        request.Credentials = CredentialCache.DefaultCredentials;

        Stream stream = new MemoryStream();
        StringBuilder sb = new StringBuilder();
        // Each field becomes CRLF, --boundary, CRLF, a Content-Disposition line naming the key, a
        // blank line, then the value; the CRLF that starts the next part ends the previous value.
        foreach (string key in param.Keys) {
            sb.Append("\r\n");
            sb.Append(string.Format("--{0}\r\n", boundary));
            sb.Append(string.Format("Content-Disposition: form-data; name=\"{0}\";\r\n", key));
            sb.Append("\r\n");
            sb.Append(param[key]);
        }
        // With no fields nothing is written, so the body begins with the boundary line below.
        if (sb.Length > 0) {
            byte[] textData = Encoding.UTF8.GetBytes(sb.ToString());
            stream.Write(textData, 0, textData.Length);
        }

        sb.Remove(0, sb.Length);
        // This CRLF--boundary CRLF closes the last field value, opens the file part, and is
        // written again after the file data as the body's final bytes.
        byte[] boundaryBytes = Encoding.UTF8.GetBytes(string.Format("\r\n--{0}\r\n", boundary));
        stream.Write(boundaryBytes, 0, boundaryBytes.Length);

        //設定 FileName & ContentType
        string header = string.Format("Content-Disposition: form-data; name=\"{0}\"; filename=\"{1}\"\r\n Content-Type: application/octet-stream\r\n\r\n", Path.GetFileNameWithoutExtension(fileName), fileName);
        byte[] headerBytes = Encoding.UTF8.GetBytes(header);
        stream.Write(headerBytes, 0, headerBytes.Length);
        stream.Write(fileData, 0, fileData.Length);
        stream.Write(boundaryBytes, 0, boundaryBytes.Length);

        // 設定 Request 資料
        request.ContentLength = stream.Length;

        // Rewinds the MemoryStream and copies it into one array, written to the request in a
        // single call.
        stream.Position = 0L;
        byte[] buffer = new byte[stream.Length];
        stream.Read(buffer, 0, buffer.Length);
        stream.Close();
        // Connection or write failures here happen outside the try below and propagate to the
        // caller.
        request.GetRequestStream().Write(buffer, 0, buffer.Length);

        WebResponse response = null;
        string result = string.Empty;
        try {
            // GetResponse sends the request and blocks; an exception, including the WebException
            // HttpWebRequest throws for an error status, turns into the returned failure text.
            response = request.GetResponse();
            Stream rstream = response.GetResponseStream();
            // The true flag lets StreamReader pick the encoding from a byte-order mark, with UTF-8
            // otherwise.
            StreamReader reader = new StreamReader(rstream, true);
            result = reader.ReadToEnd();
            reader.Close();
            response.Close();
        } catch (Exception ex) {
            result = "上傳失敗：" + ex.Message;
            if (response != null) {
                response.Close();
            }
        }

        response = null;
        return result;
    }

    /// <summary>
    /// 上傳檔案
    /// </summary>
    /// <param name="url">上傳位置</param>
    /// <param name="filePaths">檔案的路徑</param>
    /// <param name="param">額外資料</param>
    /// <returns></returns>
    public static string UploadFilesToRemoteUrl(string url, System.Collections.IEnumerable filePaths, NameValueCollection param) {
        // Builds the same field section as UploadOneFile, then one part per file path.
        var boundary = "------WebKitFormBoundary" + DateTime.Now.Ticks.ToString("x");

        HttpWebRequest request = WebRequest.Create(url) as HttpWebRequest;
        request.ContentType = string.Format("multipart/form-data; boundary={0}", boundary);
        request.Method = "POST";
        request.KeepAlive = true;
        request.Credentials = CredentialCache.DefaultCredentials;

        Stream stream = new MemoryStream();
        StringBuilder sb = new StringBuilder();
        string format = string.Format("\r\n--{0}\r\nContent-Disposition: form-data; name=\"{{0}}\";\r\n\r\n{{1}}", boundary);
        foreach (string key in param.Keys) {
            sb.Append("\r\n");
            sb.Append(string.Format("--{0}\r\n", boundary));
            sb.Append(string.Format("Content-Disposition: form-data; name=\"{0}\";\r\n", key));
            sb.Append("\r\n");
            sb.Append(param[key]);
        }
        if (sb.Length > 0) {
            byte[] textData = Encoding.UTF8.GetBytes(sb.ToString());
            stream.Write(textData, 0, textData.Length);
        }

        sb.Remove(0, sb.Length);
        byte[] boundaryBytes = Encoding.UTF8.GetBytes(string.Format("\r\n--{0}\r\n", boundary));
        stream.Write(boundaryBytes, 0, boundaryBytes.Length);

        // Null or empty paths are skipped; each other path adds a part read from disk in 8192-byte
        // chunks, followed by a boundary line, so two files give fields, boundary, file1,
        // boundary, file2, boundary.
        foreach (string file in filePaths) {
            if (string.IsNullOrEmpty(file)) {
                continue;
            }

            //設定 FileName & ContentType
            string header = string.Format("Content-Disposition: form-data; name=\"{0}\"; filename=\"{1}\"\r\n Content-Type: application/octet-stream\r\n\r\n", Path.GetFileNameWithoutExtension(file), Path.GetFileName(file));
            byte[] headerBytes = Encoding.UTF8.GetBytes(header);
            stream.Write(headerBytes, 0, headerBytes.Length);

            //寫入檔案
            FileStream fs = new FileStream(file, FileMode.Open, FileAccess.Read);
            byte[] buffer = new byte[1024 * 8];
            int bytesRead = 0;
            while ((bytesRead = fs.Read(buffer, 0, buffer.Length)) != 0) {
                stream.Write(buffer, 0, bytesRead);
            }
            //寫入分割線
            stream.Write(boundaryBytes, 0, boundaryBytes.Length);
            fs.Close();
        }
        // 設定 Request 資料
        request.ContentLength = stream.Length;

        stream.Position = 0L;
        byte[] tempBuffer = new byte[stream.Length];
        stream.Read(tempBuffer, 0, tempBuffer.Length);
        stream.Close();
        // As in UploadOneFile, errors from opening the request stream are not caught here.
        request.GetRequestStream().Write(tempBuffer, 0, tempBuffer.Length);

        WebResponse response = null;
        string result = string.Empty;
        try {
            response = request.GetResponse();
            Stream rstream = response.GetResponseStream();
            StreamReader reader = new StreamReader(rstream, true);
            result = reader.ReadToEnd();
            reader.Close();
            response.Close();
        } catch (Exception ex) {
            result = "上傳失敗：" + ex.Message;
            if (response != null) {
                response.Close();
            }
        }

        response = null;
        return result;
    }

    /// <summary>
    /// 上傳檔案 (多型態)
    /// </summary>
    /// <param name="url">上傳位置</param>
    /// <param name="param">附帶資料</param>
    /// <returns></returns>
    public static string UploadForm(string url, NameValueCollection param) {
        //Windows的KeyWord，可以隨便改變
        var boundary = "------WebKitFormBoundary" + DateTime.Now.Ticks.ToString("x");

        // Sends only the field section, closed by a single boundary line, with no file part.
        HttpWebRequest request = WebRequest.Create(url) as HttpWebRequest;
        request.ContentType = string.Format("multipart/form-data; boundary={0}", boundary);
        request.Method = "POST";
        request.KeepAlive = true;
        request.Credentials = CredentialCache.DefaultCredentials;

        Stream stream = new MemoryStream();
        StringBuilder sb = new StringBuilder();
        foreach (string key in param.Keys) {
            sb.Append("\r\n");
            sb.Append(string.Format("--{0}\r\n", boundary));
            sb.Append(string.Format("Content-Disposition: form-data; name=\"{0}\";\r\n", key));
            sb.Append("\r\n");
            sb.Append(param[key]);
        }
        if (sb.Length > 0) {
            byte[] textData = Encoding.UTF8.GetBytes(sb.ToString());
            stream.Write(textData, 0, textData.Length);
        }

        sb.Remove(0, sb.Length);
        byte[] boundaryBytes = Encoding.UTF8.GetBytes(string.Format("\r\n--{0}\r\n", boundary));
        stream.Write(boundaryBytes, 0, boundaryBytes.Length);

        // 設定 Request 資料
        request.ContentLength = stream.Length;

        stream.Position = 0L;
        byte[] buffer = new byte[stream.Length];
        stream.Read(buffer, 0, buffer.Length);
        stream.Close();
        request.GetRequestStream().Write(buffer, 0, buffer.Length);

        WebResponse response = null;
        string result = string.Empty;
        try {
            response = request.GetResponse();
            Stream rstream = response.GetResponseStream();
            StreamReader reader = new StreamReader(rstream, true);
            result = reader.ReadToEnd();
            reader.Close();
            response.Close();
        } catch (Exception ex) {
            // Failure here yields the bare exception message, without the prefix the file uploads
            // add.
            result = ex.Message;
            if (response != null) {
                response.Close();
            }
        }

        response = null;
        return result;
    }

    /// <summary>
    /// 送出表單訊息
    /// </summary>
    /// <param name="url">目標網址</param>
    /// <param name="param">參數</param>
    /// <param name="responseData">回傳資料</param>
    /// <param name="error">錯誤資訊</param>
    /// <returns>是否成功</returns>
    public static bool Upload(string url, NameValueCollection param, out byte[] responseData, out string error) {
        // Both outs start null; true is returned only when no exception was caught and error stays
        // null.
        error = null;
        responseData = null;
        //Windows的KeyWord，可以隨便改變
        var boundary = "------WebKitFormBoundary" + DateTime.Now.Ticks.ToString("x");

        HttpWebRequest request = WebRequest.Create(url) as HttpWebRequest;
        request.ContentType = string.Format("multipart/form-data; boundary={0}", boundary);
        request.Method = "POST";
        request.KeepAlive = true;
        request.Credentials = CredentialCache.DefaultCredentials;

        Stream stream = new MemoryStream();
        StringBuilder sb = new StringBuilder();
        foreach (string key in param.Keys) {
            sb.Append("\r\n");
            sb.Append(string.Format("--{0}\r\n", boundary));
            sb.Append(string.Format("Content-Disposition: form-data; name=\"{0}\";\r\n", key));
            sb.Append("\r\n");
            sb.Append(param[key]);
        }
        if (sb.Length > 0) {
            byte[] textData = Encoding.UTF8.GetBytes(sb.ToString());
            stream.Write(textData, 0, textData.Length);
        }

        sb.Remove(0, sb.Length);
        byte[] boundaryBytes = Encoding.UTF8.GetBytes(string.Format("\r\n--{0}\r\n", boundary));
        stream.Write(boundaryBytes, 0, boundaryBytes.Length);

        // 設定 Request 資料
        request.ContentLength = stream.Length;

        stream.Position = 0L;
        byte[] buffer = new byte[stream.Length];
        stream.Read(buffer, 0, buffer.Length);
        stream.Close();
        request.GetRequestStream().Write(buffer, 0, buffer.Length);

        WebResponse response = null;
        try {
            response = request.GetResponse();
            Stream rstream = response.GetResponseStream();
            UnityEngine.Debug.Log(response.ContentLength);
            StreamReader reader = new StreamReader(rstream);
            // The buffer is sized from Content-Length and filled by looping Read until full or the
            // stream ends: a length of 10 arriving as 6 then 4 ends with offset 10. If the stream
            // ends early the rest stays zero; a length of -1, when the header is absent, makes the
            // allocation throw and sets error.
            byte[] buf = new byte[response.ContentLength];
            int offset = 0, read;
            while (offset < buf.Length && (read = rstream.Read(buf, offset, buf.Length - offset)) > 0) {
                offset += read;
            }
            responseData = buf;
            reader.Close();
        } catch (Exception ex) {
            // Unlike the other methods, the failure text goes to error rather than to the return
            // value.
            error = ex.Message;
            if (response != null) {
                response.Close();
            }
        }

        response = null;
        return error == null;
    }
}
