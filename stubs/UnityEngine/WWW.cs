// Stand-in for the game engine's WWW and WWWForm: real HTTP through HttpClient (run as a task), file:// reads, folder asset bundles.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    /// <summary>
    /// A request runs as a task; EngineLoop.Frame waits for the tasks in flight at the start of each frame, so a reply
    /// always arrives in the frame after the request and runs repeat. error is null on success, "404 Not Found" for an
    /// HTTP error status, else the failure's message; responseHeaders has upper-case keys and "STATUS" (the status line).
    /// </summary>
    public sealed class WWW : IDisposable
    {
        // No cookie store: as on the engine, the game sends and keeps its session cookie itself.
        private static readonly HttpClient _client = new HttpClient(new HttpClientHandler { UseCookies = false }) { Timeout = TimeSpan.FromSeconds(30) };
        private static readonly List<WWW> _inFlight = new List<WWW>();
        private readonly Task _task;
        private byte[] _bytes = new byte[0];
        private string _error;
        private AssetBundle _assetBundle;

        public WWW(string url) : this(url, (byte[])null, null)
        {
        }

        public WWW(string url, byte[] postData, Hashtable headers)
        {
            if (url.StartsWith("file://", StringComparison.Ordinal))
            {
                string path = new Uri(url).LocalPath;
                if (File.Exists(path))
                {
                    _bytes = File.ReadAllBytes(path);
                }
                else
                {
                    _error = "Couldn't open file " + path;
                }
                return;
            }
            _task = Send(url, postData, headers);
            _inFlight.Add(this);
        }

        private WWW(AssetBundle bundle, string error)
        {
            _assetBundle = bundle;
            _error = error;
        }

        public bool isDone => _task == null || _task.IsCompleted;

        public float progress => isDone ? 1f : 0f;

        public string error => isDone ? _error : null;

        public string text => isDone ? Encoding.UTF8.GetString(_bytes) : "";

        public Dictionary<string, string> responseHeaders { get; } = new Dictionary<string, string>();

        public AssetBundle assetBundle => _assetBundle;

        public void Dispose()
        {
        }

        /// <summary>Form-style escaping: spaces become '+'.</summary>
        public static string EscapeURL(string s) => WebUtility.UrlEncode(s);

        /// <summary>
        /// An asset bundle from a folder (a path or file:// URL), or from the files beside the path that bear its name
        /// (a bundle of one asset: "Levels/x.unity3d" is the file "Levels/x.txt"); remembered by Caching once loaded.
        /// </summary>
        public static WWW LoadFromCacheOrDownload(string url, int version)
        {
            string folder = url.StartsWith("file://", StringComparison.Ordinal) ? new Uri(url).LocalPath : url;
            string name = Path.GetFileNameWithoutExtension(folder);
            if (!Directory.Exists(folder))
            {
                folder = Path.GetDirectoryName(folder);
                if (!Directory.Exists(folder) || Directory.GetFiles(folder, name + ".*").Length == 0)
                {
                    return new WWW(null, "Couldn't open asset bundle " + url);
                }
            }
            Caching.Remember(url, version);
            return new WWW(new AssetBundle(folder, name), null);
        }

        private async Task Send(string url, byte[] postData, Hashtable headers)
        {
            try
            {
                using (var request = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, url))
                {
                    if (postData != null)
                    {
                        request.Content = new ByteArrayContent(postData);
                    }
                    if (headers != null)
                    {
                        foreach (DictionaryEntry h in headers)
                        {
                            if (!request.Headers.TryAddWithoutValidation(h.Key.ToString(), h.Value?.ToString()))
                            {
                                request.Content?.Headers.TryAddWithoutValidation(h.Key.ToString(), h.Value?.ToString());
                            }
                        }
                    }
                    using (HttpResponseMessage response = await _client.SendAsync(request).ConfigureAwait(false))
                    {
                        _bytes = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                        int code = (int)response.StatusCode;
                        responseHeaders["STATUS"] = "HTTP/" + response.Version + " " + code + " " + response.ReasonPhrase;
                        foreach (var h in response.Headers.Concat(response.Content.Headers))
                        {
                            responseHeaders[h.Key.ToUpperInvariant()] = string.Join(", ", h.Value);
                        }
                        if (code >= 400)
                        {
                            _error = code + " " + response.ReasonPhrase;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                _error = e.Message;
            }
        }

        /// <summary>Blocks until every request in flight has its reply.</summary>
        internal static void AwaitPending()
        {
            foreach (WWW www in _inFlight)
            {
                www._task.Wait();
            }
            _inFlight.Clear();
        }
    }

    /// <summary>Fields sent url-encoded, as a form post.</summary>
    public sealed class WWWForm
    {
        private readonly StringBuilder _body = new StringBuilder();

        public Hashtable headers
        {
            get
            {
                Hashtable h = new Hashtable();
                h["Content-Type"] = "application/x-www-form-urlencoded";
                return h;
            }
        }

        public byte[] data => Encoding.UTF8.GetBytes(_body.ToString());

        public void AddField(string fieldName, string value)
        {
            if (_body.Length > 0)
            {
                _body.Append('&');
            }
            _body.Append(WWW.EscapeURL(fieldName)).Append('=').Append(WWW.EscapeURL(value));
        }
    }
}
