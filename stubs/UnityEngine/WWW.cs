// Stand-in for Unity's WWW and WWWForm: real HTTP, finished within the frame that makes it (the host runs game time, not wall time); a setting may send a named server's address to this machine.
using System;
using System.Collections.Generic;
using System.Net.Http;

namespace UnityEngine
{
    public class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> m_Fields = new List<KeyValuePair<string, string>>();
        public void AddField(string fieldName, string value) { m_Fields.Add(new KeyValuePair<string, string>(fieldName, value ?? "")); }
    }

    public class WWW
    {
        static readonly HttpClient s_Client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        // Where a server's address goes instead: set from the settings by the stand-in of that server.
        internal static readonly Dictionary<string, string> Redirects = new Dictionary<string, string>();

        readonly string m_Text = "", m_Error;

        public WWW(string url) : this(url, null) { }
        public WWW(string url, WWWForm form)
        {
            try
            {
                Uri uri = new Uri(url);
                string target;
                if (Redirects.TryGetValue(uri.Host, out target)) uri = new Uri(target.TrimEnd('/') + uri.PathAndQuery);
                HttpResponseMessage response = form == null
                    ? s_Client.GetAsync(uri).GetAwaiter().GetResult()
                    : s_Client.PostAsync(uri, new FormUrlEncodedContent(form.m_Fields)).GetAwaiter().GetResult();
                m_Text = response.Content.ReadAsStringAsync().GetAwaiter().GetResult();
                if (!response.IsSuccessStatusCode) m_Error = (int)response.StatusCode + " " + response.ReasonPhrase;
            }
            catch (Exception e)
            {
                m_Error = e.Message;
            }
        }

        public bool isDone { get { return true; } }
        public string text { get { return m_Text; } }
        public string error { get { return m_Error; } }
    }
}
