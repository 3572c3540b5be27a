// Stand-in for the game engine's scripting API: WWW (a real HTTP GET in the background) and CustomYieldInstruction.
using System;
using System.Collections;
using System.IO;
using System.Net;
using System.Text;

namespace UnityEngine
{
    // A coroutine that yields one of these waits while keepWaiting is true (MoveNext returns it).
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public virtual void Reset() { }
    }

    public class WWW : CustomYieldInstruction, IDisposable
    {
        readonly WebClient client = new WebClient();
        volatile bool done;
        byte[] data;
        string failure;

        public WWW(string url)
        {
            this.url = url;
            client.DownloadDataCompleted += (s, e) =>
            {
                if (e.Cancelled) failure = "aborted";
                else if (e.Error != null) failure = e.Error.Message;
                else data = e.Result;
                done = true;
            };
            try { client.DownloadDataAsync(new Uri(MapUrl(url))); }
            catch (Exception e) { failure = e.Message; done = true; }
        }

        // WWW_URL_MAP ("from=to;from=to") rewrites the start of an address; the first matching prefix wins.
        static string MapUrl(string url)
        {
            string map = Environment.GetEnvironmentVariable("WWW_URL_MAP") ?? "";
            foreach (string entry in map.Split(';'))
            {
                int eq = entry.IndexOf('=');
                if (eq <= 0) continue;
                string from = entry.Substring(0, eq);
                if (url.StartsWith(from, StringComparison.Ordinal)) return entry.Substring(eq + 1) + url.Substring(from.Length);
            }
            return url;
        }

        public string url { get; private set; }
        public bool isDone { get { return done; } }
        /// <summary>
        /// Stays at 0 until the download ends and then jumps to 1, while Unity's WWW reports
        /// partial progress during the download.
        /// </summary>
        public float progress { get { return done ? 1f : 0f; } }
        public string error { get { return done ? failure : null; } }
        public byte[] bytes { get { return done && data != null ? data : new byte[0]; } }
        public override bool keepWaiting { get { return !done; } }

        public string text
        {
            get
            {
                using (StreamReader reader = new StreamReader(new MemoryStream(bytes), Encoding.UTF8, true))
                    return reader.ReadToEnd();
            }
        }

        public Texture2D texture
        {
            get
            {
                Texture2D t = new Texture2D(2, 2);
                LoadImageIntoTexture(t);
                return t;
            }
        }

        public void LoadImageIntoTexture(Texture2D tex)
        {
            if (done && data != null) tex.LoadImage(data);
        }

        public void Dispose()
        {
            if (!done) client.CancelAsync();
            client.Dispose();
        }
    }
}
