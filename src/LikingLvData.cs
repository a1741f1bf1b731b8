/*
 * Holds one row of a five-column comma-separated table: an id, three attribute texts and a minimum
 * liking value. Init fills the fields. The AttackAdd, DefenceAdd and HealthAdd getters convert the
 * attribute texts through ProxyAttr.GetAttrIntValue once and cache the results. ToString and
 * GetString write the columns back with commas or tabs.
 */
using System;

public class LikingLvData : IClassInit<LikingLvData>
{
    private int _Id;
    private string _AttackAddAttr;
    private string _DefenceAddAttr;
    private string _HealthAddAttr;
    private int _MinLikingValue;

    public LikingLvData()
    {

    }

    /// <summary>
    /// Caches its result in _AttackAdd, with int.MinValue as the unset mark. Once the value is
    /// cached, later changes to AttackAddAttr are not picked up. DefenceAdd and HealthAdd follow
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
    /// Each cache starts at int.MinValue, the value its getter tests for before computing.
    /// </summary>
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
    public int MinLikingValue
    {
        get
        {
            return _MinLikingValue;
        }
        set
        {
            _MinLikingValue = value;
        }

    }

    /// <summary>
    /// Needs at least five columns, or indexing v throws. Attribute texts are taken as they are,
    /// and numeric columns are parsed only when non-empty. For example, "7,,,,100" gives Id 7,
    /// three empty attribute texts and MinLikingValue 100.
    /// </summary>
    public LikingLvData Init(string _param)
    {
        string[] v = _param.Split(',');
        if (!string.IsNullOrEmpty(v[0]))
        {
            _Id = int.Parse(v[0]);
        }
        _AttackAddAttr = v[1];
        _DefenceAddAttr = v[2];
        _HealthAddAttr = v[3];
        if (!string.IsNullOrEmpty(v[4]))
        {
            _MinLikingValue = int.Parse(v[4]);
        }
        return this;
    }
    public override string ToString()
    {
        // Writes the same five columns in the order Init reads them.
        return Id + "," + AttackAddAttr + "," + DefenceAddAttr + "," + HealthAddAttr + "," + MinLikingValue;
    }
    public string GetString()
    {
        return Id + "\t" + AttackAddAttr + "\t" + DefenceAddAttr + "\t" + HealthAddAttr + "\t" + MinLikingValue;
    }
}
