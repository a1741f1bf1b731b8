/*
 * Maps a challenge count to its cost. Init reads the count from column 0 and the cost from column
 * 1, then returns this. ToString and GetString join the two values with a comma or with a tab.
 */
using UnityEngine;


// 天空迷宫／世界Boss强化挑战消费表，
// 当玩家进行天空迷宫或者世界Boss进行强化挑战时根据当前次数与这个表格算出消费数目进行消费	
// 编号	次数	消费
// Int	INT	INT
[ReadOnly("文件", @"BOSS强化次数与消耗.csv")]
public class WorldBossChallengeCostData : IClassInit<WorldBossChallengeCostData>
{
    private int _Num; ///<次数

    private int _Cost; ///<花费

	#region IIndex Members
    public int Num
    {
        get { return _Num; }
        set { _Num = value; }
    }

    public int Cost
    {
        get { return _Cost; }
        set { _Cost = value; }
    }

		#endregion

    #region ICsv Members

    public WorldBossChallengeCostData Init(string _param)
    {
        string[] strArray = _param.Split(',');
        // A blank cell leaves its field unchanged. Any further columns are ignored.
        if (!string.IsNullOrEmpty(strArray[0]))
            _Num = int.Parse(strArray[0]);
        if (!string.IsNullOrEmpty(strArray[1]))
            _Cost = int.Parse(strArray[1]);
        return this;
    }

    public override string ToString()
    {
        return Num + "," + Cost;
    }

    public string GetString()
    {
        return Num + "\t" + Cost;
    }

    #endregion
}
