// Unity engine stand-in (only what the game's scripts call): WWW and WWWForm over real HTTP
// (System.Net.Http; the HTTP_PROXY setting applies, requests to this machine going direct).
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> m_fields = new List<KeyValuePair<string, string>>();

        public void AddField(string fieldName, string value)
        {
            m_fields.Add(new KeyValuePair<string, string>(fieldName, value ?? ""));
        }

        public void AddField(string fieldName, int i)
        {
            AddField(fieldName, i.ToString());
        }
    }

    public class WWW
    {
        static HttpClient s_http;
        static string s_proxy;
        volatile bool m_done;
        byte[] m_bytes = new byte[0];
        string m_error;

        public WWW(string url) : this(url, (WWWForm)null)
        {
        }

        public WWW(string url, WWWForm form)
        {
            this.url = url;
            Interlocked.Increment(ref Engine.s_pendingRequests);
            HttpContent content = form == null ? null : new FormUrlEncodedContent(form.m_fields);
            _ = Fetch(url, content);
        }

        /// <summary>The HTTP_PROXY setting, read at each request: requests to this machine go direct.</summary>
        static HttpClient Http()
        {
            string proxy = Environment.GetEnvironmentVariable("HTTP_PROXY") ?? Environment.GetEnvironmentVariable("http_proxy");
            if (s_http == null || proxy != s_proxy)
            {
                s_proxy = proxy;
                HttpClientHandler handler = new HttpClientHandler { UseProxy = proxy != null, Proxy = proxy == null ? null : new WebProxy(proxy, true) };
                s_http = new HttpClient(handler) { Timeout = TimeSpan.FromSeconds(20) };
            }
            return s_http;
        }

        async Task Fetch(string address, HttpContent content)
        {
            try
            {
                HttpClient http = Http();
                HttpResponseMessage res = content == null ? await http.GetAsync(address) : await http.PostAsync(address, content);
                m_bytes = await res.Content.ReadAsByteArrayAsync();
                if (!res.IsSuccessStatusCode)
                {
                    m_error = (int)res.StatusCode + " " + res.ReasonPhrase;
                }
            }
            catch (Exception e)
            {
                m_error = e.Message;
            }
            m_done = true;
            Interlocked.Decrement(ref Engine.s_pendingRequests);
        }

        public string url { get; private set; }

        public bool isDone
        {
            get { return m_done; }
        }

        public string error
        {
            get { return m_done ? m_error : null; }
        }

        public string text
        {
            get { return m_done ? System.Text.Encoding.UTF8.GetString(m_bytes) : ""; }
        }

        /// <summary>The picture's art is not drawn here: a blank texture named after the address.</summary>
        public Texture2D texture
        {
            get { return new Texture2D(2, 2) { name = url }; }
        }
    }
}
