// Stand-in for the game's server: the Photon room server of the real-player arena match, speaking the wire
// protocol of the Photon client stand-in (stubs/Photon/PhotonPeer.cs: 4-byte big-endian length + UTF-8 JSON;
// ops {"t":"op","code","p"} in, events {"t":"ev","code","p"} out, parameter values tagged {"$":type,"v":value}).
// Codes are the client's MSG_TYPE: join (with the session REQ_START_PVP handed out), match result, room state,
// ready, start battle, relay of moves, skills, buffs and attacks, KOF rounds (3 heroes each), game over, leave.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace GameServer
{
    public static class PhotonRooms
    {
        class Peer
        {
            public TcpClient Client;
            public NetworkStream Stream;
            public int Uid;
            public Room Room;
            public DateTime WaitUntil;
        }

        class Room
        {
            public Peer[] Peers;
            public JObject[] Infos;
            public int[] Round = new int[2];
            public bool[] Ready = new bool[2];
            public bool Playing;
            public bool Over;
            public DateTime RoundEnd;
            public Dictionary<int, long> Health = new Dictionary<int, long>();

            public int IndexOf(int uid)
            {
                return Peers[0].Uid == uid ? 0 : Peers[1].Uid == uid ? 1 : -1;
            }
        }

        // MSG_TYPE codes.
        const int ReqJoinRoom = 1, RecJoinRoom = 2, ReqCharMove = 3, RecCharMove = 4, ReqCharMoveEnd = 5, RecCharMoveEnd = 6,
            ReqStartSkill = 7, RecStartSkill = 8, ReqLeaveRoom = 9, RecLeaveRoom = 10, ReqCharAttack = 11, RecAttack = 12,
            ReqRoomReady = 13, RecRoomState = 14, RecStartBattle = 16, RecGameOver = 20, RecMatchResult = 21,
            ReqAddBuff = 23, RecAddBuff = 24, RecThisKofRoundOver = 30;
        const byte FightModeKof = 2, OverNormal = 0, OverDisconnect = 1, OverTimeOut = 2;
        const int Heroes = 3;

        /// <summary>Sessions handed out by REQ_START_PVP: id -> user.</summary>
        static readonly Dictionary<string, int> Sessions = new Dictionary<string, int>();
        static Peer _waiting;
        static readonly List<Room> Rooms = new List<Room>();

        public static string NewSession(int uid)
        {
            string id = Guid.NewGuid().ToString("N");
            Sessions[id] = uid;
            return id;
        }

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
            // Match and round time limits.
            Task.Run(async () =>
            {
                while (true)
                {
                    await Task.Delay(250);
                    lock (Store.Lock)
                    {
                        Tick();
                        Store.Flush();
                    }
                }
            });
        }

        static async Task Serve(TcpClient client)
        {
            Peer peer = new Peer { Client = client, Stream = client.GetStream() };
            try
            {
                byte[] head = new byte[4];
                while (true)
                {
                    if (!await GameSocket.ReadExactly(peer.Stream, head))
                        break;
                    int length = (head[0] << 24) | (head[1] << 16) | (head[2] << 8) | head[3];
                    if (length < 0 || length > 16 * 1024 * 1024)
                        break;
                    byte[] json = new byte[length];
                    if (!await GameSocket.ReadExactly(peer.Stream, json))
                        break;
                    JObject frame = JObject.Parse(Encoding.UTF8.GetString(json));
                    string type = frame.Value<string>("t");
                    if (type == "disconnect")
                        break;
                    if (type != "op")
                        continue;
                    lock (Store.Lock)
                    {
                        Op(peer, frame.Value<int>("code"), frame["p"] as JObject ?? new JObject());
                        Store.Flush();
                    }
                }
            }
            catch (IOException)
            {
            }
            catch (JsonException)
            {
            }
            finally
            {
                lock (Store.Lock)
                {
                    Leave(peer);
                    Store.Flush();
                }
                client.Dispose();
            }
        }

        static void Write(Peer peer, JObject frame)
        {
            byte[] json = Encoding.UTF8.GetBytes(frame.ToString(Formatting.None));
            byte[] data = new byte[4 + json.Length];
            data[0] = (byte)(json.Length >> 24);
            data[1] = (byte)(json.Length >> 16);
            data[2] = (byte)(json.Length >> 8);
            data[3] = (byte)json.Length;
            json.CopyTo(data, 4);
            try
            {
                lock (peer)
                    peer.Stream.Write(data, 0, data.Length);
            }
            catch (IOException)
            {
            }
            catch (ObjectDisposedException)
            {
            }
        }

        static void Event(Peer peer, int code, JObject p)
        {
            if (peer != null)
                Write(peer, new JObject { ["t"] = "ev", ["code"] = code, ["p"] = p });
        }

        static void ToRoom(Room room, int code, JObject p)
        {
            foreach (Peer peer in room.Peers)
                Event(peer, code, (JObject)p.DeepClone());
        }

        static JObject T(string tag, JToken value)
        {
            return new JObject { ["$"] = tag, ["v"] = value };
        }

        /// <summary>A parameter as plain JSON (a tagged value's "v").</summary>
        static JToken V(JObject p, int key)
        {
            JToken t = p[key.ToString()];
            return t is JObject o && o["$"] != null ? o["v"] : t;
        }

        static void Op(Peer peer, int code, JObject p)
        {
            Room room = peer.Room;
            switch (code)
            {
                case ReqJoinRoom:
                    Join(peer, p);
                    return;
                case ReqLeaveRoom:
                    Event(peer, RecLeaveRoom, new JObject());
                    Leave(peer);
                    return;
            }
            if (room == null || room.Over)
                return;
            switch (code)
            {
                case ReqRoomReady:
                {
                    int i = room.IndexOf(peer.Uid);
                    room.Ready[i] = true;
                    if (room.Ready[0] && room.Ready[1] && !room.Playing)
                        StartRound(room);
                    break;
                }
                case ReqCharMove:
                    ToRoom(room, RecCharMove, p);
                    break;
                case ReqCharMoveEnd:
                    ToRoom(room, RecCharMoveEnd, p);
                    break;
                case ReqStartSkill:
                    ToRoom(room, RecStartSkill, p);
                    break;
                case ReqAddBuff:
                {
                    // One buff event per target (users and characters come as two parallel int arrays).
                    int[] users = (V(p, 0) as JArray ?? new JArray()).Values<int>().ToArray();
                    int[] chars = (V(p, 1) as JArray ?? new JArray()).Values<int>().ToArray();
                    for (int i = 0; i < Math.Min(users.Length, chars.Length); i++)
                        ToRoom(room, RecAddBuff, new JObject { ["0"] = T("int", users[i]), ["1"] = T("int", chars[i]), ["2"] = p["2"], ["3"] = p["3"] });
                    break;
                }
                case ReqCharAttack:
                {
                    int damaged = V(p, 0).Value<int>(), attacker = V(p, 2).Value<int>();
                    // The health after the hit: the damaged hero's health as the attacker sent it, plus the hit's (negative) value.
                    long health = V(p, 13).Value<long>() + V(p, 6).Value<int>();
                    ToRoom(room, RecAttack, new JObject
                    {
                        ["0"] = p["0"], ["1"] = p["1"], ["2"] = p["2"], ["3"] = p["3"], ["4"] = p["4"], ["5"] = p["6"],
                        ["6"] = T("long", health), ["7"] = T("bool", false), ["8"] = T("bool", (V(p, 7)?.Value<int>() ?? 0) != 0),
                        ["9"] = T("int", 3), ["10"] = T("float", 1f), ["11"] = p["8"] ?? T("int[]", new JArray()),
                    });
                    room.Health[damaged] = health;
                    if (room.Playing && health <= 0 && damaged != attacker && room.IndexOf(damaged) >= 0)
                        RoundOver(room, attacker, damaged, OverNormal);
                    break;
                }
            }
        }

        static void Join(Peer peer, JObject p)
        {
            // Key 0: the joinroomdata of REQ_START_PVP ({"SessionId",...}), a bare session id, or the user id.
            JToken key = V(p, 0);
            int uid = 0;
            string session = null;
            if (key != null && key.Type == JTokenType.String)
            {
                session = key.Value<string>();
                if (session.TrimStart().StartsWith("{"))
                    session = JObject.Parse(session).Value<string>("SessionId");
            }
            if (session != null)
                Sessions.TryGetValue(session, out uid);
            else if (key != null && key.Type == JTokenType.Integer && Sessions.ContainsValue(key.Value<int>()))
                uid = key.Value<int>();
            User u = Store.Get(uid);
            if (u == null || u.PvpCards == null)
            {
                Write(peer, new JObject { ["t"] = "disconnect", ["reason"] = "logic" });
                peer.Stream.Close();
                return;
            }
            peer.Uid = uid;
            Event(peer, RecJoinRoom, new JObject());
            if (_waiting != null && _waiting != peer && _waiting.Uid != uid && _waiting.Client.Connected)
            {
                Room room = new Room { Peers = new[] { _waiting, peer } };
                Rooms.Add(room);
                _waiting = null;
                room.Infos = room.Peers.Select((x, i) => RoomUser(Store.Get(x.Uid), i)).ToArray();
                foreach (Peer x in room.Peers)
                {
                    x.Room = room;
                    Event(x, RecMatchResult, new JObject { ["0"] = T("byte", 1) });
                }
                SendRoomState(room, 0);
                Console.WriteLine("[photon] room " + room.Peers[0].Uid + " vs " + room.Peers[1].Uid);
            }
            else
            {
                _waiting = peer;
                peer.WaitUntil = DateTime.Now.AddSeconds(Config.Int("Pvp.MatchSeconds", 15));
            }
        }

        /// <summary>RoomUserInfo of a player: the arena team the server keeps, in team Blue (0) or Red (1).</summary>
        static JObject RoomUser(User u, int team)
        {
            Card[] cards = u.PvpCards;
            JToken attr = null;
            if (!string.IsNullOrEmpty(u.Attr))
            {
                try
                {
                    attr = JToken.Parse(u.Attr);
                }
                catch (JsonException)
                {
                }
            }
            return new JObject
            {
                ["UserId"] = u.Uid, ["NickName"] = u.Name, ["UserState"] = 1, ["FightTeam"] = team,
                ["CharacterId"] = new JArray(cards.Select(c => c.CardId)),
                ["WeaponIds"] = new JArray(cards.Select(c => u.Weapons.TryGetValue(c.CardId, out int w) ? w : c.WeaponId)),
                ["SkinIds"] = new JArray(cards.Select(c => u.Skins.TryGetValue(c.CardId, out int s) ? s : c.SkinId)),
                ["CharacterStars"] = new JArray(cards.Select(c => c.CardStar)),
                ["AttrDic"] = attr, ["Point"] = u.PvpPoint,
            };
        }

        static void SendRoomState(Room room, byte playing)
        {
            string infos = new JArray(room.Infos).ToString(Formatting.None);
            foreach (Peer x in room.Peers)
                Event(x, RecRoomState, new JObject { ["0"] = T("int", x.Uid), ["1"] = T("byte", FightModeKof), ["2"] = T("byte", playing), ["3"] = T("string", infos) });
        }

        static void StartRound(Room room)
        {
            room.Playing = true;
            room.Health.Clear();
            room.RoundEnd = DateTime.Now.AddSeconds(Config.Int("Pvp.RoundSeconds", 90));
            foreach (JObject info in room.Infos)
                info["UserState"] = 3;
            SendRoomState(room, 1);
            int[] round = room.Round.Select(r => Math.Min(r, Heroes - 1)).ToArray();
            Func<string, JObject> pick = field => T("int[]", new JArray(room.Infos.Select((info, i) => ((JArray)info[field]).Count > round[i] ? info[field][round[i]] : 0)));
            ToRoom(room, RecStartBattle, new JObject
            {
                ["0"] = T("int[]", new JArray(room.Peers.Select(x => x.Uid))),
                ["1"] = pick("CharacterId"), ["2"] = pick("WeaponIds"), ["3"] = pick("SkinIds"),
            });
        }

        static void RoundOver(Room room, int winner, int loser, byte flag)
        {
            room.Playing = false;
            room.Ready[0] = room.Ready[1] = false;
            foreach (JObject info in room.Infos)
                info["UserState"] = 1;
            int li = room.IndexOf(loser);
            Console.WriteLine("[photon] round: " + winner + " beat " + loser + " (" + flag + ")");
            room.Round[li]++;
            if (room.Round[li] >= Math.Min(Heroes, ((JArray)room.Infos[li]["CharacterId"]).Count))
                GameOver(room, winner, loser, flag);
            else
                ToRoom(room, RecThisKofRoundOver, new JObject { ["0"] = T("int", winner), ["1"] = T("byte", flag) });
        }

        /// <summary>Both players' arena points move; then the game-over and the last round's result.</summary>
        static void GameOver(Room room, int winner, int loser, byte flag)
        {
            room.Over = true;
            User w = Store.Get(winner), l = Store.Get(loser);
            int[] scores = w != null ? WebApi.PvpResult(w, true) : new[] { 0, 0 };
            if (l != null)
                WebApi.PvpResult(l, false);
            Console.WriteLine("[photon] game over: " + winner + " beat " + loser + " (" + flag + ")");
            ToRoom(room, RecGameOver, new JObject
            {
                ["0"] = T("int", winner), ["1"] = T("int", loser), ["2"] = T("byte", flag), ["3"] = T("int", scores[0]), ["4"] = T("int", scores[1]),
            });
            ToRoom(room, RecThisKofRoundOver, new JObject { ["0"] = T("int", winner), ["1"] = T("byte", flag) });
        }

        /// <summary>Leaving a match still being fought loses it.</summary>
        static void Leave(Peer peer)
        {
            if (_waiting == peer)
                _waiting = null;
            Room room = peer.Room;
            if (room == null)
                return;
            peer.Room = null;
            int i = room.IndexOf(peer.Uid);
            Peer other = room.Peers[1 - i];
            if (!room.Over)
            {
                room.Over = true;
                User w = Store.Get(other.Uid), l = Store.Get(peer.Uid);
                int[] scores = w != null ? WebApi.PvpResult(w, true) : new[] { 0, 0 };
                if (l != null)
                    WebApi.PvpResult(l, false);
                Event(other, RecGameOver, new JObject
                {
                    ["0"] = T("int", other.Uid), ["1"] = T("int", peer.Uid), ["2"] = T("byte", OverDisconnect), ["3"] = T("int", scores[0]), ["4"] = T("int", scores[1]),
                });
                Event(other, RecThisKofRoundOver, new JObject { ["0"] = T("int", other.Uid), ["1"] = T("byte", OverDisconnect) });
            }
        }

        static void Tick()
        {
            if (_waiting != null && DateTime.Now >= _waiting.WaitUntil)
            {
                // Nobody to match: the client falls back to a robot opponent.
                Event(_waiting, RecMatchResult, new JObject { ["0"] = T("byte", 0) });
                _waiting = null;
            }
            Rooms.RemoveAll(r => r.Over);
            foreach (Room room in Rooms.ToList())
            {
                if (!room.Playing || room.Over || DateTime.Now < room.RoundEnd)
                    continue;
                // Time is up: the hero with more health left wins the round.
                long h0, h1;
                int u0 = room.Peers[0].Uid, u1 = room.Peers[1].Uid;
                if (!room.Health.TryGetValue(u0, out h0))
                    h0 = long.MaxValue;
                if (!room.Health.TryGetValue(u1, out h1))
                    h1 = long.MaxValue;
                if (h0 >= h1)
                    RoundOver(room, u0, u1, OverTimeOut);
                else
                    RoundOver(room, u1, u0, OverTimeOut);
            }
        }
    }
}
