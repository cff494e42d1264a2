// Stand-in for the Unity engine's legacy web API: WWW (real HTTP GET/POST with HttpClient, started at
// construction; `yield return www` waits until done), WWWForm (url-encoded fields) and WWW.EscapeURL.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public sealed class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> m_Fields = new List<KeyValuePair<string, string>>();

        public void AddField(string fieldName, string value) { m_Fields.Add(new KeyValuePair<string, string>(fieldName, value ?? "")); }

        public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }
    }

    public sealed class WWW
    {
        static readonly HttpClient s_Client = new HttpClient();

        readonly object m_Lock = new object();
        bool m_Done;
        byte[] m_Bytes = new byte[0];
        string m_Error;

        public WWW(string url) : this(url, (WWWForm)null) { }

        public WWW(string url, WWWForm form)
        {
            Task.Run(() => Run(url, form));
        }

        async Task Run(string url, WWWForm form)
        {
            byte[] bytes = new byte[0];
            string error = null;
            try
            {
                HttpResponseMessage response = form == null
                    ? await s_Client.GetAsync(url).ConfigureAwait(false)
                    : await s_Client.PostAsync(url, new FormUrlEncodedContent(form.m_Fields)).ConfigureAwait(false);
                using (response)
                {
                    bytes = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                    if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
                }
            }
            catch (Exception e)
            {
                error = e.InnerException != null ? e.InnerException.Message : e.Message;
            }
            lock (m_Lock)
            {
                m_Bytes = bytes;
                m_Error = error;
                m_Done = true;
            }
        }

        public bool isDone { get { lock (m_Lock) return m_Done; } }

        /// <summary>Null while running or on success; the HTTP status or network failure otherwise.</summary>
        public string error { get { lock (m_Lock) return m_Done ? m_Error : null; } }

        /// <summary>
        /// Before the request finishes this stub returns an empty string, while Unity throws when
        /// text is read before the download is done.
        /// </summary>
        public string text { get { lock (m_Lock) return m_Done ? Encoding.UTF8.GetString(m_Bytes) : ""; } }

        /// <summary>As Unity: UTF-8, space as '+', reserved and non-ASCII bytes as %xx (lower-case hex).</summary>
        public static string EscapeURL(string s)
        {
            if (s == null) return null;
            const string forbidden = " @&;:<>=?\"'/\\!#%+$,{}|^[]`";
            StringBuilder sb = new StringBuilder();
            foreach (byte b in Encoding.UTF8.GetBytes(s))
            {
                if (b == (byte)' ') sb.Append('+');
                else if (b < 32 || b > 126 || forbidden.IndexOf((char)b) >= 0) sb.Append('%').Append(b.ToString("x2"));
                else sb.Append((char)b);
            }
            return sb.ToString();
        }
    }
}
