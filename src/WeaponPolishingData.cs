/*
 * Holds one row of the weapon polishing table: an id, a polishing level, a weapon quality, three
 * attribute bonuses kept as text, and the gem, fragment, coin and player-level requirements. Init
 * parses ten comma-separated fields and returns this. ToString and GetString emit the same ten
 * values in the same order, with commas or with tabs.
 */
using UnityEngine;


[ReadOnly("文件", @"设备\GameData.zip\Resources\Data\武器抛光(新服).csv")]
public class WeaponPolishingData : IClassInit<WeaponPolishingData>
{
    private int _Id; ///<抛光id

    private int _PolishingLevel; ///<抛光等级

    /// <summary>
    /// Quality is stored as text, not as an enum or a number.
    /// </summary>
    private string _WeaponQuality; ///<枪械品阶

    private string _AddAttackAttr; ///<物理攻击加成

    private string _AddDefenceAttr; ///<物理防御加成

    private string _AddHealthAttr; ///<生命加成

    private int _FragmentsNum; ///<所需宝石碎片数量

    private int _PolishingNum; ///<所需宝石数量

    private int _CoinConsume; ///<所需铜币数量

    private int _PlayerLevel; ///<所需玩家等级

		#region IIndex Members
    public int Id
    {
        get{ return _Id; }
				set{ _Id = value; }
    }

    public int PolishingLevel
    {
        get{ return _PolishingLevel; }
				set{ _PolishingLevel = value; }
    }

    public string WeaponQuality
    {
        get{ return _WeaponQuality; }
				set{ _WeaponQuality = value; }
    }

    public string AddAttackAttr
    {
        get{ return _AddAttackAttr; }
				set{ _AddAttackAttr = value; }
    }

    public string AddDefenceAttr
    {
        get{ return _AddDefenceAttr; }
				set{ _AddDefenceAttr = value; }
    }

    public string AddHealthAttr
    {
        get{ return _AddHealthAttr; }
				set{ _AddHealthAttr = value; }
    }

    public int FragmentsNum
    {
        get{ return _FragmentsNum; }
				set{ _FragmentsNum = value; }
    }

    public int PolishingNum
    {
        get{ return _PolishingNum; }
				set{ _PolishingNum = value; }
    }

    public int CoinConsume
    {
        get{ return _CoinConsume; }
				set{ _CoinConsume = value; }
    }

    public int PlayerLevel
    {
        get{ return _PlayerLevel; }
				set{ _PlayerLevel = value; }
    }

		#endregion

    #region ICsv Members

    public WeaponPolishingData Init(string _param)
    {
        // Indexes 0 to 9 are read, so a shorter row throws IndexOutOfRangeException. Extra fields
        // are ignored.
        string[] strArray = _param.Split(',');
        if (!string.IsNullOrEmpty(strArray[0]))
            _Id = int.Parse(strArray[0]);
        // A blank integer cell is skipped, which leaves the field at 0 on a new instance.
        if (!string.IsNullOrEmpty(strArray[1]))
            _PolishingLevel = int.Parse(strArray[1]);
        // Columns 2 to 5 are copied verbatim, so a blank cell becomes an empty string.
        _WeaponQuality = strArray[2];
        _AddAttackAttr = strArray[3];
        _AddDefenceAttr = strArray[4];
        _AddHealthAttr = strArray[5];
        // For example, a row ending in ,20,3,5000,30 gives FragmentsNum 20, PolishingNum 3,
        // CoinConsume 5000 and PlayerLevel 30.
        if (!string.IsNullOrEmpty(strArray[6]))
            _FragmentsNum = int.Parse(strArray[6]);
        if (!string.IsNullOrEmpty(strArray[7]))
            _PolishingNum = int.Parse(strArray[7]);
        if (!string.IsNullOrEmpty(strArray[8]))
            _CoinConsume = int.Parse(strArray[8]);
        if (!string.IsNullOrEmpty(strArray[9]))
            _PlayerLevel = int.Parse(strArray[9]);
        return this;
    }

    public override string ToString()
    {
        return Id + "," + PolishingLevel + "," + WeaponQuality + "," + AddAttackAttr + "," + AddDefenceAttr + "," + AddHealthAttr + "," + FragmentsNum + "," + PolishingNum + "," + CoinConsume + "," + PlayerLevel;
    }

    public string GetString()
    {
        return Id + "\t" + PolishingLevel + "\t" + WeaponQuality + "\t" + AddAttackAttr + "\t" + AddDefenceAttr + "\t" + AddHealthAttr + "\t" + FragmentsNum + "\t" + PolishingNum + "\t" + CoinConsume + "\t" + PlayerLevel;
    }

    #endregion
}
