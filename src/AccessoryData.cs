/*
 * Holds one row of the accessory table: identity and enum classification, base-stat attribute
 * strings, level and awakening growth rates, and the rewards and costs tied to the item. Init
 * splits a comma-separated row into twenty-five fields by position, and ToString and GetString
 * write the same fields back in that order with comma or tab separators. The three base stats are
 * resolved lazily from their attribute strings through ProxyAttr and then cached. Those strings
 * must therefore be in place before the first read of BasicsAttack, BasicsDefence or BasicsHealth.
 */
using System;
using System.Globalization;
/// <summary>
/// AccessoryDB
/// </summary>
public class AccessoryData:IClassInit<AccessoryData>
{
    #region Fields
    private Int32 _Id;
    private Int32 _ItemId;
    private String _AsyName;
    /// <summary>
    /// The three enum fields keep their default, numeric zero, when the row leaves their column
    /// blank.
    /// </summary>
    private AccessoryType _AccessoryType;
    private SuitType _SuitType;
    private AccessoryLevel _AccessoryLevel;
    /// <summary>
    /// Nullable, but initialised to int.MinValue, which serves as the not-yet-resolved marker. The
    /// field is only ever assigned int values, so it is never null.
    /// </summary>
    private Int32? _BasicsAttack=int.MinValue;
    private Int32? _BasicsDefence=int.MinValue;
    private Int32? _BasicsHealth=int.MinValue;
    private String _BasicsAttackAttr;
    private String _BasicsDefenceAttr;
    private String _BasicsHealthAttr;
    private Int32 _BattlePalaceLevel;
    private EncryptInt _Potential;
    private int _RefinementNum;
    private Int32 _UpgradeLevel;
    private Single _ExpAddRate;
    private Single _LevelAttackAddRate;
    private Single _LevelDefenceAddRate;
    private Single _LevelHealthAddRate;
    private EncryptInt _FragmentNum;
    private EncryptInt _WuMuNum;
    private EncryptInt _CoinNum;
    private int _PromoteNum;
    private int _StarGrade;
    private Single _AwakeAttackAddRate;
    private Single _AwakeDefenceAddRate;
    private Single _AwakelHealthAddRate;
    
    #endregion
    #region Property
    
    public int Id { get { return _Id; } set { _Id = value; } }
    public int ItemId { get { return _ItemId; } set { _ItemId = value; } }
    public string AsyName { get { return _AsyName; } set { _AsyName = value; } }
    public AccessoryType AccessoryType { get { return _AccessoryType; } set { _AccessoryType = value; } }
    public SuitType SuitType { get { return _SuitType; } set { _SuitType = value; } }
    public AccessoryLevel AccessoryLevel { get { return _AccessoryLevel; } set { _AccessoryLevel = value; } }
    /// <summary>
    ///     - 基础攻击
    /// </summary>
    public int BasicsAttack 
    {
        get
        {
            // This branch runs on the first read, and again on any read where the previous lookup
            // returned int.MinValue.
            if (_BasicsAttack == int.MinValue)
            {
                // The result is cached for the object's lifetime, so assigning BasicsAttackAttr
                // later does not refresh it.
                _BasicsAttack = ProxyAttr.GetAttrIntValue(BasicsAttackAttr);
            }

            return _BasicsAttack.Value;
        }
    }

    /// <summary>
    ///     - 基础防御
    /// </summary>
    public int BasicsDefence
    {
        get
        {
            if (_BasicsDefence == int.MinValue)
            {
                // Same lazy resolve-and-cache as BasicsAttack, driven by BasicsDefenceAttr.
                _BasicsDefence = ProxyAttr.GetAttrIntValue(BasicsDefenceAttr);

            }

            return _BasicsDefence.Value;
        }
    }

    /// <summary>
    ///     - 基础生命
    /// </summary>
    public int BasicsHealth
    {
        get
        {
            if (_BasicsHealth == int.MinValue)
            {
                // Same scheme again, driven by BasicsHealthAttr.
                _BasicsHealth = ProxyAttr.GetAttrIntValue(BasicsHealthAttr);

            }

            return _BasicsHealth.Value;
        }
    }

    /// <summary>
    ///     - 基础攻击字段
    /// </summary>
    public string BasicsAttackAttr
    {
        get { return _BasicsAttackAttr; }
        set { _BasicsAttackAttr = value; }
    }

    /// <summary>
    ///     - 基础防御字段
    /// </summary>
    public string BasicsDefenceAttr
    {
        get { return _BasicsDefenceAttr; }
        set { _BasicsDefenceAttr = value; }
    }

