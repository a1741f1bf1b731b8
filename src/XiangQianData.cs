/*
 * Holds one row of the equipment inlay table: a key, a SystemType, an int sub-system value and the
 * HunShiType of each of six holes. Init parses nine comma-separated fields and converts the system
 * type and every hole through Ex.Convert2EnumType. ToString joins the same nine values with tabs,
 * and this class has no GetString.
 */
using UnityEngine;


[ReadOnly("文件", @"装备镶嵌.csv")]
public class XiangQianData : IClassInit<XiangQianData>
{
    private int _Id;

    private SystemType _SystemType; ///<系统类型

    private int _SmallSystemType; ///<余下的小系统

    /// <summary>
    /// The holes are separate fields, Hole0 to Hole5, read from columns 3 to 8. On a fresh
    /// instance, a blank cell leaves the hole at the enum's zero value.
    /// </summary>
    private HunShiType _Hole0; ///<Hole0的魂石类型

    private HunShiType _Hole1; ///<Hole1的魂石类型

    private HunShiType _Hole2; ///<Hole2的魂石类型

    private HunShiType _Hole3; ///<Hole3的魂石类型

    private HunShiType _Hole4; ///<Hole4的魂石类型

    private HunShiType _Hole5; ///<Hole5的魂石类型

		#region IIndex Members
    public int Id
    {
        get{ return _Id; }
				set{ _Id = value; }
    }

    public SystemType SystemType
    {
        get{ return _SystemType; }
				set{ _SystemType = value; }
    }

    public int SmallSystemType
    {
        get{ return _SmallSystemType; }
				set{ _SmallSystemType = value; }
    }

    public HunShiType Hole0
    {
        get{ return _Hole0; }
				set{ _Hole0 = value; }
    }

    public HunShiType Hole1
    {
        get{ return _Hole1; }
				set{ _Hole1 = value; }
    }

    public HunShiType Hole2
    {
        get{ return _Hole2; }
				set{ _Hole2 = value; }
    }

    public HunShiType Hole3
    {
        get{ return _Hole3; }
				set{ _Hole3 = value; }
    }

    public HunShiType Hole4
    {
        get{ return _Hole4; }
				set{ _Hole4 = value; }
    }

    public HunShiType Hole5
    {
        get{ return _Hole5; }
				set{ _Hole5 = value; }
    }

		#endregion

    #region ICsv Members

    public XiangQianData Init(string _param)
    {
        // Nine fields are needed, at indexes 0 to 8; a shorter row makes indexing throw.
        string[] strArray = _param.Split(',');
        if (!string.IsNullOrEmpty(strArray[0]))
            _Id = int.Parse(strArray[0]);
        if (!string.IsNullOrEmpty(strArray[1]))
            _SystemType = Ex.Convert2EnumType<SystemType>(strArray[1]);
        if (!string.IsNullOrEmpty(strArray[2]))
            _SmallSystemType = int.Parse(strArray[2]);
        if (!string.IsNullOrEmpty(strArray[3]))
            _Hole0 = Ex.Convert2EnumType<HunShiType>(strArray[3]);
        if (!string.IsNullOrEmpty(strArray[4]))
            _Hole1 = Ex.Convert2EnumType<HunShiType>(strArray[4]);
        if (!string.IsNullOrEmpty(strArray[5]))
            _Hole2 = Ex.Convert2EnumType<HunShiType>(strArray[5]);
        if (!string.IsNullOrEmpty(strArray[6]))
            _Hole3 = Ex.Convert2EnumType<HunShiType>(strArray[6]);
        if (!string.IsNullOrEmpty(strArray[7]))
            _Hole4 = Ex.Convert2EnumType<HunShiType>(strArray[7]);
        if (!string.IsNullOrEmpty(strArray[8]))
            _Hole5 = Ex.Convert2EnumType<HunShiType>(strArray[8]);
        return this;
    }

    public override string ToString()
    {
        // Uses tabs although Init splits on commas, so this string is not in the format Init
        // reads.
        return Id + "\t" + SystemType + "\t" + SmallSystemType + "\t" + Hole0 + "\t" + Hole1 + "\t" + Hole2 + "\t" + Hole3 + "\t" + Hole4 + "\t" + Hole5;
    }

    #endregion
}
