// Stand-in for the game's update server: serves the files of a folder over HTTP on loopback.
// Requests may name any host (the game's fixed address reaches it through http_proxy); only the
// path is used. A missing file answers 404.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace VersionServer
{
    public sealed class VersionServer : IDisposable
    {
        readonly TcpListener listener;
        readonly string root;
        readonly Thread thread;

        public int Port { get; }

        /// <summary>Serves root on 127.0.0.1 at the port (0: any free port).</summary>
        public VersionServer(string root, int port)
        {
            this.root = Path.GetFullPath(root);
            listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            Port = ((IPEndPoint)listener.LocalEndpoint).Port;
            thread = new Thread(Serve) { IsBackground = true };
            thread.Start();
        }

        void Serve()
        {
            while (true)
            {
                TcpClient client;
                try { client = listener.AcceptTcpClient(); }
                catch (SocketException) { return; }
                catch (ObjectDisposedException) { return; }
                using (client)
                using (var stream = client.GetStream())
                {
                    var reader = new StreamReader(stream, Encoding.ASCII);
                    string request = reader.ReadLine() ?? "";
                    while (!string.IsNullOrEmpty(reader.ReadLine())) { }
                    var parts = request.Split(' ');
                    string target = parts.Length > 1 ? parts[1] : "/";
                    string path = Uri.TryCreate(target, UriKind.Absolute, out var uri) ? uri.AbsolutePath : target.Split('?')[0];
                    string file = Path.GetFullPath(Path.Combine(root, Uri.UnescapeDataString(path).TrimStart('/')));
                    bool found = file.StartsWith(root) && File.Exists(file);
                    byte[] body = found ? File.ReadAllBytes(file) : Encoding.ASCII.GetBytes("not found");
                    string head = string.Format("HTTP/1.1 {0}\r\nContent-Type: application/json\r\nContent-Length: {1}\r\nConnection: close\r\n\r\n",
                        found ? "200 OK" : "404 Not Found", body.Length);
                    var bytes = Encoding.ASCII.GetBytes(head);
                    stream.Write(bytes, 0, bytes.Length);
                    stream.Write(body, 0, body.Length);
                }
            }
        }

        public void Dispose()
        {
            listener.Stop();
        }
    }
}
