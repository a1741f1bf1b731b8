/*
 * Holds one entry of the new-server gift pack table: a key, a preceding task id, a target value
 * and three pairs of reward id and amount. The target and all six reward values sit in EncryptInt
 * fields, and each property casts between EncryptInt and int, so callers see only ints. Init
 * parses nine comma-separated fields, and ToString joins them with tabs.
 */
using UnityEngine;


/// <summary>
/// 新服活动大礼包
/// </summary>
[ReadOnly("文件", @"设备\GameData.zip\Resources\Data\新服活动大礼包.csv")]
public class XinShouChongZhiData : IClassInit<XinShouChongZhiData>
{
    private int _Id; ///<Key

    private int _TaskOrder; ///<前置任务ID

    /// <summary>
    /// TaskOrder stays a plain int, while the target and the rewards use EncryptInt.
    /// </summary>
    private EncryptInt _AchieveValue; ///<任务所需达到目标

    private EncryptInt _RewardId1; ///<奖励1ID

    private EncryptInt _RewardNum1; ///<奖励1数量

    private EncryptInt _RewardId2; ///<奖励2ID

    private EncryptInt _RewardNum2; ///<奖励2数量

    private EncryptInt _RewardId3; ///<奖励3ID

    private EncryptInt _RewardNum3; ///<奖励3数量

	#region IIndex Members
    public int Id
    {
        get { return _Id; }
        set { _Id = value; }
    }

    public int TaskOrder
    {
        get { return _TaskOrder; }
        set { _TaskOrder = value; }
    }

    public int AchieveValue
    {
        get { return (int)_AchieveValue; }
        set { _AchieveValue = (EncryptInt)value; }
    }

    public int RewardId1
    {
        get { return (int)_RewardId1; }
        set { _RewardId1 = (EncryptInt)value; }
    }
    public int RewardNum1
    {
        get { return (int)_RewardNum1; }
        set { _RewardNum1 = (EncryptInt)value; }
    }

    public int RewardId2
    {
        get { return (int)_RewardId2; }
        set { _RewardId2 = (EncryptInt)value; }
    }

    public int RewardNum2
    {
        get { return (int)_RewardNum2; }
        set { _RewardNum2 = (EncryptInt)value; }
    }

    public int RewardId3
    {
        get { return (int)_RewardId3; }
        set { _RewardId3 = (EncryptInt)value; }
    }
    public int RewardNum3
    {
        get { return (int)_RewardNum3; }
        set { _RewardNum3 = (EncryptInt)value; }
    }

	#endregion

    #region ICsv Members

    public XinShouChongZhiData Init(string _param)
    {
        // Nine fields are read, at indexes 0 to 8, so a shorter row throws
        // IndexOutOfRangeException.
        string[] strArray = _param.Split(',');
        if (!string.IsNullOrEmpty(strArray[0]))
            _Id = int.Parse(strArray[0]);
        if (!string.IsNullOrEmpty(strArray[1]))
            _TaskOrder = int.Parse(strArray[1]);
        // Each cell is parsed with int.Parse and then cast. A blank cell is skipped and leaves the
        // EncryptInt field untouched, so a row may fill only the first one or two reward pairs.
        if (!string.IsNullOrEmpty(strArray[2]))
            _AchieveValue = (EncryptInt)int.Parse(strArray[2]);
        if (!string.IsNullOrEmpty(strArray[3]))
            _RewardId1 = (EncryptInt)int.Parse(strArray[3]);
        if (!string.IsNullOrEmpty(strArray[4]))
            _RewardNum1 = (EncryptInt)int.Parse(strArray[4]);
        if (!string.IsNullOrEmpty(strArray[5]))
            _RewardId2 = (EncryptInt)int.Parse(strArray[5]);
        if (!string.IsNullOrEmpty(strArray[6]))
            _RewardNum2 = (EncryptInt)int.Parse(strArray[6]);
        if (!string.IsNullOrEmpty(strArray[7]))
            _RewardId3 = (EncryptInt)int.Parse(strArray[7]);
        if (!string.IsNullOrEmpty(strArray[8]))
            _RewardNum3 = (EncryptInt)int.Parse(strArray[8]);
        return this;
    }

    public override string ToString()
    {
        // Reads through the properties, so each EncryptInt value is printed as its int cast.
        return Id + "\t" + TaskOrder + "\t" + AchieveValue + "\t" + RewardId1 + "\t" + RewardNum1 + "\t" + RewardId2 + "\t" + RewardNum2 + "\t" + RewardId3 + "\t" + RewardNum3;
    }

    #endregion
}
