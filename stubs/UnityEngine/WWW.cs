// Stand-in for the Unity engine: WWW (real HTTP on a background task; GAME_HTTP_HOST sends every http(s) request to that host).
using System;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
        readonly Task task;
        byte[] m_bytes = new byte[0];
        string m_error;
        volatile bool m_isDone;

        public WWW(string url)
        {
            var request = new HttpRequestMessage(HttpMethod.Get, url);
            string host = Environment.GetEnvironmentVariable("GAME_HTTP_HOST");
            Uri uri;
            // Only http and https are fetched; other schemes, including the file URLs Unity's WWW
            // reads, finish at once with an error.
            if (!Uri.TryCreate(url, UriKind.Absolute, out uri) || (uri.Scheme != "http" && uri.Scheme != "https"))
            {
                Finish(null, "unsupported URL: " + url);
                return;
            }
            if (!string.IsNullOrEmpty(host))
            {
                request.RequestUri = new Uri("http://" + host + uri.PathAndQuery);
                request.Headers.TryAddWithoutValidation("X-Original-Host", uri.Host);
            }
            else if (uri.Host != "127.0.0.1" && uri.Host != "localhost")
            {
                // Without GAME_HTTP_HOST any host but the local machine fails at once with no
                // request sent, where Unity's WWW would fetch it.
                Finish(null, "no network in the stand-in");
                return;
            }
            task = Send(request);
        }

        async Task Send(HttpRequestMessage request)
        {
            try
            {
                using (HttpResponseMessage response = await client.SendAsync(request).ConfigureAwait(false))
                {
                    byte[] body = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                    Finish(body, response.IsSuccessStatusCode ? null : (int)response.StatusCode + " " + response.ReasonPhrase);
                }
            }
            catch (Exception e) { Finish(null, e.Message); }
        }

        void Finish(byte[] body, string error)
        {
            m_bytes = body ?? new byte[0];
            m_error = error;
            m_isDone = true;
        }

        /// <summary>Blocks until the reply is in; a coroutine that yields this WWW resumes on the next frame with the result.</summary>
        internal void Wait() { task?.Wait(TimeSpan.FromSeconds(60)); }

        public string error { get { return m_isDone ? m_error : null; } }
        public byte[] bytes { get { return m_bytes; } }
        public int bytesDownloaded { get { return m_bytes.Length; } }
        public string text { get { return Encoding.UTF8.GetString(m_bytes); } }

        public static string EscapeURL(string s) { return Uri.EscapeDataString(s).Replace("%20", "+"); }
    }
}
