// Stands in for UnityEngine.WWW: http(s) through HttpClient in the background, file:// from disk; host names go through EngineHost.HostMap.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction, IDisposable
    {
        static readonly HttpClient client = new HttpClient();
        static int inFlight;

        readonly CancellationTokenSource cancel = new CancellationTokenSource();
        byte[] data;
        string errorText;
        Texture2D loadedTexture;
        volatile bool done;

        public WWW(string url)
            : this(url, null, null)
        {
        }

        public WWW(string url, WWWForm form)
            : this(url, form.data, form.headers)
        {
        }

        WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            Uri uri;
            if (!Uri.TryCreate(url, UriKind.Absolute, out uri))
            {
                Finish(null, "Malformed URL: " + url);
                return;
            }
            if (uri.IsFile)
            {
                ReadFile(uri.LocalPath);
                return;
            }
            if (uri.Scheme != "http" && uri.Scheme != "https")
            {
                Finish(null, "Unsupported protocol: " + uri.Scheme);
                return;
            }
            string authority;
            // Only hosts listed in EngineHost.HostMap, which are rewritten to their mapped
            // authority, or loopback addresses are contacted here; any other host fails as
            // unresolved, where Unity would look it up through DNS.
            if (EngineHost.HostMap.TryGetValue(uri.Host, out authority))
                uri = new Uri(uri.Scheme + "://" + authority + uri.PathAndQuery);
            else if (!uri.IsLoopback)
            {
                Finish(null, "Couldn't resolve host '" + uri.Host + "'");
                return;
            }
            Interlocked.Increment(ref inFlight);
            Task.Run(() => Send(uri, postData, headers));
        }

        /// <summary>Holds the frame while an http request is in flight, for at most that many real seconds, so that a server on this machine answers within a frame of simulated time.</summary>
        internal static void Pace(float seconds)
        {
            var clock = System.Diagnostics.Stopwatch.StartNew();
            while (Volatile.Read(ref inFlight) > 0 && clock.Elapsed.TotalSeconds < seconds)
                Thread.Sleep(1);
        }

        void ReadFile(string path)
        {
            try
            {
                Finish(File.ReadAllBytes(path), null);
            }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException)
            {
                Finish(null, "Couldn't open file " + path);
            }
        }

        async Task Send(Uri uri, byte[] postData, Dictionary<string, string> headers)
        {
            try
            {
                using (var request = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, uri))
                {
                    string contentType = "application/x-www-form-urlencoded";
                    if (headers != null)
                    {
                        foreach (KeyValuePair<string, string> h in headers)
                        {
                            if (string.Equals(h.Key, "Content-Type", StringComparison.OrdinalIgnoreCase))
                                contentType = h.Value;
                            else
                                request.Headers.TryAddWithoutValidation(h.Key, h.Value);
                        }
                    }
                    if (postData != null)
                    {
                        request.Content = new ByteArrayContent(postData);
                        request.Content.Headers.TryAddWithoutValidation("Content-Type", contentType);
                    }
                    using (HttpResponseMessage response = await client.SendAsync(request, cancel.Token))
                    {
                        byte[] body = await response.Content.ReadAsByteArrayAsync(cancel.Token);
                        Finish(body, response.IsSuccessStatusCode ? null : (int)response.StatusCode + " " + response.ReasonPhrase);
                    }
                }
            }
            catch (OperationCanceledException)
            {
                Finish(null, "Request aborted");
            }
            catch (HttpRequestException e)
            {
                Finish(null, e.Message);
            }
            finally
            {
                Interlocked.Decrement(ref inFlight);
            }
        }

        void Finish(byte[] body, string error)
        {
            data = body ?? new byte[0];
            errorText = error;
            done = true;
        }

        public override bool keepWaiting
        {
            get { return !done; }
        }

        public string error
        {
            get { return done ? errorText : null; }
        }

        public byte[] bytes
        {
            get { return done ? data : new byte[0]; }
        }

        public string text
        {
            get
            {
                if (!done)
                    return "";
                string s = Encoding.UTF8.GetString(data);
                return s.Length > 0 && s[0] == '\uFEFF' ? s.Substring(1) : s;
            }
        }

        public Texture2D texture
        {
            get
            {
                if (!done)
                    return new Texture2D(2, 2);
                if (loadedTexture == null)
                {
                    loadedTexture = new Texture2D(2, 2);
                    loadedTexture.LoadImage(data);
                }
                return loadedTexture;
            }
        }

        public void Dispose()
        {
            if (!done)
                cancel.Cancel();
        }

        public static string EscapeURL(string s)
        {
            return WebUtility.UrlEncode(s);
        }
    }
}
