// Stand-in for the Photon client library: a peer that talks to the game server stand-in over TCP.
//
// Wire protocol (the game server stand-in follows it)
// ---------------------------------------------------
// Transport: one TCP connection to the "host:port" given to Connect (for any ConnectionProtocol).
// Frame: 4-byte big-endian payload length, then that many bytes of UTF-8 JSON (one object).
// Frames above 16 MiB are a protocol error (the client drops the connection).
//
// Client -> server
//   {"t":"connect","app":"<applicationName>"}            first frame, sent as soon as TCP is up
//   {"t":"op","code":<0-255>,"rel":<bool>,"p":{...}}    OpCustom(code, parameters, sendReliable)
//   {"t":"disconnect"}                                  Disconnect(); the client then closes TCP
// Server -> client
//   {"t":"resp","code":<0-255>,"ret":<short>,"p":{...}} -> OnOperationResponse (OperationCode, Parameters); "ret" is not read
//   {"t":"ev","code":<0-255>,"p":{...}}                 -> OnEvent (Code, Parameters)
//   {"t":"disconnect","reason":"timeout"|"logic"|"userlimit"}
//                                                       -> OnStatusChanged(DisconnectByServerTimeout /
//                                                          DisconnectByServerLogic / DisconnectByServerUserLimit);
//                                                          the server then closes TCP
//   Unknown "t" values are reported to DebugReturn(WARNING) and skipped; "p" may be left out ({}).
//
// Parameters "p": a JSON object whose keys are the byte keys in decimal ("0".."255").
// Values: the client always writes a tagged value {"$":"<tag>","v":<json>} so that the exact .NET type
// comes back (the game unboxes with (int), (short), (byte) ...). Tags and their "v":
//   byte, short, int, long, float, double  number        bool  true/false      string  string
//   byte[]  base64 string
//   short[], int[], long[], float[], double[], bool[], string[]  JSON array of plain items
//   object[]  JSON array of values (each tagged or plain)
//   dict      object of byte keys -> values (Dictionary<byte,object>)
//   A null value is written as JSON null. Other .NET types cannot be sent (OpCustom throws ArgumentException).
// The server may relay the client's tagged values unchanged, or send plain JSON, read as:
//   integer -> int (long if outside int), other number -> double, string -> string, true/false -> bool,
//   null -> null, array -> int[] if all items are ints / string[] if all are strings / else object[],
//   object without "$" -> Dictionary<byte,object>.
//
// Status changes (OnStatusChanged):
//   TCP connected                         -> Connect
//   refused / unknown host                -> ExceptionOnConnect, then Disconnect
//   no connection within 10 s             -> TimeoutDisconnect, then Disconnect
//   server closed TCP                     -> Disconnect
//   read/write failure or bad frame       -> Exception, then Disconnect
//   Disconnect() called by the client     -> Disconnect
// Every callback (status, response, event, DebugReturn) is queued by the network task and delivered
// by Service() to the engine's main thread; while the peer is connected the engine's frames keep real time.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;

namespace ExitGames.Client.Photon
{
    public class PhotonPeer
    {
        const int DisconnectTimeoutMs = 10000;

        readonly IPhotonPeerListener _listener;
        readonly ConcurrentQueue<Action<IPhotonPeerListener>> _incoming = new ConcurrentQueue<Action<IPhotonPeerListener>>();
        readonly object _lock = new object();
        readonly object _serviceLock = new object();
        readonly object _writeLock = new object();

        // Guarded by _lock. _connection is the socket of the current connection, null when none.
        bool _active;
        Socket _connection;
        NetworkStream _stream;
        CancellationTokenSource _connecting;

        public PhotonPeer(IPhotonPeerListener listener, ConnectionProtocol protocolType)
        {
            if (listener == null)
                throw new ArgumentNullException("listener");
            _listener = listener;
        }

        /// <summary>
        /// Starts connecting to "host:port". False if the address cannot be read or the peer is
        /// already connected or connecting; the outcome arrives later as a status through Service().
        /// </summary>
        public bool Connect(string serverAddress, string applicationName)
        {
            string host;
            int port;
            if (!TryParseAddress(serverAddress, out host, out port))
                return false;
            CancellationTokenSource connecting;
            lock (_lock)
            {
                if (_active)
                    return false;
                _active = true;
                UnityEngine.EngineHost.OutsideWorkBegins(); // while connected, frames keep real time, as on the device
                connecting = new CancellationTokenSource();
                _connecting = connecting;
            }
            Task.Run(() => ConnectAsync(host, port, applicationName, connecting));
            return true;
        }

