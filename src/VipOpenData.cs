/*
 * Holds one row of the VIP unlock table: a key, a FuncType, a VIP level and a description. Init
 * fills the fields from one comma-separated row in column order and returns the same instance.
 * ToString and GetString write the four values back in that order, joined by commas or by tabs.
 */
using UnityEngine;


[ReadOnly("文件", @"设备\GameData.zip\Resources\Data\VIP开启.csv")]
public class VipOpenData : IClassInit<VipOpenData>
{
    private int _Id; ///<所在表的Key：开启条件的一个参数

    private FuncType _FunctionType; ///<开启条件的字段

    private int _VipOpenLv; ///<开启条件的参数

    private string _PrivilegeDescribe; ///<描述

		#region IIndex Members
    public int Id
    {
        get{ return _Id; }
				set{ _Id = value; }
    }

    public FuncType FunctionType
    {
        get{ return _FunctionType; }
				set{ _FunctionType = value; }
    }

    public int VipOpenLv
    {
        get{ return _VipOpenLv; }
				set{ _VipOpenLv = value; }
    }

    public string PrivilegeDescribe
    {
        get{ return _PrivilegeDescribe; }
				set{ _PrivilegeDescribe = value; }
    }

		#endregion

    #region ICsv Members

    /// <summary>
    /// The row must have at least four comma-separated fields, or indexing throws. int.Parse throws
    /// on non-numeric text. An empty numeric or enum cell is skipped, so the field keeps its
    /// current value, which is 0 on a new instance.
    /// </summary>
    public VipOpenData Init(string _param)
    {
        string[] strArray = _param.Split(',');
        if (!string.IsNullOrEmpty(strArray[0]))
            _Id = int.Parse(strArray[0]);
        if (!string.IsNullOrEmpty(strArray[1]))
            _FunctionType = Ex.Convert2EnumType<FuncType>(strArray[1]);
        if (!string.IsNullOrEmpty(strArray[2]))
            _VipOpenLv = int.Parse(strArray[2]);
        _PrivilegeDescribe = strArray[3];
        return this;
    }

    public override string ToString()
    {
        return Id + "," + FunctionType + "," + VipOpenLv + "," + PrivilegeDescribe;
    }

    public string GetString()
    {
        return Id + "\t" + FunctionType + "\t" + VipOpenLv + "\t" + PrivilegeDescribe;
    }

    #endregion
}
