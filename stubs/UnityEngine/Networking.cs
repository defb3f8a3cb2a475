// Stand-in for Unity's networking (UnityWebRequest, WWWForm, WWW): real HTTP through HttpClient, answered at once (5 s timeout) so it is there by the next frame.
using System;
using System.Collections.Generic;
using System.Net.Http;
using UnityEngine.Networking;

namespace UnityEngine
{
    public class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

        public void AddField(string fieldName, string value)
        {
            fields.Add(new KeyValuePair<string, string>(fieldName, value));
        }
    }

    public class WWW : CustomYieldInstruction
    {
        public WWW(string url)
        {
            UnityWebRequest request = new UnityWebRequest(new HttpRequestMessage(HttpMethod.Get, url));
            request.SendWebRequest();
            bytesDownloaded = request.data.Length;
        }

        public int bytesDownloaded { get; }

        public override bool keepWaiting => false;
    }
}

namespace UnityEngine.Networking
{
    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
    }

    public class UnityWebRequest
    {
        /// <summary>
        /// All requests share one client with a 5 s timeout, while Unity's UnityWebRequest has no
        /// timeout unless one is set.
        /// </summary>
        static readonly HttpClient s_Client = new HttpClient { Timeout = TimeSpan.FromSeconds(5) };
        readonly HttpRequestMessage m_Request;

        internal UnityWebRequest(HttpRequestMessage request)
        {
            m_Request = request;
        }

        public static UnityWebRequest Post(string uri, WWWForm formData)
        {
            return new UnityWebRequest(new HttpRequestMessage(HttpMethod.Post, uri) { Content = new FormUrlEncodedContent(formData.fields) });
        }

        public bool isNetworkError { get; private set; }
        public bool isHttpError { get; private set; }
        public string error { get; private set; }
        internal byte[] data { get; private set; } = new byte[0];

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            try
            {
                using (HttpResponseMessage response = s_Client.Send(m_Request))
                {
                    data = response.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
                    isHttpError = (int)response.StatusCode >= 400;
                    error = isHttpError ? "HTTP/1.1 " + (int)response.StatusCode + " " + response.ReasonPhrase : null;
                }
            }
            catch (Exception e)
            {
                isNetworkError = true;
                error = e.Message;
            }
            return new UnityWebRequestAsyncOperation();
        }
    }
}
