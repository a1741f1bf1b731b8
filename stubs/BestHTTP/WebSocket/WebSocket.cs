// Stand-in for the BestHTTP library: a WebSocket client over System.Net.WebSockets.ClientWebSocket;
// its events reach the game on the engine's main loop.
using System;
using System.IO;
using System.Net.WebSockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace BestHTTP.WebSocket
{
    public delegate void OnWebSocketOpenDelegate(WebSocket webSocket);

    public delegate void OnWebSocketMessageDelegate(WebSocket webSocket, string message);

    public delegate void OnWebSocketClosedDelegate(WebSocket webSocket, UInt16 code, string message);

    public delegate void OnWebSocketErrorDelegate(WebSocket webSocket, Exception ex);

    public sealed class WebSocket
    {
        /// <summary>Time the server has to answer our close frame before the socket is dropped.</summary>
        static readonly TimeSpan CloseWait = TimeSpan.FromSeconds(5);

        readonly Uri _uri;
        readonly object _lock = new object();
        ClientWebSocket _socket;
        CancellationTokenSource _cts;
        Task _sendTail = Task.CompletedTask;
        volatile bool _open;
        bool _closing;
        UInt16 _closeCode;
        string _closeMessage;

        /// <summary>Raised when the connection is up.</summary>
        public OnWebSocketOpenDelegate OnOpen;

        /// <summary>Raised for each text message.</summary>
        public OnWebSocketMessageDelegate OnMessage;

        /// <summary>Raised when the close handshake ends (the server's code and reason).</summary>
        public OnWebSocketClosedDelegate OnClosed;

        /// <summary>Raised when connecting fails or the connection breaks.</summary>
        public OnWebSocketErrorDelegate OnError;

        public WebSocket(Uri uri)
        {
            _uri = uri;
            InternalRequest = new HTTPRequest(uri, null);
        }

        /// <summary>
        /// The upgrade request: its Proxy and ConnectTimeout are used when opening, and its Response
        /// holds the server's status when the upgrade was refused.
        /// </summary>
        public HTTPRequest InternalRequest { get; private set; }

        public bool IsOpen
        {
            get { return _open; }
        }

        public void Open()
        {
            ClientWebSocket socket;
            CancellationTokenSource cts;
            lock (_lock)
            {
                if (_socket != null)
                    return;
                socket = new ClientWebSocket();
                cts = new CancellationTokenSource();
                _socket = socket;
                _cts = cts;
            }
            HTTPProxy proxy = InternalRequest.Proxy;
            socket.Options.Proxy = proxy != null ? proxy.CreateWebProxy() : null;
            socket.Options.CollectHttpResponseDetails = true;
            Task.Run(() => RunAsync(socket, cts));
        }

        public void Send(string message)
        {
            if (message == null)
                return;
            byte[] data = Encoding.UTF8.GetBytes(message);
            if (_socket == null)
                return;
            // the server answers each message: frames keep real time until the answer comes, as for a request
            Awaiting(1);
            Enqueue(socket => socket.SendAsync(new ArraySegment<byte>(data), WebSocketMessageType.Text, true, CancellationToken.None));
        }

        int _awaiting;

        /// <summary>Counts the messages sent and not yet answered (a change of -1 on a message received, all on the end).</summary>
        void Awaiting(int change)
        {
            lock (_lock)
            {
                if (change < 0)
                    change = -Math.Min(-change, _awaiting);
                _awaiting += change;
            }
            for (int i = 0; i < change; i++)
                UnityEngine.EngineHost.OutsideWorkBegins();
            for (int i = 0; i > change; i--)
                UnityEngine.EngineHost.OutsideWorkEnds();
        }

        /// <summary>Starts the close handshake; OnClosed follows when it ends.</summary>
        public void Close(UInt16 code, string message)
        {
            CancellationTokenSource cts;
            lock (_lock)
            {
                if (_socket == null || _closing)
                    return;
                _closing = true;
                _closeCode = code;
                _closeMessage = message;
                cts = _cts;
            }
            bool wasOpen = _open;
            _open = false;
            if (!wasOpen)
            {
                // Still connecting: give up on it.
                cts.Cancel();
                return;
            }
            Enqueue(async socket =>
            {
                try
                {
                    await socket.CloseOutputAsync((WebSocketCloseStatus)code, message, CancellationToken.None).ConfigureAwait(false);
                }
                finally
                {
                    // The receive loop ends when the server's close frame arrives, or when this runs out.
                    cts.CancelAfter(CloseWait);
                }
            });
        }

        /// <summary>Runs the socket operations one after another, in the order they were asked for.</summary>
        void Enqueue(Func<ClientWebSocket, Task> operation)
        {
            lock (_lock)
            {
                ClientWebSocket socket = _socket;
                if (socket == null)
                    return;
                _sendTail = _sendTail.ContinueWith(async _ =>
                {
                    if (socket.State != WebSocketState.Open && socket.State != WebSocketState.CloseReceived)
                        return;
                    try
                    {
                        await operation(socket).ConfigureAwait(false);
                    }
                    catch (Exception)
                    {
                        // A broken connection is reported once, by the receive loop.
                    }
                }, TaskScheduler.Default).Unwrap();
            }
        }

        async Task RunAsync(ClientWebSocket socket, CancellationTokenSource cts)
        {
            try
            {
                using (CancellationTokenSource connect = CancellationTokenSource.CreateLinkedTokenSource(cts.Token))
                {
                    if (InternalRequest.ConnectTimeout > TimeSpan.Zero)
                        connect.CancelAfter(InternalRequest.ConnectTimeout);
                    await socket.ConnectAsync(_uri, connect.Token).ConfigureAwait(false);
                }
            }
            catch (Exception e)
            {
                if (socket.HttpStatusCode != 0)
                    InternalRequest.Response = new HTTPResponse((int)socket.HttpStatusCode, socket.HttpStatusCode.ToString(), null);
                Finish(socket, cts, e, 0, null);
                return;
            }

            lock (_lock)
            {
                if (!_closing)
                    _open = true;
            }
            if (_open)
                Post(() => { OnWebSocketOpenDelegate h = OnOpen; if (h != null) h(this); });

            byte[] buffer = new byte[8192];
            MemoryStream message = new MemoryStream();
            try
            {
                while (true)
                {
                    WebSocketReceiveResult result = await socket.ReceiveAsync(new ArraySegment<byte>(buffer), cts.Token).ConfigureAwait(false);
                    if (result.MessageType == WebSocketMessageType.Close)
                    {
                        if (socket.State == WebSocketState.CloseReceived)
                        {
                            // The server started the close: answer it (after anything queued).
                            WebSocketCloseStatus status = result.CloseStatus ?? WebSocketCloseStatus.NormalClosure;
                            Enqueue(s => s.CloseOutputAsync(status, result.CloseStatusDescription, CancellationToken.None));
                            await _sendTail.ConfigureAwait(false);
                        }
                        Finish(socket, cts, null, (UInt16)(result.CloseStatus.HasValue ? (int)result.CloseStatus.Value : 1005), result.CloseStatusDescription ?? string.Empty);
                        return;
                    }
                    message.Write(buffer, 0, result.Count);
                    if (!result.EndOfMessage)
                        continue;
                    if (result.MessageType == WebSocketMessageType.Text)
                    {
                        string text = Encoding.UTF8.GetString(message.GetBuffer(), 0, (int)message.Length);
                        Post(() => { OnWebSocketMessageDelegate h = OnMessage; if (h != null) h(this, text); Awaiting(-1); });
                    }
                    message.SetLength(0);
                }
            }
            catch (Exception e)
            {
                Finish(socket, cts, e, 0, null);
            }
        }

        /// <summary>Ends the connection and raises OnClosed (a close we asked for) or OnError.</summary>
        void Finish(ClientWebSocket socket, CancellationTokenSource cts, Exception error, UInt16 code, string reason)
        {
            bool closing;
            lock (_lock)
            {
                _open = false;
                closing = _closing;
                if (error != null && closing)
                {
                    // Our close ran out of time or cut a pending connect: report the close we asked for.
                    code = _closeCode;
                    reason = _closeMessage;
                }
            }
            socket.Dispose();
            Awaiting(-int.MaxValue);
            if (error != null && !closing)
                Post(() => { OnWebSocketErrorDelegate h = OnError; if (h != null) h(this, error); });
            else
                Post(() => { OnWebSocketClosedDelegate h = OnClosed; if (h != null) h(this, code, reason); });
        }

        static void Post(Action action)
        {
            UnityEngine.EngineHost.RunOnMainThread(action);
        }
    }
}
