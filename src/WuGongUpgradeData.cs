/*
 * Holds one row of a five-column comma-separated table: an id, a NeedSilverNumber kept as
 * EncryptInt, and three attribute texts. Init parses the row. AttackAdd, DefenceAdd and HealthAdd
 * turn the texts into ints through ProxyAttr.GetAttrIntValue on first read and cache them.
 * ToString and GetString write the columns back with commas or tabs.
 */
using System;

public class WuGongUpgradeData : IClassInit<WuGongUpgradeData>
{
    private int _Id;
    private EncryptInt _NeedSilverNumber;
    private string _AttackAddAttr;
    private string _DefenceAddAttr;
    private string _HealthAddAttr;

    public WuGongUpgradeData()
    {

    }

    /// <summary>
    /// Computes from AttackAddAttr while _AttackAdd is int.MinValue and keeps the result
    /// afterwards, even if AttackAddAttr is set again. The next two getters work the same way.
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

    private int _AttackAdd = int.MinValue;
    private int _DefenceAdd = int.MinValue;
    private int _HealthAdd = int.MinValue;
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
    /// <summary>
    /// Converts between int and the stored EncryptInt on each get and set, so callers only see int.
    /// </summary>
    public int NeedSilverNumber
    {
        get
        {
            return (int)_NeedSilverNumber;
        }
        set
        {
            _NeedSilverNumber = (EncryptInt)value;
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

    /// <summary>
    /// Needs at least five columns, or indexing v throws. For example, "4,300,a,b,c" sets Id 4,
    /// NeedSilverNumber 300 and the three attribute texts. An empty second column leaves
    /// NeedSilverNumber unchanged.
    /// </summary>
    public WuGongUpgradeData Init(string _param)
    {
        string[] v = _param.Split(',');
        if (!string.IsNullOrEmpty(v[0]))
        {
            _Id = int.Parse(v[0]);
        }
        if (!string.IsNullOrEmpty(v[1]))
        {
            _NeedSilverNumber = (EncryptInt)int.Parse(v[1]);
        }
        _AttackAddAttr = v[2];
        _DefenceAddAttr = v[3];
        _HealthAddAttr = v[4];
        return this;
    }
    public override string ToString()
    {
        return Id + "," + NeedSilverNumber + "," + AttackAddAttr + "," + DefenceAddAttr + "," + HealthAddAttr;
    }
    public string GetString()
    {
        return Id + "\t" + NeedSilverNumber + "\t" + AttackAddAttr + "\t" + DefenceAddAttr + "\t" + HealthAddAttr;
    }
}
