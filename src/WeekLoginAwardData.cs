/*
 * Holds one day of the weekly login reward table: a key, the day number, one reward id and amount,
 * a VIP level with a bonus type and value, and several display settings. The reward id and amount
 * sit in EncryptInt fields and are exposed as plain ints through casts in the properties. Init
 * reads twelve comma-separated fields, but ToString and GetString write only the first seven.
 */
using UnityEngine;
using System.Globalization;


[ReadOnly("文件", @"设备\GameData.zip\Resources\Data\活动周登录奖励.csv")]
public class WeekLoginAwardData : IClassInit<WeekLoginAwardData>
{
    private int _Id;

    private int _Dayth; ///<日次

    private EncryptInt _RewardId1; ///<奖励1ID

    private EncryptInt _RewardNum1; ///<奖励1数量

    private int _VipLv; ///<VIP等级

    private VIPRewardAddType _VIPRewardAddType1; ///<VIP奖励加成类型

    private float _VIPRewardAddValue1; ///<VIP奖励加成数值

    private int _LoginAwardType;///<登录预览类型（1随讯贺礼2主题标题3小调头）

    private string _ReplacementPic;///<替换图片

    private string _AppearItemName;///<替换小调头上现实的名字

    private bool _NumTriger;///<是否出现小调头所需数值，显示（x/x）

    private string _AppearItemNameNoIP;///<在IP出现之前再小调头上所现实的名字

		#region IIndex Members
    public int Id
    {
        get{ return _Id; }
				set{ _Id = value; }
    }

    public int Dayth
    {
        get{ return _Dayth; }
				set{ _Dayth = value; }
    }

    /// <summary>
    /// The getter casts the stored EncryptInt to int, and the setter casts the incoming int back.
    /// Callers never handle EncryptInt directly.
    /// </summary>
    public int RewardId1
    {
        get{ return (int)_RewardId1; }
				set{ _RewardId1 = (EncryptInt)value; }
    }

    public int RewardNum1
    {
        get{ return (int)_RewardNum1; }
				set{ _RewardNum1 = (EncryptInt)value; }
    }

    public int VipLv
    {
        get{ return _VipLv; }
				set{ _VipLv = value; }
    }

    public VIPRewardAddType VIPRewardAddType1
    {
        get{ return _VIPRewardAddType1; }
				set{ _VIPRewardAddType1 = value; }
    }

    public float VIPRewardAddValue1
    {
        get{ return _VIPRewardAddValue1; }
				set{ _VIPRewardAddValue1 = value; }
    }

    public int LoginAwardType
    {
        get { return _LoginAwardType; }
        set { _LoginAwardType = value; }
    }

    public string ReplacementPic
    {
        get { return _ReplacementPic; }
        set { _ReplacementPic = value; }
    }

    public string AppearItemName
    {
        get { return _AppearItemName; }
        set { _AppearItemName = value; }
    }

    public bool NumTriger
    {
        get { return _NumTriger; }
        set { _NumTriger = value; }
    }

    public string AppearItemNameNoIP
    {
        get { return _AppearItemNameNoIP; }
        set { _AppearItemNameNoIP = value; }
    }

		#endregion

    #region ICsv Members

    public WeekLoginAwardData Init(string _param)
    {
        // Indexes 0 to 11 are read, so a row with fewer than twelve fields throws
        // IndexOutOfRangeException.
        string[] strArray = _param.Split(',');
        if (!string.IsNullOrEmpty(strArray[0]))
            _Id = int.Parse(strArray[0]);
        if (!string.IsNullOrEmpty(strArray[1]))
            _Dayth = int.Parse(strArray[1]);
        // The cell is parsed as an int first and then cast to EncryptInt, so non-numeric text
        // throws before any conversion.
        if (!string.IsNullOrEmpty(strArray[2]))
            _RewardId1 = (EncryptInt)int.Parse(strArray[2]);
        if (!string.IsNullOrEmpty(strArray[3]))
            _RewardNum1 = (EncryptInt)int.Parse(strArray[3]);
        if (!string.IsNullOrEmpty(strArray[4]))
            _VipLv = int.Parse(strArray[4]);
        if (!string.IsNullOrEmpty(strArray[5]))
            _VIPRewardAddType1 = Ex.Convert2EnumType<VIPRewardAddType>(strArray[5]);
        // Parsed with the invariant culture, so 1.5 reads as one and a half on any device locale.
        if (!string.IsNullOrEmpty(strArray[6]))
            _VIPRewardAddValue1 = float.Parse(strArray[6], CultureInfo.InvariantCulture);
        // Columns 7 to 11 go through the public setters, which store straight into the backing
        // fields.
        if (!string.IsNullOrEmpty(strArray[7]))
            LoginAwardType = int.Parse(strArray[7]);
        // Blank text cells are skipped here, so these strings stay null instead of becoming empty
        // strings.
        if (!string.IsNullOrEmpty(strArray[8]))
            ReplacementPic = strArray[8];
        if (!string.IsNullOrEmpty(strArray[9]))
            AppearItemName = strArray[9];
        // bool.Parse accepts True or False in any letter case; any other text throws.
        if (!string.IsNullOrEmpty(strArray[10]))
            NumTriger = bool.Parse(strArray[10]);
        if (!string.IsNullOrEmpty(strArray[11]))
            AppearItemNameNoIP = strArray[11];
        return this;
    }

    public override string ToString()
    {
        // The five display fields from columns 7 to 11 are not included in this output.
        return Id + "," + Dayth + "," + RewardId1 + "," + RewardNum1 + "," + VipLv + "," + VIPRewardAddType1 + "," + VIPRewardAddValue1;
    }

    public string GetString()
    {
        return Id + "\t" + Dayth + "\t" + RewardId1 + "\t" + RewardNum1 + "\t" + VipLv + "\t" + VIPRewardAddType1 + "\t" + VIPRewardAddValue1;
    }

    #endregion
}
