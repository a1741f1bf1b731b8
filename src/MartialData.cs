/*
 * Holds one row of an eight-column comma-separated table: an id, a MartialType, a grade and five
 * attribute texts. Init parses the row. The derived getters turn the attribute texts into numbers
 * on first read and cache each result: three become ints through ProxyAttr.GetAttrIntValue and two
 * become floats through ProxyAttr.GetAttrValue. ToString and GetString write the eight columns
 * back with commas or tabs.
 */
using System;

public class MartialData : IClassInit<MartialData>
{
    private int _Id;
    private MartialType _MartialType;
    private int _MartislGrade;
    private string _AttackAddAttr;
    private string _DefenceAddAttr;
    private string _HealthAddAttr;
    private string _DamageAddAttr;
    private string _DamageReduceAttr;

    public MartialData()
    {

    }

    /// <summary>
    /// Reads AttackAddAttr once and keeps the int in _AttackAdd. The cache is not reset if the
    /// attribute text changes later. DefenceAdd and HealthAdd do the same.
    /// </summary>
    public int AttackAdd
    {
        get
        {
            if (_AttackAdd == int.MinValue)
            {
                _AttackAdd = ProxyAttr.GetAttrIntValue(AttackAddAttr);
            }
            return _AttackAdd;
        }
    }
    public int DefenceAdd
    {
        get
        {
            if (_DefenceAdd == int.MinValue)
            {
                _DefenceAdd = ProxyAttr.GetAttrIntValue(DefenceAddAttr);
            }
            return _DefenceAdd;
        }
    }
    public int HealthAdd
    {
        get
        {
            if (_HealthAdd == int.MinValue)
            {
                _HealthAdd = ProxyAttr.GetAttrIntValue(HealthAddAttr);
            }
            return _HealthAdd;
        }
    }
    /// <summary>
    /// Float counterpart of the int getters. float.MinValue marks the cache as empty, and the text
    /// goes through ProxyAttr.GetAttrValue instead of GetAttrIntValue. A computed value equal to
    /// float.MinValue is fetched again on the next read. DamageReduce works the same way.
    /// </summary>
    public float DamageAdd
    {
        get
        {
            if (_DamageAdd == float.MinValue)
            {
                _DamageAdd = ProxyAttr.GetAttrValue(DamageAddAttr);
            }
            return _DamageAdd;
        }
    }
    public float DamageReduce
    {
        get
        {
            if (_DamageReduce == float.MinValue)
            {
                _DamageReduce = ProxyAttr.GetAttrValue(DamageReduceAttr);
            }
            return _DamageReduce;
        }
    }

    /// <summary>
    /// Each cache starts at its type's MinValue, the mark the getters test for before computing.
    /// </summary>
    private int _AttackAdd = int.MinValue;
    private int _DefenceAdd = int.MinValue;
    private int _HealthAdd = int.MinValue;
    private float _DamageAdd = float.MinValue;
    private float _DamageReduce = float.MinValue;
    public int Id
    {
        get
        {
            return _Id;
        }
        set
        {
            _Id = value;
        }

    }
    public MartialType MartialType
    {
        get
        {
            return _MartialType;
        }
        set
        {
            _MartialType = value;
        }

    }
    public int MartislGrade
    {
        get
        {
            return _MartislGrade;
        }
        set
        {
            _MartislGrade = value;
        }

    }
    public string AttackAddAttr
    {
        get
        {
            return _AttackAddAttr;
        }
        set
        {
            _AttackAddAttr = value;
        }

    }
    public string DefenceAddAttr
    {
        get
        {
            return _DefenceAddAttr;
        }
        set
        {
            _DefenceAddAttr = value;
        }

    }
    public string HealthAddAttr
    {
        get
        {
            return _HealthAddAttr;
        }
        set
        {
            _HealthAddAttr = value;
        }

    }
    public string DamageAddAttr
    {
        get
        {
            return _DamageAddAttr;
        }
        set
        {
            _DamageAddAttr = value;
        }

    }
    public string DamageReduceAttr
    {
        get
        {
            return _DamageReduceAttr;
        }
        set
        {
            _DamageReduceAttr = value;
        }

    }

    /// <summary>
    /// Needs at least eight columns, or indexing v throws. Empty id, type or grade columns leave
    /// those fields unchanged. The type column is converted by Ex.Convert2EnumType and the grade by
    /// int.Parse. The columns at indexes three to seven are stored as raw attribute texts, empty
    /// ones included.
    /// </summary>
    public MartialData Init(string _param)
    {
        string[] v = _param.Split(',');
        if (!string.IsNullOrEmpty(v[0]))
        {
            _Id = int.Parse(v[0]);
        }
        if (!string.IsNullOrEmpty(v[1]))
        {
            _MartialType = Ex.Convert2EnumType<MartialType>(v[1]);
        }
        if (!string.IsNullOrEmpty(v[2]))
        {
            _MartislGrade = int.Parse(v[2]);
        }
        _AttackAddAttr = v[3];
        _DefenceAddAttr = v[4];
        _HealthAddAttr = v[5];
        _DamageAddAttr = v[6];
        _DamageReduceAttr = v[7];
        return this;
    }
    public override string ToString()
    {
        // MartialType is written through the enum's own ToString, which gives the member name for
        // a defined value.
        return Id + "," + MartialType + "," + MartislGrade + "," + AttackAddAttr + "," + DefenceAddAttr + "," + HealthAddAttr + "," + DamageAddAttr + "," + DamageReduceAttr;
    }
    public string GetString()
    {
        // Tab-separated form of the same eight columns, in the same order.
        return Id + "\t" + MartialType + "\t" + MartislGrade + "\t" + AttackAddAttr + "\t" + DefenceAddAttr + "\t" + HealthAddAttr + "\t" + DamageAddAttr + "\t" + DamageReduceAttr;
    }
}
