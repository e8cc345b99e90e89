// Stand-in for Unity's networking (UnityEngine.Networking, WWW, WWWForm); the real engine is not on these machines.
// Requests run for real with HttpClient on the thread pool and the frame loop polls them, but no request leaves this
// machine: the UNITY_HOSTS setting maps the hosts the scripts name to local addresses (HostMap), an unmapped host
// fails at once as unreachable, and redirects are not followed. file: URLs read the file (backslashes taken as
// separators, as the Windows host does). Downloaded images and WAV audio are decoded as Unity's handlers do.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
    /// <summary>Where a URL the scripts name is served on this machine.</summary>
    internal static class HostMap
    {
        internal const string LocalService = "http://127.0.0.1:5080";
        // The hosts the scripts name in their http(s) addresses: web service, course host, update host, and the sites
        // they open (mapped too, so that nothing the code names can reach the outside).
        static readonly string[] CodeHosts =
        {
            "webtraining.example", "courses.example", "updates.example", "webtraining.training-centre.example",
            "training-centre.example", "www.training-centre.example", "portal.training-centre.example", "www.docs-portal.example",
        };

        /// <summary>UNITY_HOSTS (`host=base,host=base`) or, unset, every host the code names -> http://127.0.0.1:5080.</summary>
        internal static Dictionary<string, string> Table()
        {
            var map = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            string setting = Environment.GetEnvironmentVariable("UNITY_HOSTS");
            // Once UNITY_HOSTS is set, it replaces this default list entirely. A host the code
            // names but the setting leaves out becomes unreachable.
            if (string.IsNullOrWhiteSpace(setting))
            {
                foreach (string h in CodeHosts) map[h] = LocalService;
                return map;
            }
            foreach (string part in setting.Split(new[] { ',', ';' }, StringSplitOptions.RemoveEmptyEntries))
            {
                int eq = part.IndexOf('=');
                if (eq > 0) map[part.Substring(0, eq).Trim()] = part.Substring(eq + 1).Trim().TrimEnd('/');
            }
            return map;
        }

        /// <summary>The local address an http(s) URL goes to: http(s)://HOST/path?query -> mapped base + /path?query;
        /// loopback URLs go as they are. Null, with Unity's error text, for an unmapped host or a bad URL.</summary>
        internal static Uri Map(string url, out string error)
        {
            error = null;
            Uri u;
            if (url == null || !Uri.TryCreate(url.Trim(), UriKind.Absolute, out u) || (u.Scheme != Uri.UriSchemeHttp && u.Scheme != Uri.UriSchemeHttps))
            {
                error = "Cannot resolve destination host";
                return null;
            }
            if (u.IsLoopback) return u;
            string target;
            Uri mapped;
            // The mapped base must itself be a loopback address, so an entry pointing at another
            // machine fails like an unmapped host. Unity would contact the named host.
            if (Table().TryGetValue(u.Host, out target) && Uri.TryCreate(target + u.PathAndQuery, UriKind.Absolute, out mapped) && mapped.IsLoopback)
                return mapped;
            error = "Cannot resolve destination host";
            return null;
        }

        internal static bool IsFileUrl(string url) { return url != null && url.TrimStart().StartsWith("file:", StringComparison.OrdinalIgnoreCase); }

        /// <summary>The local file a file: URL or a path names (file:///path, file://path, backslashes as separators,
        /// %-escapes); the first spelling that exists, else the plain one.</summary>
        internal static string LocalFile(string pathOrUrl)
        {
            var tries = new List<string>();
            string p = pathOrUrl.Trim();
            if (IsFileUrl(p))
            {
                string rest = p.Substring(p.IndexOf(':') + 1).Replace('\\', '/').TrimStart('/');
                if (rest.StartsWith("localhost/", StringComparison.OrdinalIgnoreCase)) rest = rest.Substring(10);
                tries.Add("/" + rest);
                tries.Add("/" + Uri.UnescapeDataString(rest));
                tries.Add(rest);
            }
            else
            {
                tries.Add(p);
                tries.Add(p.Replace('\\', '/'));
            }
            return tries.FirstOrDefault(File.Exists) ?? tries[0];
        }
    }

    public class WWWForm
    {
        readonly List<KeyValuePair<string, byte[]>> fields = new List<KeyValuePair<string, byte[]>>();

        // As in Unity, the value is encoded at once (a null value throws).
        public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, byte[]>(fieldName, Encoding.UTF8.GetBytes(value))); }
        public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString(CultureInfo.InvariantCulture)); }

        /// <summary>The fields as application/x-www-form-urlencoded text.</summary>
        public byte[] data
        {
            get
            {
                // Uri.EscapeDataString writes a space as %20, whereas Unity's form encoding writes
                // it as +.
                return Encoding.ASCII.GetBytes(string.Join("&", fields.Select(f =>
                    Uri.EscapeDataString(f.Key) + "=" + Uri.EscapeDataString(Encoding.UTF8.GetString(f.Value)))));
            }
        }
        public Dictionary<string, string> headers
        {
            get { return new Dictionary<string, string> { { "Content-Type", "application/x-www-form-urlencoded" } }; }
        }
    }

    /// <summary>The legacy download object: a request started at construction that a coroutine can yield on.</summary>
    public class WWW : CustomYieldInstruction, IDisposable
    {
        readonly Networking.UnityWebRequest request;

        public WWW(string url) : this(url, null, null) { }
        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            request = new Networking.UnityWebRequest(url, postData == null ? "GET" : "POST", postData, headers, new Networking.DownloadHandler());
            request.SendWebRequest();
        }
        public override bool keepWaiting { get { return !isDone; } }
        public bool isDone { get { return request.done; } }
        public float progress { get { return request.downloadProgress; } }
        public byte[] bytes { get { return request.downloadHandler.data ?? new byte[0]; } }
        public string text { get { return request.downloadHandler.text; } }
        public string error { get { return request.done && request.result != Networking.UnityWebRequest.Result.Success ? request.error : null; } }
        public void Dispose() { request.Dispose(); }
    }
}

