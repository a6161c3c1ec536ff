// Stand-in for the engine's web requests: WWW reads files under a web-root folder; the shop's licence server always refuses.
using System;
using System.IO;
using System.Text;

namespace UnityEngine.Networking {
    /// <summary>The web-root folder, the setting WEB_ROOT: https://host/a/b.json is the file host/a/b.json in it.</summary>
    public static class WebFolder {
        public static string Root => Environment.GetEnvironmentVariable("WEB_ROOT") is string root && root.Length > 0 ? root : null;

        internal static byte[] Get(string url, out string error) {
            error = null;
            if (Root == null) {
                error = "Cannot resolve destination host";
                return null;
            }
            Uri uri = new Uri(url);
            string file = Path.Combine(Root, uri.Host, uri.AbsolutePath.TrimStart('/'));
            if (File.Exists(file)) return File.ReadAllBytes(file);
            error = "404 Not Found";
            return null;
        }
    }
}

namespace UnityEngine {
    public class WWW {
        public readonly string error;
        public readonly byte[] bytes;
        public bool isDone => true;
        public string text => bytes == null ? "" : Encoding.UTF8.GetString(bytes);

        public WWW(string url) {
            bytes = Networking.WebFolder.Get(url, out error);
        }

        // A request with a form goes to the shop's licence server, which is not rebuilt: it refuses.
        public WWW(string url, WWWForm form) {
            error = "403 Forbidden: the licence server refused the request";
        }

        public void Dispose() { }
    }

    public class WWWForm {
        public void AddField(string fieldName, string value) { }
    }
}