        /// <summary>Closes the connection; the listener gets Disconnect on the next Service().</summary>
        public void Disconnect()
        {
            Socket socket;
            NetworkStream stream;
            lock (_lock)
            {
                if (!_active)
                    return;
                _active = false;
                UnityEngine.EngineHost.OutsideWorkEnds();
                if (_connecting != null)
                    _connecting.Cancel();
                socket = _connection;
                stream = _stream;
                _connection = null;
                _stream = null;
            }
            if (stream != null)
            {
                try
                {
                    lock (_writeLock)
                    {
                        byte[] frame = PhotonWire.DisconnectFrame();
                        stream.Write(frame, 0, frame.Length);
                    }
                }
                catch (Exception)
                {
                    // The connection is being closed anyway.
                }
                socket.Dispose();
            }
            Status(StatusCode.Disconnect);
        }

        /// <summary>Delivers the queued callbacks to the listener on the calling thread.</summary>
        public void Service()
        {
            // Only one thread dispatches at a time; a call that finds another dispatching returns.
            if (!Monitor.TryEnter(_serviceLock))
                return;
            try
            {
                Action<IPhotonPeerListener> callback;
                // handed to the engine's main thread, where the game's listeners touch its objects
                while (_incoming.TryDequeue(out callback))
                {
                    Action<IPhotonPeerListener> c = callback;
                    UnityEngine.EngineHost.RunOnMainThread(() => c(_listener));
                }
            }
            finally
            {
                Monitor.Exit(_serviceLock);
            }
        }

        /// <summary>Sends an operation; false if not connected or the write failed.</summary>
        public bool OpCustom(byte customOpCode, Dictionary<byte, object> customOpParameters, bool sendReliable)
        {
            byte[] frame = PhotonWire.OperationFrame(customOpCode, customOpParameters, sendReliable);
            Socket socket;
            NetworkStream stream;
            lock (_lock)
            {
                socket = _connection;
                stream = _stream;
            }
            if (stream == null)
                return false;
            try
            {
                lock (_writeLock)
                    stream.Write(frame, 0, frame.Length);
                return true;
            }
            catch (Exception e)
            {
                Lost(socket, e);
                return false;
            }
        }

        static bool TryParseAddress(string address, out string host, out int port)
        {
            host = null;
            port = 0;
            if (string.IsNullOrEmpty(address))
                return false;
            int colon = address.LastIndexOf(':');
            if (colon <= 0 || !int.TryParse(address.Substring(colon + 1), out port) || port <= 0 || port > 65535)
                return false;
            host = address.Substring(0, colon).Trim('[', ']');
            return host.Length > 0;
        }

        void Status(StatusCode code)
        {
            _incoming.Enqueue(l => l.OnStatusChanged(code));
        }

        void Debug(DebugLevel level, string message)
        {
            _incoming.Enqueue(l => l.DebugReturn(level, message));
        }

        async Task ConnectAsync(string host, int port, string applicationName, CancellationTokenSource connecting)
        {
            Socket socket = new Socket(SocketType.Stream, ProtocolType.Tcp);
            socket.NoDelay = true;
            using (CancellationTokenSource timeout = new CancellationTokenSource(DisconnectTimeoutMs))
            using (CancellationTokenSource linked = CancellationTokenSource.CreateLinkedTokenSource(timeout.Token, connecting.Token))
            {
                try
                {
                    await socket.ConnectAsync(host, port, linked.Token).ConfigureAwait(false);
                }
                catch (Exception e)
                {
                    socket.Dispose();
                    lock (_lock)
                    {
                        if (connecting.IsCancellationRequested || _connecting != connecting)
                            return; // Disconnect() was called meanwhile and has reported it.
                        _active = false;
                        UnityEngine.EngineHost.OutsideWorkEnds();
                        _connecting = null;
                    }
                    connecting.Dispose();
                    if (timeout.IsCancellationRequested)
                    {
                        Debug(DebugLevel.ERROR, "Connect to " + host + ":" + port + " timed out.");
                        Status(StatusCode.TimeoutDisconnect);
                    }
                    else
                    {
                        Debug(DebugLevel.ERROR, "Connect to " + host + ":" + port + " failed: " + e.Message);
                        Status(StatusCode.ExceptionOnConnect);
                    }
                    Status(StatusCode.Disconnect);
                    return;
                }
            }

            NetworkStream stream = new NetworkStream(socket, true);
            lock (_lock)
            {
                if (connecting.IsCancellationRequested || _connecting != connecting)
                {
                    stream.Dispose();
                    return;
                }
                _connecting = null;
                _connection = socket;
                _stream = stream;
            }
            connecting.Dispose();
            try
            {
                byte[] hello = PhotonWire.ConnectFrame(applicationName);
                lock (_writeLock)
                    stream.Write(hello, 0, hello.Length);
            }
            catch (Exception e)
            {
                Lost(socket, e);
                return;
            }
            Status(StatusCode.Connect);
            await ReadLoopAsync(socket, stream).ConfigureAwait(false);
        }

