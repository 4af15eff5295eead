// Stand-in for UnityEngine.Networking: UnityWebRequest does real HTTP with HttpClient on a background task;
// isDone, the error and the progress follow that request. A failed connection is a network error with
// Unity's error text, an HTTP status of 400 or more an HTTP error ("HTTP/1.1 404 Not Found").
// DownloadHandlerFile writes the body to its file. CertificateHandler is the base of the program's handlers.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    public class UnityWebRequestAsyncOperation : AsyncOperation { }

    public class UnityWebRequest : IDisposable
    {
        public enum Result { InProgress, Success, ConnectionError, ProtocolError, DataProcessingError }

        static readonly HttpClient client = new HttpClient { Timeout = Timeout.InfiniteTimeSpan };

        readonly string url, method;
        readonly CancellationTokenSource cancel = new CancellationTokenSource();
        volatile bool done, sent;
        volatile Result outcome = Result.InProgress;
        volatile string errorText;
        long received, total = -1;
        readonly List<KeyValuePair<string, string>> headers = new List<KeyValuePair<string, string>>();

        public UnityWebRequest(string url, string method) { this.url = url; this.method = method; }

        public static UnityWebRequest Get(string uri) => new UnityWebRequest(uri, "GET") { downloadHandler = new DownloadHandlerBuffer() };

        public DownloadHandler downloadHandler { get; set; }
        public UploadHandler uploadHandler { get; set; }
        public void SetRequestHeader(string name, string value) => headers.Add(new KeyValuePair<string, string>(name, value));

        public Result result => outcome;
        public bool isDone => done;
        public bool isNetworkError => outcome == Result.ConnectionError || outcome == Result.DataProcessingError;
        public bool isHttpError => outcome == Result.ProtocolError;
        public string error => errorText;
        /// <summary>The share of the body received; 0 while the size is unknown, 1 once done.</summary>
        public float downloadProgress
        {
            get
            {
                if (done) return 1f;
                long t = Interlocked.Read(ref total);
                return t > 0 ? Math.Min(1f, Interlocked.Read(ref received) / (float)t) : 0f;
            }
        }

        /// <summary>Starts the request on a background task; the operation is done when the request is.</summary>
        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            if (sent) throw new InvalidOperationException("UnityWebRequest has already been sent; its field cannot be altered");
            sent = true;
            var handler = downloadHandler;
            var body = uploadHandler?.data;
            Task.Run(() => Run(handler, body));
            return new UnityWebRequestAsyncOperation { doneWhen = () => done };
        }

        async Task Run(DownloadHandler handler, byte[] upload)
        {
            var token = cancel.Token;
            try
            {
                using var request = new HttpRequestMessage(new HttpMethod(method), url);
                if (upload != null)
                {
                    request.Content = new ByteArrayContent(upload);
                    request.Content.Headers.ContentType = new MediaTypeHeaderValue("application/octet-stream");
                }
                foreach (var h in headers)
                {
                    if (request.Content != null && h.Key.StartsWith("Content-", StringComparison.OrdinalIgnoreCase))
                    {
                        request.Content.Headers.Remove(h.Key);
                        request.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
                    }
                    else request.Headers.TryAddWithoutValidation(h.Key, h.Value);
                }
                using var response = await client.SendAsync(request, HttpCompletionOption.ResponseHeadersRead, token);
                var code = (int)response.StatusCode;
                Interlocked.Exchange(ref total, response.Content.Headers.ContentLength ?? -1);
                handler?.Begin();
                using (var body = await response.Content.ReadAsStreamAsync(token))
                {
                    var buffer = new byte[81920];
                    int n;
                    while ((n = await body.ReadAsync(buffer, 0, buffer.Length, token)) > 0)
                    {
                        handler?.Receive(buffer, n);
                        Interlocked.Add(ref received, n);
                    }
                }
                handler?.Complete();
                if (code >= 400)
                {
                    errorText = "HTTP/1.1 " + code + " " + response.ReasonPhrase;
                    outcome = Result.ProtocolError;
                }
                else outcome = Result.Success;
            }
            catch (Exception e)
            {
                handler?.Abort();
                errorText = token.IsCancellationRequested ? "Request aborted"
                    : e is HttpRequestException h && h.HttpRequestError == HttpRequestError.NameResolutionError ? "Cannot resolve destination host"
                    : e is HttpRequestException h2 && h2.HttpRequestError == HttpRequestError.SecureConnectionError ? "Unable to complete SSL connection"
                    : e is HttpRequestException ? "Cannot connect to destination host"
                    : e is IOException ? "Receiving data failed"
                    : e is InvalidOperationException || e is UriFormatException ? "Malformed URL"
                    : e.Message;
                outcome = Result.ConnectionError;
            }
            finally { done = true; }
        }

        /// <summary>Aborts a request still running (its download handler then closes and, if asked, removes its file).</summary>
        public void Dispose()
        {
            if (sent && !done) cancel.Cancel();
        }
    }

    public abstract class DownloadHandler
    {
        /// <summary>The body received, as UTF-8 text (null for a handler that keeps no body).</summary>
        public string text { get { var d = Data; return d == null ? null : Encoding.UTF8.GetString(d); } }
        internal virtual byte[] Data => null;
        internal virtual void Begin() { }
        internal abstract void Receive(byte[] data, int length);
        internal virtual void Complete() { }
        internal virtual void Abort() { }
    }

    public sealed class DownloadHandlerBuffer : DownloadHandler
    {
        readonly MemoryStream buffer = new MemoryStream();
        internal override byte[] Data => buffer.ToArray();
        internal override void Receive(byte[] data, int length) => buffer.Write(data, 0, length);
    }

    public abstract class UploadHandler
    {
        internal byte[] data;
    }

    /// <summary>Sends its bytes as the request body.</summary>
    public sealed class UploadHandlerRaw : UploadHandler
    {
        public UploadHandlerRaw(byte[] data) { this.data = data; }
    }

    /// <summary>Writes the body to its file as it arrives.</summary>
    public sealed class DownloadHandlerFile : DownloadHandler
    {
        readonly string path;
        FileStream file;

        /// <summary>Creates the file's folder when missing, as Unity does.</summary>
        public DownloadHandlerFile(string path) { this.path = path; Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path))); }
        /// <summary>Whether the file is deleted when the download fails or is aborted.</summary>
        public bool removeFileOnAbort { get; set; }

        internal override void Begin() => file = new FileStream(path, FileMode.Create, FileAccess.Write, FileShare.Read);
        internal override void Receive(byte[] data, int length) => file.Write(data, 0, length);
        internal override void Complete() { file?.Dispose(); file = null; }
        internal override void Abort()
        {
            bool opened = file != null;
            Complete();
            if (opened && removeFileOnAbort && File.Exists(path)) File.Delete(path);
        }
    }

    /// <summary>Decides whether a server certificate is accepted; the base accepts none.</summary>
    public class CertificateHandler
    {
        protected virtual bool ValidateCertificate(byte[] certificateData) => false;
    }
}
