// Stand-in for Unity's web classes (UnityWebRequest, DownloadHandler(Texture), WWW, WWWForm), doing real HTTP
// and file:// requests through System.Net.Http; a request completes when it is sent.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    public interface IMultipartFormSection
    {
        string sectionName { get; }
        byte[] sectionData { get; }
        string fileName { get; }
        string contentType { get; }
    }

    public class MultipartFormDataSection : IMultipartFormSection
    {
        public MultipartFormDataSection(string name, string data)
        {
            sectionName = name;
            sectionData = System.Text.Encoding.UTF8.GetBytes(data);
        }

        public string sectionName { get; }
        public byte[] sectionData { get; }
        public string fileName => null;
        public string contentType => null;
    }

    public class MultipartFormFileSection : IMultipartFormSection
    {
        public MultipartFormFileSection(string name, byte[] data, string fileName, string contentType)
        {
            sectionName = name;
            sectionData = data;
            this.fileName = fileName;
            this.contentType = contentType ?? "application/octet-stream";
        }

        public string sectionName { get; }
        public byte[] sectionData { get; }
        public string fileName { get; }
        public string contentType { get; }
    }

    public class DownloadHandler
    {
        public byte[] data { get; internal set; } = new byte[0];
        public string text => System.Text.Encoding.UTF8.GetString(data);
    }

    public class DownloadHandlerBuffer : DownloadHandler { }

    public class DownloadHandlerTexture : DownloadHandler
    {
        public Texture2D texture => Images.Decode(data);
    }

    public class UploadHandler
    {
        internal HttpContent content;
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation { }

    internal static class Images
    {
        /// <summary>Width and height read from a PNG or JPEG header; anything else gives Unity's 8x8 stand-in.</summary>
        internal static Texture2D Decode(byte[] b)
        {
            if (b.Length > 24 && b[0] == 0x89 && b[1] == 'P' && b[2] == 'N' && b[3] == 'G')
            {
                // Only the width and height reach the texture and the image's pixels are never
                // decoded; Unity's DownloadHandlerTexture loads them.
                return new Texture2D(BigEndian(b, 16), BigEndian(b, 20));
            }
            for (int i = 2; b.Length > 4 && b[0] == 0xFF && b[1] == 0xD8 && i + 9 < b.Length;)
            {
                int marker = b[i + 1];
                int len = (b[i + 2] << 8) | b[i + 3];
                if (marker >= 0xC0 && marker <= 0xC3)
                {
                    return new Texture2D((b[i + 7] << 8) | b[i + 8], (b[i + 5] << 8) | b[i + 6]);
                }
                i += 2 + len;
            }
            return new Texture2D(8, 8);
        }

        private static int BigEndian(byte[] b, int i) => (b[i] << 24) | (b[i + 1] << 16) | (b[i + 2] << 8) | b[i + 3];
    }

    public class UnityWebRequest : IDisposable
    {
        public const string kHttpVerbGET = "GET";
        public const string kHttpVerbPOST = "POST";
        /// <summary>
        /// Requests give up after 30 seconds, whereas Unity's default timeout of 0 means no limit.
        /// </summary>
        private static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };

        public string url;
        public string method;
        public DownloadHandler downloadHandler;
        public UploadHandler uploadHandler;
        public string error { get; private set; }
        public long responseCode { get; private set; }
        public bool isDone { get; private set; }
        public bool isNetworkError { get; private set; }
        public bool isHttpError => responseCode >= 400;

        public UnityWebRequest(string url, string method)
        {
            this.url = url;
            this.method = method;
        }

        public static UnityWebRequest Get(string uri) => new UnityWebRequest(uri, kHttpVerbGET) { downloadHandler = new DownloadHandlerBuffer() };

        public static UnityWebRequest Post(string uri, List<IMultipartFormSection> multipartFormSections)
        {
            var form = new MultipartFormDataContent();
            foreach (IMultipartFormSection s in multipartFormSections)
            {
                var part = new ByteArrayContent(s.sectionData);
                if (s.fileName != null)
                {
                    part.Headers.ContentType = new System.Net.Http.Headers.MediaTypeHeaderValue(s.contentType);
                    form.Add(part, s.sectionName, s.fileName);
                }
                else
                {
                    form.Add(part, s.sectionName);
                }
            }
            return new UnityWebRequest(uri, kHttpVerbPOST)
            {
                downloadHandler = new DownloadHandlerBuffer(),
                uploadHandler = new UploadHandler { content = form }
            };
        }

        public static UnityWebRequest Post(string uri, WWWForm form) => Post(uri, form.sections);

        /// <summary>
        /// Spaces become %20 here, while Unity's EscapeURL turns them into +.
        /// </summary>
        public static string EscapeURL(string s) => Uri.EscapeDataString(s);

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            // A request made with no download handler still keeps its body here; Unity discards
            // the response body in that case.
            if (downloadHandler == null)
            {
                downloadHandler = new DownloadHandlerBuffer();
            }
            try
            {
                var uri = new Uri(url, UriKind.Absolute);
                if (uri.IsFile)
                {
                    downloadHandler.data = File.ReadAllBytes(uri.LocalPath);
                    responseCode = 200;
                }
                else
                {
                    var req = new HttpRequestMessage(new HttpMethod(method), uri) { Content = uploadHandler?.content };
                    // This blocks the calling thread until the whole response is read, whereas
                    // Unity runs the request in the background.
                    HttpResponseMessage res = client.Send(req);
                    responseCode = (long)res.StatusCode;
                    downloadHandler.data = res.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
                    if (responseCode >= 400)
                    {
                        error = "HTTP/1.1 " + responseCode + " " + res.ReasonPhrase;
                    }
                }
            }
            catch (Exception e) when (e is UriFormatException || e is HttpRequestException || e is IOException || e is InvalidOperationException || e is TaskCanceledException)
            {
                isNetworkError = true;
                error = e is UriFormatException ? "Cannot resolve destination host" : e.Message;
            }
            isDone = true;
            return new UnityWebRequestAsyncOperation();
        }

        public void Dispose() { }
    }
}

namespace UnityEngine
{
    using UnityEngine.Networking;

    public class WWWForm
    {
        internal readonly List<IMultipartFormSection> sections = new List<IMultipartFormSection>();

        public void AddBinaryData(string fieldName, byte[] contents, string fileName, string mimeType) =>
            sections.Add(new MultipartFormFileSection(fieldName, contents, fileName, mimeType));
    }

    public class WWW : CustomYieldInstruction, IDisposable
    {
        private readonly UnityWebRequest request;

        public WWW(string url)
        {
            request = UnityWebRequest.Get(url);
            request.SendWebRequest();
        }

        public override bool keepWaiting => !request.isDone;
        public bool isDone => request.isDone;
        public string error => request.error;
        public Texture2D texture => Images.Decode(request.downloadHandler.data);
        public void Dispose() => request.Dispose();
    }
}
