// Stand-in for the web server that the game asks for today's date (CronJobManager.TimeServer): a
// small HTTP server on this machine (127.0.0.1, a free port) whose answers carry a Date header.
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace UnityEngine
{
    public static class TimeServer
    {
        static string url;

        /// <summary>The server's address, started on first use.</summary>
        public static string Url
        {
            get
            {
                if (url != null) return url;
                var probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                int port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
                var listener = new HttpListener();
                listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
                listener.Start();
                new Thread(() => Serve(listener)) { IsBackground = true }.Start();
                return url = "http://127.0.0.1:" + port + "/";
            }
        }

        static void Serve(HttpListener listener)
        {
            while (listener.IsListening)
            {
                var context = listener.GetContext();
                context.Response.Headers["Date"] = DateTime.UtcNow.ToString("ddd, dd MMM yyyy HH:mm:ss 'GMT'", System.Globalization.CultureInfo.InvariantCulture);
                context.Response.StatusCode = 200;
                context.Response.Close();
            }
        }
    }
}
