/*
 * Holds one row of the VIP refresh table: counts, texts, cost parameters, a purchase id, a refresh
 * time and special-award settings. Init reads twelve comma-separated fields into the backing
 * fields in order and returns this. ToString and GetString emit the same twelve values in the same
 * order, separated by commas or by tabs.
 */
using UnityEngine;


// VIP权益类型对应的相关参数。
// 表格格式：
// ID	VIP权益类型	VIP等级	增加数量	表达描述	操作按钮文本	数量增加参数	花费参数	购买ID	刷新时间
// INT	Enum-VipRefreshType	INT	INT	STR	STR	ARRAY.STR	ARRAY.STR	INT	INT

[ReadOnly("文件", @"VIP刷新.csv")]
public class VipRefreshData : IClassInit<VipRefreshData>
{
    /// <summary>
    /// The row key, read from column 0.
    /// </summary>
    private int _Id;

    private VipRefreshType _VipRefreshType; ///<VIP权益类型

    private int _VipLv; ///<对应VIP等级

    private int _AddCount; ///<次数增加数量

    private string _NoEnoughDescript; ///<次数不足表达描述

    private string _OperateText; ///<按钮上的操作文本

    private string _RangeAddCostParam;///<数量增加参数

    private string _CostRangeParam; ///<花费参数

    private int _BuyId; ///<购买ID

    private int _RefreshTime; ///<刷新时间

    private string _SpecialAwards; ///<特殊奖励

    private bool _IsShowSpecial; ///<显示特殊奖励

		#region IIndex Members
    public int Id
    {
        get{ return _Id; }
				set{ _Id = value; }
    }

    public VipRefreshType VipRefreshType
    {
        get{ return _VipRefreshType; }
				set{ _VipRefreshType = value; }
    }

    public int VipLv
    {
        get{ return _VipLv; }
				set{ _VipLv = value; }
    }

    public int AddCount
    {
        get{ return _AddCount; }
				set{ _AddCount = value; }
    }

    public string NoEnoughDescript
    {
        get{ return _NoEnoughDescript; }
				set{ _NoEnoughDescript = value; }
    }

    public string OperateText
    {
        get{ return _OperateText; }
				set{ _OperateText = value; }
    }

    public string RangeAddCostParam
    {
        get{ return _RangeAddCostParam; }
				set{ _RangeAddCostParam = value; }
    }

    public string CostRangeParam
    {
        get{ return _CostRangeParam; }
				set{ _CostRangeParam = value; }
    }

    public int BuyId
    {
        get{ return _BuyId; }
				set{ _BuyId = value; }
    }

    public int RefreshTime
    {
        get{ return _RefreshTime; }
				set{ _RefreshTime = value; }
    }

    public string SpecialAwards
    {
        get{ return _SpecialAwards; }
        set{ _SpecialAwards = value; }
    }

    public bool IsShowSpecial
    {
        get{ return _IsShowSpecial; }
        set{ _IsShowSpecial = value; }
    }

		#endregion

    #region ICsv Members

    public VipRefreshData Init(string _param)
    {
        // Init reads indexes 0 to 11, so a row with fewer than twelve fields throws
        // IndexOutOfRangeException. Fields beyond the twelfth are ignored.
        string[] strArray = _param.Split(',');
        // Each numeric or enum cell is parsed only when it is non-empty. An empty cell leaves the
        // field unchanged, which on a fresh instance means 0.
        if (!string.IsNullOrEmpty(strArray[0]))
            _Id = int.Parse(strArray[0]);
        if (!string.IsNullOrEmpty(strArray[1]))
            _VipRefreshType = Ex.Convert2EnumType<VipRefreshType>(strArray[1]);
        if (!string.IsNullOrEmpty(strArray[2]))
            _VipLv = int.Parse(strArray[2]);
        if (!string.IsNullOrEmpty(strArray[3]))
            _AddCount = int.Parse(strArray[3]);
        // Text columns 4 to 7 and column 10 are copied as they are, so an empty cell becomes an
        // empty string, not null.
        _NoEnoughDescript = strArray[4];
        _OperateText = strArray[5];
        // Both parameter columns are kept as raw strings; this class does not split them.
        _RangeAddCostParam = strArray[6];
        _CostRangeParam = strArray[7];
        if (!string.IsNullOrEmpty(strArray[8]))
            _BuyId = int.Parse(strArray[8]);
        if (!string.IsNullOrEmpty(strArray[9]))
            _RefreshTime = int.Parse(strArray[9]);
        _SpecialAwards = strArray[10];
        // bool.Parse accepts True or False in any letter case, with optional surrounding spaces.
        // Text such as 1, 0 or yes throws FormatException.
        if (!string.IsNullOrEmpty(strArray[11]))
            _IsShowSpecial = bool.Parse(strArray[11]);
        return this;
    }

    public override string ToString()
    {
        // The bool is written as True or False, which bool.Parse in Init accepts back.
        return Id + "," + VipRefreshType + "," + VipLv + "," + AddCount + "," + NoEnoughDescript + "," + OperateText + "," + RangeAddCostParam + "," + CostRangeParam + "," + BuyId + "," + RefreshTime + "," + SpecialAwards + "," + IsShowSpecial;
    }

    public string GetString()
    {
        return Id + "\t" + VipRefreshType + "\t" + VipLv + "\t" + AddCount + "\t" + NoEnoughDescript + "\t" + OperateText + "\t" + RangeAddCostParam + "\t" + CostRangeParam + "\t" + BuyId + "\t" + RefreshTime + "\t" + SpecialAwards + "\t" + IsShowSpecial;
    }

    #endregion
}
