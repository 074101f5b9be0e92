// Stand-in for the Unity engine's web requests (UnityEngine.Networking.UnityWebRequest): real HTTP
// GETs, run on a worker thread, which a coroutine waits on through the operation that Send returns.
using System;
using System.IO;
using System.Net;
using System.Threading;

namespace UnityEngine.Networking
{
    public class DownloadHandler
    {
        public byte[] data { get; internal set; }
        public string text { get { return data == null ? null : System.Text.Encoding.UTF8.GetString(data); } }
    }

    public class UnityWebRequest : IDisposable
    {
        readonly string url;
        public int timeout;
        public long responseCode { get; private set; }
        public bool isError { get; private set; }
        public string error { get; private set; }
        public DownloadHandler downloadHandler { get; private set; }

        UnityWebRequest(string url) { this.url = url; downloadHandler = new DownloadHandler(); }

        public static UnityWebRequest Get(string uri) { return new UnityWebRequest(uri); }
        /// <summary>
        /// Unlike Unity, whose GetTexture attaches a texture download handler, this gives the same
        /// plain handler as Get, holding only the bytes.
        /// </summary>
        public static UnityWebRequest GetTexture(string uri) { return new UnityWebRequest(uri); }

        /// <summary>Releases what was downloaded; the handler is gone afterwards.</summary>
        public void Dispose() { downloadHandler = null; }

        public AsyncOperation Send()
        {
            AsyncOperation op = new AsyncOperation();
            new Thread(() =>
            {
                try
                {
                    HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
                    if (timeout > 0) request.Timeout = request.ReadWriteTimeout = timeout * 1000;
                    request.Proxy = null;
                    request.KeepAlive = false;
                    using (HttpWebResponse response = (HttpWebResponse)request.GetResponse()) Read(response);
                }
                catch (WebException e) when (e.Response is HttpWebResponse)
                {
                    using (e.Response) Read((HttpWebResponse)e.Response);
                }
                catch (Exception e)
                {
                    isError = true;
                    error = e.Message;
                }
                op.isDone = true;
            }) { IsBackground = true }.Start();
            return op;
        }

        void Read(HttpWebResponse response)
        {
            responseCode = (long)response.StatusCode;
            using (MemoryStream m = new MemoryStream())
            {
                // A read that fails or ends before the announced length is an error, as in Unity.
                try { response.GetResponseStream().CopyTo(m); }
                catch (Exception e) { error = e.Message; }
                if (error == null && response.ContentLength >= 0 && m.Length < response.ContentLength)
                    error = "Received " + m.Length + " of " + response.ContentLength + " bytes";
                isError = error != null;
                downloadHandler.data = m.ToArray();
            }
        }
    }
}
