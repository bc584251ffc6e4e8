// Stand-in file and picture server: plain HTTP on 127.0.0.1 (System.Net.HttpListener). GET serves a folder
// (Config.xml, UpdateList.xml, GameIP.xml, android-<version>/..., query strings ignored, see src/Downloader.cs);
// POST PhotoUpload.aspx takes the multipart picture that src/ApplicationUpload.cs sends and answers
// "UploadSuccess <cardID>"; GET PhotoDownload.aspx?id=<10-digit card>_<fbid> hands that picture back. POST
// GoogleAddPoint.aspx is the test money server of src/IAP.cs: it checks a Google Play purchase and answers 0 (credited),
// 1 (bad data or hash) or 2 (order already credited).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;

namespace Servers
{
    public class FileServer
    {
        public int Port { get; private set; }
        public string Root;
        public string PhotoDir;        // when set, pictures are also kept there as <10-digit card>.jpg
        public Action<string> Log = Console.WriteLine;

        readonly Dictionary<uint, byte[]> _photos = new Dictionary<uint, byte[]>();
        readonly HashSet<string> _orders = new HashSet<string>();
        public string MoneyKey = "YOUR_SERVER_KEY";    // the key the game hashes with (src/IAP.cs m_ServerKey)
        HttpListener _listener;

        public FileServer(string root, int port = 8089, string photoDir = null)
        {
            Root = Path.GetFullPath(root);
            Port = port;
            PhotoDir = photoDir;
        }

        public void Start()
        {
            if (Port == 0)
            {
                TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                Port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
            }
            if (PhotoDir != null && Directory.Exists(PhotoDir))
            {
                foreach (string file in Directory.GetFiles(PhotoDir, "*.jpg"))
                {
                    uint card;
                    if (uint.TryParse(Path.GetFileNameWithoutExtension(file), out card))
                        _photos[card] = File.ReadAllBytes(file);
                }
            }
            _listener = new HttpListener();
            _listener.Prefixes.Add(string.Format("http://127.0.0.1:{0}/", Port));
            _listener.Start();
            Thread accept = new Thread(AcceptLoop);
            accept.IsBackground = true;
            accept.Start();
            Log(string.Format("[file] serving {0} on http://127.0.0.1:{1}/", Root, Port));
        }

        public void Stop()
        {
            if (_listener != null)
                _listener.Close();
        }