        async Task ReadLoopAsync(Socket socket, NetworkStream stream)
        {
            byte[] header = new byte[4];
            try
            {
                while (true)
                {
                    if (!await ReadFullyAsync(stream, header).ConfigureAwait(false))
                        break; // closed by the server
                    int length = (header[0] << 24) | (header[1] << 16) | (header[2] << 8) | header[3];
                    if (length < 0 || length > PhotonWire.MaxFrameLength)
                        throw new InvalidDataException("frame length " + length + " is out of range");
                    byte[] payload = new byte[length];
                    if (!await ReadFullyAsync(stream, payload).ConfigureAwait(false))
                        throw new EndOfStreamException("connection closed inside a frame");
                    Dispatch(payload);
                }
            }
            catch (Exception e)
            {
                Lost(socket, e);
                return;
            }
            Lost(socket, null);
        }

        static async Task<bool> ReadFullyAsync(NetworkStream stream, byte[] buffer)
        {
            int read = 0;
            while (read < buffer.Length)
            {
                int n = await stream.ReadAsync(buffer, read, buffer.Length - read).ConfigureAwait(false);
                if (n == 0)
                {
                    if (read == 0)
                        return false;
                    throw new EndOfStreamException("connection closed inside a frame");
                }
                read += n;
            }
            return true;
        }

        /// <summary>Turns one received frame into a queued callback.</summary>
        void Dispatch(byte[] payload)
        {
            using (JsonDocument doc = JsonDocument.Parse(payload))
            {
                JsonElement frame = doc.RootElement;
                JsonElement t;
                string type = frame.TryGetProperty("t", out t) ? t.GetString() : null;
                JsonElement value;
                switch (type)
                {
                    case "resp":
                        OperationResponse response = new OperationResponse();
                        response.OperationCode = frame.GetProperty("code").GetByte();
                        response.Parameters = PhotonWire.ReadParameters(frame);
                        _incoming.Enqueue(l => l.OnOperationResponse(response));
                        break;
                    case "ev":
                        EventData eventData = new EventData();
                        eventData.Code = frame.GetProperty("code").GetByte();
                        eventData.Parameters = PhotonWire.ReadParameters(frame);
                        _incoming.Enqueue(l => l.OnEvent(eventData));
                        break;
                    case "disconnect":
                        string reason = frame.TryGetProperty("reason", out value) ? value.GetString() : null;
                        if (reason == "timeout")
                            Status(StatusCode.DisconnectByServerTimeout);
                        else if (reason == "userlimit")
                            Status(StatusCode.DisconnectByServerUserLimit);
                        else
                            Status(StatusCode.DisconnectByServerLogic);
                        break;
                    default:
                        Debug(DebugLevel.WARNING, "Unknown frame type '" + type + "' skipped.");
                        break;
                }
            }
        }

        /// <summary>The connection of socket ended (error null: closed by the server).</summary>
        void Lost(Socket socket, Exception error)
        {
            lock (_lock)
            {
                if (socket == null || _connection != socket)
                    return; // already closed by Disconnect()
                _connection = null;
                _stream = null;
                _active = false;
                UnityEngine.EngineHost.OutsideWorkEnds();
            }
            socket.Dispose();
            if (error != null)
            {
                Debug(DebugLevel.ERROR, "Connection lost: " + error.Message);
                Status(StatusCode.Exception);
            }
            Status(StatusCode.Disconnect);
        }
    }
}
