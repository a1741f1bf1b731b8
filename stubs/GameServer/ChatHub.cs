// Stand-in for the game's server: the friends and chat WebSocket. Text frames are WebSocketMsgBase JSON
// ({"opc":N,"u_id":N,"pv":"01",...}); each request is answered with the paired reply code and the request's
// u_id, and the other users concerned get the Notify messages (friend requests, likes, chat, online state).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.WebSockets;
using System.Text;
using System.Threading;
using System.Threading.Channels;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace GameServer
{
    public static class ChatHub
    {
        class Conn
        {
            public int Uid;
            public readonly Channel<string> Out = Channel.CreateUnbounded<string>();
        }

        // WEBSOCKET_MSG_TYPE codes.
        const int RecFriendList = 2, RecFriendFind = 4, RecFriendAdd = 6, RecFriendDel = 8, RecFriendRecommend = 10,
            RecFriendApplyList = 12, RecFriendLike = 14, RecFriendAddNotify = 15, RecFriendDelNotify = 16,
            RecFriendLikeNotify = 17, RecFriendLikeList = 19, RecGetTiLi = 21, RecAgreeFriend = 23,
            RecAgreeFriendNotify = 24, RecDisAgreeFriend = 26, RecDisAgreeFriendNotify = 27, RecOnLineNotify = 28,
            RecDownLineNotify = 29, RecWorldChat = 31, RecWorldChatNotify = 32, RecFriendChat = 34,
            RecFriendChatNotify = 35, RecPullFriendBlack = 37, RecPushFriendBlack = 39, RecFriendBlackList = 41,
            RecSystemBroadcastNotify = 42, RecUserAuthentication = 45, RecFriendChatOffLineNotify = 48, RecWorldBroadCast = 50;

        /// <summary>Signed-in connections by user id (guarded by Store.Lock).</summary>
        static readonly Dictionary<int, Conn> Online = new Dictionary<int, Conn>();

        /// <summary>The last world chat messages (sender, content), shown to each player who signs in.</summary>
        static readonly List<KeyValuePair<int, string>> WorldLog = new List<KeyValuePair<int, string>>();

        public static bool IsOnline(int uid)
        {
            return Online.ContainsKey(uid);
        }

        public static async Task Serve(HttpReq req, WebSocket ws)
        {
            Conn conn = new Conn();
            Task writer = Task.Run(async () =>
            {
                try
                {
                    await foreach (string text in conn.Out.Reader.ReadAllAsync())
                        await ws.SendAsync(new ArraySegment<byte>(Encoding.UTF8.GetBytes(text)), WebSocketMessageType.Text, true, CancellationToken.None);
                }
                catch (WebSocketException)
                {
                }
            });
            byte[] buffer = new byte[8192];
            try
            {
                while (ws.State == WebSocketState.Open)
                {
                    List<byte> bytes = new List<byte>();
                    WebSocketReceiveResult r;
                    do
                    {
                        r = await ws.ReceiveAsync(new ArraySegment<byte>(buffer), CancellationToken.None);
                        if (r.MessageType == WebSocketMessageType.Close)
                        {
                            await ws.CloseOutputAsync(WebSocketCloseStatus.NormalClosure, "bye", CancellationToken.None);
                            return;
                        }
                        bytes.AddRange(new ArraySegment<byte>(buffer, 0, r.Count));
                    }
                    while (!r.EndOfMessage);
                    JObject msg;
                    try
                    {
                        msg = JObject.Parse(Encoding.UTF8.GetString(bytes.ToArray()));
                    }
                    catch (JsonException)
                    {
                        continue;
                    }
                    lock (Store.Lock)
                    {
                        Handle(conn, msg);
                        Store.Flush();
                    }
                }
            }
            catch (WebSocketException)
            {
            }
            finally
            {
                lock (Store.Lock)
                {
                    Conn current;
                    if (conn.Uid != 0 && Online.TryGetValue(conn.Uid, out current) && current == conn)
                    {
                        Online.Remove(conn.Uid);
                        User u = Store.Get(conn.Uid);
                        if (u != null)
                            NotifyFriends(u, RecDownLineNotify, new JObject { ["UserId"] = u.Uid });
                    }
                }
                conn.Out.Writer.TryComplete();
                await writer;
            }
        }

        /// <summary>
        /// The operators' marquee, gameserver.json's Marquee (a BroadcastTip: content, priority, showTimes, intervalTime):
        /// each one they set while the server runs goes to every signed-in player, as RecWorldBroadCast.
        /// </summary>
        public static async Task SendMarquees()
        {
            string last = null;
            while (true)
            {
                lock (Store.Lock)
                {
                    try
                    {
                        JObject marquee = Config.Get("Marquee") as JObject;
                        string now = marquee == null ? null : marquee.ToString(Formatting.None);
                        if (last != null && now != last && !string.IsNullOrEmpty(marquee.Value<string>("content")))
                        {
                            foreach (Conn o in Online.Values.ToList())
                                Send(o, RecWorldBroadCast, -1, new JObject { ["m_BroadCastTips"] = marquee.DeepClone() });
                        }
                        last = now ?? string.Empty;
                    }
                    catch (JsonException)
                    {
                        // the operators are still writing the file
                    }
                }
                await Task.Delay(1000);
            }
        }

        static void Send(Conn conn, int opc, int uid, JObject body)
        {
            body["opc"] = opc;
            body["u_id"] = uid;
            body["pv"] = "01";
            conn.Out.Writer.TryWrite(body.ToString(Formatting.None));
        }

        /// <summary>A message nobody asked for: u_id -1 matches no pending request of the client.</summary>
        static void Notify(int uid, int opc, JObject body)
        {
            Conn conn;
            if (Online.TryGetValue(uid, out conn))
                Send(conn, opc, -1, body);
        }

        static void NotifyFriends(User u, int opc, JObject body)
        {
            foreach (int f in u.Friends)
                Notify(f, opc, (JObject)body.DeepClone());
        }

        static List<int> IntList(JToken t)
        {
            return t is JArray a ? a.Values<int>().Distinct().ToList() : new List<int>();
        }

        static bool LikedToday(User u, int target)
        {
            string day;
            return u.LikedDay.TryGetValue(target, out day) && day == Store.Today();
        }

        static JArray Infos(IEnumerable<int> uids)
        {
            return new JArray(uids.Select(Store.Get).Where(x => x != null).Select(WebApi.FriendInfo));
        }

        static void Handle(Conn conn, JObject msg)
        {
            int opc = msg.Value<int?>("opc") ?? 0;
            int id = msg.Value<int?>("u_id") ?? 0;
            if (opc == 44)
            {
                // ReqUserAuthentication: the account key is the password.
                User who = Store.Get(msg.Value<int?>("UserId") ?? 0);
                bool ok = who != null && who.Key == msg.Value<string>("PassWord");
                if (ok)
                {
                    Conn old;
                    if (Online.TryGetValue(who.Uid, out old) && old != conn)
                        old.Out.Writer.TryComplete();
                    conn.Uid = who.Uid;
                    Online[who.Uid] = conn;
                    NotifyFriends(who, RecOnLineNotify, new JObject { ["UserId"] = who.Uid });
                }
                Send(conn, RecUserAuthentication, id, new JObject { ["Result"] = ok ? 1 : 0 });
                foreach (KeyValuePair<int, string> line in ok ? WorldLog : new List<KeyValuePair<int, string>>())
                {
                    User from = Store.Get(line.Key);
                    if (from != null && from != who && !who.Black.Contains(from.Uid))
                        Send(conn, RecWorldChatNotify, -1, new JObject { ["FriendInfo"] = WebApi.FriendInfo(from), ["Content"] = line.Value });
                }
                return;
            }
            User me = conn.Uid == 0 ? null : Store.Get(conn.Uid);
            if (me == null)
                return;
            int maxFriends = Config.Int("Friends.MaxFriends", 50);
            switch (opc)
            {
                case 1: // ReqFriendList
                    Send(conn, RecFriendList, id, new JObject
                    {
                        ["FriendList"] = new JArray(me.Friends.Select(Store.Get).Where(x => x != null)
                            .Select(f => new JObject { ["FriendInfo"] = WebApi.FriendInfo(f), ["IsLike"] = LikedToday(me, f.Uid) })),
                    });
                    break;
                case 3: // ReqFriendFind
                {
                    User found = Store.Get(msg.Value<int?>("UserId") ?? 0);
                    Send(conn, RecFriendFind, id, new JObject { ["Result"] = found == null ? 0 : 1, ["FriendInfo"] = found == null ? null : WebApi.FriendInfo(found) });
                    break;
                }
                case 5: // ReqFriendAdd: an application the other player accepts or refuses.
                {
                    int target = msg.Value<int?>("TargetUserId") ?? 0;
                    User t = Store.Get(target);
                    int result = t == null || t == me ? 0
                        : me.Friends.Contains(target) ? 5
                        : me.Friends.Count >= maxFriends ? 6
                        : t.Applies.Contains(me.Uid) ? 4
                        : t.Applies.Count >= Config.Int("Friends.MaxApplies", 30) ? 2 : 1;
                    if (result == 1 && !t.Black.Contains(me.Uid))
                    {
                        t.Applies.Add(me.Uid);
                        Store.Changed();
                        Notify(target, RecFriendAddNotify, new JObject { ["FriendInfo"] = WebApi.FriendInfo(me) });
                    }
                    Send(conn, RecFriendAdd, id, new JObject { ["Result"] = result, ["UserId"] = target });
                    break;
                }
                case 7: // ReqFriendDel
                {
                    int target = msg.Value<int?>("TargetUserId") ?? 0;
                    User t = Store.Get(target);
                    bool removed = me.Friends.Remove(target);
                    if (t != null)
                        t.Friends.Remove(me.Uid);
                    Store.Changed();
                    if (removed)
                        Notify(target, RecFriendDelNotify, new JObject { ["UserId"] = me.Uid });
                    Send(conn, RecFriendDel, id, new JObject { ["Result"] = removed ? 1 : 0, ["UserId"] = target });
                    break;
                }
                case 9: // ReqFriendRecommend: players who are not friends yet, those online first.
                    Send(conn, RecFriendRecommend, id, new JObject
                    {
                        ["FriendList"] = Infos(Store.S.Users.Values.Where(u => u != me && !me.Friends.Contains(u.Uid) && !me.Black.Contains(u.Uid) && !string.IsNullOrEmpty(u.Name))
                            .OrderByDescending(u => IsOnline(u.Uid)).ThenBy(u => Math.Abs(u.Lv - me.Lv)).Take(Config.Int("Friends.Recommend", 10)).Select(u => u.Uid)),
                    });
                    break;
                case 11: // ReqFriendApplyList
                    Send(conn, RecFriendApplyList, id, new JObject { ["FriendList"] = Infos(me.Applies) });
                    break;
                case 13: // ReqFriendLike: gives stamina to friends, once a day each.
                {
                    List<int> done = new List<int>();
                    foreach (int target in IntList(msg["TargetUserIds"]))
                    {
                        User t = Store.Get(target);
                        if (t == null || !me.Friends.Contains(target) || LikedToday(me, target))
                            continue;
                        me.LikedDay[target] = Store.Today();
                        t.LikesReceived++;
                        t.PendingLikes.Add(me.Uid);
                        done.Add(target);
                        Notify(target, RecFriendLikeNotify, new JObject { ["FriendInfo"] = WebApi.FriendInfo(me) });
                    }
                    Store.Changed();
                    Send(conn, RecFriendLike, id, new JObject { ["Result"] = done.Count > 0 ? 1 : 2, ["UserIds"] = new JArray(done) });
                    break;
                }
                case 18: // ReqFriendLikeList: who gave stamina, and how many can still be taken today.
                    Send(conn, RecFriendLikeList, id, new JObject { ["FriendInfo"] = Infos(me.PendingLikes), ["TodayLikeCount"] = LikesLeft(me) });
                    break;
                case 20: // ReqGetTiLi: takes the stamina given, within the daily limit.
                {
                    List<int> taken = new List<int>();
                    foreach (int from in IntList(msg["UserIds"]))
                    {
                        if (LikesLeft(me) <= 0 || !me.PendingLikes.Remove(from))
                            continue;
                        me.LikesTakenToday++;
                        taken.Add(from);
                    }
                    Store.Changed();
                    Send(conn, RecGetTiLi, id, new JObject
                    {
                        ["Result"] = taken.Count > 0 ? 1 : 0, ["TiLi"] = taken.Count * Config.Int("Friends.TiLiPerLike", 2), ["UserIds"] = new JArray(taken),
                    });
                    break;
                }
                case 22: // ReqAgreeFriend
                {
                    int from = msg.Value<int?>("UserId") ?? 0;
                    User t = Store.Get(from);
                    int result = t == null ? 0 : me.Friends.Contains(from) ? 2 : t.Friends.Count >= maxFriends ? 3 : me.Friends.Count >= maxFriends ? 4 : 1;
                    me.Applies.RemoveAll(x => x == from);
                    if (result == 1)
                    {
                        me.Friends.Add(from);
                        t.Friends.Add(me.Uid);
                        t.Applies.RemoveAll(x => x == me.Uid);
                        Notify(from, RecAgreeFriendNotify, new JObject { ["FriendInfo"] = WebApi.FriendInfo(me), ["IsLike"] = LikedToday(t, me.Uid) });
                    }
                    Store.Changed();
                    Send(conn, RecAgreeFriend, id, new JObject { ["Result"] = result, ["UserId"] = from, ["IsLike"] = t != null && LikedToday(me, from) });
                    break;
                }
                case 25: // ReqDisAgreeFriend
                {
                    List<int> ids = IntList(msg["Ids"]);
                    foreach (int from in ids)
                    {
                        if (me.Applies.RemoveAll(x => x == from) > 0)
                            Notify(from, RecDisAgreeFriendNotify, new JObject { ["FriendInfo"] = WebApi.FriendInfo(me) });
                    }
                    Store.Changed();
                    Send(conn, RecDisAgreeFriend, id, new JObject { ["Result"] = 1, ["Ids"] = new JArray(ids) });
                    break;
                }
                case 30: // ReqWorldChat: to everyone online who has not blocked the sender, and kept for those who sign in later.
                {
                    string content = msg.Value<string>("Content") ?? string.Empty;
                    WorldLog.Add(new KeyValuePair<int, string>(me.Uid, content));
                    if (WorldLog.Count > Config.Int("Friends.WorldChats", 20))
                        WorldLog.RemoveAt(0);
                    foreach (KeyValuePair<int, Conn> o in Online.ToList())
                    {
                        User other = Store.Get(o.Key);
                        if (o.Key != me.Uid && other != null && !other.Black.Contains(me.Uid))
                            Send(o.Value, RecWorldChatNotify, -1, new JObject { ["FriendInfo"] = WebApi.FriendInfo(me), ["Content"] = content });
                    }
                    Send(conn, RecWorldChat, id, new JObject { ["Result"] = 1, ["UniId"] = msg.Value<int?>("UniId") ?? 0, ["Content"] = content });
                    break;
                }
                case 33: // ReqFriendChat: delivered now, or kept until the friend asks for it.
                {
                    int to = msg.Value<int?>("UserId") ?? 0;
                    string content = msg.Value<string>("Content") ?? string.Empty;
                    User t = Store.Get(to);
                    int result = 1;
                    if (t == null || t.Black.Contains(me.Uid))
                        result = 0;
                    else if (IsOnline(to))
                        Notify(to, RecFriendChatNotify, new JObject { ["UserId"] = me.Uid, ["Content"] = content });
                    else
                    {
                        List<ChatLine> lines;
                        if (!t.Offline.TryGetValue(me.Uid, out lines))
                            t.Offline[me.Uid] = lines = new List<ChatLine>();
                        if (lines.Count >= Config.Int("Friends.OfflineChats", 20))
                            result = 5;
                        else
                        {
                            lines.Add(new ChatLine { Content = content, Time = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") });
                            Store.Changed();
                        }
                    }
                    Send(conn, RecFriendChat, id, new JObject { ["Result"] = result, ["UserId"] = to, ["UniId"] = msg.Value<int?>("UniId") ?? 0, ["Content"] = content });
                    break;
                }
                case 46: // ReqFriendChatAck: the messages kept while the player was away (from one friend, or all).
                {
                    int from = msg.Value<int?>("UserId") ?? 0;
                    JObject result = new JObject();
                    foreach (int key in me.Offline.Keys.ToList())
                    {
                        if (from != 0 && key != from)
                            continue;
                        result[key.ToString()] = JArray.FromObject(me.Offline[key]);
                        me.Offline.Remove(key);
                    }
                    Store.Changed();
                    Send(conn, RecFriendChatOffLineNotify, id, new JObject { ["Msg"] = result });
                    break;
                }
                case 36: // ReqPullFriendBlack
                {
                    int target = msg.Value<int?>("UserId") ?? 0;
                    bool ok = Store.Get(target) != null && target != me.Uid;
                    if (ok && !me.Black.Contains(target))
                    {
                        me.Black.Add(target);
                        me.Applies.RemoveAll(x => x == target);
                        Store.Changed();
                    }
                    Send(conn, RecPullFriendBlack, id, new JObject { ["Result"] = ok ? 1 : 0, ["UserId"] = target });
                    break;
                }
                case 38: // ReqPushFriendBlack
                {
                    int target = msg.Value<int?>("UserId") ?? 0;
                    bool ok = me.Black.Remove(target);
                    Store.Changed();
                    Send(conn, RecPushFriendBlack, id, new JObject { ["Result"] = ok ? 1 : 0, ["UserId"] = target });
                    break;
                }
                case 40: // ReqFriendBlackList
                    Send(conn, RecFriendBlackList, id, new JObject { ["FriendList"] = Infos(me.Black) });
                    break;
                case 43: // ReqSystemBroadcast: a marquee to everyone online (no reply code of its own).
                    foreach (Conn o in Online.Values.ToList())
                    {
                        Send(o, RecSystemBroadcastNotify, -1, new JObject
                        {
                            ["Type"] = msg.Value<int?>("Type") ?? 0, ["IsTop"] = msg.Value<bool?>("IsTop") ?? false,
                            ["SetTopTime"] = msg.Value<float?>("SetTopTime") ?? 0f, ["Content"] = msg.Value<string>("Content") ?? string.Empty,
                        });
                    }
                    break;
            }
        }

        static int LikesLeft(User u)
        {
            if (u.LikeTakenDay != Store.Today())
            {
                u.LikeTakenDay = Store.Today();
                u.LikesTakenToday = 0;
                Store.Changed();
            }
            return Math.Max(0, Config.Int("Friends.DailyLikes", 40) - u.LikesTakenToday);
        }
    }
}
