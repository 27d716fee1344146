// Stand-in for the game's asset update server (the CDN that DownLoadManager.UpdateHost names): a
// small static file server on 127.0.0.1, on a free port, serving the files of one folder over HTTP.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace UpdateHost
{
    public class FileServer : IDisposable
    {
        private readonly TcpListener listener;
        private readonly string root;

        /// <summary>The server's address, ending in '/': what DownLoadManager.UpdateHost is set to.</summary>
        public readonly string Url;

        public FileServer(string folder)
        {
            root = Path.GetFullPath(folder);
            listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            Url = "http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port + "/";
            Thread thread = new Thread(Accept);
            thread.IsBackground = true;
            thread.Start();
        }

        private void Accept()
        {
            while (true)
            {
                TcpClient client;
                try
                {
                    client = listener.AcceptTcpClient();
                }
                catch (Exception)
                {
                    return;
                }
                ThreadPool.QueueUserWorkItem(delegate
                {
                    try
                    {
                        Serve(client);
                    }
                    catch (IOException)
                    {
                        // The game closed the connection early (a cancelled download).
                    }
                });
            }
        }

        /// <summary>GET /path answers the file under the folder with its Content-Length, else 404.</summary>
        private void Serve(TcpClient client)
        {
            using (client)
            {
                NetworkStream stream = client.GetStream();
                StreamReader reader = new StreamReader(stream, Encoding.ASCII);
                string[] request = (reader.ReadLine() ?? string.Empty).Split(' ');
                string line;
                while (!string.IsNullOrEmpty(line = reader.ReadLine()))
                {
                }
                string path = request.Length > 1 ? Uri.UnescapeDataString(request[1].Split('?')[0]) : "/";
                string file = Path.GetFullPath(Path.Combine(root, path.TrimStart('/')));
                byte[] body = new byte[0];
                string status = "404 Not Found";
                if (file.StartsWith(root + Path.DirectorySeparatorChar) && File.Exists(file))
                {
                    body = File.ReadAllBytes(file);
                    status = "200 OK";
                }
                Console.Error.WriteLine("[UpdateHost] " + request[0] + " " + path + " " + status);
                string head = "HTTP/1.1 " + status + "\r\nContent-Type: application/octet-stream\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n";
                byte[] headBytes = Encoding.ASCII.GetBytes(head);
                stream.Write(headBytes, 0, headBytes.Length);
                stream.Write(body, 0, body.Length);
            }
        }

        public void Dispose()
        {
            listener.Stop();
        }
    }
}
