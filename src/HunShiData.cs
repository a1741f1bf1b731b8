/*
 * Holds one row of a comma-separated table. Init splits a line into eight columns, parses the
 * numeric ones and keeps the three attribute columns as raw text. AddAttack, AddDefence and
 * AddHealth turn that text into numbers through ProxyAttr.GetAttrIntValue on their first read and
 * cache the result. ToString writes the columns back in the order Init reads them, and GetString
 * does the same with tabs.
 */
using System;

public class HunShiData : IClassInit<HunShiData>
{
    private int _Id;
    private int _ItemId;
    private int _HunShiType;
    /// <summary>
    /// Level and Exp are stored as EncryptInt, and their properties convert to and from int on
    /// every get and set.
    /// </summary>
    private EncryptInt _Level;
    private EncryptInt _Exp;
    private string _AddAttackAttr;
    private string _AddDefenceAttr;
    private string _AddHealthAttr;

    public HunShiData()
    {

    }

    /// <summary>
    /// Computed on first read from AddAttackAttr and cached in _AttackAdd. Setting AddAttackAttr
    /// afterwards does not reset the cache. A computed value equal to int.MinValue looks unset, so
    /// it is fetched again on the next read. AddDefence and AddHealth work the same way.
    /// </summary>
    public int AddAttack
    {
        get
        {
            if (_AddAttack == int.MinValue)
            {
                _AddAttack = ProxyAttr.GetAttrIntValue(AddAttackAttr);
            }
            return _AddAttack;
        }
    }
    public int AddDefence
    {
        get
        {
            if (_AddDefence == int.MinValue)
            {
                _AddDefence = ProxyAttr.GetAttrIntValue(AddDefenceAttr);
            }
            return _AddDefence;
        }
    }
    public int AddHealth
    {
        get
        {
            if (_AddHealth == int.MinValue)
            {
                _AddHealth = ProxyAttr.GetAttrIntValue(AddHealthAttr);
            }
            return _AddHealth;
        }
    }

    /// <summary>
    /// int.MinValue marks a value the getters above have not yet computed.
    /// </summary>
    private int _AddAttack = int.MinValue;
    private int _AddDefence = int.MinValue;
    private int _AddHealth = int.MinValue;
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
    public int ItemId
    {
        get
        {
            return _ItemId;
        }
        set
        {
            _ItemId = value;
        }

    }
    public int HunShiType
    {
        get
        {
            return _HunShiType;
        }
        set
        {
            _HunShiType = value;
        }

    }
    public int Level
    {
        get
        {
            return (int)_Level;
        }
        set
        {
            _Level = (EncryptInt)value;
        }

    }
    public int Exp
    {
        get
        {
            return (int)_Exp;
        }
        set
        {
            _Exp = (EncryptInt)value;
        }

    }
    public string AddAttackAttr
    {
        get
        {
            return _AddAttackAttr;
        }
        set
        {
            _AddAttackAttr = value;
        }

    }
    public string AddDefenceAttr
    {
        get
        {
            return _AddDefenceAttr;
        }
        set
        {
            _AddDefenceAttr = value;
        }

    }
    public string AddHealthAttr
    {
        get
        {
            return _AddHealthAttr;
        }
        set
        {
            _AddHealthAttr = value;
        }

    }

    /// <summary>
    /// Needs at least eight comma-separated columns, or indexing v throws, and extra columns are
    /// ignored. An empty numeric column leaves its field unchanged, and a non-numeric one makes
    /// int.Parse throw. For "1,2,3,4,5,a,b,c" the result has Id 1, ItemId 2, HunShiType 3, Level 4,
    /// Exp 5 and the attribute texts a, b and c. Returns this, so an instance can be built and
    /// filled in one expression.
    /// </summary>
    public HunShiData Init(string _param)
    {
        string[] v = _param.Split(',');
        if (!string.IsNullOrEmpty(v[0]))
        {
            _Id = int.Parse(v[0]);
        }
        if (!string.IsNullOrEmpty(v[1]))
        {
            _ItemId = int.Parse(v[1]);
        }
        if (!string.IsNullOrEmpty(v[2]))
        {
            _HunShiType = int.Parse(v[2]);
        }
        if (!string.IsNullOrEmpty(v[3]))
        {
            _Level = (EncryptInt)int.Parse(v[3]);
        }
        if (!string.IsNullOrEmpty(v[4]))
        {
            _Exp = (EncryptInt)int.Parse(v[4]);
        }
        _AddAttackAttr = v[5];
        _AddDefenceAttr = v[6];
        _AddHealthAttr = v[7];
        return this;
    }
    public override string ToString()
    {
        return Id + "," + ItemId + "," + HunShiType + "," + Level + "," + Exp + "," + AddAttackAttr + "," + AddDefenceAttr + "," + AddHealthAttr;
    }
    public string GetString()
    {
        return Id + "\t" + ItemId + "\t" + HunShiType + "\t" + Level + "\t" + Exp + "\t" + AddAttackAttr + "\t" + AddDefenceAttr + "\t" + AddHealthAttr;
    }
}
