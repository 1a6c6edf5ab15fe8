// Stand-in for UnityEngine.WWW (Unity engine, absent here): HTTP answered in-process. The game's own servers and the
// geo-IP service are answered by the stand-ins in stubs/Web (WebServers), images from any host are blank textures,
// every other request fails as offline. Nothing leaves the machine; the answer is there on the next frame.
using System;
using System.Collections.Generic;
using Stubs;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction, IDisposable
    {
        private readonly bool _image;
        private readonly int _frame = Time.frameCount;

        public WWW(string url) : this(url, null)
        {
        }

        public WWW(string url, WWWForm form)
        {
            responseHeaders = new Dictionary<string, string>();
            Uri uri;
            if (!Uri.TryCreate(url, UriKind.Absolute, out uri) || (uri.Scheme != "http" && uri.Scheme != "https"))
            {
                error = "Malformed URL";
                text = "";
                return;
            }

            var answer = WebServers.Answer(uri, form == null ? null : form.Fields);
            if (answer == null && IsImagePath(uri.AbsolutePath))
            {
                answer = new WebServers.Response(200, "", "image/png");
                _image = true;
            }
            if (answer == null)
            {
                error = "Cannot resolve destination host";
                text = "";
                return;
            }

            responseHeaders["STATUS"] = "HTTP/1.1 " + answer.StatusLine;
            responseHeaders["CONTENT-TYPE"] = answer.ContentType;
            text = answer.Body;
            if (answer.Status != 200)
            {
                error = answer.StatusLine;
            }
        }

        public string text { get; private set; }

        public string error { get; private set; }

        public Dictionary<string, string> responseHeaders { get; private set; }

        // A new blank texture on each read, as Unity decodes one per access; null when no image came back.
        public Texture2D texture
        {
            get { return _image ? new Texture2D(2, 2, TextureFormat.RGBA32, false) : null; }
        }

        // Unity's WWW releases its native request here; the stand-in holds nothing to release.
        public void Dispose()
        {
        }

        public override bool keepWaiting
        {
            get { return Time.frameCount == _frame; }
        }

        private static bool IsImagePath(string path)
        {
            path = path.ToLowerInvariant();
            return path.EndsWith(".png") || path.EndsWith(".jpg") || path.EndsWith(".jpeg") || path.EndsWith("/picture");
        }
    }
}
