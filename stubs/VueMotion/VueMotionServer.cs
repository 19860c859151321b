// Stand-in for the VueMotion image viewer's web server (a host; not rebuilt). It listens on this
// machine and answers the two calls VueMotionStrategy makes: a POST to the get-token address with
// "...&user_name=U&password=P" in the query, answered with a quoted session token, and a GET of the
// send-token address ending in that token, answered with a plain page naming the study parameters.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace Stubs.VueMotion
{
    public sealed class VueMotionServer : IDisposable
    {
        private readonly HttpListener mListener = new HttpListener();
        private readonly Dictionary<string, string> mSessions = new Dictionary<string, string>();

        /// <summary>Starts listening on the given port of localhost, or on a free one when port is 0.</summary>
        public VueMotionServer(int port = 0)
        {
            if (port == 0)
            {
                TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
            }
            BaseUrl = "http://localhost:" + port + "/";
            mListener.Prefixes.Add(BaseUrl);
            mListener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        public string BaseUrl { get; private set; }

        /// <summary>The get-token address: the strategy appends its parameters, user name and password.</summary>
        public string GetTokenUrl { get { return BaseUrl + "token?"; } }

        /// <summary>The send-token address: the strategy appends the token it was given.</summary>
        public string SendTokenUrl { get { return BaseUrl + "viewer?token="; } }

        /// <summary>The query (parameters and user name, password left out) of each session, by token.</summary>
        public Dictionary<string, string> Sessions
        {
            get { lock (mSessions) return new Dictionary<string, string>(mSessions); }
        }

        /// <summary>Accepted user name and password; any non-empty pair is accepted when not set.</summary>
        public string UserName { get; set; }
        public string Password { get; set; }

        private void Serve()
        {
            while (mListener.IsListening)
            {
                HttpListenerContext context;
                try { context = mListener.GetContext(); }
                catch (Exception) { return; }
                try { Answer(context); }
                catch (Exception) { context.Response.StatusCode = 500; }
                finally { context.Response.Close(); }
            }
        }

        private void Answer(HttpListenerContext context)
        {
            HttpListenerRequest request = context.Request;
            string user = request.QueryString["user_name"], password = request.QueryString["password"];
            string body = "";
            if (request.HttpMethod == "POST" && request.Url.AbsolutePath == "/token")
            {
                bool accepted = !string.IsNullOrEmpty(user) && !string.IsNullOrEmpty(password)
                    && (UserName == null || UserName == user) && (Password == null || Password == password);
                if (!accepted)
                {
                    context.Response.StatusCode = 401;
                    return;
                }
                string token = Guid.NewGuid().ToString("N");
                StringBuilder query = new StringBuilder();
                foreach (string key in request.QueryString.AllKeys)
                {
                    if (key != "password")
                        query.Append(query.Length > 0 ? "&" : "").Append(key).Append('=').Append(request.QueryString[key]);
                }
                lock (mSessions) mSessions[token] = query.ToString();
                body = "\"" + token + "\"";
            }
            else if (request.Url.AbsolutePath == "/viewer")
            {
                string session;
                lock (mSessions)
                {
                    if (!mSessions.TryGetValue(request.QueryString["token"] ?? "", out session))
                    {
                        context.Response.StatusCode = 403;
                        return;
                    }
                }
                body = "<html><body>VueMotion viewer: " + WebUtility.HtmlEncode(session) + "</body></html>";
                context.Response.ContentType = "text/html";
            }
            else
            {
                context.Response.StatusCode = 404;
                return;
            }
            byte[] bytes = Encoding.UTF8.GetBytes(body);
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
        }

        public void Dispose()
        {
            mListener.Close();
        }
    }
}
