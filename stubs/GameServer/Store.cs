// Stand-in for the game's server: the state it keeps (users, names, mails, saves, PVP and ranking data, friends,
// chat), saved as one JSON file in its data folder so that it survives restarts.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace GameServer
{
    /// <summary>A hero card as the client's CardInfo has it.</summary>
    public class Card
    {
        public int CardId;
        public int CardStar;
        public int WeaponId;
        public int SkinId;
        public int StepLv;
    }

    public class Mail
    {
        public int Id;
        public string Sender;
        public string Title;
        public string Content;
        /// <summary>"id:count;id:count", as the client's HudMail parses it.</summary>
        public string Attachment;
        public DateTime SendTime;
        public bool IsPicked;
    }

    public class Save
    {
        public int Cid;
        public string SaveTime;
        /// <summary>The save as the client uploads it (RecLogin JSON, url-encoded once).</summary>
        public string Content;
    }

    public class ChatLine
    {
        public string Content;
        public string Time;
    }

    public class BattleRecord
    {
        public string time;
        public int result;
        public int type;
        public int point;
        public int cp;
        public int opponent_uid;
        public string name;
        public string chars;
        public int dtpoint;
    }

    public class User
    {
        public int Uid;
        /// <summary>The account key: sent at registration, the password of account login and WebSocket sign-in.</summary>
        public string Key;
        public string Name = string.Empty;
        public int ServerId;
        public List<string> Devices = new List<string>();
        public string CurDevice;
        /// <summary>The device id that server control last bound to the account (another one sees DeviceChanged).</summary>
        public string RealDevice;
        /// <summary>Set by registration and login: the next server control request binds its device.</summary>
        public bool PendingDevice;
        public string Channel;
        public string ThirdAccount;
        public string ThirdAccountType;
        public int BlackListType;
        public bool OldPlayer;
        public int InviteCount;
        public bool InviteAwarded;
        public List<string> CdKeys = new List<string>();

        // What the client reports about the player (REQ_ATTACK_DEFENCE_HEALTH, REQ_UPLOAD_DATA, REQ_EQUIP_CHANGE_FASHION).
        public int Lv = 1;
        public int Cp;
        public int Attack;
        public int Defence;
        public int Health;
        public string Attr;
        public Dictionary<int, string> Data = new Dictionary<int, string>();
        public Dictionary<int, int> Weapons = new Dictionary<int, int>();
        public Dictionary<int, int> Skins = new Dictionary<int, int>();

        // PVP (arena).
        public Card[] PvpCards;
        public int PvpPoint;
        public int PvpTotal;
        public int PvpWin;
        public int PvpDaily;
        public int PvpWeekly;
        public string PvpDay;
        public string PvpWeek;
        public Dictionary<int, int> PvpFlags = new Dictionary<int, int>();

        // Integral match (stored 3v3 teams).
        public Card[] IntCards;
        public int IntPoint;
        public int IntMetal;
        public int IntChallenges = -1;
        public string IntDay;
        public Dictionary<int, int> IntFlags = new Dictionary<int, int>();
        public string IntRankAwardDay;
        public string IntDuanWeiAwardDay;
        public List<BattleRecord> IntHistory = new List<BattleRecord>();

        public List<Mail> Mails = new List<Mail>();
        public bool DefaultMailGiven;
        public List<Save> Saves = new List<Save>();

        // Activity rankings: activity id -> value.
        public Dictionary<int, int> LotteryIntegral = new Dictionary<int, int>();
        public int LotteryRankIntegral;
        public Dictionary<int, int> ShakeSilver = new Dictionary<int, int>();
        public Dictionary<int, int> ShakeCount = new Dictionary<int, int>();
        public Dictionary<int, int> FesIntegral = new Dictionary<int, int>();

        // Royal duel (REQ_ROYAL_DUEL_USER_INFO).
        public int RoyalLevelCount;
        public int RoyalStars;
        public int[] RoyalSkins = new int[3];
        public int[] RoyalStarLevels = new int[3];
        public List<string> RoyalDays = new List<string>();

        // Fighting power praise.
        public int Praised;
        public Dictionary<int, string> PraiseDay = new Dictionary<int, string>();

        // Friends.
        public List<int> Friends = new List<int>();
        public List<int> Applies = new List<int>();
        public List<int> Black = new List<int>();
        public Dictionary<int, string> LikedDay = new Dictionary<int, string>();
        public List<int> PendingLikes = new List<int>();
        public int LikesReceived;
        public string LikeTakenDay;
        public int LikesTakenToday;
        public Dictionary<int, List<ChatLine>> Offline = new Dictionary<int, List<ChatLine>>();
    }

    public class DamageRecord
    {
        public int BossId;
        public int Uid;
        public string Name;
        public long Damage;
        public DateTime Time;
    }

    /// <summary>Everything the server keeps. All access goes through <see cref="Lock"/>.</summary>
    public class State
    {
        public int NextUid = 10001;
        public int NextMailId = 1;
        public int NextSaveId = 1;
        public Dictionary<int, User> Users = new Dictionary<int, User>();
        /// <summary>Single-use CD keys: key -> the user that redeemed it.</summary>
        public Dictionary<string, int> UsedCdKeys = new Dictionary<string, int>();
        public List<DamageRecord> BossDamage = new List<DamageRecord>();
        public Dictionary<int, string> BossKiller = new Dictionary<int, string>();
    }

    public static class Store
    {
        public static readonly object Lock = new object();
        public static State S = new State();
        static string _file;
        static bool _dirty;

        public static void Load(string dataDir)
        {
            Directory.CreateDirectory(dataDir);
            _file = Path.Combine(dataDir, "state.json");
            if (File.Exists(_file))
                S = JsonConvert.DeserializeObject<State>(File.ReadAllText(_file)) ?? new State();
        }

        public static void Changed()
        {
            _dirty = true;
        }

        /// <summary>Writes the state if it changed; called under <see cref="Lock"/> after each message.</summary>
        public static void Flush()
        {
            if (!_dirty || _file == null)
                return;
            string tmp = _file + ".tmp";
            File.WriteAllText(tmp, JsonConvert.SerializeObject(S, Formatting.Indented));
            File.Move(tmp, _file, true);
            _dirty = false;
        }

        public static User Get(int uid)
        {
            User u;
            return S.Users.TryGetValue(uid, out u) ? u : null;
        }

        public static User ByName(string name)
        {
            return string.IsNullOrEmpty(name) ? null : S.Users.Values.FirstOrDefault(u => u.Name == name);
        }

        public static User NewUser(string device, int serverId)
        {
            User u = new User();
            u.Uid = S.NextUid++;
            u.Key = Guid.NewGuid().ToString("N").Substring(0, 12);
            u.ServerId = serverId;
            if (!string.IsNullOrEmpty(device))
            {
                u.Devices.Add(device);
                u.CurDevice = device;
            }
            S.Users[u.Uid] = u;
            Changed();
            return u;
        }

        public static string Today()
        {
            return DateTime.Now.ToString("yyyy-MM-dd");
        }

        public static string ThisWeek()
        {
            DateTime d = DateTime.Now.Date;
            return d.AddDays(-(((int)d.DayOfWeek + 6) % 7)).ToString("yyyy-MM-dd");
        }

        /// <summary>Daily and weekly PVP counters start again on a new day / week.</summary>
        public static void RollPvp(User u)
        {
            if (u.PvpDay != Today())
            {
                u.PvpDay = Today();
                u.PvpDaily = 0;
                u.PvpFlags.Clear();
                Changed();
            }
            if (u.PvpWeek != ThisWeek())
            {
                u.PvpWeek = ThisWeek();
                u.PvpWeekly = 0;
                Changed();
            }
        }

        /// <summary>The daily integral challenges are given again on a new day.</summary>
        public static void RollIntegral(User u, int daily)
        {
            if (u.IntDay != Today() || u.IntChallenges < 0)
            {
                u.IntDay = Today();
                u.IntChallenges = daily;
                u.IntFlags.Clear();
                Changed();
            }
        }

        public static JObject Head(User u)
        {
            string head;
            if (u.Data.TryGetValue(1001, out head))
            {
                try
                {
                    return JObject.Parse(head);
                }
                catch (JsonException)
                {
                }
            }
            // a new player's head: the first icon in the default frame
            return new JObject { ["HeadIcon"] = 1, ["HeadFrame"] = 8501 };
        }

        public static JToken IdleCards(User u)
        {
            string cards;
            if (u.Data.TryGetValue(1003, out cards))
            {
                try
                {
                    return JToken.Parse(cards);
                }
                catch (JsonException)
                {
                }
            }
            return new JObject();
        }

        public static int DataInt(User u, int type)
        {
            string v;
            int n;
            return u.Data.TryGetValue(type, out v) && int.TryParse(v, out n) ? n : 0;
        }

        /// <summary>Users sorted by a value, highest first (ties: lower uid first); rank is the 1-based place.</summary>
        public static List<User> Ranked(Func<User, bool> take, Func<User, long> value)
        {
            return S.Users.Values.Where(take).OrderByDescending(value).ThenBy(u => u.Uid).ToList();
        }

        public static int RankOf(List<User> ranked, User u)
        {
            int i = ranked.IndexOf(u);
            return i < 0 ? 0 : i + 1;
        }
    }
}