namespace UnityEngine.Networking
{
    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        internal UnityWebRequestAsyncOperation(UnityWebRequest request)
        {
            doneCheck = () => request.done;
            progressCheck = () => request.downloadProgress;
        }
    }

    public class UnityWebRequest : IDisposable
    {
        public enum Result { InProgress, Success, ConnectionError, ProtocolError, DataProcessingError }

        static readonly HttpClient client = new HttpClient(new SocketsHttpHandler { UseProxy = false, AllowAutoRedirect = false })
        {
            Timeout = Timeout.InfiniteTimeSpan,
        };

        readonly string url, method;
        readonly byte[] upload;
        readonly Dictionary<string, string> headers;
        readonly DownloadHandler handler;
        readonly CancellationTokenSource cancel = new CancellationTokenSource();
        readonly object gate = new object();
        bool sent;
        volatile bool finished;
        Result state = Result.InProgress;
        long code, received, expected = -1;
        string message;

        internal UnityWebRequest(string url, string method, byte[] upload, Dictionary<string, string> headers, DownloadHandler handler)
        {
            this.url = url;
            this.method = method;
            this.upload = upload;
            this.headers = headers == null ? new Dictionary<string, string>() : new Dictionary<string, string>(headers);
            if (upload != null && !this.headers.Keys.Any(k => k.Equals("Content-Type", StringComparison.OrdinalIgnoreCase)))
                this.headers["Content-Type"] = "application/x-www-form-urlencoded";
            this.handler = handler;
        }

        public static UnityWebRequest Get(string uri) { return new UnityWebRequest(uri, "GET", null, null, new DownloadHandler()); }
        public static UnityWebRequest Post(string uri, WWWForm formData)
        {
            return new UnityWebRequest(uri, "POST", formData.data, formData.headers, new DownloadHandler());
        }

        internal bool done { get { return finished; } }
        public DownloadHandler downloadHandler { get { return handler; } }
        public Result result { get { return finished ? state : Result.InProgress; } }
        public bool isNetworkError { get { return result == Result.ConnectionError; } }
        public bool isHttpError { get { return result == Result.ProtocolError; } }
        public long responseCode { get { return finished ? code : 0; } }
        public string error { get { return finished ? message : null; } }
        public ulong downloadedBytes { get { return (ulong)Interlocked.Read(ref received); } }
        public float downloadProgress
        {
            get
            {
                if (finished) return 1f;
                long total = Interlocked.Read(ref expected);
                return total > 0 ? Math.Min(1f, (float)Interlocked.Read(ref received) / total) : 0f;
            }
        }

        /// <summary>Starts the request on the thread pool; the frame never waits for it.</summary>
        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            if (sent) throw new InvalidOperationException("UnityWebRequest has already been sent; cannot begin request");
            sent = true;
            var op = new UnityWebRequestAsyncOperation(this);
            if (HostMap.IsFileUrl(url))
            {
                Task.Run(ReadFile);
                return op;
            }
            string why;
            Uri target = HostMap.Map(url, out why);
            if (target == null) Finish(Result.ConnectionError, 0, why, null);
            else Task.Run(() => Fetch(target));
            return op;
        }

        public void Abort()
        {
            if (finished) return;
            cancel.Cancel();
            Finish(Result.ConnectionError, 0, "Request aborted", null);
        }
        /// <summary>
        /// The request stays readable after Dispose here, and an unfinished one ends as
        /// ConnectionError with "Request aborted". A disposed Unity request throws when its members
        /// are read.
        /// </summary>
        public void Dispose() { Abort(); }

        void ReadFile()
        {
            string path = HostMap.LocalFile(url);
            try
            {
                byte[] bytes = File.ReadAllBytes(path);
                Interlocked.Exchange(ref expected, bytes.Length);
                Interlocked.Exchange(ref received, bytes.Length);
                Complete(200, bytes);
            }
            catch (Exception) { Finish(Result.ConnectionError, 0, "Cannot connect to destination host", null); }
        }

        async Task Fetch(Uri target)
        {
            try
            {
                using (var request = new HttpRequestMessage(new HttpMethod(method), target))
                {
                    if (upload != null) request.Content = new ByteArrayContent(upload);
                    foreach (var h in headers)
                    {
                        if (request.Headers.TryAddWithoutValidation(h.Key, h.Value) || request.Content == null) continue;
                        request.Content.Headers.Remove(h.Key);
                        request.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
                    }
                    using (HttpResponseMessage response = await client.SendAsync(request, HttpCompletionOption.ResponseHeadersRead, cancel.Token))
                    {
                        Interlocked.Exchange(ref expected, response.Content.Headers.ContentLength ?? -1);
                        var body = new MemoryStream();
                        using (Stream s = await response.Content.ReadAsStreamAsync(cancel.Token))
                        {
                            var buffer = new byte[81920];
                            int n;
                            while ((n = await s.ReadAsync(buffer, 0, buffer.Length, cancel.Token)) > 0)
                            {
                                body.Write(buffer, 0, n);
                                Interlocked.Add(ref received, n);
                            }
                        }
                        int status = (int)response.StatusCode;
                        // With redirects off, a 3xx reply takes the ProtocolError branch with its
                        // status in responseCode. Unity would follow the redirect instead.
                        if (status >= 200 && status < 300) Complete(status, body.ToArray());
                        else Finish(Result.ProtocolError, status, "HTTP/1.1 " + status + " " + response.ReasonPhrase, body.ToArray());
                    }
                }
            }
            catch (OperationCanceledException) { Finish(Result.ConnectionError, 0, "Request aborted", null); }
            catch (Exception) { Finish(Result.ConnectionError, 0, "Cannot connect to destination host", null); }
        }

        void Complete(long status, byte[] body)
        {
            string decodeError = handler.Decode(body, url);
            if (decodeError == null) Finish(Result.Success, status, null, body);
            else Finish(Result.DataProcessingError, status, decodeError, body);
        }

        void Finish(Result r, long status, string error, byte[] body)
        {
            lock (gate)
            {
                if (finished) return;
                state = r;
                code = status;
                message = error;
                handler.body = body;
                finished = true;
            }
        }
    }

    /// <summary>Holds what a request downloaded.</summary>
    public class DownloadHandler
    {
        internal volatile byte[] body;

        public byte[] data { get { return body; } }
        /// <summary>
        /// The text is always decoded as UTF-8 after dropping a byte-order mark. Unity takes the
        /// encoding from the charset in the response's Content-Type.
        /// </summary>
        public string text
        {
            get
            {
                byte[] b = body;
                if (b == null || b.Length == 0) return "";
                int skip = b.Length >= 3 && b[0] == 0xEF && b[1] == 0xBB && b[2] == 0xBF ? 3 : 0;
                return Encoding.UTF8.GetString(b, skip, b.Length - skip);
            }
        }
        /// <summary>Runs on the thread pool when the body has arrived; returns an error text if it cannot be decoded.</summary>
        internal virtual string Decode(byte[] data, string url) { return null; }
    }

    public class DownloadHandlerTexture : DownloadHandler
    {
        StbImageSharp.ImageResult image;
        Texture2D made;

        internal override string Decode(byte[] data, string url)
        {
            image = Texture2D.Decode(data);
            return image == null ? "Failed to decode the downloaded image (not a PNG or JPG)" : null;
        }
        public Texture2D texture
        {
            get
            {
                if (made == null && image != null) made = Texture2D.FromImage(image);
                return made;
            }
        }
        public static Texture2D GetContent(UnityWebRequest www) { return ((DownloadHandlerTexture)www.downloadHandler).texture; }
    }

    public class DownloadHandlerAudioClip : DownloadHandler
    {
        Wav.Sound sound;
        AudioClip made;

        internal override string Decode(byte[] data, string url)
        {
            sound = Wav.Decode(data);
            if (sound != null)
            {
                string path = url;
                Uri u;
                if (Uri.TryCreate(url, UriKind.Absolute, out u)) path = Uri.UnescapeDataString(u.AbsolutePath);
                sound.name = Path.GetFileNameWithoutExtension(path.Replace('\\', '/'));
            }
            return sound == null ? "Failed to decode the downloaded audio (the stand-in reads WAV only)" : null;
        }
        public AudioClip audioClip
        {
            get
            {
                if (made == null && sound != null) made = AudioClip.FromSound(sound);
                return made;
            }
        }
        public static AudioClip GetContent(UnityWebRequest www) { return ((DownloadHandlerAudioClip)www.downloadHandler).audioClip; }
    }

    public static class UnityWebRequestTexture
    {
        public static UnityWebRequest GetTexture(string uri) { return new UnityWebRequest(uri, "GET", null, null, new DownloadHandlerTexture()); }
    }

    public static class UnityWebRequestMultimedia
    {
        /// <summary>
        /// audioType is ignored and the body is always read as WAV. Unity uses it to pick the
        /// decoder.
        /// </summary>
        public static UnityWebRequest GetAudioClip(string uri, AudioType audioType)
        {
            return new UnityWebRequest(uri, "GET", null, null, new DownloadHandlerAudioClip());
        }
    }
}
