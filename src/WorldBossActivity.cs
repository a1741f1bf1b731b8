/*
 * Holds a world boss activity's configuration and turns its raw reward strings into parsed
 * structures on demand. SpecialAwardLst, SingleDayRankAward and TotolRankAward each parse through
 * Util on first read and cache the result, so later edits to the source fields are not reflected.
 * GetCurrDayAffixData resolves the current-day buff string to an affix group record.
 */
using System.Collections.Generic;
public class WorldBossActivity
{
    public bool m_IsOpen = true;
    public int m_ActivityId;
    public int m_BossId;
    public int m_LevelId;
    public long m_BossBlood;
    public string m_ShowName;
    public List<NewRankRewardInfo> m_SingleDayRankAward;
    public List<NewRankRewardInfo> m_TotolRankAward;
    public string m_CurrDayAddBuff;
    public string finalAttackAward;
    public string participateAward;
    public string participateKillBossAward;
    /// <summary>
    /// Sets only the level, the boss blood, the buff Id string and the show name; every other field
    /// keeps its type default, and m_IsOpen stays true.
    /// </summary>
    public static WorldBossActivity GetDeaultValue()
    {
        var deaultValue = new WorldBossActivity
        {
            m_LevelId = 10001,
            m_BossBlood = 10000000,
            m_CurrDayAddBuff = "1",
            m_ShowName = "无敌大猩猩",
        };
        return deaultValue;
    }

    List<SimpleTuple<List<int>, List<int>>> _specialAwardLst;
    /// <summary>
    /// 只有三个元素  0 最后一刀  1 dps奖励  2 击杀奖励
    /// </summary>
    public List<SimpleTuple<List<int>, List<int>>> SpecialAwardLst
    {
        get
        {
            if (_specialAwardLst == null)
            {
                _specialAwardLst = new List<SimpleTuple<List<int>, List<int>>>();
                SimpleTuple<List<int>, List<int>> lastTime;
                SimpleTuple<List<int>, List<int>> dps;
                SimpleTuple<List<int>, List<int>> kill;

                // The return values of TryParseAwardInfo are ignored, so all three entries are
                // added whatever the parse outcome.
                Util.TryParseAwardInfo(finalAttackAward, out lastTime);
                Util.TryParseAwardInfo(participateAward, out dps);
                Util.TryParseAwardInfo(participateKillBossAward, out kill);
                _specialAwardLst.Add(lastTime);
                _specialAwardLst.Add(dps);
                _specialAwardLst.Add(kill);
            }
            return _specialAwardLst;
        }
    }

    NewRankRewardData _singleDayRankAward;
   public NewRankRewardData SingleDayRankAward
    {
        get
        {
            // If the parse leaves the cache null, the condition stays true and the parse runs
            // again on the next read.
            if (_singleDayRankAward ==null)
            {

                Util.TryParseRankInfo(m_SingleDayRankAward, out _singleDayRankAward);
            }
            return _singleDayRankAward;
        }
    }

    NewRankRewardData _totolRankAward;
    public NewRankRewardData TotolRankAward
    {
        get
        {
            if (_totolRankAward ==null)
            {
                Util.TryParseRankInfo(m_TotolRankAward, out _totolRankAward);
            }
            return _totolRankAward;
        }
    }
    /// <summary>
    ///  得到当前数据
    /// </summary>
    /// <returns></returns>
    public AffixGroupData GetCurrDayAffixData()
    {
        // int.Parse throws on a null or non-numeric m_CurrDayAddBuff; the default "1" looks up
        // group 1.
        return DataManager.AffixGroupData.GetObject(int.Parse(m_CurrDayAddBuff));
    }



}

public class NewRankRewardData
{
    public List<SimpleTuple<int, int>> m_RankLst=new List<SimpleTuple<int, int>>();
    public List<SimpleTuple<List<int>, List<int>>> m_RewardLst = new List<SimpleTuple<List<int>, List<int>>>();
}
