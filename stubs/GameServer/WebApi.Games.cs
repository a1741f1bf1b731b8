// Stand-in for the game's server: the web API's game types - arena (PVP info, ranks, robot opponents, results,
// awards, real-match sessions), integral match, activity rankings (lottery, shake tree, festival drop, royal
// duel, world boss), fighting-power ranking and friend profiles. Every list is sorted from what players sent.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace GameServer
{
    public static partial class WebApi
    {
        static readonly Random Rng = new Random();

        /// <summary>A copy of a card with the weapon and skin its owner last reported for it.</summary>
        static Card Dressed(User u, Card c)
        {
            if (c == null)
                return null;
            int weapon, skin;
            return new Card
            {
                CardId = c.CardId,
                CardStar = c.CardStar,
                StepLv = c.StepLv,
                WeaponId = u.Weapons.TryGetValue(c.CardId, out weapon) ? weapon : c.WeaponId,
                SkinId = u.Skins.TryGetValue(c.CardId, out skin) ? skin : c.SkinId,
            };
        }

        static JObject DressedJson(User u, Card[] cards, int i)
        {
            return CardJson(Dressed(u, CardAt(cards, i)));
        }

        static Card ParseCard(string idStar)
        {
            string[] parts = (idStar ?? string.Empty).Split(':');
            int id, star;
            int.TryParse(parts[0], out id);
            int.TryParse(parts.Length > 1 ? parts[1] : "0", out star);
            return new Card { CardId = id, CardStar = star };
        }

        static List<User> PvpRanked()
        {
            return Store.Ranked(u => u.PvpCards != null, u => u.PvpPoint);
        }

        static List<User> IntegralRanked()
        {
            return Store.Ranked(u => u.IntCards != null, u => u.IntPoint);
        }

        /// <summary>Whether the posted device id is the one server control bound to the account.</summary>
        static bool OtherDevice(Ctx c)
        {
            string device = c.Str("deviceid");
            return !string.IsNullOrEmpty(device) && !string.IsNullOrEmpty(c.U.RealDevice) && device != c.U.RealDevice;
        }

        /// <summary>Points still missing to pass the player ranked just above (0 at the top).</summary>
        static int Need(List<User> ranked, User u, Func<User, long> value)
        {
            int i = ranked.IndexOf(u);
            if (i == 0)
                return 0;
            long mine = i < 0 ? 0 : value(u);
            long above = i < 0 ? (ranked.Count > 0 ? value(ranked[ranked.Count - 1]) : 0) : value(ranked[i - 1]);
            return (int)Math.Max(0, above - mine + 1);
        }

        static DateTime Time(string text, DateTime fallback)
        {
            DateTime t;
            return DateTime.TryParse(text, CultureInfo.InvariantCulture, DateTimeStyles.None, out t) ? t : fallback;
        }

        /// <summary>Applies an arena result to the player and answers the two score changes.</summary>
        public static int[] PvpResult(User u, bool won)
        {
            int win = Config.Int("Pvp.WinScore", 20), lose = Config.Int("Pvp.LoseScore", -10);
            Store.RollPvp(u);
            u.PvpPoint = Math.Max(0, u.PvpPoint + (won ? win : lose));
            u.PvpTotal++;
            if (won)
                u.PvpWin++;
            u.PvpDaily++;
            u.PvpWeekly++;
            Store.Changed();
            return new[] { win, lose };
        }

        static void Pvp()
        {
            // REQ_PVP_INFO.
            On(500, c =>
            {
                if (OtherDevice(c))
                    return Fail(1, "游戏已在另一设备登录");
                Store.RollPvp(c.U);
                return new JObject
                {
                    ["pvpinfo"] = new JObject
                    {
                        ["total"] = c.U.PvpTotal,
                        ["win"] = c.U.PvpWin,
                        ["card1"] = DressedJson(c.U, c.U.PvpCards, 0),
                        ["card2"] = DressedJson(c.U, c.U.PvpCards, 1),
                        ["card3"] = DressedJson(c.U, c.U.PvpCards, 2),
                        ["pvppoint"] = c.U.PvpPoint,
                        ["flag"] = JObject.FromObject(c.U.PvpFlags),
                        ["dc"] = c.U.PvpDaily,
                        ["wc"] = c.U.PvpWeekly,
                        ["rank"] = Store.RankOf(PvpRanked(), c.U),
                        ["seasonid"] = Config.Int("Pvp.SeasonId", 1),
                    },
                };
            });

            // REQ_PVP_CHANGE_MEMBER.
            On(503, c =>
            {
                c.U.PvpCards = new[] { 1, 2, 3 }.Select(i => new Card { CardId = c.Int("card" + i), CardStar = c.Int("card" + i + "star") }).ToArray();
                Store.Changed();
                return Ok();
            });

            // REQ_RANK.
            On(501, c =>
            {
                List<User> ranked = PvpRanked();
                return new JObject
                {
                    ["ranklist"] = new JArray(ranked.Take(Config.Int("Pvp.RankSize", 50)).Select((u, i) => new JObject
                    {
                        ["uid"] = u.Uid, ["total"] = u.PvpTotal, ["card1"] = CardText(CardAt(u.PvpCards, 0)),
                        ["card2"] = CardText(CardAt(u.PvpCards, 1)), ["card3"] = CardText(CardAt(u.PvpCards, 2)),
                        ["pvppoint"] = u.PvpPoint, ["name"] = u.Name, ["rank"] = i + 1, ["win"] = u.PvpWin,
                    })),
                };
            });

            // REQ_GET_MRT_DATA: the season's best players, by season id.
            On(502, c =>
            {
                JArray list = new JArray(PvpRanked().Take(Config.Int("Pvp.MrtSize", 10)).Select((u, i) => new JObject
                {
                    ["uid"] = u.Uid, ["rank"] = i + 1, ["total"] = u.PvpTotal, ["pvppoint"] = u.PvpPoint,
                    ["winrate"] = u.PvpTotal == 0 ? 0f : (float)u.PvpWin / u.PvpTotal, ["name"] = u.Name,
                    ["card1"] = DressedJson(u, u.PvpCards, 0), ["card2"] = DressedJson(u, u.PvpCards, 1), ["card3"] = DressedJson(u, u.PvpCards, 2),
                }));
                return new JObject { ["ranklist"] = new JObject { [Config.Int("Pvp.SeasonId", 1).ToString()] = list } };
            });

            // REQ_START_PVP: a session for the real-player match on the Photon stand-in.
            On(504, c =>
            {
                if (c.U.PvpCards == null)
                    return new JObject { ["PvpServer"] = new JObject { ["SessionId"] = string.Empty, ["OpResult"] = 1, ["RoomIp"] = string.Empty } };
                string session = PhotonRooms.NewSession(c.U.Uid);
                return new JObject
                {
                    ["PvpServer"] = new JObject { ["SessionId"] = session, ["OpResult"] = 0, ["RoomIp"] = c.Host + ":" + Program.PhotonPort },
                    ["joinroomdata"] = new JObject { ["SessionId"] = session, ["UserId"] = c.U.Uid }.ToString(Formatting.None),
                };
            });

            // REQ_ROBOT: another player's arena team, closest in points, played by the client's AI.
            On(505, c =>
            {
                List<User> others = Store.S.Users.Values.Where(u => u != c.U && u.PvpCards != null)
                    .OrderBy(u => Math.Abs(u.PvpPoint - c.U.PvpPoint)).Take(3).ToList();
                // With no other arena team on the server, the robot plays the player's own team under a robot's name.
                User o = others.Count == 0 ? c.U : others[Rng.Next(others.Count)];
                return new JObject
                {
                    ["name"] = o == c.U ? Config.Str("Pvp.RobotName", "robot") : o.Name, ["card1"] = DressedJson(o, o.PvpCards, 0), ["card2"] = DressedJson(o, o.PvpCards, 1),
                    ["card3"] = DressedJson(o, o.PvpCards, 2), ["attack"] = o.Attack, ["defence"] = o.Defence,
                    ["health"] = o.Health, ["uid"] = o == c.U ? Config.Int("Pvp.RobotUid", 1) : o.Uid, ["point"] = o.PvpPoint,
                };
            });

            // REQ_PVP_ROBOT_BATTLE_RESULT.
            On(506, c =>
            {
                int[] scores = PvpResult(c.U, c.Int("winuid") == c.U.Uid);
                return new JObject { ["WinAddScore"] = scores[0], ["LoseAddScore"] = scores[1] };
            });

            // REQ_PVP_AWARD: each award once a day.
            On(507, c =>
            {
                Store.RollPvp(c.U);
                int id = c.Int("pvpawardid");
                bool appr = !c.U.PvpFlags.ContainsKey(id);
                c.U.PvpFlags[id] = 1;
                Store.Changed();
                return new JObject { ["content"] = string.Empty, ["appr"] = appr, ["id"] = id };
            });
        }

        // ---------------------------------------------------------------- integral match
        static JObject Adversary(User u, int rank)
        {
            return new JObject
            {
                ["Lv"] = u.Lv, ["Uid"] = u.Uid, ["Name"] = u.Name, ["card1"] = DressedJson(u, u.IntCards, 0),
                ["card2"] = DressedJson(u, u.IntCards, 1), ["card3"] = DressedJson(u, u.IntCards, 2), ["Point"] = u.IntPoint,
                ["Rank"] = rank, ["attack"] = u.Attack, ["defence"] = u.Defence, ["health"] = u.Health,
            };
        }

        static string Chars(Card[] cards)
        {
            return CardText(CardAt(cards, 0)) + ";" + CardText(CardAt(cards, 1)) + ";" + CardText(CardAt(cards, 2));
        }

        static void Integral()
        {
            int daily = Config.Int("Integral.DailyChallenges", 5);

            // REQ_GET_INTEGRAL_DATA.
            On(600, c =>
            {
                List<User> ranked = IntegralRanked();
                return new JObject
                {
                    ["ranklist"] = new JArray(ranked.Take(Config.Int("Integral.RankSize", 50)).Select((u, i) => new JObject
                    {
                        ["uid"] = u.Uid, ["lv"] = u.Lv, ["chars"] = Chars(u.IntCards), ["point"] = u.IntPoint, ["cp"] = u.Cp,
                        ["name"] = u.Name, ["rank"] = i + 1, ["attack"] = u.Attack, ["defence"] = u.Defence, ["health"] = u.Health,
                    })),
                };
            });

            // REQ_GET_USER_INTEGRAL_DATA.
            On(601, c =>
            {
                if (OtherDevice(c))
                    return Fail(-601001, "游戏已在另一设备登录");
                Store.RollIntegral(c.U, Config.Int("Integral.DailyChallenges", daily));
                return new JObject
                {
                    ["info"] = new JObject
                    {
                        ["uid"] = c.U.Uid, ["point"] = c.U.IntPoint, ["cp"] = c.U.Cp,
                        ["Card1"] = CardJson(CardAt(c.U.IntCards, 0)), ["Card2"] = CardJson(CardAt(c.U.IntCards, 1)), ["Card3"] = CardJson(CardAt(c.U.IntCards, 2)),
                        ["rank"] = Store.RankOf(IntegralRanked(), c.U), ["metal"] = c.U.IntMetal, ["flag"] = JObject.FromObject(c.U.IntFlags),
                        ["attack"] = c.U.Attack, ["defence"] = c.U.Defence, ["health"] = c.U.Health, ["dc"] = c.U.IntChallenges,
                    },
                };
            });

            // REQ_JIFENSHAI_CHANGE_MEMBER: "id:star" per card.
            On(602, c =>
            {
                c.U.IntCards = new[] { ParseCard(c.Str("card1")), ParseCard(c.Str("card2")), ParseCard(c.Str("card3")) };
                Store.Changed();
                return Ok();
            });

            // REQ_BUY_INTEGRAL_ITEM: paid with the integral medals; the medals left go back (item 3).
            On(603, c =>
            {
                Store.RollIntegral(c.U, Config.Int("Integral.DailyChallenges", daily));
                int cost = c.Int("metalnum");
                if (cost < 0 || c.U.IntMetal < cost)
                    return Fail(-603001, "not enough medals");
                c.U.IntMetal -= cost;
                c.U.IntFlags[c.Int("awid")] = 1;
                Store.Changed();
                return new JObject { ["id"] = c.Str("awid"), ["appr"] = true, ["Attach"] = new JObject { ["3"] = c.U.IntMetal } };
            });

            // REQ_BUY_CHANNENGE_NUM: adds (or, with -1, uses) challenges of the day.
            On(604, c =>
            {
                Store.RollIntegral(c.U, Config.Int("Integral.DailyChallenges", daily));
                int add = c.Int("addnum");
                if (c.U.IntChallenges + add < 0)
                    return Fail(-604001, "no challenges left");
                c.U.IntChallenges += add;
                Store.Changed();
                return new JObject { ["CurNum"] = c.U.IntChallenges };
            });

            // REQ_JIFENSHAI_GET_OPPONENT / REQ_JIFENSHAI_REFRESH_OPPONENT: stored teams near the player's points.
            Func<Ctx, JObject> opponents = c =>
            {
                List<User> ranked = IntegralRanked();
                List<User> near = ranked.Where(u => u != c.U).OrderBy(u => Math.Abs(u.IntPoint - c.U.IntPoint)).Take(Config.Int("Integral.Pool", 10))
                    .OrderBy(u => Rng.Next()).Take(Config.Int("Integral.Opponents", 3)).ToList();
                return new JObject { ["Adversary"] = new JArray(near.Select(u => Adversary(u, Store.RankOf(ranked, u)))) };
            };
            On(605, opponents);
            On(610, opponents);

            // REQ_INTEGRAL_RANK_AWARD / REQ_INTEGRAL_DUANWEI_AWARD: once a day, for players who have fought.
            On(606, c =>
            {
                bool give = c.U.IntHistory.Count > 0 && c.U.IntRankAwardDay != Store.Today();
                if (give)
                {
                    c.U.IntRankAwardDay = Store.Today();
                    Store.Changed();
                }
                return new JObject { ["code"] = give ? 1 : 0, ["rank"] = Store.RankOf(IntegralRanked(), c.U) };
            });
            On(607, c =>
            {
                bool give = c.U.IntHistory.Count > 0 && c.U.IntDuanWeiAwardDay != Store.Today();
                if (give)
                {
                    c.U.IntDuanWeiAwardDay = Store.Today();
                    Store.Changed();
                }
                return new JObject { ["point"] = c.U.IntPoint, ["appr"] = give };
            });

            // REQ_INTEGRAL_ZHANBAO.
            On(609, c => new JObject { ["history"] = JArray.FromObject(c.U.IntHistory) });

            // REQ_JIFENSHAI_RESULT: both teams' points move; both players get a report; the medals go back (item 3).
            On(612, c =>
            {
                int winUid = c.Int("winuid"), loseUid = c.Int("loseuid");
                User other = Store.Get(winUid == c.U.Uid ? loseUid : winUid);
                bool won = winUid == c.U.Uid;
                int win = Config.Int("Integral.WinScore", 20), lose = Config.Int("Integral.LoseScore", -10);
                string now = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                int before = c.U.IntPoint;
                c.U.IntPoint = Math.Max(0, c.U.IntPoint + (won ? win : lose));
                c.U.IntMetal += won ? Config.Int("Integral.WinMedals", 10) : Config.Int("Integral.LoseMedals", 5);
                c.U.IntHistory.Insert(0, new BattleRecord
                {
                    time = now, result = won ? 1 : 0, type = 0, point = c.U.IntPoint, cp = c.Int("opponentteamcp"),
                    opponent_uid = other == null ? 0 : other.Uid, name = other == null ? string.Empty : other.Name,
                    chars = other == null ? string.Empty : Chars(other.IntCards), dtpoint = c.U.IntPoint - before,
                });
                if (other != null)
                {
                    before = other.IntPoint;
                    other.IntPoint = Math.Max(0, other.IntPoint + (won ? lose : win));
                    other.IntHistory.Insert(0, new BattleRecord
                    {
                        time = now, result = won ? 0 : 1, type = 1, point = other.IntPoint, cp = c.Int("userteamcp"),
                        opponent_uid = c.U.Uid, name = c.U.Name, chars = Chars(c.U.IntCards), dtpoint = other.IntPoint - before,
                    });
                    other.IntHistory = other.IntHistory.Take(Config.Int("Integral.HistorySize", 20)).ToList();
                }
                c.U.IntHistory = c.U.IntHistory.Take(Config.Int("Integral.HistorySize", 20)).ToList();
                Store.Changed();
                return new JObject { ["WinAddScore"] = win, ["LoseAddScore"] = lose, ["Attach"] = new JObject { ["3"] = c.U.IntMetal } };
            });
        }

        // ---------------------------------------------------------------- activities and their rankings
        static int Value(Dictionary<int, int> map, int key)
        {
            int v;
            return map.TryGetValue(key, out v) ? v : 0;
        }

        static JObject FesDropInfo()
        {
            return Config.ServerControl().SelectToken("FesDropActivity.ActivityInfo") as JObject ?? new JObject();
        }

        static void Activities()
        {
            // REQ_LOTTERY_OPEN_HUD / REQ_LOTTERY_OPEN_WEAPON_HUD: the pools configured for now (PoolId 0: the client's own).
            On(2711, c =>
            {
                // the integral the player's draws in the activity gave
                JObject pool = Config.Obj("Lottery");
                pool["GetIntegral"] = c.U == null ? 0 : Value(c.U.LotteryIntegral, pool.Value<int>("ActivityId"));
                return pool;
            }, true);
            On(2721, c => Config.Obj("WeaponLottery"), true);

            // REQ_LOTTERY_USELOTTERY: the server draws the items; draws count towards the pool activity's integral ranking.
            On(2712, c =>
            {
                JObject drawn = Lottery.Draw(c);
                if (drawn.Value<int?>("Result") != null)
                    return drawn;
                int act = Config.Int("Lottery.ActivityId", 0);
                c.U.LotteryIntegral[act] = Value(c.U.LotteryIntegral, act) + Math.Max(0, c.Int("LotteryIntegral"));
                Store.Changed();
                return drawn;
            });

            // REQ_LOTTERY_GET_RANKLIST.
            On(2714, c =>
            {
                int act = c.Int("acid");
                Func<User, long> value = u => Value(u.LotteryIntegral, act);
                List<User> ranked = Store.Ranked(u => value(u) > 0, value);
                return new JObject
                {
                    ["UserRank"] = Store.RankOf(ranked, c.U), ["UserIntegral"] = value(c.U),
                    ["StartTime"] = Time(Config.Str("Lottery.StartTime", null), DateTime.Today),
                    ["EndTime"] = Time(Config.Str("Lottery.EndTime", null), DateTime.Today.AddDays(1)),
                    ["NeedIntegral"] = Need(ranked, c.U, value), ["AwardList"] = Config.Arr("LotteryRankAwards"),
                    ["RankList"] = new JArray(ranked.Take(Config.Int("ActivityRankSize", 50)).Select((u, i) => new JObject
                    {
                        ["uid"] = u.Uid, ["UserRank"] = i + 1, ["UserName"] = u.Name, ["GetIntegral"] = value(u),
                    })),
                };
            });

            // REQ_LOTTERY_UPDATE_INTEGRAL / REQ_LOTTERY_GET_INTEGRAL_RANK_LIST: the lottery activity's integral.
            On(2701, c =>
            {
                c.U.LotteryRankIntegral = c.Int("curintegral");
                Store.Changed();
                return Ok();
            });
            On(2702, c =>
            {
                List<User> ranked = Store.Ranked(u => u.LotteryRankIntegral > 0, u => u.LotteryRankIntegral);
                return new JObject
                {
                    ["myRank"] = Store.RankOf(ranked, c.U),
                    ["rankList"] = new JArray(ranked.Take(Config.Int("ActivityRankSize", 50)).Select((u, i) => new JObject
                    {
                        ["Rank"] = i + 1, ["NickName"] = u.Name, ["Integral"] = u.LotteryRankIntegral,
                    })),
                };
            });

            // REQ_OPEN_SHAKETREE / REQ_SEND_SHAKEDATA / REQ_SHAKETREE_RANK_LIST.
            On(2905, c => Config.Obj("ShakeTree"), true);
            On(2901, c =>
            {
                int act = Config.Int("ShakeTree.ActivityId", 0);
                c.U.ShakeCount[act] = Value(c.U.ShakeCount, act) + Math.Max(0, c.Int("shakeNumber"));
                c.U.ShakeSilver[act] = Value(c.U.ShakeSilver, act) + Math.Max(0, c.Int("getSilver"));
                Store.Changed();
                return new JObject { ["ShakeCnt"] = c.U.ShakeCount[act] };
            });
            On(2904, c =>
            {
                int act = c.Int("acid");
                Func<User, long> value = u => Value(u.ShakeSilver, act);
                List<User> ranked = Store.Ranked(u => value(u) > 0, value);
                return new JObject
                {
                    ["UserRank"] = Store.RankOf(ranked, c.U), ["UserGetSilver"] = value(c.U),
                    ["StartTime"] = Time(Config.Str("ShakeTree.StartTime", null), DateTime.Today),
                    ["EndTime"] = Time(Config.Str("ShakeTree.EndTime", null), DateTime.Today.AddDays(1)),
                    ["NeedSilver"] = Need(ranked, c.U, value),
                    ["RankList"] = new JArray(ranked.Take(Config.Int("ActivityRankSize", 50)).Select((u, i) => new JObject
                    {
                        ["uid"] = u.Uid, ["UserRank"] = i + 1, ["UserName"] = u.Name, ["GetSilver"] = value(u),
                    })),
                    ["AwardList"] = Config.Arr("ShakeRankAwards"),
                };
            });

            // REQ_UPDATE_FESTIVAL_DROP_INTEGRAL / REQ_FESTIVAL_DROP_RANK_LIST: the activity of servercontrol.json.
            On(4101, c =>
            {
                c.U.FesIntegral[FesDropInfo().Value<int?>("Id") ?? 0] = c.Int("curtotalintegral");
                Store.Changed();
                return Ok();
            });
            On(4102, c =>
            {
                int act = c.Int("acid");
                JObject info = FesDropInfo();
                Func<User, long> value = u => Value(u.FesIntegral, act);
                List<User> ranked = Store.Ranked(u => value(u) > 0, value);
                return new JObject
                {
                    ["RankInfo"] = new JObject
                    {
                        ["UserRank"] = Store.RankOf(ranked, c.U), ["UserIntegral"] = value(c.U), ["NeedIntegral"] = Need(ranked, c.U, value),
                        ["StartTime"] = Time(info.Value<string>("StartTime"), DateTime.Today),
                        ["EndTime"] = Time(info.Value<string>("EndTime"), DateTime.Today.AddDays(1)),
                        ["AwardList"] = Config.Arr("FesDropRankAwards"),
                        ["RankList"] = new JArray(ranked.Take(Config.Int("ActivityRankSize", 50)).Select((u, i) => new JObject
                        {
                            ["uid"] = u.Uid, ["UserRank"] = i + 1, ["UserName"] = u.Name, ["GetIntegral"] = value(u),
                        })),
                    },
                };
            });

            // REQ_ROYAL_DUEL_USER_INFO / REQ_ROYAL_DUEL_RANK.
            On(2807, c =>
            {
                c.U.RoyalLevelCount = c.Int("levelcount");
                c.U.RoyalStars = c.Int("starnum");
                c.U.RoyalSkins = new[] { c.Int("SkinId1"), c.Int("SkinId2"), c.Int("SkinId3") };
                c.U.RoyalStarLevels = new[] { c.Int("StarLevel1"), c.Int("StarLevel2"), c.Int("StarLevel3") };
                if (!c.U.RoyalDays.Contains(Store.Today()))
                    c.U.RoyalDays.Add(Store.Today());
                Store.Changed();
                return Ok();
            });
            On(2806, c =>
            {
                List<User> ranked = Store.S.Users.Values.Where(u => u.RoyalDays.Count > 0)
                    .OrderByDescending(u => u.RoyalLevelCount).ThenByDescending(u => u.RoyalStars).ThenBy(u => u.Uid).ToList();
                return new JObject
                {
                    ["myrank"] = Store.RankOf(ranked, c.U),
                    ["ranklist"] = new JArray(ranked.Take(Config.Int("ActivityRankSize", 50)).Select((u, i) => new JObject
                    {
                        ["Rank"] = i + 1, ["Name"] = u.Name,
                        ["TeamLst"] = new JArray(Enumerable.Range(0, 3).Where(k => u.RoyalSkins[k] != 0).Select(k => new JObject { ["SkinID"] = u.RoyalSkins[k], ["StarLevel"] = u.RoyalStarLevels[k] })),
                        ["uid"] = u.Uid, ["levelcount"] = u.RoyalLevelCount, ["starnum"] = u.RoyalStars, ["continueday"] = ContinueDays(u.RoyalDays),
                    })),
                };
            });

            // World boss: the activity of gameserver.json; the boss's blood falls by the damage players upload.
            On(5020, c => new JObject { ["m_WorldBossActivity"] = Config.Obj("WorldBoss") }, true);
            On(5023, c =>
            {
                int boss = c.Int("bossid");
                long damage = Math.Max(0, c.Long("playerdamage"));
                Store.S.BossDamage.Add(new DamageRecord { BossId = boss, Uid = c.U.Uid, Name = c.U.Name, Damage = damage, Time = DateTime.Now });
                if (BossBlood(boss) <= 0 && !Store.S.BossKiller.ContainsKey(boss))
                    Store.S.BossKiller[boss] = c.U.Name;
                Store.Changed();
                return Ok();
            });
            On(5021, c =>
            {
                int boss = c.Int("bossid");
                List<DamageRecord> all = Store.S.BossDamage.Where(d => d.BossId == boss).ToList();
                List<KeyValuePair<int, long>> today = Sum(all.Where(d => d.Time.Date == DateTime.Today));
                List<KeyValuePair<int, long>> total = Sum(all);
                string killer;
                Store.S.BossKiller.TryGetValue(boss, out killer);
                int size = Config.Int("WorldBossRankSize", 10);
                return new JObject
                {
                    ["m_CurrDayRankLst"] = DamageRanks(today, size), ["m_TotolRankLst"] = DamageRanks(total, size),
                    ["m_BossCurrBlood"] = Math.Max(0, BossBlood(boss)), ["m_KillerUserName"] = killer ?? string.Empty,
                    ["m_MyCurrDayRank"] = today.FindIndex(p => p.Key == c.U.Uid) + 1, ["m_MyCurrDayDamage"] = today.Where(p => p.Key == c.U.Uid).Sum(p => p.Value),
                    ["m_MyTotolRank"] = total.FindIndex(p => p.Key == c.U.Uid) + 1, ["m_MyTotolDamage"] = total.Where(p => p.Key == c.U.Uid).Sum(p => p.Value),
                };
            });
            On(5022, c =>
            {
                int boss = c.Int("bossid");
                DateTime since = DateTime.Now.AddMinutes(-1);
                return new JObject
                {
                    ["m_DamageLst"] = new JArray(Store.S.BossDamage.Where(d => d.BossId == boss && d.Time >= since)
                        .Select(d => new JObject { ["m_PlayerName"] = d.Name, ["m_PlayerDamage"] = d.Damage })),
                };
            });

            // REQ_MAX_PAY_USER: the top payers (place -> name): the server records no payment (billing never pays), so it
            // ranks the players by the VIP level they uploaded, which charges raise; the first ten.
            On(54, c =>
            {
                JObject top = new JObject();
                int place = 0;
                foreach (User u in Store.Ranked(u => u.Data.ContainsKey(1002), u => Store.DataInt(u, 1002)).Take(10))
                    top[(++place).ToString()] = u.Name;
                return new JObject { ["MaxPayUser"] = top };
            }, true);
        }

        static long BossBlood(int boss)
        {
            JObject wb = Config.Obj("WorldBoss");
            long blood = wb.Value<int?>("m_BossId") == boss ? wb.Value<long?>("m_BossBlood") ?? 0 : 0;
            return blood - Store.S.BossDamage.Where(d => d.BossId == boss).Sum(d => d.Damage);
        }

        static List<KeyValuePair<int, long>> Sum(IEnumerable<DamageRecord> records)
        {
            return records.GroupBy(d => d.Uid).Select(g => new KeyValuePair<int, long>(g.Key, g.Sum(d => d.Damage)))
                .OrderByDescending(p => p.Value).ThenBy(p => p.Key).ToList();
        }

        static JArray DamageRanks(List<KeyValuePair<int, long>> sums, int size)
        {
            return new JArray(sums.Take(size).Select((p, i) => new JObject
            {
                ["m_PlayerRank"] = i + 1, ["m_PlayerName"] = Store.Get(p.Key)?.Name ?? string.Empty, ["m_PlayerDamage"] = p.Value,
            }));
        }

        /// <summary>Consecutive days up to the last one recorded.</summary>
        static int ContinueDays(List<string> days)
        {
            List<DateTime> sorted = days.Select(d => DateTime.Parse(d, CultureInfo.InvariantCulture)).OrderByDescending(d => d).ToList();
            int n = sorted.Count == 0 ? 0 : 1;
            while (n < sorted.Count && sorted[n - 1].AddDays(-1) == sorted[n])
                n++;
            return n;
        }

        // ---------------------------------------------------------------- profiles and fighting-power ranking
        static void Others()
        {
            // REQ_FRIEND_INFO: another player's profile.
            On(4001, c =>
            {
                User t = Store.Get(c.Int("id"));
                if (t == null)
                    return Fail(-4001001, "no such player");
                string liked;
                return new JObject
                {
                    ["UserLv"] = t.Lv, ["UserHead"] = Store.Head(t), ["UserId"] = t.Uid, ["UserName"] = t.Name,
                    ["ServerName"] = Config.ServerName(t.ServerId), ["VipLv"] = Store.DataInt(t, 1002),
                    ["IsFriend"] = c.U.Friends.Contains(t.Uid), ["CardsDic"] = Store.IdleCards(t), ["ZDL"] = t.Cp,
                    ["WuLinRank"] = Store.RankOf(IntegralRanked(), t), ["HuaShanRank"] = Store.RankOf(PvpRanked(), t),
                    ["CaveRushMaxLayer"] = Store.DataInt(t, 1004), ["RoyalDuelMaxLayer"] = t.RoyalLevelCount,
                    ["LikeCount"] = t.LikesReceived, ["IsLike"] = c.U.LikedDay.TryGetValue(t.Uid, out liked) && liked == Store.Today(),
                };
            });

            // REQ_COMBAT_POWER_RANK_LIST.
            On(800, c =>
            {
                List<User> ranked = Store.Ranked(u => u.Cp > 0, u => u.Cp);
                return new JObject
                {
                    ["ranklist"] = new JArray(ranked.Take(Config.Int("CombatPowerRankSize", 50)).Select((u, i) => new JObject
                    {
                        ["uid"] = u.Uid, ["name"] = u.Name, ["lv"] = u.Lv, ["cp"] = u.Cp, ["cnt"] = u.Praised, ["rank"] = i + 1,
                    })),
                    ["urank"] = Store.RankOf(ranked, c.U),
                };
            });

            // REQ_COMBAT_POWER_PRAISE: once a day per player praised.
            On(801, c =>
            {
                User t = Store.Get(c.Int("targetuid"));
                if (t == null)
                    return Fail(-801001, "no such player");
                string day;
                if (c.U.PraiseDay.TryGetValue(t.Uid, out day) && day == Store.Today())
                    return Fail(-801002, "already praised today");
                c.U.PraiseDay[t.Uid] = Store.Today();
                t.Praised++;
                Store.Changed();
                return Ok();
            });
        }
    }
}
