/*
 * Holds one row of fashion or skin table data and derives extra values from it on demand. The
 * [CsvColumn] properties carry the raw row. ShortModelName strips folder paths from each
 * '|'-separated model path. The three Add* getters turn attribute strings into ints through
 * ProxyAttr and cache them. Equip state is worked out by FashionUtil. The attribute strings must
 * be set before the first read of AddAttack, AddDefence or AddHealth, because that first read
 * fixes the cached value.
 */
using System;

/// <summary>
/// Fashion数据，时装和皮肤共用数据结构
/// </summary>

public class FashionData : DataBase
{
    /// <summary>
    /// int.MinValue means the value has not been read yet. The matching getter replaces it on first
    /// access, so later changes to the attribute string are not seen.
    /// </summary>
    protected int addAttack = int.MinValue;
    protected int addDefence = int.MinValue;
    protected int addHealth = int.MinValue;

    /// <summary>
    /// Holds the last ShortModelName result. The getter rebuilds it on every read and does not
    /// reuse it.
    /// </summary>
    private string _shortModelName;

    [CsvColumn] public int Id { get; set; }
    [CsvColumn] public int CharacterId { get; set; }
    [CsvColumn] public string ModelName { get; set; }
    [CsvColumn] public string Name { get; set; }
    [CsvColumn] public string NameNoIp  { get; set; }
    [CsvColumn] public string AddAttackAttr { get; set; }
    [CsvColumn] public string AddDefenceAttr { get; set; }
    [CsvColumn] public string AddHealthAttr { get; set; }
    [CsvColumn] public int ItemId { get; set; }
    [CsvColumn] public int WeaponFragmentId { get; set; }
    [CsvColumn] public int WeaponQulity { get; set; }
    [CsvColumn] public int FragmentCompoundNum { get; set; }
    [CsvColumn] public bool PolishingRight { get; set; }
    [CsvColumn] public int FragmentNum { get; set; }
    [CsvColumn] public int PolishingLevel { get; set; }
    [CsvColumn] public int CostThisCoin { get; set; }
    [CsvColumn] public int CostItemType { get; set; }
    [CsvColumn] public int IsDefault { get; set; }
    [CsvColumn] public int Level { get; set; }                              //获得等级
    [CsvColumn] public string MainColor { get; set; }
    [CsvColumn] public int FixedTimeGet { get; set; }           //限时获得
    [CsvColumn] public int GetBySpecialPath { get; set; }           //特别获得
    [CsvColumn] public int ReleaseRate { get; set; }               //挡位
    [CsvColumn] public string Describe { get; set; }
    [CsvColumn] public string SpecialTip { get; set; }              //特定提示
    [CsvColumn] public int ShowLevelInXiaKe { get; set; }           //夏柯界面等级控制


    public string ShortModelName
    {
        get
        {
            // A single path has only its folder part removed, so 'a/b/c' becomes 'c'.
            if (!ModelName.Contains("|"))
            {
                _shortModelName = _GetSingleShortName(ModelName);
            }
            else
            {
                System.Text.StringBuilder str = new System.Text.StringBuilder();
                string[] tmpArr = ModelName.Split('|');
                // Every part except the last is shortened and followed by '|', and the last is
                // appended without one. So 'x/p|y/q|r' gives 'p|q|r' and the number of parts is
                // kept.
                for (int i = 0, max = tmpArr.Length - 1; i < max; i++) { str.Append(_GetSingleShortName(tmpArr[i]) + '|'); }
                str.Append(_GetSingleShortName(tmpArr[tmpArr.Length - 1]));
                _shortModelName = str.ToString();
            }
            return _shortModelName;
        }
    }

    /// <summary>
    /// Whether this fashion is worn, owned or still to get, for a weapon or a skin (FashionUtil).
    /// </summary>
    public FashionEquipType GetFashionEquipType(ItemType itemType)
    {
        return FashionUtil.GetFashionEquipType(this, itemType);
    }

    /// <summary>
    /// 获取方式: NoChange is the plain way (no exchange).
    /// </summary>
    public enum GetFashionType
    {
        NoChange = 0,
    }

    private string _GetSingleShortName(string oriStr)
    {
        // A string with no '/' is returned unchanged. Otherwise the text after the last '/' is
        // returned, so a trailing slash gives an empty name.
        if (oriStr.LastIndexOf('/') == -1)
        {
            return oriStr;
        }
        return oriStr.Substring(oriStr.LastIndexOf('/') + 1);
    }

    public int AddAttack
    {
        get
        {
            if (addAttack == int.MinValue)
            {
                addAttack = ProxyAttr.GetAttrIntValue(AddAttackAttr);
            }
            return addAttack;
        }
    }

    public int AddDefence
    {
        get
        {
            if (addDefence == int.MinValue)
            {
                addDefence = ProxyAttr.GetAttrIntValue(AddDefenceAttr);
            }
            return addDefence;
        }
    }

    public int AddHealth
    {
        get
        {
            if (addHealth == int.MinValue)
            {
                addHealth = ProxyAttr.GetAttrIntValue(AddHealthAttr);
            }
            return addHealth;
        }
    }
}
