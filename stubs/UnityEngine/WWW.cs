// Stand-in for the Unity engine: WWW, a real HTTP GET made on a background thread with HttpWebRequest
// (which, under Mono, goes through the proxy that the http_proxy environment variable names).
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction, IDisposable
    {
        readonly Networking.HttpGet request;

        public WWW(string url) { request = new Networking.HttpGet(url); }

        public string url { get { return request.url; } }
        public bool isDone { get { return request.done; } }
        public float progress { get { return request.Progress; } }
        /// null on success; else "<status code> <reason>" or the failure's message.
        public string error { get { return request.done ? request.error : null; } }
        public byte[] bytes { get { return request.done ? request.body : new byte[0]; } }
        /// <summary>
        /// Always decoded as UTF-8 in this stub; Unity's WWW takes the encoding from the charset in
        /// the response's Content-Type header and falls back to UTF-8 only when none is given or
        /// known.
        /// </summary>
        public string text { get { return Encoding.UTF8.GetString(bytes); } }
        public override bool keepWaiting { get { return !request.done; } }

        /// Aborts a request still running.
        public void Dispose() { request.Abort(); }
    }
}

namespace UnityEngine.Networking
{
    internal sealed class HttpGet
    {
        internal readonly string url;
        internal volatile bool done;
        internal string error;
        internal byte[] body = new byte[0];
        long received, total = -1;
        HttpWebRequest web;

        internal HttpGet(string url)
        {
            this.url = url;
            var thread = new Thread(Fetch) { IsBackground = true };
            thread.Start();
        }

        internal float Progress
        {
            get
            {
                if (done) return 1f;
                long t = Interlocked.Read(ref total);
                return t > 0 ? (float)Interlocked.Read(ref received) / t : 0f;
            }
        }

        void Fetch()
        {
            try
            {
                web = (HttpWebRequest)WebRequest.Create(url);
                web.Method = "GET";
                using (var response = (HttpWebResponse)web.GetResponse())
                    body = Read(response);
            }
            catch (WebException e)
            {
                var response = e.Response as HttpWebResponse;
                if (response != null)
                {
                    error = (int)response.StatusCode + " " + response.StatusDescription;
                    try { body = Read(response); } catch (Exception) { }
                    response.Close();
                }
                else error = e.Message;
            }
            catch (Exception e) { error = e.Message; }
            finally { done = true; }
        }

        byte[] Read(HttpWebResponse response)
        {
            Interlocked.Exchange(ref total, response.ContentLength);
            var ms = new MemoryStream();
            using (Stream s = response.GetResponseStream())
            {
                var buffer = new byte[8192];
                int n;
                while ((n = s.Read(buffer, 0, buffer.Length)) > 0)
                {
                    ms.Write(buffer, 0, n);
                    Interlocked.Add(ref received, n);
                }
            }
            return ms.ToArray();
        }

        internal void Abort()
        {
            if (done) return;
            HttpWebRequest w = web;
            if (w != null) w.Abort();
        }
    }
}
