// Stand-in for the Unity engine (not Unity's code): UnityWebRequest and WWW for file:// (or a bare
// path) and http://, run on a worker thread.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    public class DownloadHandler
    {
        public byte[] data { get; internal set; }
        public string text => data == null ? "" : System.Text.Encoding.UTF8.GetString(data);
        public bool isDone { get; internal set; }
    }
    public class DownloadHandlerBuffer : DownloadHandler { }

    public class UnityWebRequestAsyncOperation : AsyncOperation { public UnityWebRequest webRequest { get; internal set; } }

    public class UnityWebRequest : IDisposable
    {
        public enum Result { InProgress, Success, ConnectionError, ProtocolError, DataProcessingError }
        static readonly HttpClient client = new HttpClient();
        public string url { get; set; }
        public string method { get; set; } = "GET";
        public DownloadHandler downloadHandler { get; set; } = new DownloadHandlerBuffer();
        public int timeout { get; set; }
        public long responseCode { get; private set; }
        public string error { get; private set; }
        public bool isDone { get; private set; }
        public Result result { get; private set; }
        public bool isNetworkError => result == Result.ConnectionError;
        public bool isHttpError => result == Result.ProtocolError;

        public UnityWebRequest(string url, string method) { this.url = url; this.method = method; }
        public static UnityWebRequest Get(string url) => new UnityWebRequest(url, "GET");

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            var op = new UnityWebRequestAsyncOperation { webRequest = this };
            Task.Run(async () =>
            {
                try
                {
                    if (url.StartsWith("http://") || url.StartsWith("https://"))
                    {
                        using var msg = new HttpRequestMessage(new HttpMethod(method), url);
                        using var cts = new System.Threading.CancellationTokenSource(timeout > 0 ? timeout * 1000 : 100000);
                        using var resp = await client.SendAsync(msg, cts.Token);
                        responseCode = (long)resp.StatusCode;
                        downloadHandler.data = await resp.Content.ReadAsByteArrayAsync();
                        if (!resp.IsSuccessStatusCode) { result = Result.ProtocolError; error = "HTTP/1.1 " + responseCode; }
                        else result = Result.Success;
                    }
                    else
                    {
                        var path = url.StartsWith("file://") ? url.Substring(7) : url;
                        downloadHandler.data = File.ReadAllBytes(path);
                        responseCode = 200;
                        result = Result.Success;
                    }
                }
                catch (Exception e)
                {
                    result = Result.ConnectionError;
                    error = e is FileNotFoundException || e is DirectoryNotFoundException ? "Cannot connect to destination host" : e.Message;
                }
                downloadHandler.isDone = true;
                isDone = true;
                op.isDone = true;
            });
            return op;
        }
        public UnityWebRequestAsyncOperation Send() => SendWebRequest();
        public void Abort() { }
        public void Dispose() { }
    }

}

namespace UnityEngine
{

    public class WWW : CustomYieldInstruction, IDisposable
    {
        readonly Networking.UnityWebRequest request;
        public WWW(string url) { request = Networking.UnityWebRequest.Get(url); request.SendWebRequest(); }
        public override bool keepWaiting => !request.isDone;
        public bool isDone => request.isDone;
        public string error => request.isDone ? request.error : null;
        public byte[] bytes => request.downloadHandler.data;
        public string text => request.downloadHandler.text;
        public string url => request.url;
        public Texture2D texture { get { var t = new Texture2D(2, 2); if (bytes != null) t.LoadImage(bytes); return t; } }
        public float progress => request.isDone ? 1f : 0f;
        public void Dispose() { }
    }
}