    /// <summary>
    ///     - 基础生命字段
    /// </summary>
    public string BasicsHealthAttr
    {
        get { return _BasicsHealthAttr; }
        set { _BasicsHealthAttr = value;}
    }
    public Int32 BattlePalaceLevel { get { return _BattlePalaceLevel; } set { _BattlePalaceLevel = value; } }
    /// <summary>
    ///    - 潜力值
    /// </summary>
    public int Potential { get { return _Potential; } set { _Potential = value; } }

    /// <summary>
    ///     - 配件洗练数
    /// </summary>
    public int RefinementNum
    {
        get { return _RefinementNum; }
        set { _RefinementNum = value; }
    }

    public int UpgradeLevel
    {
        get { return _UpgradeLevel; }
        set { _UpgradeLevel = value; }
    }
    public Single ExpAddRate
    {
        get { return _ExpAddRate; }
        set { _ExpAddRate = value; }
    }
    public Single LevelAttackAddRate { get { return _LevelAttackAddRate; } set { _LevelAttackAddRate = value; } }
    public Single LevelDefenceAddRate { get { return _LevelDefenceAddRate; } set { _LevelDefenceAddRate = value; } }
    public Single LevelHealthAddRate { get { return _LevelHealthAddRate; } set { _LevelHealthAddRate = value; } }
    /// <summary>
    ///     -分解获得的碎片数
    /// </summary>
    public int FragmentNum
    {
        get { return _FragmentNum; }
        set { _FragmentNum = value; }
    }

    /// <summary>
    ///     -分解获得的武魂数
    /// </summary>
    public int WuMuNum
    {
        get { return _WuMuNum; }
        set { _WuMuNum = value; }
    }

    /// <summary>
    ///     -分解获得的银币
    /// </summary>
    public int CoinNum
    {
        get { return _CoinNum; }
        set { _CoinNum = value; }
    }

    public int PromoteNum
    {
        get { return _PromoteNum; }
        set { _PromoteNum = value; }
    }


    /// <summary>
    ///     -配件星级
    /// </summary>
    public int StarGrade
    {
        get { return _StarGrade; }
        set { _StarGrade = value; }
    }

    public float AwakeAttackAddRate
    {
        get { return _AwakeAttackAddRate; }
        set { _AwakeAttackAddRate = value; }
    }

    public float AwakeDefenceAddRate
    {
        get { return _AwakeDefenceAddRate; }
        set { _AwakeDefenceAddRate = value; }
    }

    public float AwakelHealthAddRate
    {
        get { return _AwakelHealthAddRate; }
        set { _AwakelHealthAddRate = value; }
    }
    #endregion
    #region Methods


