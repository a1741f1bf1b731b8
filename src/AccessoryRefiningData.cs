/*
 * Holds one row of the refining-level table: the experience needed for a level, plus three
 * attribute strings for the attack, defence and health gains. Init fills the row from five
 * comma-separated fields. Each gain getter turns its attribute string into an int through
 * ProxyAttr on first read and caches it in a nullable field that uses int.MinValue as its
 * unresolved marker.
 */
using System;

public class AccessoryRefiningData : IClassInit<AccessoryRefiningData>
{
    #region Fields

    private Int32 _RefiningLevel;
    private int? _AttackAdd = int.MinValue;
    private int? _DefenceAdd = int.MinValue;
    private int? _HealthAdd = int.MinValue;
    private EncryptInt _NeedExp;
    private String _AttackAddAttr;
    private String _DefenceAddAttr;
    private String _HealthAddAttr;
    #endregion
    #region Property

    public int RefiningLevel { get { return _RefiningLevel; } set { _RefiningLevel = value; } }
    public int NeedExp { get { return _NeedExp; } set { _NeedExp = value; } }
    /// <summary>
    ///     洗练对应属性字段 - 攻击
    /// </summary>
    public int AttackAdd
    {
        get
        {
            if (_AttackAdd == int.MinValue)
            {
                // Cached permanently after the first resolve, so setting AttackAddAttr afterwards
                // does not change what AttackAdd returns.
                _AttackAdd = ProxyAttr.GetAttrIntValue(AttackAddAttr);
            }

            // Never null, because the field starts at int.MinValue and is only ever assigned int
            // results.
            return _AttackAdd.Value;
        }
    }

    /// <summary>
    ///     洗练对应属性字段 - 防御
    /// </summary>
    public int DefenceAdd
    {
        get
        {
            if (_DefenceAdd == int.MinValue)
            {
                _DefenceAdd = ProxyAttr.GetAttrIntValue(DefenceAddAttr);

            }

            return _DefenceAdd.Value;
        }
    }

    /// <summary>
    ///    洗练对应属性字段 - 生命
    /// </summary>
    public int HealthAdd
    {
        get
        {
            if (_HealthAdd == int.MinValue)
            {
                _HealthAdd = ProxyAttr.GetAttrIntValue(HealthAddAttr);

            }

            return _HealthAdd.Value;
        }
    }

    /// <summary>
    ///    洗练对应属性字段 - 攻击
    /// </summary>
    public string AttackAddAttr
    {
        get { return _AttackAddAttr; }
        set { _AttackAddAttr = value; }
    }

    /// <summary>
    ///     洗练对应属性字段 - 防御
    /// </summary>
    public string DefenceAddAttr
    {
        get { return _DefenceAddAttr; }
        set { _DefenceAddAttr = value; }
    }

    /// <summary>
    ///     洗练对应属性字段 - 生命
    /// </summary>
    public string HealthAddAttr
    {
        get { return _HealthAddAttr; }
        set { _HealthAddAttr = value; }
    }
    #endregion
    #region Methods


    //初始化数据
    public AccessoryRefiningData Init(string _param)
    {
        // Requires at least five fields. For example, the row "3,500,a,b,c" gives RefiningLevel 3,
        // NeedExp 500, and the three attribute strings a, b and c.
        string[] sArray = _param.Split(',');
        if (!string.IsNullOrEmpty(sArray[0]))
        {
            _RefiningLevel = int.Parse(sArray[0]);
        }
        if (!string.IsNullOrEmpty(sArray[1]))
        {
            _NeedExp = int.Parse(sArray[1]);
        }
        _AttackAddAttr = sArray[2];
        _DefenceAddAttr = sArray[3];
        _HealthAddAttr = sArray[4];
        return this;
    }

    public override string ToString()
    {
        // The three gains are written as their attribute strings, matching Init's input layout.
        return RefiningLevel + "," + NeedExp + "," + AttackAddAttr + "," + DefenceAddAttr + "," + HealthAddAttr;
    }
    public string GetString()
    {
        return RefiningLevel + "\t" + NeedExp + "\t" + AttackAddAttr + "\t" + DefenceAddAttr + "\t" + HealthAddAttr;
    }
    #endregion
}
