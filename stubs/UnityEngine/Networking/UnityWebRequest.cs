// Stand-in for Unity's UnityEngine.Networking.UnityWebRequest and its handlers: Send runs the
// request for real (file:// URLs, plain paths, http(s)://) on a Task; the operation it returns,
// and the request, are done when the answer is in.
using System;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine.Networking
{
    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        internal UnityWebRequestAsyncOperation()
        {
            doneFrame = int.MaxValue;
        }

        public UnityWebRequest webRequest { get; internal set; }
    }

    public class UnityWebRequest : IDisposable
    {
        public const string kHttpVerbGET = "GET";
        public const string kHttpVerbPOST = "POST";

        WebFetch _fetch;
        readonly Dictionary<string, string> _headers = new Dictionary<string, string>();

        public UnityWebRequest(string url, string method, DownloadHandler downloadHandler, UploadHandler uploadHandler)
        {
            this.url = url;
            this.method = method;
            this.downloadHandler = downloadHandler;
            this.uploadHandler = uploadHandler;
        }

        public static UnityWebRequest Get(string uri)
        {
            return new UnityWebRequest(uri, kHttpVerbGET, new DownloadHandlerBuffer(), null);
        }

        public static UnityWebRequest GetTexture(string uri)
        {
            return new UnityWebRequest(uri, kHttpVerbGET, new DownloadHandlerTexture(), null);
        }

        public string url { get; set; }
        public string method { get; set; }
        public int timeout { get; set; }
        public DownloadHandler downloadHandler { get; set; }
        public UploadHandler uploadHandler { get; set; }

        public bool isDone { get { return _fetch != null && _fetch.isDone; } }
        public string error { get { return isDone ? _fetch.error : null; } }
        public bool isNetworkError { get { return isDone && _fetch.networkError; } }
        public bool isHttpError { get { return isDone && _fetch.responseCode >= 400; } }
        public long responseCode { get { return isDone ? _fetch.responseCode : 0; } }

        /// <summary>
        /// Stores any name and value, even after sending; Unity throws on an empty name or once the
        /// request has been sent.
        /// </summary>
        public void SetRequestHeader(string name, string value)
        {
            _headers[name] = value;
        }

        /// <summary>
        /// Each call here starts a new fetch and returns a new operation; Unity throws if the
        /// request was already sent.
        /// </summary>
        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            UnityWebRequestAsyncOperation operation = new UnityWebRequestAsyncOperation { webRequest = this };
            byte[] body = uploadHandler == null ? null : uploadHandler.data;
            if (uploadHandler != null && uploadHandler.contentType != null && !_headers.ContainsKey("Content-Type"))
                _headers["Content-Type"] = uploadHandler.contentType;
            _fetch = new WebFetch(url, method, body, _headers, timeout, fetch =>
            {
                if (downloadHandler != null)
                    downloadHandler.data = fetch.data;
                operation.doneFrame = 0;
            });
            return operation;
        }

        public AsyncOperation Send()
        {
            return SendWebRequest();
        }

        public void Abort()
        {
            if (_fetch != null)
                _fetch.Abort();
        }

        /// <summary>
        /// Only aborts the fetch here; Unity's Dispose also disposes the download and upload
        /// handlers by default.
        /// </summary>
        public void Dispose()
        {
            Abort();
        }
    }

    public class DownloadHandler : IDisposable
    {
        public byte[] data { get; internal set; }

        public string text
        {
            get { return data == null ? null : Encoding.UTF8.GetString(data); }
        }

        public void Dispose()
        {
        }
    }

    public sealed class DownloadHandlerBuffer : DownloadHandler
    {
    }

    public sealed class DownloadHandlerTexture : DownloadHandler
    {
        // The texture read from the downloaded PNG/JPEG data; null when there is none.
        public Texture2D texture
        {
            get
            {
                Texture2D texture = new Texture2D(2, 2);
                return texture.LoadImage(data) ? texture : null;
            }
        }

        public static Texture2D GetContent(UnityWebRequest www)
        {
            DownloadHandlerTexture handler = www.downloadHandler as DownloadHandlerTexture;
            return handler == null ? null : handler.texture;
        }
    }

    public class UploadHandler : IDisposable
    {
        public byte[] data { get; protected set; }
        public string contentType { get; set; }

        public void Dispose()
        {
        }
    }

    public sealed class UploadHandlerRaw : UploadHandler
    {
        public UploadHandlerRaw(byte[] data)
        {
            this.data = data;
        }
    }
}
