/*
 * Holds one row of the weapon forging table: a forging id, an exclusive level, three base-stat
 * bonus rates kept as text, three material costs and a prerequisite exclusive level. Init parses
 * nine comma-separated fields in column order and returns this. ToString and GetString write them
 * back in the same order, with commas or with tabs.
 */
using UnityEngine;


[ReadOnly("文件", @"设备\GameData.zip\Resources\Data\武器锻造(新服).csv")]
public class WeaponForgingData : IClassInit<WeaponForgingData>
{
    private int _Id; ///<锻造id

    private int _ExclusiveLevel; ///<专武等级

    /// <summary>
    /// The three rate fields stay strings; nothing in this class converts them to numbers.
    /// </summary>
    private string _BaseAttackAdd_Rate; ///<枪械本体基础物攻加成比例

    private string _BaseDefenceAdd_Rate; ///<枪械本体基础物防加成比例

    private string _BaseHealthAdd_Rate; ///<枪械本体基础生命加成比例

    private int _ForgingStoneNum; ///<锻造所需枪械石

    private int _DustConsume; ///<锻造所需灰尘

    private int _CoinConsume; ///<锻造所需金币

    private int _ExclusiveConditionLevel; ///<专武化前置条件专武等级

		#region IIndex Members
    public int Id
    {
        get{ return _Id; }
				set{ _Id = value; }
    }

    public int ExclusiveLevel
    {
        get{ return _ExclusiveLevel; }
				set{ _ExclusiveLevel = value; }
    }

    public string BaseAttackAdd_Rate
    {
        get{ return _BaseAttackAdd_Rate; }
				set{ _BaseAttackAdd_Rate = value; }
    }

    public string BaseDefenceAdd_Rate
    {
        get{ return _BaseDefenceAdd_Rate; }
				set{ _BaseDefenceAdd_Rate = value; }
    }

    public string BaseHealthAdd_Rate
    {
        get{ return _BaseHealthAdd_Rate; }
				set{ _BaseHealthAdd_Rate = value; }
    }

    public int ForgingStoneNum
    {
        get{ return _ForgingStoneNum; }
				set{ _ForgingStoneNum = value; }
    }

    public int DustConsume
    {
        get{ return _DustConsume; }
				set{ _DustConsume = value; }
    }

    public int CoinConsume
    {
        get{ return _CoinConsume; }
				set{ _CoinConsume = value; }
    }

    public int ExclusiveConditionLevel
    {
        get{ return _ExclusiveConditionLevel; }
				set{ _ExclusiveConditionLevel = value; }
    }

		#endregion

    #region ICsv Members

    public WeaponForgingData Init(string _param)
    {
        // Indexes 0 to 8 are read, so a row with fewer than nine fields throws
        // IndexOutOfRangeException.
        string[] strArray = _param.Split(',');
        // Integer cells are parsed only when non-empty. A blank cell leaves the field unchanged,
        // which is 0 on a fresh instance. Text such as 1.5 makes int.Parse throw.
        if (!string.IsNullOrEmpty(strArray[0]))
            _Id = int.Parse(strArray[0]);
        if (!string.IsNullOrEmpty(strArray[1]))
            _ExclusiveLevel = int.Parse(strArray[1]);
        // Rate cells are copied verbatim, so a blank one becomes an empty string.
        _BaseAttackAdd_Rate = strArray[2];
        _BaseDefenceAdd_Rate = strArray[3];
        _BaseHealthAdd_Rate = strArray[4];
        if (!string.IsNullOrEmpty(strArray[5]))
            _ForgingStoneNum = int.Parse(strArray[5]);
        if (!string.IsNullOrEmpty(strArray[6]))
            _DustConsume = int.Parse(strArray[6]);
        if (!string.IsNullOrEmpty(strArray[7]))
            _CoinConsume = int.Parse(strArray[7]);
        if (!string.IsNullOrEmpty(strArray[8]))
            _ExclusiveConditionLevel = int.Parse(strArray[8]);
        return this;
    }

    public override string ToString()
    {
        // The field order matches the column order Init reads.
        return Id + "," + ExclusiveLevel + "," + BaseAttackAdd_Rate + "," + BaseDefenceAdd_Rate + "," + BaseHealthAdd_Rate + "," + ForgingStoneNum + "," + DustConsume + "," + CoinConsume + "," + ExclusiveConditionLevel;
    }

    public string GetString()
    {
        return Id + "\t" + ExclusiveLevel + "\t" + BaseAttackAdd_Rate + "\t" + BaseDefenceAdd_Rate + "\t" + BaseHealthAdd_Rate + "\t" + ForgingStoneNum + "\t" + DustConsume + "\t" + CoinConsume + "\t" + ExclusiveConditionLevel;
    }

    #endregion
}
