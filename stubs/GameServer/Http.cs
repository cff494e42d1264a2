// Stand-in for the login/settings/pay HTTP server: the listener and the path table the areas fill.
using System.Collections.Specialized;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;

namespace GameServer
{
    /// <summary>One HTTP request as the handlers see it: query and form fields already decoded.</summary>
    public class HttpRequest
    {
        public string Method;
        public string Path;
        public string RawUrl;
        public NameValueCollection Query;
        public NameValueCollection Form = new NameValueCollection();

        /// <summary>A field from the form, else from the query ("" when absent).</summary>
        public string this[string key]
        {
            get { return Form[key] ?? Query[key] ?? string.Empty; }
        }
    }

    public class HttpSide
    {
        private readonly Server server;
        private readonly Dictionary<string, Func<HttpRequest, string>> handlers = new Dictionary<string, Func<HttpRequest, string>>();
        private readonly List<HttpRequest> received = new List<HttpRequest>();
        private HttpListener listener;

        public HttpSide(Server server)
        {
            this.server = server;
        }

        /// <summary>Registers the handler of a path such as "/login"; it returns the body, or null for 404.</summary>
        public void On(string path, Func<HttpRequest, string> handler)
        {
            handlers[path] = handler;
        }

        /// <summary>Every request received so far (a copy).</summary>
        public HttpRequest[] Received()
        {
            lock (received)
            {
                return received.ToArray();
            }
        }

        public void Start(int port)
        {
            listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            new Thread(acceptLoop) { IsBackground = true, Name = "GameServer HTTP" }.Start();
        }

        public void Stop()
        {
            if (listener != null)
            {
                listener.Close();
                listener = null;
            }
        }

        void acceptLoop()
        {
            HttpListener own = listener;
            while (own.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = own.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                ThreadPool.QueueUserWorkItem(_ => serve(context));
            }
        }

        void serve(HttpListenerContext context)
        {
            HttpRequest request = read(context.Request);
            lock (received)
            {
                received.Add(request);
            }
            string shown = request.RawUrl + (request.Form.Count > 0 ? " " + toQuery(request.Form) : string.Empty);
            server.Print("[HTTP] " + request.Method + " " + Regex.Replace(shown, "(password|pwd)=[^&]*", "$1=***"));

            string body = null;
            Func<HttpRequest, string> handler;
            if (handlers.TryGetValue(request.Path, out handler))
            {
                try
                {
                    lock (server.Sync)
                    {
                        body = handler(request);
                    }
                }
                catch (Exception e)
                {
                    server.Print("[HTTP] handler failed: " + e);
                }
            }
            else
            {
                server.Print("[HTTP] no handler for " + request.Path);
            }

            try
            {
                byte[] bytes = Encoding.UTF8.GetBytes(body ?? string.Empty);
                context.Response.StatusCode = body == null ? 404 : 200;
                context.Response.ContentType = "text/plain; charset=utf-8";
                context.Response.ContentLength64 = bytes.Length;
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
            }
            catch (Exception)
            {
            }
        }

        static HttpRequest read(HttpListenerRequest source)
        {
            HttpRequest request = new HttpRequest();
            request.Method = source.HttpMethod;
            request.Path = source.Url.AbsolutePath;
            request.RawUrl = source.RawUrl;
            request.Query = HttpUtility.ParseQueryString(source.Url.Query);
            if (source.HasEntityBody)
            {
                string body;
                using (StreamReader reader = new StreamReader(source.InputStream, Encoding.UTF8))
                {
                    body = reader.ReadToEnd();
                }
                string contentType = source.ContentType ?? string.Empty;
                int boundaryAt = contentType.IndexOf("boundary=", StringComparison.Ordinal);
                if (contentType.StartsWith("multipart/form-data", StringComparison.Ordinal) && boundaryAt >= 0)
                {
                    readMultipart(body, contentType.Substring(boundaryAt + 9).Trim('"'), request.Form);
                }
                else
                {
                    request.Form = HttpUtility.ParseQueryString(body);
                }
            }
            return request;
        }

        static void readMultipart(string body, string boundary, NameValueCollection form)
        {
            foreach (string part in body.Split("--" + boundary))
            {
                int headerEnd = part.IndexOf("\r\n\r\n", StringComparison.Ordinal);
                Match name = Regex.Match(part, "name=\"([^\"]*)\"");
                if (headerEnd < 0 || !name.Success)
                {
                    continue;
                }
                string value = part.Substring(headerEnd + 4);
                if (value.EndsWith("\r\n", StringComparison.Ordinal))
                {
                    value = value.Substring(0, value.Length - 2);
                }
                form[name.Groups[1].Value] = value;
            }
        }

        static string toQuery(NameValueCollection fields)
        {
            StringBuilder text = new StringBuilder();
            foreach (string key in fields.AllKeys)
            {
                text.Append(text.Length > 0 ? "&" : string.Empty).Append(key).Append('=').Append(fields[key]);
            }
            return text.ToString();
        }
    }
}
