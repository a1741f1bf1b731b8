// Stand-in for the game's server: a small HTTP/1.1 listener on a TcpListener (keep-alive, Content-Length bodies,
// and the WebSocket upgrade handshake), for the web API and the chat WebSocket.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Net.WebSockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;

namespace GameServer
{
    public class HttpReq
    {
        public string Method;
        public string Path;
        public string Query = string.Empty;
        public Dictionary<string, string> Headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        public byte[] Body = new byte[0];
        /// <summary>The address the client reached this server on (for addresses the server hands out).</summary>
        public string LocalHost;
    }

    public class HttpResp
    {
        public int Status = 200;
        public string ContentType = "text/plain; charset=utf-8";
        public string Body = string.Empty;
        public byte[] Data;
    }

    public static class MiniHttp
    {
        const int MaxHead = 64 * 1024;
        const int MaxBody = 16 * 1024 * 1024;

        public static void Listen(IPAddress ip, int port, Func<HttpReq, HttpResp> handler, Func<HttpReq, WebSocket, Task> webSocket)
        {
            TcpListener listener = new TcpListener(ip, port);
            listener.Start();
            Task.Run(async () =>
            {
                while (true)
                {
                    TcpClient client = await listener.AcceptTcpClientAsync();
                    _ = Task.Run(() => Serve(client, handler, webSocket));
                }
            });
        }

        static async Task Serve(TcpClient client, Func<HttpReq, HttpResp> handler, Func<HttpReq, WebSocket, Task> webSocket)
        {
            using (client)
            {
                try
                {
                    NetworkStream stream = client.GetStream();
                    string local = ((IPEndPoint)client.Client.LocalEndPoint).Address.ToString();
                    while (true)
                    {
                        HttpReq req = await ReadRequest(stream);
                        if (req == null)
                            return;
                        req.LocalHost = local;
                        string upgrade;
                        if (webSocket != null && req.Headers.TryGetValue("Upgrade", out upgrade) && upgrade.Equals("websocket", StringComparison.OrdinalIgnoreCase))
                        {
                            string key;
                            req.Headers.TryGetValue("Sec-WebSocket-Key", out key);
                            string accept = Convert.ToBase64String(SHA1.HashData(Encoding.ASCII.GetBytes((key ?? string.Empty).Trim() + "258EAFA5-E914-47DA-95CA-C5AB0DC85B11")));
                            byte[] head = Encoding.ASCII.GetBytes("HTTP/1.1 101 Switching Protocols\r\nUpgrade: websocket\r\nConnection: Upgrade\r\nSec-WebSocket-Accept: " + accept + "\r\n\r\n");
                            await stream.WriteAsync(head, 0, head.Length);
                            WebSocket ws = WebSocket.CreateFromStream(stream, new WebSocketCreationOptions { IsServer = true, KeepAliveInterval = TimeSpan.FromSeconds(30) });
                            await webSocket(req, ws);
                            return;
                        }
                        HttpResp resp;
                        try
                        {
                            resp = handler(req);
                        }
                        catch (Exception e)
                        {
                            Console.WriteLine("[http] " + req.Method + " " + req.Path + " failed: " + e);
                            resp = new HttpResp { Status = 500, Body = "server error" };
                        }
                        byte[] body = resp.Data ?? Encoding.UTF8.GetBytes(resp.Body ?? string.Empty);
                        string close;
                        bool keep = !(req.Headers.TryGetValue("Connection", out close) && close.Equals("close", StringComparison.OrdinalIgnoreCase));
                        string headText = "HTTP/1.1 " + resp.Status + " " + (resp.Status == 200 ? "OK" : resp.Status == 404 ? "Not Found" : "Error") + "\r\n"
                            + "Content-Type: " + resp.ContentType + "\r\nContent-Length: " + body.Length + "\r\n"
                            + (keep ? "Connection: keep-alive\r\n" : "Connection: close\r\n") + "\r\n";
                        byte[] headBytes = Encoding.ASCII.GetBytes(headText);
                        await stream.WriteAsync(headBytes, 0, headBytes.Length);
                        await stream.WriteAsync(body, 0, body.Length);
                        if (!keep)
                            return;
                    }
                }
                catch (IOException)
                {
                }
                catch (SocketException)
                {
                }
                catch (ObjectDisposedException)
                {
                }
            }
        }

        /// <summary>Reads one request; null when the connection closed before a request began.</summary>
        static async Task<HttpReq> ReadRequest(Stream stream)
        {
            List<byte> head = new List<byte>();
            byte[] one = new byte[1];
            while (true)
            {
                int n = await stream.ReadAsync(one, 0, 1);
                if (n == 0)
                    return null;
                head.Add(one[0]);
                int c = head.Count;
                if (c >= 4 && head[c - 4] == '\r' && head[c - 3] == '\n' && head[c - 2] == '\r' && head[c - 1] == '\n')
                    break;
                if (c > MaxHead)
                    throw new IOException("request head too long");
            }
            string[] lines = Encoding.ASCII.GetString(head.ToArray()).Split(new[] { "\r\n" }, StringSplitOptions.None);
            string[] first = lines[0].Split(' ');
            if (first.Length < 2)
                throw new IOException("bad request line");
            HttpReq req = new HttpReq();
            req.Method = first[0];
            string target = first[1];
            int q = target.IndexOf('?');
            req.Path = q < 0 ? target : target.Substring(0, q);
            req.Query = q < 0 ? string.Empty : target.Substring(q + 1);
            for (int i = 1; i < lines.Length; i++)
            {
                int colon = lines[i].IndexOf(':');
                if (colon > 0)
                    req.Headers[lines[i].Substring(0, colon).Trim()] = lines[i].Substring(colon + 1).Trim();
            }
            string lengthText;
            int length;
            if (req.Headers.TryGetValue("Content-Length", out lengthText) && int.TryParse(lengthText, out length) && length > 0)
            {
                if (length > MaxBody)
                    throw new IOException("request body too long");
                req.Body = new byte[length];
                int read = 0;
                while (read < length)
                {
                    int n = await stream.ReadAsync(req.Body, read, length - read);
                    if (n == 0)
                        throw new IOException("connection closed in the body");
                    read += n;
                }
            }
            return req;
        }
    }
}
