// Stand-in for Unity's SceneManagement and Networking: scene loading through the engine loop and
// web requests made over real HTTP (the http_proxy setting is honoured).
using System;
using System.Net;
using System.Net.Http;

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>Loads the scene after the current frame, as Unity does.</summary>
        public static void LoadScene(int sceneBuildIndex) { Engine.RequestLoad(sceneBuildIndex); }
    }
}

namespace UnityEngine.Networking
{
    public class DownloadHandler
    {
        public string text { get; internal set; }
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        public UnityWebRequest webRequest { get; internal set; }
    }

    public class UnityWebRequest : IDisposable
    {
        public string url;
        public int timeout;
        public long responseCode { get; private set; }
        public string error { get; private set; }
        public bool isNetworkError { get; private set; }
        public bool isHttpError { get { return responseCode >= 400; } }
        public DownloadHandler downloadHandler { get; } = new DownloadHandler();

        public static UnityWebRequest Get(string uri) { return new UnityWebRequest { url = uri }; }

        /// <summary>
        /// Blocks until the response or a failure and returns an operation already done; Unity
        /// sends in the background and finishes the operation on a later frame.
        /// </summary>
        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            string proxy = Environment.GetEnvironmentVariable("http_proxy") ?? Environment.GetEnvironmentVariable("HTTP_PROXY");
            var handler = new HttpClientHandler { UseProxy = !string.IsNullOrEmpty(proxy) };
            if (handler.UseProxy) handler.Proxy = new WebProxy(proxy);
            using (var client = new HttpClient(handler))
            {
                // A timeout of 0 keeps HttpClient's 100-second default, while in Unity 0 means no
                // timeout at all.
                if (timeout > 0) client.Timeout = TimeSpan.FromSeconds(timeout);
                try
                {
                    using (var response = client.GetAsync(url).GetAwaiter().GetResult())
                    {
                        responseCode = (long)response.StatusCode;
                        downloadHandler.text = response.Content.ReadAsStringAsync().GetAwaiter().GetResult();
                    }
                }
                catch (Exception ex) when (ex is HttpRequestException || ex is System.Threading.Tasks.TaskCanceledException)
                {
                    isNetworkError = true;
                    error = "Cannot connect to destination host";
                }
            }
            return new UnityWebRequestAsyncOperation { webRequest = this, isDone = true };
        }

        public void Dispose() { }
    }
}
