// Stand-in for the Unity engine's WWW download. There is no network here: file:// URLs and plain
// paths read the file, and an http(s) URL reads webRoot/HOST/PATH, the folder the host (the start
// or a test) points webRoot at. Without such a file the download fails with an error, as it would
// offline. The result is there one frame after the request.
using System;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction, IDisposable
    {
        /// <summary>The folder that stands in for the web: one subfolder per host.</summary>
        public static string webRoot;

        private int m_Frame;
        private byte[] m_Bytes;

        public string url { get; private set; }

        public string error { get; private set; }

        public WWW(string url)
        {
            this.url = url;
            m_Frame = Time.frameCount;
            string file = LocalFile(url);
            if (file != null && File.Exists(file))
            {
                m_Bytes = File.ReadAllBytes(file);
            }
            else
            {
                error = "Cannot resolve destination host";
            }
        }

        public static string LocalFile(string url)
        {
            if (url.StartsWith("file://"))
            {
                return url.Substring("file://".Length);
            }
            int scheme = url.IndexOf("://");
            if (scheme < 0)
            {
                return url;
            }
            if (webRoot == null)
            {
                return null;
            }
            string rest = url.Substring(scheme + 3);
            int query = rest.IndexOf('?');
            if (query >= 0)
            {
                rest = rest.Substring(0, query);
            }
            return Path.Combine(webRoot, rest.Replace('/', Path.DirectorySeparatorChar));
        }

        public bool isDone
        {
            get { return Time.frameCount > m_Frame; }
        }

        public override bool keepWaiting
        {
            get { return !isDone; }
        }

        public float progress
        {
            get { return isDone ? 1f : 0f; }
        }

        public byte[] bytes
        {
            get { return m_Bytes ?? new byte[0]; }
        }

        public string text
        {
            get { return m_Bytes == null ? string.Empty : Encoding.UTF8.GetString(m_Bytes); }
        }

        public Texture2D texture
        {
            get { return new Texture2D(); }
        }

        public void Dispose()
        {
        }
    }
}
