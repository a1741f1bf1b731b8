// Stand-in for the game's server: the web API. The client posts url-encoded fields (idg, opc, userid, sid, pv,
// env, the request's own fields and an md5 "hash" of the field values sorted by name plus the secret key); the
// server checks the hash, routes by opc (the WEB_MSG_TYPE code) and answers "<length>|<json>" with the reply
// class's fields (Result 0 on success, a non-zero Result with ErrMsg on a refusal). Also the server-time page.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Web;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace GameServer
{
    public class Ctx
    {
        public NameValueCollection F;
        public User U;
        public string Host;

        public string Str(string name)
        {
            return F[name] ?? string.Empty;
        }

        public int Int(string name, int fallback = 0)
        {
            int v;
            return int.TryParse(F[name], NumberStyles.Integer, CultureInfo.InvariantCulture, out v) ? v : fallback;
        }

        public long Long(string name)
        {
            long v;
            return long.TryParse(F[name], NumberStyles.Integer, CultureInfo.InvariantCulture, out v) ? v : 0;
        }
    }

    public static partial class WebApi
    {
        /// <summary>MyErrorCode.ERR_USER_NOT_FOUND.</summary>
        const int UserNotFound = 2;

        static readonly Dictionary<int, Func<Ctx, JObject>> Handlers = new Dictionary<int, Func<Ctx, JObject>>();
        /// <summary>Types answered without a registered user.</summary>
        static readonly HashSet<int> Open = new HashSet<int>();
        public static string DataDir;

        static void On(int opc, Func<Ctx, JObject> handler, bool open = false)
        {
            Handlers[opc] = handler;
            if (open)
                Open.Add(opc);
        }

        public static HttpResp Handle(HttpReq req)
        {
            if (req.Path.IndexOf("servertime", StringComparison.OrdinalIgnoreCase) >= 0)
                return ServerTime(req);
            byte[] resource = req.Method == "GET" ? Config.Resource(req.Path) : null;
            if (resource != null)
                return new HttpResp { ContentType = "application/octet-stream", Data = resource };
            if (req.Method != "POST")
                return new HttpResp { Status = 404, Body = "not found" };
            NameValueCollection form = HttpUtility.ParseQueryString(Encoding.UTF8.GetString(req.Body));
            int opc;
            if (!int.TryParse(form["opc"], out opc))
            {
                // Posts without a request type (the analytics collector) are recorded as given.
                lock (Store.Lock)
                    File.AppendAllText(Path.Combine(DataDir, "collect.log"), DateTime.Now.ToString("s") + " " + req.Path + " " + Encoding.UTF8.GetString(req.Body) + "\n");
                // the collector's answer (PGCollectMsg): code 0, taken
                return new HttpResp { Body = "{\"code\":0,\"message\":\"\",\"result\":\"\"}" };
            }
            JObject reply;
            lock (Store.Lock)
            {
                reply = Dispatch(opc, form, req.LocalHost);
                Store.Flush();
            }
            string json = reply.ToString(Formatting.None);
            Console.WriteLine("[web] opc " + opc + " user " + form["userid"] + " -> Result " + reply.Value<int>("Result"));
            return new HttpResp { Body = json.Length + "|" + json };
        }

        static JObject Dispatch(int opc, NameValueCollection form, string host)
        {
            if (!HashMatches(form))
                return Fail(-1, "hash mismatch");
            Func<Ctx, JObject> handler;
            if (!Handlers.TryGetValue(opc, out handler))
                return Fail(-2, "unknown request type " + opc);
            Ctx c = new Ctx { F = form, Host = host };
            int uid;
            if (int.TryParse(form["userid"], out uid))
                c.U = Store.Get(uid);
            if (c.U == null && !Open.Contains(opc))
                return Fail(UserNotFound, "未找到该用户");
            JObject reply = handler(c);
            if (reply["Result"] == null)
                reply.AddFirst(new JProperty("Result", 0));
            return reply;
        }

        /// <summary>md5(values sorted by field name + secret key), as ReqWebBase computes it.</summary>
        static bool HashMatches(NameValueCollection form)
        {
            SortedList<string, string> sorted = new SortedList<string, string>();
            foreach (string key in form.AllKeys)
            {
                if (key != null && key != "hash")
                    sorted.Add(key, form[key]);
            }
            StringBuilder text = new StringBuilder();
            foreach (KeyValuePair<string, string> pair in sorted)
                text.Append(pair.Value);
            text.Append(Config.Str("SecretKey", string.Empty));
            string hash = Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(text.ToString()))).ToLowerInvariant();
            return hash == form["hash"];
        }

        /// <summary>Days the server's clock runs ahead (--days).</summary>
        public static int ClockDays;
        /// <summary>Hours the server's clock is moved (--hours).</summary>
        public static int ClockHours;

        static HttpResp ServerTime(HttpReq req)
        {
            // The test page answers the date it is given (dt=...), the other one the server's clock.
            string dt = HttpUtility.ParseQueryString(req.Query)["dt"];
            DateTime time;
            if (string.IsNullOrEmpty(dt) || !DateTime.TryParse(dt, CultureInfo.InvariantCulture, DateTimeStyles.None, out time))
                time = DateTime.Now.AddDays(ClockDays).AddHours(ClockHours);
            Console.WriteLine("[web] server time " + req.Path);
            return new HttpResp { Body = time.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture) };
        }

        public static JObject Ok()
        {
            return new JObject { ["Result"] = 0 };
        }

        public static JObject Fail(int code, string message)
        {
            return new JObject { ["Result"] = code, ["ErrMsg"] = message };
        }

        static JObject CardJson(Card c)
        {
            return c == null ? new JObject { ["CardId"] = 0, ["CardStar"] = 0, ["WeaponId"] = 0, ["SkinId"] = 0, ["StepLv"] = 0 } : JObject.FromObject(c);
        }

        static Card CardAt(Card[] cards, int i)
        {
            return cards != null && cards.Length > i ? cards[i] : null;
        }

        static string CardText(Card c)
        {
            return c == null ? "0:0" : c.CardId + ":" + c.CardStar;
        }

        /// <summary>"id:count;id:count" from a {"id":count} JSON object.</summary>
        static string ItemsText(string json)
        {
            if (string.IsNullOrEmpty(json))
                return string.Empty;
            JObject items = JObject.Parse(json);
            return string.Join(";", items.Properties().Select(p => p.Name + ":" + p.Value));
        }

        /// <summary>The friend card of a user, as FriendInfo has it (also used by the WebSocket).</summary>
        public static JObject FriendInfo(User u)
        {
            return new JObject
            {
                ["UserId"] = u.Uid,
                ["ServerId"] = u.ServerId,
                ["UserName"] = u.Name,
                ["UserHead"] = Store.Head(u),
                ["ZDL"] = u.Cp,
                ["UserLv"] = u.Lv,
                ["Cards"] = Store.IdleCards(u),
                ["IsOnLine"] = ChatHub.IsOnline(u.Uid),
            };
        }

        static WebApi()
        {
            Account();
            Mails();
            Pvp();
            Integral();
            Activities();
            Others();
        }

        // ---------------------------------------------------------------- registration, accounts, saves
        static void Account()
        {
            // REQ_REG_DEVICE: the device's account, or a new one without a name.
            On(105, c =>
            {
                string device = c.Str("deviceid");
                User u = string.IsNullOrEmpty(device) ? null : Store.S.Users.Values.FirstOrDefault(x => x.Devices.Contains(device));
                if (u == null)
                    u = Store.NewUser(device, c.Int("sid"));
                u.CurDevice = device;
                u.PendingDevice = true;
                Store.Changed();
                return new JObject
                {
                    ["Uid"] = u.Uid.ToString(),
                    ["Key"] = u.Key,
                    ["Name"] = u.Name,
                    ["PvpCard1"] = CardJson(CardAt(u.PvpCards, 0)),
                    ["PvpCard2"] = CardJson(CardAt(u.PvpCards, 1)),
                    ["PvpCard3"] = CardJson(CardAt(u.PvpCards, 2)),
                    ["RankCard1"] = CardJson(CardAt(u.IntCards, 0)),
                    ["RankCard2"] = CardJson(CardAt(u.IntCards, 1)),
                    ["RankCard3"] = CardJson(CardAt(u.IntCards, 2)),
                };
            }, true);

            // REQ_REG_NAME: names the device's account (-10: the name is taken).
            On(100, c =>
            {
                string name = c.Str("name").Trim();
                if (name.Length == 0 || name.Length > Config.Int("MaxNameLength", 16) || name.IndexOfAny(new[] { '|', ';', ':', '<', '>', '"' }) >= 0)
                    return Fail(-1, "illegal name");
                string device = c.Str("deviceid");
                int uid;
                User u = int.TryParse(c.Str("uid"), out uid) ? Store.Get(uid) : null;
                if (u == null)
                    u = Store.S.Users.Values.FirstOrDefault(x => x.Devices.Contains(device));
                User owner = Store.ByName(name);
                if (owner != null && owner != u)
                    return Fail(-10, "name taken");
                if (u == null)
                    u = Store.NewUser(device, c.Int("sid"));
                if (!string.IsNullOrEmpty(device) && !u.Devices.Contains(device))
                    u.Devices.Add(device);
                u.Name = name;
                u.Channel = c.Str("ch");
                if (c.Int("sid") > 0)
                    u.ServerId = c.Int("sid");
                if (!string.IsNullOrEmpty(c.Str("thirdpltaccount")))
                {
                    u.ThirdAccount = c.Str("thirdpltaccount");
                    u.ThirdAccountType = c.Str("thirdaccounttype");
                }
                u.PendingDevice = true;
                Store.Changed();
                return new JObject { ["Uid"] = u.Uid.ToString(), ["Key"] = u.Key, ["Name"] = u.Name };
            }, true);

            // REQ_RAND_NAME: names put together from the configured parts that nobody has taken.
            On(102, c =>
            {
                string[] surnames = Config.Arr("RandomNames.Surnames").Values<string>().ToArray();
                string[] given = Config.Arr("RandomNames.Given").Values<string>().ToArray();
                JArray names = new JArray();
                Random random = new Random();
                for (int tries = 0; tries < 100 && names.Count < Config.Int("RandomNames.Count", 10) && surnames.Length > 0 && given.Length > 0; tries++)
                {
                    string name = surnames[random.Next(surnames.Length)] + given[random.Next(given.Length)];
                    if (Store.ByName(name) == null && !names.Values<string>().Contains(name))
                        names.Add(name);
                }
                return new JObject { ["NameList"] = names };
            }, true);

            // REQ_CHECK_ACCOUNTBIND: the account bound to a third-party account.
            On(168, c =>
            {
                string account = c.Str("thirdpltaccount");
                User u = string.IsNullOrEmpty(account) ? null : Store.S.Users.Values.FirstOrDefault(x => x.ThirdAccount == account && x.ThirdAccountType == c.Str("thirdaccounttype"));
                return new JObject
                {
                    ["IsAccountBind"] = u != null,
                    ["UID"] = u == null ? string.Empty : u.Uid.ToString(),
                    ["UName"] = u == null ? string.Empty : u.Name,
                    ["UPassword"] = u == null ? string.Empty : u.Key,
                };
            }, true);

            // REQ_GET_REG_SERVER: the servers a new account can register on.
            On(53, c => new JObject { ["serverlist"] = Config.Arr("Servers") }, true);

            // REQ_UPLAOD_USERSAVE: keeps the latest saves of the account.
            On(160, c =>
            {
                string save = c.Str("usersave");
                if (string.IsNullOrEmpty(save))
                    return Fail(-161001, "empty save");
                c.U.Saves.Insert(0, new Save { Cid = Store.S.NextSaveId++, SaveTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), Content = save });
                int keep = Config.Int("SaveListSize", 5);
                if (c.U.Saves.Count > keep)
                    c.U.Saves.RemoveRange(keep, c.U.Saves.Count - keep);
                Store.Changed();
                return Ok();
            });

            // REQ_LOAD_USERSAVE: the latest save of the account whose key is given (ReqWebBase posts the
            // current user's id, so the key names the account).
            On(161, c =>
            {
                string key = c.Str("key");
                User owner = string.IsNullOrEmpty(key) ? null : Store.S.Users.Values.FirstOrDefault(x => x.Key == key);
                if (owner == null)
                    return Fail(-161002, "wrong key");
                if (owner.Saves.Count == 0)
                    return Fail(-161001, "no save");
                return new JObject { ["UserSave"] = owner.Saves[0].Content };
            }, true);

            // REQ_SAVE_LIST.
            On(163, c =>
            {
                if (c.U.Saves.Count == 0)
                    return Fail(-163002, "no save");
                return new JObject { ["SaveList"] = JArray.FromObject(c.U.Saves) };
            });

            // REQ_USER_LOGIN: by account name or by id, with the account key as password; answers the latest save.
            On(166, c =>
            {
                int type = c.Int("logintype", -1);
                User u;
                if (type == 0)
                    u = Store.ByName(c.Str("name"));
                else if (type == 1)
                    u = Store.Get(c.Int("uid", -1));
                else
                    return Fail(-166003, "wrong login type");
                if (u == null || u.Key != c.Str("pwd"))
                    return Fail(-166001, "wrong name or password");
                string device = c.Str("deviceid");
                if (!string.IsNullOrEmpty(device) && !u.Devices.Contains(device))
                {
                    if (u.Devices.Count >= Config.Int("MaxDevices", 3))
                        return Fail(-166002, "too many devices");
                    u.Devices.Add(device);
                }
                if (u.Saves.Count == 0)
                    return Fail(-166004, "no save");
                u.CurDevice = device;
                u.PendingDevice = true;
                Store.Changed();
                return new JObject { ["UserSave"] = u.Saves[0].Content };
            }, true);

            // REQ_USER_CHANGE_PWD: the password is the account key.
            On(167, c =>
            {
                string pwd = c.Str("pwd");
                if (pwd.Length == 0)
                    return Fail(-167001, "empty password");
                c.U.Key = pwd;
                Store.Changed();
                return Ok();
            });

            // REQ_MARK_AS_SKILLED_PLAYER.
            On(171, c =>
            {
                c.U.OldPlayer = true;
                Store.Changed();
                return Ok();
            });

            // REQ_GET_INVITE_AWARD: a new player names an old player.
            On(170, c =>
            {
                int inviterId;
                User inviter = int.TryParse(c.Str("inviter"), out inviterId) ? Store.Get(inviterId) : null;
                if (inviter == null)
                    return Fail(-170001, "no such player");
                if (inviter == c.U)
                    return Fail(-170004, "self");
                if (!inviter.OldPlayer)
                    return Fail(-170002, "not an old player");
                if (inviter.InviteCount >= Config.Int("InviteLimit", 20))
                    return Fail(-170003, "invite limit");
                if (c.U.InviteAwarded)
                    return Fail(-170005, "already awarded");
                inviter.InviteCount++;
                c.U.InviteAwarded = true;
                Store.Changed();
                return new JObject { ["Awards"] = Config.Str("InviteAwards", string.Empty), ["InviteCnt"] = inviter.InviteCount };
            });

            // REQ_PICK_CDKEY: the configured CD keys.
            On(162, c =>
            {
                if (c.U.Uid <= 0 || string.IsNullOrEmpty(c.U.Name))
                    return Fail(-162006, "register first");
                string key = c.Str("cdkey").Trim();
                JObject cd = Config.Get("CdKeys") is JObject keys ? keys[key] as JObject : null;
                if (cd == null)
                    return Fail(-162002, "no such key");
                DateTime end;
                if (DateTime.TryParse(cd.Value<string>("EndTime"), CultureInfo.InvariantCulture, DateTimeStyles.None, out end) && DateTime.Now > end)
                    return Fail(-162007, "expired");
                if (c.U.CdKeys.Contains(key))
                    return Fail(-162005, "already redeemed");
                if (cd.Value<bool>("SingleUse") && Store.S.UsedCdKeys.ContainsKey(key))
                    return Fail(-162003, "key used");
                c.U.CdKeys.Add(key);
                if (cd.Value<bool>("SingleUse"))
                    Store.S.UsedCdKeys[key] = c.U.Uid;
                Store.Changed();
                return new JObject { ["Content"] = cd.Value<string>("Content") };
            });

            // REQ_SERVER_CONTROL: servercontrol.json, with the user's own tag.
            On(51, c =>
            {
                JObject doc = Config.ServerControl();
                JObject tag = doc["UserTag"] as JObject ?? new JObject();
                if (c.U != null)
                {
                    string device = c.Str("deviceid");
                    if (c.U.PendingDevice || string.IsNullOrEmpty(c.U.RealDevice))
                    {
                        c.U.RealDevice = device;
                        c.U.PendingDevice = false;
                        Store.Changed();
                    }
                    tag["BlackListType"] = c.U.BlackListType;
                    tag["DeviceChanged"] = !string.IsNullOrEmpty(device) && device != c.U.RealDevice ? 1 : 0;
                    tag["Pwd"] = c.U.Key;
                    tag["ServerID"] = c.U.ServerId;
                    tag["ServerName"] = Config.ServerName(c.U.ServerId);
                }
                doc["UserTag"] = tag;
                return doc;
            }, true);

            // REQ_ATTACK_DEFENCE_HEALTH (network form): the player's totals and fighting power.
            On(104, c =>
            {
                c.U.Attack = c.Int("attack");
                c.U.Defence = c.Int("defence");
                c.U.Health = c.Int("health");
                c.U.Cp = c.Int("cp");
                c.U.Lv = c.Int("lv", c.U.Lv);
                c.U.Attr = c.Str("attr");
                Store.Changed();
                return Ok();
            });

            // REQ_UPLOAD_DATA / REQ_DOWNLOAD_DATA: small player data by LoadDataType.
            On(4004, c =>
            {
                c.U.Data[c.Int("DataType")] = c.Str("Data");
                Store.Changed();
                return Ok();
            });
            On(4005, c =>
            {
                string type = c.Str("DataType");
                int code;
                if (!int.TryParse(type, out code))
                    code = LoadDataTypes.TryGetValue(type, out code) ? code : 0;
                string data;
                c.U.Data.TryGetValue(code, out data);
                return new JObject { ["DataType"] = code, ["Data"] = data };
            });

            // REQ_EQUIP_CHANGE_FASHION: the weapons and skins the player's cards wear (card id -> id).
            On(1053, c =>
            {
                c.U.Weapons = ParseIntMap(c.Str("wp"));
                c.U.Skins = ParseIntMap(c.Str("ws"));
                Store.Changed();
                return Ok();
            });
        }

        static readonly Dictionary<string, int> LoadDataTypes = new Dictionary<string, int>
        {
            ["EXCHANGE_HEADE"] = 1001, ["VIP_LEVEL"] = 1002, ["UPDATE_VIP_LV"] = 1002, ["XIAKE_IDLE"] = 1003,
            ["UPLOAD_XI_AKE_IDLE"] = 1003, ["CAVERUSH_LEVEL"] = 1004, ["UPLOAD_CAVE_RUSH"] = 1004,
        };

        static Dictionary<int, int> ParseIntMap(string json)
        {
            Dictionary<int, int> map = new Dictionary<int, int>();
            if (string.IsNullOrEmpty(json))
                return map;
            JToken t = JToken.Parse(json);
            if (t is JObject o)
            {
                foreach (JProperty p in o.Properties())
                {
                    int k;
                    if (int.TryParse(p.Name, out k) && p.Value.Type == JTokenType.Integer)
                        map[k] = p.Value.Value<int>();
                }
            }
            return map;
        }

        // ---------------------------------------------------------------- mail
        static JObject MailJson(User u, Mail m)
        {
            return new JObject
            {
                ["Id"] = m.Id,
                ["Send_ID"] = m.Sender,
                ["Receive_ID"] = u.Uid.ToString(),
                ["Title"] = m.Title,
                ["Content"] = m.Content,
                ["Attachment"] = m.Attachment,
                ["Send_Time"] = m.SendTime,
                ["IsPicked"] = m.IsPicked,
            };
        }

        public static Mail AddMail(User u, string sender, string title, string content, string attachment)
        {
            Mail m = new Mail { Id = Store.S.NextMailId++, Sender = sender, Title = title, Content = content, Attachment = attachment ?? string.Empty, SendTime = DateTime.Now };
            u.Mails.Add(m);
            Store.Changed();
            return m;
        }

        static List<int> Ids(string text)
        {
            List<int> ids = new List<int>();
            foreach (string s in (text ?? string.Empty).Split(';'))
            {
                int id;
                if (int.TryParse(s, out id) && !ids.Contains(id))
                    ids.Add(id);
            }
            return ids;
        }

        static void Mails()
        {
            // REQ_MAIL_LIST.
            On(200, c => new JObject { ["Mail"] = new JArray(c.U.Mails.Select(m => MailJson(c.U, m))) });

            // REQ_PICK_MAIL_ATTACHMENT: marks the attachments picked; answers the ids picked now.
            On(201, c =>
            {
                List<string> picked = new List<string>();
                foreach (int id in Ids(c.Str("mail_id")))
                {
                    Mail m = c.U.Mails.FirstOrDefault(x => x.Id == id);
                    if (m != null && !m.IsPicked && !string.IsNullOrEmpty(m.Attachment))
                    {
                        m.IsPicked = true;
                        picked.Add(id.ToString());
                    }
                }
                Store.Changed();
                return new JObject { ["PickedMail"] = string.Join(";", picked) };
            });

            // REQ_DEL_MAIL.
            On(202, c =>
            {
                List<string> deleted = new List<string>();
                foreach (int id in Ids(c.Str("mail_id")))
                {
                    if (c.U.Mails.RemoveAll(x => x.Id == id) > 0)
                        deleted.Add(id.ToString());
                }
                Store.Changed();
                return new JObject { ["DeleteMail"] = string.Join(";", deleted) };
            });

            // REQ_DEFAULT_MAIL: the configured welcome mails, once per account.
            On(203, c =>
            {
                JArray given = new JArray();
                if (!c.U.DefaultMailGiven)
                {
                    foreach (JToken d in Config.Arr("DefaultMails"))
                    {
                        if (d.Value<bool?>("OnlyWithCopyRight") == true && !string.Equals(c.Str("hascopyright"), "true", StringComparison.OrdinalIgnoreCase) && c.Str("hascopyright") != "1")
                            continue;
                        given.Add(MailJson(c.U, AddMail(c.U, d.Value<string>("Sender"), d.Value<string>("Title"), d.Value<string>("Content"), d.Value<string>("Attachment"))));
                    }
                    c.U.DefaultMailGiven = true;
                    Store.Changed();
                }
                return new JObject { ["Mail"] = given };
            });

            // REQ_ADD_MAIL: a mail the client sends to its own player.
            On(204, c =>
            {
                AddMail(c.U, c.Str("sendername"), c.Str("title"), c.Str("content"), ItemsText(c.Str("additems")));
                return Ok();
            });
        }
    }
}
