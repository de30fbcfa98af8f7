// Stand-in for UnityEngine.Networking: UnityWebRequest with its upload, download and certificate
// handlers, and WWWForm. Requests are real HTTP through HttpClient; a yielded request is waited for.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    public class UnityWebRequest : IDisposable
    {
        readonly Dictionary<string, string> headers = new Dictionary<string, string>();
        Task task;

        public string url { get; set; }
        public string method { get; set; }
        /// <summary>Seconds; 0 waits for ever.</summary>
        public int timeout { get; set; }
        public UploadHandler uploadHandler { get; set; }
        public DownloadHandler downloadHandler { get; set; }
        public CertificateHandler certificateHandler { get; set; }
        public long responseCode { get; private set; }
        public string error { get; private set; }
        public bool isNetworkError { get; private set; }
        public bool isHttpError { get; private set; }

        public UnityWebRequest() : this(null, "GET") { }
        public UnityWebRequest(string url, string method)
        {
            this.url = url;
            this.method = method;
        }

        public static UnityWebRequest Post(string uri, WWWForm form)
        {
            var request = new UnityWebRequest(uri, "POST") { uploadHandler = new UploadHandlerRaw(form.data), downloadHandler = new DownloadHandlerBuffer() };
            foreach (KeyValuePair<string, string> h in form.headers) request.SetRequestHeader(h.Key, h.Value);
            return request;
        }

        public void SetRequestHeader(string name, string value) => headers[name] = value;

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            // Each call starts a new send here; Unity lets a request be sent only once and throws
            // an InvalidOperationException on a second call.
            task = Task.Run(Send);
            return new UnityWebRequestAsyncOperation(this);
        }

        internal void WaitForResponse() => task.GetAwaiter().GetResult();

        async Task Send()
        {
            var handler = new HttpClientHandler();
            // The certificate handler takes over validation, and only for https.
            if (certificateHandler != null)
                handler.ServerCertificateCustomValidationCallback = (m, cert, chain, errors) => certificateHandler.Validate(cert.GetRawCertData());
            using (var client = new HttpClient(handler))
            {
                client.Timeout = timeout > 0 ? TimeSpan.FromSeconds(timeout) : System.Threading.Timeout.InfiniteTimeSpan;
                var message = new HttpRequestMessage(new HttpMethod(method), url);
                if (uploadHandler != null) message.Content = new ByteArrayContent(uploadHandler.data);
                foreach (KeyValuePair<string, string> h in headers)
                {
                    if (h.Key.Equals("Content-Type", StringComparison.OrdinalIgnoreCase))
                    {
                        if (message.Content != null) message.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
                    }
                    else message.Headers.TryAddWithoutValidation(h.Key, h.Value);
                }
                try
                {
                    using (HttpResponseMessage response = await client.SendAsync(message))
                    {
                        responseCode = (long)response.StatusCode;
                        byte[] body = await response.Content.ReadAsByteArrayAsync();
                        if (downloadHandler != null) downloadHandler.data = body;
                        if (responseCode >= 400)
                        {
                            isHttpError = true;
                            error = "HTTP/1.1 " + responseCode + " " + response.ReasonPhrase;
                        }
                    }
                }
                catch (TaskCanceledException)
                {
                    isNetworkError = true;
                    error = "Request timeout";
                }
                catch (HttpRequestException)
                {
                    isNetworkError = true;
                    error = "Cannot connect to destination host";
                }
            }
        }

        /// <summary>
        /// Dispose does nothing here; Unity's releases the request and, by default, its upload and
        /// download handlers.
        /// </summary>
        public void Dispose() { }
    }

    /// <summary>What a coroutine yields for a request: waiting blocks until the response (or its error) is in.</summary>
    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        public UnityWebRequest webRequest { get; }
        internal UnityWebRequestAsyncOperation(UnityWebRequest request) { webRequest = request; }
        internal override void Wait()
        {
            // This blocks the calling thread until the response is in, so no frame or other script
            // runs meanwhile; in Unity a yielded request lets frames go on and resumes the
            // coroutine once the request is done.
            webRequest.WaitForResponse();
            Complete();
        }
    }

    public class UploadHandler : IDisposable
    {
        public byte[] data { get; protected set; }
        public void Dispose() { }
    }

    public class UploadHandlerRaw : UploadHandler
    {
        public UploadHandlerRaw(byte[] data) { this.data = data; }
    }

    public class DownloadHandler : IDisposable
    {
        public byte[] data { get; internal set; }
        public string text => data == null ? "" : Encoding.UTF8.GetString(data);
        public void Dispose() { }
    }

    public class DownloadHandlerBuffer : DownloadHandler { }

    public class CertificateHandler : IDisposable
    {
        protected virtual bool ValidateCertificate(byte[] certificateData) => false;
        internal bool Validate(byte[] certificateData) => ValidateCertificate(certificateData);
        public void Dispose() { }
    }
}

namespace UnityEngine
{
    /// <summary>Fields sent url-encoded, as Unity's WWWForm does without files.</summary>
    public class WWWForm
    {
        readonly List<string> fields = new List<string>();
        public void AddField(string fieldName, string value) => fields.Add(Uri.EscapeDataString(fieldName) + "=" + Uri.EscapeDataString(value));
        public byte[] data => Encoding.UTF8.GetBytes(string.Join("&", fields));
        public Dictionary<string, string> headers => new Dictionary<string, string> { ["Content-Type"] = "application/x-www-form-urlencoded" };
    }
}
