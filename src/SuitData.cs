/*
 * Holds one row of a thirteen-column comma-separated table: an id, a name, a SuitType, an int
 * SuitNamber, seven attribute texts, a BattlePalaceLevel text and a description. Init parses the
 * row. Seven getters turn the attribute texts into numbers on first read and cache each in its own
 * field: three as ints through ProxyAttr.GetAttrIntValue and four as floats through
 * ProxyAttr.GetAttrValue. BattlePalaceLevel and SuitDesc stay plain text with no derived value.
 * ToString and GetString write all thirteen columns back with commas or tabs.
 */
using System;

public class SuitData : IClassInit<SuitData>
{
    private int _Id;
    private string _SuitName;
    private SuitType _SuitType;
    private int _SuitNamber;
    private string _AttackAddAttr;
    private string _DefenceAddAttr;
    private string _HealthAddAttr;
    private string _DamageAddAttr;
    private string _DamageReduceAttr;
    private string _CriticalAttr;
    private string _ConfrontCriticalAttr;
    private string _BattlePalaceLevel;
    private string _SuitDesc;

    public SuitData()
    {

    }

    /// <summary>
    /// Reads AttackAddAttr only while _AttackAdd still holds int.MinValue, then returns the cached
    /// int. Later changes to AttackAddAttr do not reach this value. HealthAdd and DefenceAdd use
    /// the same pattern.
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
    /// <summary>
    /// The float getters use float.MinValue as the unset mark and ProxyAttr.GetAttrValue for the
    /// conversion. DamageReduce, Critical and ConfrontCritical repeat this with their own texts and
    /// caches. A computed value equal to float.MinValue is fetched again on the next read.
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
    public float Critical
    {
        get
        {
            if (_Critical == float.MinValue)
            {
                _Critical = ProxyAttr.GetAttrValue(CriticalAttr);
            }
            return _Critical;
        }
    }
    public float ConfrontCritical
    {
        get
        {
            if (_ConfrontCritical == float.MinValue)
            {
                _ConfrontCritical = ProxyAttr.GetAttrValue(ConfrontCriticalAttr);
            }
            return _ConfrontCritical;
        }
    }

    /// <summary>
    /// Cache fields for the seven getters above, each starting at the mark its getter tests.
    /// </summary>
    private int _AttackAdd = int.MinValue;
    private int _HealthAdd = int.MinValue;
    private int _DefenceAdd = int.MinValue;
    private float _DamageAdd = float.MinValue;
    private float _DamageReduce = float.MinValue;
    private float _Critical = float.MinValue;
    private float _ConfrontCritical = float.MinValue;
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
    public string SuitName
    {
        get
        {
            return _SuitName;
        }
        set
        {
            _SuitName = value;
        }

    }
    public SuitType SuitType
    {
        get
        {
            return _SuitType;
        }
        set
        {
            _SuitType = value;
        }

    }
    public int SuitNamber
    {
        get
        {
            return _SuitNamber;
        }
        set
        {
            _SuitNamber = value;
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
    public string CriticalAttr
    {
        get
        {
            return _CriticalAttr;
        }
        set
        {
            _CriticalAttr = value;
        }

    }
    public string ConfrontCriticalAttr
    {
        get
        {
            return _ConfrontCriticalAttr;
        }
        set
        {
            _ConfrontCriticalAttr = value;
        }

    }
    public string BattlePalaceLevel
    {
        get
        {
            return _BattlePalaceLevel;
        }
        set
        {
            _BattlePalaceLevel = value;
        }

    }
    public string SuitDesc
    {
        get
        {
            return _SuitDesc;
        }
        set
        {
            _SuitDesc = value;
        }

    }

    /// <summary>
    /// Needs at least thirteen columns, or indexing v throws. Only the id, type and SuitNamber
    /// columns are parsed, and only when non-empty. The other ten are stored as raw text. For
    /// example, a row whose third column is empty leaves SuitType unchanged, while a fourth column
    /// of "2" sets SuitNamber to 2.
    /// </summary>
    public SuitData Init(string _param)
    {
        string[] v = _param.Split(',');
        if (!string.IsNullOrEmpty(v[0]))
        {
            _Id = int.Parse(v[0]);
        }
        // SuitName is taken as it is. A name containing a comma cannot come through Init, because
        // the split would turn it into two columns and shift the rest.
        _SuitName = v[1];
        if (!string.IsNullOrEmpty(v[2]))
        {
            _SuitType = Ex.Convert2EnumType<SuitType>(v[2]);
        }
        if (!string.IsNullOrEmpty(v[3]))
        {
            _SuitNamber = int.Parse(v[3]);
        }
        _AttackAddAttr = v[4];
        _DefenceAddAttr = v[5];
        _HealthAddAttr = v[6];
        _DamageAddAttr = v[7];
        _DamageReduceAttr = v[8];
        _CriticalAttr = v[9];
        _ConfrontCriticalAttr = v[10];
        _BattlePalaceLevel = v[11];
        _SuitDesc = v[12];
        return this;
    }
    public override string ToString()
    {
        // SuitType is written with the enum's own ToString, which gives the member name for a
        // defined value.
        return Id + "," + SuitName + "," + SuitType + "," + SuitNamber + "," + AttackAddAttr + "," + DefenceAddAttr + "," + HealthAddAttr + "," + DamageAddAttr + "," + DamageReduceAttr + "," + CriticalAttr + "," + ConfrontCriticalAttr + "," + BattlePalaceLevel + "," + SuitDesc;
    }
    public string GetString()
    {
        // Tab-separated form of the same thirteen columns, in the same order.
        return Id + "\t" + SuitName + "\t" + SuitType + "\t" + SuitNamber + "\t" + AttackAddAttr + "\t" + DefenceAddAttr + "\t" + HealthAddAttr + "\t" + DamageAddAttr + "\t" + DamageReduceAttr + "\t" + CriticalAttr + "\t" + ConfrontCriticalAttr + "\t" + BattlePalaceLevel + "\t" + SuitDesc;
    }
}
