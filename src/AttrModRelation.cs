/*
 * Holds one row of the attribute-module relation table. It also exposes two static lists that
 * split all rows of DataManager.AttrModRelation by their TotalAttributeType. DivideGroup does the
 * filtering, and each static property calls it once on first read; after that, every caller shares
 * the same list.
 */
using System;
using System.Collections.Generic;

public class AttrModRelation : IClassInit<AttrModRelation>
{
    #region Fields
    private AttrSubModType _ModuleId;
    private String _ModuleRelationship;
    private TotalAttrType _TotalAttributeType;
    #endregion

    #region Property
    /// <summary>
    /// Module Id
    /// </summary>
    public AttrSubModType ModuleId { get { return _ModuleId; } set { _ModuleId = value; } }
    /// <summary>
    /// 模块间关系
    /// </summary>
    public String ModuleRelationship { get { return _ModuleRelationship; } set { _ModuleRelationship = value; } }
    /// <summary>
    /// 总属性计算方式
    /// </summary>
    public TotalAttrType TotalAttributeType { get { return _TotalAttributeType; } set { _TotalAttributeType = value; } }
    #endregion
    #region Methods

    //初始化数据
    public AttrModRelation Init(string _param)
    {
        // Needs at least three fields. Blank enum columns keep their current values.
        string[] sArray = _param.Split(',');
        if (!String.IsNullOrEmpty(sArray[0]))
        {
            _ModuleId = sArray[0].Convert2EnumType<AttrSubModType>();
        }
        _ModuleRelationship = sArray[1];
        if (!String.IsNullOrEmpty(sArray[2]))
        {
            _TotalAttributeType = sArray[2].Convert2EnumType<TotalAttrType>();
        }

        return this;
    }

    public override string ToString()
    {
        return ModuleId + "," + ModuleRelationship + "," + TotalAttributeType;
    }
    public string GetString()
    {
        return ModuleId + "\t" + ModuleRelationship + "\t" + TotalAttributeType;
    }

    /// <summary>
    /// Appends to the given list, in table order, every row whose TotalAttributeType equals
    /// totalType. It does not clear the list first.
    /// </summary>
    static void DivideGroup(TotalAttrType totalType, List<AttrModRelation> group)
    {

        for (int i = 0, num = DataManager.AttrModRelation.Count; i < num; i++)
        {
            if (DataManager.AttrModRelation[i].TotalAttributeType == totalType)
            {
                group.Add(DataManager.AttrModRelation[i]);
            }
        }

    }
    protected static List<AttrModRelation> _NormalDataLst = null;

    public static List<AttrModRelation> NormalDataLst
    {
        get
        {
            // Built only once, so rows added to DataManager.AttrModRelation after the first read
            // never appear here.
            if (_NormalDataLst == null)
            {
                _NormalDataLst = new List<AttrModRelation>();
                DivideGroup(TotalAttrType.Normal, _NormalDataLst);
            }

            return _NormalDataLst;
        }

    }

    protected static List<AttrModRelation> _RoyalDuelDataLst = null;

    public static List<AttrModRelation> RoyalDuelDataLst
    {
        get
        {
            // Same one-time build as NormalDataLst, but keeping only RoyalDuel rows. Rows of any
            // other total type appear in neither list.
            if (_RoyalDuelDataLst == null)
            {
                _RoyalDuelDataLst = new List<AttrModRelation>();
                DivideGroup(TotalAttrType.RoyalDuel, _RoyalDuelDataLst);
            }

            return _RoyalDuelDataLst;
        }

    }
    #endregion
}
