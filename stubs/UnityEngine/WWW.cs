// Stand-in for the Unity engine: WWW. file:// URLs are read from disk at once; every other URL fails with
// "no network" and nothing is ever sent anywhere.
using System;
using System.IO;

namespace UnityEngine
{
    public class WWW
    {
        public WWW(string url)
        {
            try
            {
                if (!url.StartsWith("file://", StringComparison.OrdinalIgnoreCase)) error = "no network";
                else bytes = File.ReadAllBytes(new Uri(url).LocalPath);
            }
            catch (Exception e)
            {
                error = "Couldn't open file " + url + ": " + e.Message;
            }
        }

        public bool isDone { get { return true; } }
        public float progress { get { return 1f; } }
        public string error { get; private set; }
        public byte[] bytes { get; private set; } = new byte[0];

        public static string EscapeURL(string s) { return System.Net.WebUtility.UrlEncode(s); }

        public static WWW LoadFromCacheOrDownload(string url, int version) { return new WWW(url); }
    }
}
