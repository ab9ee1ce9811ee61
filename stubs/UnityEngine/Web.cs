// Stands in for UnityEngine.WWW and WWWForm: there is no network here, so every request ends at once with an error.
using System;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
    public class WWW
    {
        public WWW(string url) { this.url = url; }
        public WWW(string url, byte[] postData) : this(url) { }
        public WWW(string url, byte[] postData, Dictionary<string, string> headers) : this(url) { }

        public string url { get; }
        public bool isDone => true;
        public float progress => 1f;
        public string error => "no network";
        public string text => "";
        public Texture2D texture => null;
        public static string EscapeURL(string s) => Uri.EscapeDataString(s ?? "");
    }

    public class WWWForm
    {
        readonly List<string> m_fields = new List<string>();
        public void AddField(string fieldName, string value) => m_fields.Add(Uri.EscapeDataString(fieldName) + "=" + Uri.EscapeDataString(value ?? ""));
        public byte[] data => Encoding.UTF8.GetBytes(string.Join("&", m_fields));
    }
}
