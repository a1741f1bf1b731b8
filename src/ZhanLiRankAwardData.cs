/*
 * Holds one row of the power ranking award table: a key, a type name, a rank range kept as text
 * and an award table id. Init reads four comma-separated fields, and ToString joins them with
 * tabs.
 */
using UnityEngine;

/// <summary>
/// 单服战力排行活动，排行奖励表
/// </summary>
[ReadOnly("文件", @"设备\GameData.zip\Resources\Data\单服战力.csv")]
public class ZhanLiRankAwardData : IClassInit<ZhanLiRankAwardData>
{
    private int _Id; ///<名次

    private string _OtherName; ///<类型名

    /// <summary>
    /// The range stays as the raw cell text; this class does not split it into bounds.
    /// </summary>
    private string _RankRange; ///<排名范围

    private int _AwardID; ///<奖励表ID

    #region IIndex Members
    public int Id
    {
        get { return _Id; }
        set { _Id = value; }
    }

    public string OtherName
    {
        get { return _OtherName; }
        set { _OtherName = value; }
    }

    public string RankRange
    {
        get { return _RankRange; }
        set { _RankRange = value; }
    }

    public int AwardID
    {
        get { return _AwardID; }
        set { _AwardID = value; }
    }

    #endregion

    #region ICsv Members

    public ZhanLiRankAwardData Init(string _param)
    {
        // Fewer than four fields make indexing throw. A blank int cell leaves its field at 0 on a
        // new instance.
        string[] strArray = _param.Split(',');
        if (!string.IsNullOrEmpty(strArray[0]))
            _Id = int.Parse(strArray[0]);
        _OtherName = strArray[1];
        _RankRange = strArray[2];
        if (!string.IsNullOrEmpty(strArray[3]))
            _AwardID = int.Parse(strArray[3]);
        return this;
    }

    public override string ToString()
    {
        return Id + "\t" + OtherName + "\t" + RankRange + "\t" + AwardID;
    }

    #endregion
}
