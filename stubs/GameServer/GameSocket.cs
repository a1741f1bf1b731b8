// Stand-in for the game's server: the game socket (MyNetTcpClient). A packet is a 2-byte little-endian length,
// then that many bytes: the 2-byte message id (SOCKET_MSG_TYPE) and the body, a packed struct (Pack 1, fixed
// UTF-8 strings). Answers login (with the server list), the user-info sign-in, ping, and spreads the horn.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

namespace GameServer
{
    public static class GameSocket
    {
        class Conn
        {
            public NetworkStream Stream;
            public int Uid;
            public int ServerId;
        }

        const ushort ReqLogin = 1001, RecLoginResult = 1002, RecServerList = 1032, ReqLoginGameServer = 7001,
            RecLoginGameServerResult = 7002, ReqPing = 7021, RecPing = 7022, ReqBroadcastHorn = 14205,
            RecBroadcastHorn = 14206, ReqUserInfo = 14207;

        static readonly List<Conn> Conns = new List<Conn>();

        public static void Listen(IPAddress ip, int port)
        {
            TcpListener listener = new TcpListener(ip, port);
            listener.Start();
            Task.Run(async () =>
            {
                while (true)
                {
                    TcpClient client = await listener.AcceptTcpClientAsync();
                    _ = Task.Run(() => Serve(client));
                }
            });
        }

        static async Task Serve(TcpClient client)
        {
            Conn conn = new Conn { Stream = client.GetStream() };
            lock (Conns)
                Conns.Add(conn);
            try
            {
                byte[] size = new byte[2];
                while (true)
                {
                    if (!await ReadExactly(conn.Stream, size))
                        return;
                    byte[] packet = new byte[BitConverter.ToUInt16(size, 0)];
                    if (!await ReadExactly(conn.Stream, packet) || packet.Length < 2)
                        return;
                    ushort id = BitConverter.ToUInt16(packet, 0);
                    byte[] body = packet.Skip(2).ToArray();
                    lock (Store.Lock)
                        Handle(conn, id, body);
                }
            }
            catch (IOException)
            {
            }
            catch (SocketException)
            {
            }
            finally
            {
                lock (Conns)
                    Conns.Remove(conn);
                client.Dispose();
            }
        }

        /// <summary>Fills buffer from the stream; false when the stream ends first.</summary>
        internal static async Task<bool> ReadExactly(Stream s, byte[] buffer)
        {
            int read = 0;
            while (read < buffer.Length)
            {
                int n = await s.ReadAsync(buffer, read, buffer.Length - read);
                if (n == 0)
                    return false;
                read += n;
            }
            return true;
        }

        static int Int(byte[] body, int offset)
        {
            return body.Length >= offset + 4 ? BitConverter.ToInt32(body, offset) : 0;
        }

        /// <summary>A fixed-size string field: UTF-8 up to the first zero byte.</summary>
        static string Text(byte[] body, int offset, int length)
        {
            if (body.Length <= offset)
                return string.Empty;
            int count = Math.Min(length, body.Length - offset);
            int end = Array.IndexOf(body, (byte)0, offset, count);
            return Encoding.UTF8.GetString(body, offset, end < 0 ? count : end - offset);
        }

        static byte[] Fixed(string text, int length)
        {
            byte[] field = new byte[length];
            byte[] bytes = Encoding.UTF8.GetBytes(text ?? string.Empty);
            Array.Copy(bytes, field, Math.Min(bytes.Length, length - 1));
            return field;
        }

        static void Send(Conn conn, ushort id, byte[] body)
        {
            byte[] packet = new byte[4 + body.Length];
            BitConverter.GetBytes((ushort)(2 + body.Length)).CopyTo(packet, 0);
            BitConverter.GetBytes(id).CopyTo(packet, 2);
            body.CopyTo(packet, 4);
            try
            {
                lock (conn)
                    conn.Stream.Write(packet, 0, packet.Length);
            }
            catch (IOException)
            {
            }
            catch (ObjectDisposedException)
            {
            }
        }

        static byte[] Ints(params int[] values)
        {
            return values.SelectMany(BitConverter.GetBytes).ToArray();
        }

        static void Handle(Conn conn, ushort id, byte[] body)
        {
            Console.WriteLine("[socket] message " + id + " (" + body.Length + " bytes)");
            switch (id)
            {
                case ReqUserInfo:
                case ReqLoginGameServer:
                {
                    // ReqUserInfo {int UserId, int ServerId, char[32] Channel}: the socket's sign-in.
                    int uid = Int(body, 0);
                    User u = Store.Get(uid);
                    conn.Uid = uid;
                    conn.ServerId = id == ReqUserInfo ? Int(body, 4) : u == null ? 0 : u.ServerId;
                    Send(conn, RecLoginGameServerResult, Ints(uid, u == null ? 1 : 0));
                    break;
                }
                case ReqLogin:
                {
                    Send(conn, RecLoginResult, Ints(0));
                    // RecServerList: ushort count, then {int id, int ip, ushort port, int flag, int online, char[32] name}.
                    List<byte> list = new List<byte>();
                    Newtonsoft.Json.Linq.JArray servers = Config.Arr("Servers");
                    list.AddRange(BitConverter.GetBytes((ushort)servers.Count));
                    IPEndPoint local = (IPEndPoint)conn.Stream.Socket.LocalEndPoint;
                    int ip = BitConverter.ToInt32(local.Address.MapToIPv4().GetAddressBytes(), 0);
                    int online;
                    lock (Conns)
                        online = Conns.Count(x => x.Uid != 0);
                    foreach (Newtonsoft.Json.Linq.JToken s in servers)
                    {
                        list.AddRange(BitConverter.GetBytes(s.Value<int>("id")));
                        list.AddRange(BitConverter.GetBytes(ip));
                        list.AddRange(BitConverter.GetBytes((ushort)local.Port));
                        list.AddRange(BitConverter.GetBytes(s.Value<int>("status")));
                        list.AddRange(BitConverter.GetBytes(online));
                        list.AddRange(Fixed(s.Value<string>("name"), 32));
                    }
                    Send(conn, RecServerList, list.ToArray());
                    break;
                }
                case ReqPing:
                    Send(conn, RecPing, Ints(Int(body, 0)));
                    break;
                case ReqBroadcastHorn:
                {
                    // ReqBroadcastHorn {int HornType, int IntervalTime, int ShowTimes, int ServerId, char[128] Content}
                    // -> RecBroadcastHorn {int HornType, int ShowTimes, int IntervalTime, char[128] Content}, to every
                    // player signed in on that server (all servers when it is -1).
                    int serverId = Int(body, 12);
                    byte[] horn = Ints(Int(body, 0), Int(body, 8), Int(body, 4)).Concat(Fixed(Text(body, 16, 128), 128)).ToArray();
                    List<Conn> targets;
                    lock (Conns)
                        targets = Conns.Where(x => x.Uid != 0 && (serverId == -1 || x.ServerId == serverId)).ToList();
                    foreach (Conn target in targets)
                        Send(target, RecBroadcastHorn, horn);
                    break;
                }
            }
        }
    }
}
