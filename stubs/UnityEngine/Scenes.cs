// Stand-in for UnityEngine.SceneManagement, UnityWebRequest and the Android Java bridge (Unity
// engine, not rebuilt). Scenes are not shipped: loading one records it and clears what was not kept.
// Web requests read jar:file:// from the package folder, file:// from disk and http(s) over the
// network; HostOverrides points a host at a server on this machine. The Java bridge has no Java
// behind it: its calls are accepted and written to the log.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
        public float progress { get; internal set; }
        public bool allowSceneActivation { get; set; } = true;
        internal void Finish() { progress = 1f; isDone = true; }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        static readonly List<(AsyncOperation op, string scene)> loading = new List<(AsyncOperation, string)>();
        /// <summary>How far an asynchronous load gets in one frame, up to the 0.9 where it waits for activation.</summary>
        public static float AsyncLoadPerFrame { get; } = 0.3f;

        static SceneManager()
        {
            Engine.OnUpdate += Tick;
            Engine.ResetHooks += () => loading.Clear();
        }

        public static void LoadScene(string sceneName) { Engine.RequestScene(sceneName); }
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            var op = new AsyncOperation();
            loading.Add((op, sceneName));
            return op;
        }

        static void Tick()
        {
            foreach (var l in loading.ToArray())
            {
                l.op.progress = Mathf.Min(0.9f, l.op.progress + AsyncLoadPerFrame);
                if (l.op.progress >= 0.9f && l.op.allowSceneActivation)
                {
                    loading.Remove(l);
                    Engine.RequestScene(l.scene);
                    l.op.Finish();
                }
            }
        }
    }
}

namespace UnityEngine.Networking
{
    public class DownloadHandler
    {
        public byte[] data { get; internal set; }
    }
    public class UnityWebRequestAsyncOperation : AsyncOperation { }

    public class UnityWebRequest : IDisposable
    {
        /// <summary>Host name → base address ("http://127.0.0.1:port") of a server on this machine that answers for it.</summary>
        public static readonly Dictionary<string, string> HostOverrides = new Dictionary<string, string>();
        static readonly HttpClient http = new HttpClient { Timeout = TimeSpan.FromSeconds(5) };

        public string url { get; }
        public DownloadHandler downloadHandler { get; } = new DownloadHandler();
        public bool isNetworkError { get; private set; }
        /// <summary>The server answered with an HTTP error status (400 or more).</summary>
        public bool isHttpError { get; private set; }

        public UnityWebRequest(string url) { this.url = url; }
        public static UnityWebRequest Get(string uri) { return new UnityWebRequest(uri); }

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            Perform();
            var op = new UnityWebRequestAsyncOperation();
            op.Finish();
            return op;
        }

        void Perform()
        {
            try
            {
                if (url.StartsWith("jar:file://"))
                {
                    // jar:file://<package>!/<entry>: the package is a folder standing in for the APK.
                    string rest = url.Substring("jar:file://".Length);
                    int bang = rest.IndexOf('!');
                    ReadFile(Path.Combine(rest.Substring(0, bang), rest.Substring(bang + 2)));
                }
                else if (url.StartsWith("file://")) ReadFile(url.Substring("file://".Length));
                else if (Application.internetReachability == NetworkReachability.NotReachable) NetworkError();
                else
                {
                    var uri = new Uri(url);
                    if (HostOverrides.TryGetValue(uri.Host, out string local)) uri = new Uri(new Uri(local), uri.PathAndQuery);
                    HttpResponseMessage resp = http.GetAsync(uri).GetAwaiter().GetResult();
                    isHttpError = (int)resp.StatusCode >= 400;
                    downloadHandler.data = resp.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
                }
            }
            catch (Exception e) when (e is HttpRequestException || e is System.Threading.Tasks.TaskCanceledException || e is UriFormatException)
            {
                NetworkError();
            }
        }
        void ReadFile(string path)
        {
            if (File.Exists(path)) downloadHandler.data = File.ReadAllBytes(path);
            else NetworkError(); // as Unity: a missing local file cannot be connected to
        }
        void NetworkError() { isNetworkError = true; }
        public void Dispose() { }
    }
}

namespace UnityEngine
{
    /// <summary>A Java object on the other side of the bridge; here there is no Java, so calls are logged.</summary>
    public class AndroidJavaObject : IDisposable
    {
        public string ClassName { get; }
        public AndroidJavaObject(string className, params object[] args) { ClassName = className; Engine.Write("AndroidJavaObject " + className + Args(args)); }
        protected static string Args(object[] args) { return "(" + string.Join(", ", (args ?? new object[0]).Select(a => Convert.ToString(a))) + ")"; }
        public void Call(string methodName, params object[] args) { Engine.Write(ClassName + "." + methodName + Args(args)); }
        public void CallStatic(string methodName, params object[] args) { Engine.Write(ClassName + "." + methodName + Args(args)); }
        public T GetStatic<T>(string fieldName)
        {
            Engine.Write(ClassName + "." + fieldName);
            if (typeof(T) == typeof(AndroidJavaObject)) return (T)(object)new AndroidJavaObject(ClassName + "." + fieldName);
            return default(T);
        }
        public void Dispose() { }
    }
    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
    public class AndroidJavaProxy
    {
        public readonly string javaInterface;
        public AndroidJavaProxy(string javaInterface) { this.javaInterface = javaInterface; }
    }
}
