/*
 * Holds one row of an accessory awakening table, parsed from a comma-separated string by Init and
 * written back by ToString or GetString in the same eleven-field order. The row does not store the
 * four bonus values. It keeps an attribute string for each, and each bonus getter resolves its
 * string through ProxyAttr on first read and caches the result. Set the attribute strings, usually
 * through Init, before reading any bonus, because the cache is never cleared afterward.
 */
using System;

public class AccessoryAwakeData : IClassInit<AccessoryAwakeData>
{
    #region Fields
    private int _Id;
    private String _SuitType;
    /// <summary>
    /// int.MinValue marks a bonus as not yet resolved, so a lookup that itself returns int.MinValue
    /// is repeated on every read. AccessoryRefineAdd uses float.MinValue the same way.
    /// </summary>
    private Int32 _AttackAdd = int.MinValue;
    private Int32 _HealthAdd = int.MinValue;
    private Int32 _DefenceAdd = int.MinValue;
    private Single _AccessoryRefineAdd = float.MinValue;
    private Int32 _StarGrade;
    private String _AttackAddAttr;
    private String _DefenceAddAttr;
    private String _HealthAddAttr;
    private String _AccessoryRefineAddAttr;
    private String _AwakeDescribe;
    private String _AccessoryConsume;
    private EncryptInt _AwakeStoneConsume;
    private EncryptInt _CoinConsume;
    #endregion
    #region Property

    public int Id { get { return _Id; } set { _Id = value; } }
    public string SuitType
    {
        get { return _SuitType; }
        set { _SuitType = value; }
    }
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

    public float AccessoryRefineAdd
    {
        get
        {
            if (_AccessoryRefineAdd == Single.MinValue)
            {
                // Unlike the other three bonuses, this one goes through the float lookup
                // GetAttrValue, so fractional values are kept.
                _AccessoryRefineAdd = ProxyAttr.GetAttrValue(AccessoryRefineAddAttr);
            }

            return _AccessoryRefineAdd;
        }
    }

    public int StarGrade
    {
        get { return _StarGrade; }
        set { _StarGrade = value; }
    }

    public string AttackAddAttr
    {
        get { return _AttackAddAttr; }
        set { _AttackAddAttr = value; }
    }

    public string DefenceAddAttr
    {
        get { return _DefenceAddAttr; }
        set { _DefenceAddAttr = value; }
    }

    public string HealthAddAttr
    {
        get { return _HealthAddAttr; }
        set { _HealthAddAttr = value; }
    }

    public string AccessoryRefineAddAttr
    {
        get { return _AccessoryRefineAddAttr; }
        set { _AccessoryRefineAddAttr = value; }
    }

    public string AwakeDescribe
    {
        get { return _AwakeDescribe; }
        set { _AwakeDescribe = value; }
    }

    public string AccessoryConsume
    {
        get { return _AccessoryConsume; }
        set { _AccessoryConsume = value; }
    }

    public int AwakeStoneConsume
    {
        get { return _AwakeStoneConsume; }
        set { _AwakeStoneConsume = value; }
    }

    public int CoinConsume
    {
        get { return _CoinConsume; }
        set { _CoinConsume = value; }
    }
    #endregion
    #region Methods

    public AccessoryAwakeData Init(string _param)
    {
        // Expects at least eleven comma-separated fields: fewer throws IndexOutOfRangeException,
        // and extra ones are ignored. Text fields such as AwakeDescribe must not contain a comma,
        // or every later field shifts by one.
        string[] sArray = _param.Split(',');
        // An empty numeric field leaves the field unchanged instead of failing to parse, while
        // non-numeric text makes int.Parse throw.
        if (!string.IsNullOrEmpty(sArray[0]))
        {
            _Id = int.Parse(sArray[0]);
        }
        _SuitType = sArray[1];
        if (!string.IsNullOrEmpty(sArray[2]))
        {
            _StarGrade = int.Parse(sArray[2]);
        }
        _AttackAddAttr = sArray[3];
        _DefenceAddAttr = sArray[4];
        _HealthAddAttr = sArray[5];
        _AccessoryRefineAddAttr = sArray[6];
        _AwakeDescribe = sArray[7];
        _AccessoryConsume = sArray[8];
        if (!string.IsNullOrEmpty(sArray[9]))
        {
            _AwakeStoneConsume = int.Parse(sArray[9]);
        }
        if (!string.IsNullOrEmpty(sArray[10]))
        {
            _CoinConsume = int.Parse(sArray[10]);
        }
        return this;
    }

    public override string ToString()
    {
        // Emits the stored fields in Init's order, so a row "7,A,2,a,b,c,d,x,y,5,100" prints back
        // unchanged and can be parsed again. The resolved bonus numbers are not written, only
        // their attribute strings.
        return Id + "," + SuitType + "," + StarGrade + "," + AttackAddAttr + "," + DefenceAddAttr + "," + HealthAddAttr + "," + AccessoryRefineAddAttr + "," + AwakeDescribe + "," + AccessoryConsume + "," + AwakeStoneConsume + "," + CoinConsume;
    }
    public string GetString()
    {
        // Tab-separated twin of ToString with the same field order.
        return Id + "\t" + SuitType + "\t" + StarGrade + "\t" + AttackAddAttr + "\t" + DefenceAddAttr + "\t" + HealthAddAttr + "\t" + AccessoryRefineAddAttr + "\t" + AwakeDescribe + "\t" + AccessoryConsume + "\t" + AwakeStoneConsume + "\t" + CoinConsume;
    }
    #endregion
}
