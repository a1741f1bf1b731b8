// Stand-in for the game's server: the lottery's draws (REQ_LOTTERY_USELOTTERY). The items come from the pool's rates in
// the tables the client ships (Resources/Data/LotteryDrawData.csv and Static2Data.csv beside the program) and from the
// pool's state the client posts from its save, by the rules the save keeps: the first draws from their own pools, every
// tenth draw from the pool of the tenth, an item only once its count of draws has run down, its group's count starting
// again when it is drawn.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace GameServer
{
    public static class Lottery
    {
        static readonly Random Rng = new Random();

        /// <summary>A pool entry, "item;min;max;weight;times;rare;group[;broadcast]".</summary>
        class Entry
        {
            public int Item, Min, Max, Weight, Times, Group, Broadcast = -10000, Index;
            public bool Rare;
        }

        /// <summary>The row of a table (three header lines) whose first or second column is the key.</summary>
        static string[] Row(string table, string key)
        {
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", "Data", table + ".csv");
            return File.ReadLines(file).Skip(3).Select(l => l.Split(',')).FirstOrDefault(f => f[0] == key || (f.Length > 1 && f[1] == key));
        }

        static List<Entry> Pool(string text)
        {
            List<Entry> pool = new List<Entry>();
            foreach (string[] f in text.Split('|').Select(e => e.Split(';')).Where(f => f.Length == 7 || f.Length == 8))
            {
                pool.Add(new Entry
                {
                    Item = int.Parse(f[0]), Min = int.Parse(f[1]), Max = int.Parse(f[2]), Weight = int.Parse(f[3]), Times = int.Parse(f[4]),
                    Rare = bool.Parse(f[5]), Group = int.Parse(f[6]), Broadcast = f.Length == 8 ? int.Parse(f[7]) : -10000, Index = pool.Count,
                });
            }
            return pool;
        }

        /// <summary>One item by the entries' weights, its number between the entry's least and most.</summary>
        static JObject Pick(List<Entry> pool)
        {
            int r = Rng.Next(Math.Max(1, pool.Sum(e => e.Weight)));
            Entry e = pool.FirstOrDefault(x => (r -= x.Weight) < 0) ?? new Entry { Broadcast = 0 };
            return new JObject
            {
                ["ItemID"] = e.Item, ["IndexID"] = e.Index, ["GroupID"] = e.Group, ["Num"] = e.Item == 0 ? 0 : Rng.Next(e.Min, e.Max + 1),
                ["IsUnCommon"] = e.Rare, ["BroadcastID"] = e.Broadcast,
            };
        }

        static List<Entry> Static(string name)
        {
            return Pool(Row("Static2Data", name)[3]);
        }

        /// <summary>The pool's counts of draws in the save's "pool,n;,n;#n;,n;@" text.</summary>
        static List<int>[] Counts(string saveInfo, int poolId)
        {
            foreach (string pool in (saveInfo ?? string.Empty).Split('@').Where(p => p.Length > 0))
            {
                string[] sections = pool.Split('#');
                string[] single = sections[0].Split(',');
                if (single[0] != poolId.ToString())
                    continue;
                Func<IEnumerable<string>, List<int>> nums = s => s.Where(x => x.Length > 0).Select(x => int.Parse(x.Split(';')[0])).ToList();
                return new[] { nums(single.Skip(1)), nums(sections.Length > 1 ? sections[1].Split(',') : new string[0]) };
            }
            return null;
        }

        /// <summary>Draws LotteryNumber items for the posted pool state; a Special pool's draw posts its integral.</summary>
        public static JObject Draw(Ctx c)
        {
            int n = c.Int("LotteryNumber");
            JObject save = string.IsNullOrEmpty(c.Str("SaveInfo")) ? new JObject() : JObject.Parse(c.Str("SaveInfo"));
            int poolId = save.Value<int?>("PoolId") ?? 0;
            string[] row = Row("LotteryDrawData", poolId.ToString());
            List<int>[] counts = Counts(save.Value<string>("SaveInfo"), poolId);
            if (row == null || counts == null || (n != 1 && n != 10))
                return WebApi.Fail(1, "活动暂未开放！");
            bool weapon = row[1] == "Weapon";
            // the hero pool counts its draws apart from the activity's and the weapons' pools
            string accumulate = !weapon && c.Int("LotteryIntegral") == 0 ? "AccumulateNumber" : "AccumulateNumberSpecial";
            int drawn = save.Value<int>(accumulate);
            int firstSingle = (save["SingleFirstDrawLst"] as JArray ?? new JArray()).Count;
            bool firstTen = (save["TenFirstDrawLst"] as JArray ?? new JArray()).Count > 0;
            List<Entry> single = Pool(row[3]), tenth = Pool(row[4]);
            JArray items = new JArray();
            if (n == 1 && firstSingle > 0)
            {
                // the first single draws: the hero pool's first and second, the weapons' first
                items.Add(Pick(Static(firstSingle == 2 ? "LOTTERY_HERO_FIRSTDRAW" : weapon ? "LOTTERY_WEAPON_FIRSTDRAW" : "LOTTERY_HERO_SECONDDRAW")));
            }
            else if (n == 10 && firstTen)
            {
                for (int i = 0; i < n; i++)
                {
                    drawn++;
                    string kind = drawn % 10 == 0 ? "FIRSTTENDRAWFOR10COUNT" : "FIRSTTENDRAW";
                    items.Add(Pick(Static((weapon ? "LOTTERY_WEAPON_" : "LOTTERY_HERO_") + kind)));
                }
            }
            else
            {
                for (int i = 0; i < n; i++)
                {
                    drawn++;
                    for (int k = 0; k < 2; k++)
                        counts[k] = counts[k].Select(x => Math.Max(0, x - 1)).ToList();
                    int which = drawn % 10 == 0 ? 1 : 0;
                    List<Entry> pool = which == 1 ? tenth : single;
                    JObject item = Pick(pool.Where(e => e.Index < counts[which].Count && counts[which][e.Index] - 1 <= 0).ToList());
                    items.Add(item);
                    foreach (Entry e in pool.Where(e => e.Group == item.Value<int>("GroupID") && e.Index < counts[which].Count))
                        counts[which][e.Index] = e.Times;
                }
            }
            return new JObject { ["LotteryNumber"] = n, ["Items"] = items };
        }
    }
}
