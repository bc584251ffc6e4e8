// Stand-ins for Unity's UnityEngine.WWW and WWWForm, and the fetch they share with
// UnityWebRequest: file:// URLs, plain paths and http(s):// URLs are read for real on a Task;
// isDone turns true when the answer is in; each answer is reported on the console in one line.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
    internal class WebFetch
    {
        static readonly HttpClient _client = new HttpClient();
        readonly CancellationTokenSource _cancel = new CancellationTokenSource();
        volatile bool _done;

        public readonly string url;
        public byte[] data;
        public string error;
        public long responseCode;
        public bool networkError;
        public bool isDone { get { return _done; } }

        readonly Action<WebFetch> _onDone;

        public WebFetch(string url, string method, byte[] body, Dictionary<string, string> headers, int timeout, Action<WebFetch> onDone = null)
        {
            this.url = url;
            _onDone = onDone;
            if (timeout > 0)
                _cancel.CancelAfter(timeout * 1000);
            Task.Run(() => Run(method, body, headers));
        }

        async Task Run(string method, byte[] body, Dictionary<string, string> headers)
        {
            try
            {
                if (url.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || url.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
                {
                    HttpRequestMessage request = new HttpRequestMessage(new HttpMethod(method), url);
                    if (body != null)
                        request.Content = new ByteArrayContent(body);
                    if (headers != null)
                        foreach (KeyValuePair<string, string> header in headers)
                            if (!request.Headers.TryAddWithoutValidation(header.Key, header.Value) && request.Content != null)
                                request.Content.Headers.TryAddWithoutValidation(header.Key, header.Value);
                    using (HttpResponseMessage response = await _client.SendAsync(request, _cancel.Token))
                    {
                        data = await response.Content.ReadAsByteArrayAsync(_cancel.Token);
                        responseCode = (long)response.StatusCode;
                        if (!response.IsSuccessStatusCode)
                            error = string.Format("HTTP/{0} {1} {2}", response.Version, responseCode, response.ReasonPhrase);
                    }
                }
                else
                {
                    string path = url.StartsWith("file:", StringComparison.OrdinalIgnoreCase) ? "/" + Uri.UnescapeDataString(url.Substring(5)).TrimStart('/') : url;
                    if (!File.Exists(path))
                        throw new FileNotFoundException("Cannot open file " + path);
                    data = await File.ReadAllBytesAsync(path, _cancel.Token);
                }
            }
            catch (OperationCanceledException)
            {
                // Abort cancels this same token, so an aborted request also ends here and reads as
                // a timeout with networkError set; UnityWebRequest reports an abort as an error of
                // its own.
                error = "Request timeout";
                networkError = true;
            }
            catch (Exception ex)
            {
                error = ex.Message;
                networkError = true;
            }
            Console.Out.WriteLine("[Web] " + method + " " + url + ": " + (error ?? (data == null ? 0 : data.Length) + " bytes"));
            if (_onDone != null)
                _onDone(this);
            _done = true;
        }

        public void Abort()
        {
            _cancel.Cancel();
        }
    }

    public class WWW : IDisposable
    {
        readonly WebFetch _fetch;
        AssetBundle _bundle;

        public WWW(string url) : this(url, null, null)
        {
        }

        public WWW(string url, WWWForm form) : this(url, form.data, form.headers)
        {
        }

        public WWW(string url, byte[] postData) : this(url, postData, new Dictionary<string, string> { { "Content-Type", "application/x-www-form-urlencoded" } })
        {
        }

        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            _fetch = new WebFetch(url, postData == null ? "GET" : "POST", postData, headers, 0);
        }

        public string url { get { return _fetch.url; } }
        public bool isDone { get { return _fetch.isDone; } }
        public string error { get { return isDone ? _fetch.error : null; } }

        public byte[] bytes
        {
            get { return isDone && _fetch.data != null ? _fetch.data : new byte[0]; }
        }

        public string text
        {
            get { return Encoding.UTF8.GetString(bytes); }
        }

        // A new texture each time; data that is not an image gives Unity's 8x8 stand-in size.
        public Texture2D texture
        {
            get
            {
                Texture2D texture = new Texture2D(2, 2);
                if (!texture.LoadImage(bytes))
                    texture = new Texture2D(8, 8);
                return texture;
            }
        }

        // The downloaded data as a bundle, made once.
        public AssetBundle assetBundle
        {
            get
            {
                if (_bundle == null && isDone && _fetch.error == null)
                    _bundle = new AssetBundle(url, bytes);
                return _bundle;
            }
        }

        public void Dispose()
        {
            _fetch.Abort();
        }

        // Escapes as a URL query value: UTF-8 bytes as %XX, a space as '+'.
        public static string EscapeURL(string s)
        {
            return s == null ? null : Uri.EscapeDataString(s).Replace("%20", "+");
        }
    }

    public class WWWForm
    {
        readonly StringBuilder _fields = new StringBuilder();

        public void AddField(string fieldName, string value)
        {
            if (_fields.Length > 0)
                _fields.Append('&');
            _fields.Append(WWW.EscapeURL(fieldName)).Append('=').Append(WWW.EscapeURL(value ?? string.Empty));
        }

        public void AddField(string fieldName, int i)
        {
            AddField(fieldName, i.ToString());
        }

        public byte[] data { get { return Encoding.UTF8.GetBytes(_fields.ToString()); } }

        public Dictionary<string, string> headers
        {
            get { return new Dictionary<string, string> { { "Content-Type", "application/x-www-form-urlencoded" } }; }
        }
    }
}