        void AcceptLoop()
        {
            while (true)
            {
                HttpListenerContext context;
                try
                {
                    context = _listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                ThreadPool.QueueUserWorkItem(_ => Handle(context));
            }
        }

        void Handle(HttpListenerContext context)
        {
            HttpListenerRequest request = context.Request;
            string path = Uri.UnescapeDataString(request.Url.AbsolutePath).TrimStart('/');
            string note;
            int status;
            try
            {
                if (path.Equals("PhotoUpload.aspx", StringComparison.OrdinalIgnoreCase) && request.HttpMethod == "POST")
                    status = Upload(context, out note);
                else if (path.Equals("GoogleAddPoint.aspx", StringComparison.OrdinalIgnoreCase) && request.HttpMethod == "POST")
                    status = AddPoint(context, out note);
                else if (path.Equals("PhotoDownload.aspx", StringComparison.OrdinalIgnoreCase))
                    status = Download(context, out note);
                else
                    status = ServeFile(context, path, out note);
            }
            catch (Exception e)
            {
                note = e.Message;
                status = 500;
                try { Reply(context, 500, Encoding.UTF8.GetBytes(e.Message), "text/plain"); } catch (Exception) { } // the client may be gone
            }
            Log(string.Format("[file {0:HH:mm:ss}] {1} {2} -> {3} {4}", DateTime.Now, request.HttpMethod, request.RawUrl, status, note));
        }

        int ServeFile(HttpListenerContext context, string path, out string note)
        {
            string full = Path.GetFullPath(Path.Combine(Root, path));
            if (!full.StartsWith(Root + Path.DirectorySeparatorChar) || !File.Exists(full))
            {
                note = "not found";
                return Reply(context, 404, Encoding.UTF8.GetBytes("not found"), "text/plain");
            }
            byte[] data = File.ReadAllBytes(full);
            note = data.Length + " bytes";
            return Reply(context, 200, data, full.EndsWith(".xml") ? "text/xml" : "application/octet-stream");
        }

        // PhotoDownload.aspx?id=<10-digit card>_<fbid>: the picture is found by its card id.
        int Download(HttpListenerContext context, out string note)
        {
            string id = context.Request.QueryString["id"] ?? string.Empty;
            int cut = id.IndexOf('_');
            uint card;
            byte[] data = null;
            lock (_photos)
            {
                if (uint.TryParse(cut < 0 ? id : id.Substring(0, cut), out card))
                    _photos.TryGetValue(card, out data);
            }
            if (data == null)
            {
                note = "no picture for " + id;
                return Reply(context, 404, Encoding.UTF8.GetBytes("not found"), "text/plain");
            }
            note = string.Format("picture of {0}, {1} bytes", card, data.Length);
            return Reply(context, 200, data, "image/jpeg");
        }

        // The body (src/IAP.cs PostToServer), not URL-encoded: uid=&serverno=&flow=&signature= (its '+' sent as '_')
        // &message=<the purchase JSON>&hash=<md5 of uid, serverno, flow, signature and the key>.
        int AddPoint(HttpListenerContext context, out string note)
        {
            Dictionary<string, string> f = new Dictionary<string, string>();
            foreach (string pair in new StreamReader(context.Request.InputStream).ReadToEnd().Split('&'))
            {
                int eq = pair.IndexOf('=');
                if (eq > 0)
                    f[pair.Substring(0, eq)] = pair.Substring(eq + 1);
            }
            string uid, no, flow, sign, message, hash;
            f.TryGetValue("uid", out uid);
            f.TryGetValue("serverno", out no);
            f.TryGetValue("flow", out flow);
            f.TryGetValue("signature", out sign);
            f.TryGetValue("message", out message);
            f.TryGetValue("hash", out hash);
            Match order = Regex.Match(message ?? string.Empty, "\"orderId\"\\s*:\\s*\"([^\"]+)\"");
            // Only this MD5 of the posted fields with MoneyKey, and the presence of an orderId,
            // are checked. The purchase signature is not verified against the app's Google Play
            // public key, as a Google Play purchase check normally does. So any body whose hash
            // matches is credited once for each orderId.
            string expected = Convert.ToHexString(MD5.HashData(Encoding.ASCII.GetBytes(uid + no + flow + (sign ?? string.Empty).Replace("_", "+") + MoneyKey)));
            string reply;
            lock (_orders)
                reply = string.IsNullOrEmpty(uid) || !order.Success || !expected.Equals(hash, StringComparison.OrdinalIgnoreCase) ? "1"
                    : _orders.Add(order.Groups[1].Value) ? "0" : "2";
            note = string.Format("uid {0} server {1}/{2} order {3}: {4}", uid, no, flow, order.Groups[1].Value, reply);
            return Reply(context, 200, Encoding.ASCII.GetBytes(reply), "text/plain");
        }

        // The body (src/ApplicationUpload.cs UploadOneFile): for each field "\r\n--B\r\nContent-Disposition: form-data;
        // name="key";\r\n\r\nvalue", then "\r\n--B\r\n", the file part's headers, the bytes and "\r\n--B\r\n" with no
        // closing "--".
        int Upload(HttpListenerContext context, out string note)
        {
            MemoryStream body = new MemoryStream();
            body.Write(Encoding.ASCII.GetBytes("\r\n"), 0, 2);   // so a body that starts at "--B" splits the same way
            context.Request.InputStream.CopyTo(body);
            byte[] data = body.ToArray();

            Match m = Regex.Match(context.Request.ContentType ?? string.Empty, "boundary=\"?([^\";]+)");
            Dictionary<string, string> fields = new Dictionary<string, string>();
            byte[] file = null;
            string fileName = null;
            if (m.Success)
            {
                // A standard multipart body ends with a closing "--B--". That closing line and the
                // game's unclosed "\r\n--B\r\n" both begin with this delimiter, so the last part
                // ends at the same place in either case.
                byte[] delimiter = Encoding.ASCII.GetBytes("\r\n--" + m.Groups[1].Value);
                int pos = IndexOf(data, delimiter, 0);
                while (pos >= 0)
                {
                    int start = pos + delimiter.Length;
                    int next = IndexOf(data, delimiter, start);
                    if (next < 0)
                        break;
                    int headEnd = IndexOf(data, Encoding.ASCII.GetBytes("\r\n\r\n"), start);
                    if (headEnd >= 0 && headEnd < next)
                    {
                        string head = Encoding.UTF8.GetString(data, start, headEnd - start);
                        int contentStart = headEnd + 4;
                        Match name = Regex.Match(head, "\\bname=\"([^\"]*)\"");
                        Match filename = Regex.Match(head, "filename=\"([^\"]*)\"");
                        if (filename.Success)
                        {
                            fileName = filename.Groups[1].Value;
                            file = new byte[next - contentStart];
                            Array.Copy(data, contentStart, file, 0, file.Length);
                        }
                        else if (name.Success)
                        {
                            fields[name.Groups[1].Value] = Encoding.UTF8.GetString(data, contentStart, next - contentStart);
                        }
                    }
                    pos = next;
                }
            }

            string id, fbid, hash;
            fields.TryGetValue("id", out id);
            fields.TryGetValue("fbid", out fbid);
            fields.TryGetValue("hash", out hash);
            uint card;
            string reply;
            if (file == null || !uint.TryParse(id, out card))
            {
                reply = "UploadFail";
            }
            else if (!string.IsNullOrEmpty(hash) && !hash.Equals(Convert.ToHexString(MD5.HashData(file)), StringComparison.OrdinalIgnoreCase))
            {
                reply = "UploadFail hash";
            }
            else
            {
                lock (_photos)
                    _photos[card] = file;
                if (PhotoDir != null)
                {
                    Directory.CreateDirectory(PhotoDir);
                    File.WriteAllBytes(Path.Combine(PhotoDir, card.ToString("0000000000") + ".jpg"), file);
                }
                reply = "UploadSuccess " + card;
            }
            string os, ver;
            fields.TryGetValue("os", out os);
            fields.TryGetValue("ver", out ver);
            note = string.Format("id {0} fbid {1} os {2} ver {3} file {4} ({5} bytes): {6}", id, fbid, os, ver, fileName, file == null ? 0 : file.Length, reply);
            return Reply(context, 200, Encoding.UTF8.GetBytes(reply), "text/plain");
        }

        static int IndexOf(byte[] data, byte[] pattern, int start)
        {
            for (int i = start; i <= data.Length - pattern.Length; i++)
            {
                int j = 0;
                while (j < pattern.Length && data[i + j] == pattern[j])
                    j++;
                if (j == pattern.Length)
                    return i;
            }
            return -1;
        }

        static int Reply(HttpListenerContext context, int status, byte[] data, string contentType)
        {
            HttpListenerResponse response = context.Response;
            response.StatusCode = status;
            response.ContentType = contentType;
            response.ContentLength64 = data.Length;
            response.OutputStream.Write(data, 0, data.Length);
            response.Close();
            return status;
        }
    }
}
