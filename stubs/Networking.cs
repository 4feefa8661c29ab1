// Stand-in for UnityEngine.Networking: UnityWebRequest.Post does a real HTTP request with HttpClient,
// multipart when the form holds binary data, and the coroutine resumes when it is done.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
        internal readonly List<(string name, byte[] data, string fileName, string mimeType)> files = new List<(string, byte[], string, string)>();

        public void AddField(string fieldName, string value) => fields.Add(new KeyValuePair<string, string>(fieldName, value));

        public void AddBinaryData(string fieldName, byte[] contents, string fileName, string mimeType) =>
            files.Add((fieldName, contents, fileName, mimeType));
    }
}

namespace UnityEngine.Networking
{
    public class DownloadHandler
    {
        public string text { get; internal set; } = "";
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        internal Task task;
        public override bool isDone => task.IsCompleted;
    }

    public class UnityWebRequest : IDisposable
    {
        public enum Result { InProgress, Success, ConnectionError, ProtocolError }

        /// <summary>
        /// HttpClient stops after its default 100-second timeout, and the exception that follows
        /// lands in Send's catch as a ConnectionError; Unity's UnityWebRequest has no timeout
        /// unless its timeout property is set.
        /// </summary>
        static readonly HttpClient client = new HttpClient();
        readonly string url;
        readonly HttpContent content;

        UnityWebRequest(string url, HttpContent content)
        {
            this.url = url;
            this.content = content;
        }

        public Result result { get; private set; } = Result.InProgress;
        public string error { get; private set; }
        public DownloadHandler downloadHandler { get; } = new DownloadHandler();
        public bool isNetworkError => result == Result.ConnectionError;
        public bool isHttpError => result == Result.ProtocolError;

        public static UnityWebRequest Post(string uri, WWWForm formData)
        {
            if (formData.files.Count == 0)
                return new UnityWebRequest(uri, new FormUrlEncodedContent(formData.fields));
            var multipart = new MultipartFormDataContent();
            foreach (var field in formData.fields)
                multipart.Add(new StringContent(field.Value), field.Key);
            foreach (var file in formData.files)
            {
                var data = new ByteArrayContent(file.data);
                data.Headers.ContentType = MediaTypeHeaderValue.Parse(file.mimeType);
                multipart.Add(data, file.name, file.fileName);
            }
            return new UnityWebRequest(uri, multipart);
        }

        public UnityWebRequestAsyncOperation SendWebRequest() =>
            new UnityWebRequestAsyncOperation { task = Send() };

        async Task Send()
        {
            try
            {
                using HttpResponseMessage response = await client.PostAsync(url, content);
                downloadHandler.text = await response.Content.ReadAsStringAsync();
                if (response.IsSuccessStatusCode)
                    result = Result.Success;
                else
                {
                    result = Result.ProtocolError;
                    error = "HTTP/1.1 " + (int)response.StatusCode + " " + response.ReasonPhrase;
                }
            }
            catch (Exception e)
            {
                result = Result.ConnectionError;
                error = e.Message;
            }
        }

        public void Dispose() => content.Dispose();
    }
}
