/*
 * Holds one cost entry: a description and up to two pairs of item id and quantity, filled from a
 * comma-separated row. The item fields are stored as EncryptInt but read and written as plain int
 * through the properties, which relies on conversions between the two types.
 */
using UnityEngine;
using PG;
/// <summary>
/// 限时兑换-需求
/// </summary>

public class CostData : IClassInit<CostData>
{
    #region // 属性
    private int _ID;
    /// <summary>
    /// ID
    /// </summary>
    public int Id
    {
        get { return _ID; }
        set { _ID = value; }
    }

	private string _CostDescript;
	public string CostDescript
	{
		get { return _CostDescript; }
		set { _CostDescript = value; }
	}
	
	/// <summary>
	/// Converted implicitly to and from int in the accessors, so callers only ever see int values.
	/// </summary>
	private EncryptInt _CostItemID1;
	public int CostItemID1
	{
		get { return _CostItemID1; }
		set { _CostItemID1 = value; }
	}
	
	private EncryptInt _CostItemNumber1;
	public int CostItemNumber1
	{
		get { return _CostItemNumber1; }
		set { _CostItemNumber1 = value; }
	}
	
	private EncryptInt _CostItemID2;
	public int CostItemID2
	{
		get { return _CostItemID2; }
		set { _CostItemID2 = value; }
	}
	
	private EncryptInt _CostItemNumber2;
	public int CostItemNumber2
	{
		get { return _CostItemNumber2; }
		set { _CostItemNumber2 = value; }
	}

    #endregion // 属性

    #region // 数据接口

    /// <summary>
    /// Expects at least six comma-separated cells or indexing throws. Empty numeric cells leave the
    /// field unchanged, and the description is taken as it is.
    /// </summary>
    public CostData Init(string _param)
    {
        string[] _propertys = _param.Split(',');
        if (!string.IsNullOrEmpty(_propertys[0])) _ID = int.Parse(_propertys[0]);
		_CostDescript = _propertys[1];
		if (!string.IsNullOrEmpty(_propertys[2])) _CostItemID1 = int.Parse(_propertys[2]);
		if (!string.IsNullOrEmpty(_propertys[3])) _CostItemNumber1 = int.Parse(_propertys[3]);
		if (!string.IsNullOrEmpty(_propertys[4])) _CostItemID2 = int.Parse(_propertys[4]);
		if (!string.IsNullOrEmpty(_propertys[5])) _CostItemNumber2 = int.Parse(_propertys[5]);
        return this;
    }

    public override string ToString()
    {
        // Tab-separated, unlike the comma-separated row that Init reads.
        return Id + "\t" + CostDescript + "\t" + CostItemID1 + "\t" + CostItemNumber1 + "\t" + CostItemID2 + "\t" + CostItemNumber2;
    }

    #endregion // 数据接口
}
