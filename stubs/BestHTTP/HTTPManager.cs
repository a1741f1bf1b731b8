// Stand-in for the BestHTTP library: global settings and the HttpClients the requests run on.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;

namespace BestHTTP
{
    /// <summary>
    /// Only the proxy setting is kept here; BestHTTP's HTTPManager also holds global settings such
    /// as default connect and request timeouts and a limit on connections per server.
    /// </summary>
    public static class HTTPManager
    {
        static readonly Dictionary<string, HttpClient> _clients = new Dictionary<string, HttpClient>();

        /// <summary>The proxy that new requests and web sockets use; null for a direct connection.</summary>
        public static HTTPProxy Proxy { get; set; }

        /// <summary>One client (and connection pool) per proxy setting.</summary>
        internal static HttpClient GetClient(HTTPProxy proxy)
        {
            string key = proxy != null ? proxy.Key : string.Empty;
            lock (_clients)
            {
                HttpClient client;
                if (!_clients.TryGetValue(key, out client))
                {
                    SocketsHttpHandler handler = new SocketsHttpHandler();
                    handler.AutomaticDecompression = DecompressionMethods.All;
                    handler.UseProxy = proxy != null;
                    if (proxy != null)
                        handler.Proxy = proxy.CreateWebProxy();
                    handler.ConnectCallback = ConnectAsync;
                    client = new HttpClient(handler);
                    client.Timeout = Timeout.InfiniteTimeSpan; // each request applies its own Timeout
                    _clients.Add(key, client);
                }
                return client;
            }
        }

        /// <summary>Opens the TCP connection within the ConnectTimeout of the request that asked for it.</summary>
        static async ValueTask<Stream> ConnectAsync(SocketsHttpConnectionContext context, CancellationToken token)
        {
            HTTPRequest request;
            context.InitialRequestMessage.Options.TryGetValue(HTTPRequest.OptionKey, out request);
            TimeSpan limit = request != null ? request.ConnectTimeout : TimeSpan.Zero;

            Socket socket = new Socket(SocketType.Stream, ProtocolType.Tcp);
            socket.NoDelay = true;
            using (CancellationTokenSource cts = CancellationTokenSource.CreateLinkedTokenSource(token))
            {
                if (limit > TimeSpan.Zero)
                    cts.CancelAfter(limit);
                try
                {
                    await socket.ConnectAsync(context.DnsEndPoint, cts.Token).ConfigureAwait(false);
                }
                catch (OperationCanceledException) when (!token.IsCancellationRequested)
                {
                    socket.Dispose();
                    if (request != null)
                        request.ConnectTimedOut = true;
                    throw new TimeoutException("No connection to " + context.DnsEndPoint.Host + ":" + context.DnsEndPoint.Port + " within " + limit + ".");
                }
                catch
                {
                    socket.Dispose();
                    throw;
                }
            }
            return new NetworkStream(socket, true);
        }
    }
}
