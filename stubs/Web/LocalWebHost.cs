// Stand-in for the outside web hosts the data window buttons open: the e-prescribing portal
// (pages under /portal/, the address the data store hands out) and the RSS/Atom feed servers the
// info button reads (feeds under /feeds/, served from stubs/data/feeds/). A small HTTP listener on
// this machine; its address is the Prefix setting.
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;

namespace Stubs.Web
{
    public sealed class LocalWebHost : IDisposable
    {
        /// <summary>The address listened on, on this machine; a free port is taken when it is not set.</summary>
        public static string Prefix = null;
        /// <summary>The folder of the feeds served under /feeds/.</summary>
        public static string FeedFolder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data", "feeds");

        private static LocalWebHost sInstance;
        private readonly HttpListener mListener = new HttpListener();

        private LocalWebHost()
        {
            if (string.IsNullOrEmpty(Prefix))
            {
                System.Net.Sockets.TcpListener probe = new System.Net.Sockets.TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                Prefix = "http://localhost:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
                probe.Stop();
            }
            // The data store hands out portal pages of this host.
            Velneto.RISr2.Datastore.WebReference.ServiceWse.PortalBaseUrl = Prefix + "portal/";
            mListener.Prefixes.Add(Prefix);
            mListener.Start();
            new Thread(Serve) { IsBackground = true, Name = "LocalWebHost" }.Start();
        }

        /// <summary>Starts the host once per process.</summary>
        public static LocalWebHost Start()
        {
            lock (typeof(LocalWebHost))
            {
                return sInstance ?? (sInstance = new LocalWebHost());
            }
        }

        /// <summary>The address of a feed in the feed folder.</summary>
        public static string FeedUrl(string fileName)
        {
            return Start() == null ? null : Prefix + "feeds/" + fileName;
        }

        private void Serve()
        {
            while (mListener.IsListening)
            {
                HttpListenerContext context;
                try { context = mListener.GetContext(); }
                catch (HttpListenerException) { return; }
                catch (ObjectDisposedException) { return; }
                try { Answer(context); }
                catch (IOException) { }
            }
        }

        private static void Answer(HttpListenerContext context)
        {
            string path = context.Request.Url.AbsolutePath;
            byte[] body;
            string type;
            if (path.StartsWith("/portal/", StringComparison.OrdinalIgnoreCase))
            {
                string page = WebUtility.HtmlEncode(path.Substring("/portal/".Length));
                string patient = WebUtility.HtmlEncode(context.Request.QueryString["patient"] ?? "");
                string user = WebUtility.HtmlEncode(context.Request.QueryString["system"] ?? "");
                body = Encoding.UTF8.GetBytes("<html><head><title>Prescribing portal</title></head><body><h1>" + page
                    + "</h1><p>Patient " + patient + ", user " + user + "</p></body></html>");
                type = "text/html; charset=utf-8";
            }
            else if (path.StartsWith("/feeds/", StringComparison.OrdinalIgnoreCase)
                && File.Exists(Path.Combine(FeedFolder, Path.GetFileName(path))))
            {
                body = File.ReadAllBytes(Path.Combine(FeedFolder, Path.GetFileName(path)));
                type = "application/rss+xml";
            }
            else
            {
                context.Response.StatusCode = 404;
                body = new byte[0];
                type = "text/plain";
            }
            context.Response.ContentType = type;
            context.Response.ContentLength64 = body.Length;
            context.Response.OutputStream.Write(body, 0, body.Length);
            context.Response.Close();
        }

        public void Dispose()
        {
            lock (typeof(LocalWebHost))
            {
                mListener.Close();
                sInstance = null;
            }
        }
    }
}
