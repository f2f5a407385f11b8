// Stand-in for UnityEngine.Networking.UnityWebRequest: a real HTTP GET made on a worker thread,
// awaited by a coroutine through its AsyncOperation.
using System;
using System.Net;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    public class DownloadHandler
    {
        public string text { get; internal set; }
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        internal Task m_Task;
        public override bool isDone { get { return m_Task.IsCompleted; } }
    }

    public class UnityWebRequest : IDisposable
    {
        string m_strUrl;
        public bool isNetworkError { get; private set; }
        public DownloadHandler downloadHandler { get; private set; }

        public static UnityWebRequest Get(string uri) { return new UnityWebRequest { m_strUrl = uri }; }

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            return new UnityWebRequestAsyncOperation
            {
                m_Task = Task.Run(() =>
                {
                    // An HTTP error status also throws WebException and so sets isNetworkError,
                    // and downloadHandler then stays null, unlike Unity, whose Get request always
                    // has a download handler.
                    try
                    {
                        using (WebClient client = new WebClient())
                            downloadHandler = new DownloadHandler { text = client.DownloadString(m_strUrl) };
                    }
                    catch (WebException) { isNetworkError = true; }
                })
            };
        }

        public void Dispose() { }
    }
}
