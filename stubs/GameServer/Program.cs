// Stand-in for the game's server: the console program. It listens on 127.0.0.1 (or the host named by the
// environment variable GAME_SERVER_HOST, as the client is pointed) - web API and server time on
// 2345, the chat WebSocket on 18888, the game socket on 8282 and 8989, the Photon room server on 5055 - and
// keeps its state in a data folder (argument --data DIR, else the environment variable GAME_SERVER_DATA, else
// ./server-data); --days N runs the server's clock N days ahead, as an operator tries the next days; --hours N moves it N hours (the hours of an activity). gameserver.json and servercontrol.json are read from the program's folder.
using System;
using System.IO;
using System.Net;
using System.Threading;

namespace GameServer
{
    public static class Program
    {
        public const int HttpPort = 2345;
        public const int WebSocketPort = 18888;
        public const int PhotonPort = 5055;
        static readonly int[] SocketPorts = { 8282, 8989 };

        public static void Main(string[] args)
        {
            string data = Environment.GetEnvironmentVariable("GAME_SERVER_DATA");
            int days = 0;
            int hours = 0;
            for (int i = 0; i + 1 < args.Length; i++)
            {
                if (args[i] == "--data")
                    data = args[i + 1];
                if (args[i] == "--days")
                    days = int.Parse(args[i + 1]);
                if (args[i] == "--hours")
                    hours = int.Parse(args[i + 1]);
            }
            if (string.IsNullOrEmpty(data))
                data = "server-data";
            data = Path.GetFullPath(data);

            Config.Init(AppContext.BaseDirectory);
            Store.Load(data);
            WebApi.DataDir = data;
            WebApi.ClockDays = days;
            WebApi.ClockHours = hours;

            string host = Environment.GetEnvironmentVariable("GAME_SERVER_HOST");
            IPAddress ip = string.IsNullOrEmpty(host) ? IPAddress.Loopback : IPAddress.Parse(host);
            MiniHttp.Listen(ip, HttpPort, WebApi.Handle, null);
            MiniHttp.Listen(ip, WebSocketPort, r => new HttpResp { Status = 404, Body = "WebSocket only" }, ChatHub.Serve);
            foreach (int port in SocketPorts)
                GameSocket.Listen(ip, port);
            PhotonRooms.Listen(ip, PhotonPort);
            _ = ChatHub.SendMarquees();

            Console.WriteLine("Game server stand-in on " + ip + ": http " + HttpPort + ", ws " + WebSocketPort + ", socket "
                + string.Join("/", SocketPorts) + ", photon " + PhotonPort + "; data in " + data);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