    /// <param name="_param">参数支持逗号隔开的字符串</param>
    public AccessoryData Init(string _param)
    {
        // Reads fields by fixed index 0 to 24, so a row needs at least twenty-five comma-separated
        // fields or the indexing throws IndexOutOfRangeException. For the same reason, AsyName and
        // the attribute strings must not contain commas.
        string[] sArray = _param.Split(',');
        // Each numeric or enum field is assigned only when its cell is non-empty, so a blank cell
        // keeps the field's current value instead of failing to parse.
        if (!string.IsNullOrEmpty(sArray[0]))
        {
            // For example, a row beginning "12,3001,Name" sets Id to 12 and ItemId to 3001. A row
            // beginning ",3001" leaves Id at its current value, which is 0 on a fresh object.
            _Id = int.Parse(sArray[0]);
        }
        if (!string.IsNullOrEmpty(sArray[1]))
        {
            _ItemId = int.Parse(sArray[1]);
        }
        _AsyName = sArray[2];
        if (!string.IsNullOrEmpty(sArray[3]))
        {
            // Enum columns go through Convert2EnumType rather than int.Parse.
            _AccessoryType = sArray[3].Convert2EnumType<AccessoryType>();
        }
        if (!string.IsNullOrEmpty(sArray[4]))
        {
            _SuitType = sArray[4].Convert2EnumType<SuitType>();
        }
        if (!string.IsNullOrEmpty(sArray[5]))
        {
            _AccessoryLevel = sArray[5].Convert2EnumType<AccessoryLevel>();
        }
        // The base-stat columns are kept as raw strings here. Turning them into numbers is
        // deferred to the BasicsAttack, BasicsDefence and BasicsHealth getters.
        _BasicsAttackAttr = sArray[6];
        _BasicsDefenceAttr = sArray[7];
        _BasicsHealthAttr = sArray[8];
        if (!string.IsNullOrEmpty(sArray[9]))
        {
            _BattlePalaceLevel = int.Parse(sArray[9]);
        }
        if (!string.IsNullOrEmpty(sArray[10]))
        {
            // Potential, FragmentNum, WuMuNum and CoinNum are EncryptInt fields assigned from a
            // plain int.Parse result, so their columns use the same integer text as the ordinary
            // int columns.
            _Potential = int.Parse(sArray[10]);
        }
        if (!string.IsNullOrEmpty(sArray[11]))
        {
            _RefinementNum = int.Parse(sArray[11]);
        }
        if (!string.IsNullOrEmpty(sArray[12]))
        {
            _UpgradeLevel = int.Parse(sArray[12]);
        }
        if (!string.IsNullOrEmpty(sArray[13]))
        {
            // float.Parse uses the invariant culture, so a row such as "1.5" reads the same
            // under any running locale.
            _ExpAddRate = float.Parse(sArray[13], CultureInfo.InvariantCulture);
        }
        if (!string.IsNullOrEmpty(sArray[14]))
        {
            _LevelAttackAddRate = float.Parse(sArray[14], CultureInfo.InvariantCulture);
        }
        if (!string.IsNullOrEmpty(sArray[15]))
        {
            _LevelDefenceAddRate = float.Parse(sArray[15], CultureInfo.InvariantCulture);
        }
        if (!string.IsNullOrEmpty(sArray[16]))
        {
            _LevelHealthAddRate = float.Parse(sArray[16], CultureInfo.InvariantCulture);
        }
        if (!string.IsNullOrEmpty(sArray[17]))
        {
            _FragmentNum = int.Parse(sArray[17]);
        }
        if (!string.IsNullOrEmpty(sArray[18]))
        {
            _WuMuNum = int.Parse(sArray[18]);
        }
        if (!string.IsNullOrEmpty(sArray[19]))
        {
            _CoinNum = int.Parse(sArray[19]);
        }
        if (!string.IsNullOrEmpty(sArray[20]))
        {
            _PromoteNum = int.Parse(sArray[20]);
        }
        if (!string.IsNullOrEmpty(sArray[21]))
        {
            _StarGrade = int.Parse(sArray[21]);
        }
        // Columns 22 to 24 hold the awakening growth rates and are parsed the same way as the
        // level rates in columns 13 to 16.
        if (!string.IsNullOrEmpty(sArray[22]))
        {
            _AwakeAttackAddRate = float.Parse(sArray[22], CultureInfo.InvariantCulture);
        }
        if (!string.IsNullOrEmpty(sArray[23]))
        {
            _AwakeDefenceAddRate = float.Parse(sArray[23], CultureInfo.InvariantCulture);
        }
        if (!string.IsNullOrEmpty(sArray[24]))
        {
            _AwakelHealthAddRate = float.Parse(sArray[24], CultureInfo.InvariantCulture);
        }
        // Returns the same instance, so a caller can construct and parse in one expression.
        return this;
    }

    public override string ToString()
    {
        // Writes the twenty-five stored fields in the order Init reads them. Enums appear through
        // Enum.ToString, which gives the member name for a defined value. The three base stats are
        // written as their attribute strings, not as resolved numbers.
        return Id + "," + ItemId + "," + AsyName + "," + AccessoryType + "," + SuitType + "," + AccessoryLevel + "," + BasicsAttackAttr + "," + BasicsDefenceAttr + "," + BasicsHealthAttr + "," + BattlePalaceLevel + "," + Potential + "," + RefinementNum + "," + UpgradeLevel + "," + ExpAddRate + "," + LevelAttackAddRate + "," + LevelDefenceAddRate + "," + LevelHealthAddRate + "," + FragmentNum + "," + WuMuNum + "," + CoinNum + "," + PromoteNum + "," + StarGrade + "," + AwakeAttackAddRate + "," + AwakeDefenceAddRate + "," + AwakelHealthAddRate;
    }
    public string GetString()
    {
        // Tab-separated twin of ToString, with the same field order and formatting.
        return Id + "\t" + ItemId + "\t" + AsyName + "\t" + AccessoryType + "\t" + SuitType + "\t" + AccessoryLevel + "\t" + BasicsAttackAttr + "\t" + BasicsDefenceAttr + "\t" + BasicsHealthAttr + "\t" + BattlePalaceLevel + "\t" + Potential + "\t" + RefinementNum + "\t" + UpgradeLevel + "\t" + ExpAddRate + "\t" + LevelAttackAddRate + "\t" + LevelDefenceAddRate + "\t" + LevelHealthAddRate + "\t" + FragmentNum + "\t" + WuMuNum + "\t" + CoinNum + "\t" + PromoteNum + "\t" + StarGrade + "\t" + AwakeAttackAddRate + "\t" + AwakeDefenceAddRate + "\t" + AwakelHealthAddRate;
    }
    #endregion
}
