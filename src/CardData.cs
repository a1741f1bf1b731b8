/*
 * Holds one card's table row and turns its '|' cells into arrays on first read, caching them after
 * that. Per-star arrays cover fragments, talents, 3v3 factors and base attributes; per-step arrays
 * cover breakthrough attributes and material costs. The value arrays are built from the
 * attribute-text arrays through ProxyAttr, so reading one fills both caches. Changes to a cell
 * after its array has been read are not seen.
 */
using System.Collections.Generic;

/// <summary>
/// 侠客卡牌表: one row per card (hero). List cells are '|' separated, one entry per star or per
/// step; an attribute entry is an attribute text as ProxyAttr reads it ("attrId;value"). The ...Arr
/// properties are parsed from their cell on first read and kept; an empty cell gives null.
/// </summary>
[ReadOnly("文件", @"CardData.csv")]
public class CardData : DataBase
{
    /// <summary>
    /// Caches for the matching properties. Null means not read yet, and it stays null for an empty
    /// cell, so such a cell is split again on every read.
    /// </summary>
    private int[] _cardFragmentNumArr;
    private int[] _passiveSkillArr;
    private int[] _unlockBaoYiCostArr;
    private int[] _baoYiAttributionArr;
    private float[] _threeVsThreeCapacityParamArr;
    private string[] _byAttrArr;
    private string[] _baseAtkAttrArr;
    private string[] _baseDefAttrArr;
    private string[] _baseHPAttrArr;
    private string[] _stepAttackValueAttrArr;
    private string[] _stepDefenceValueAttrArr;
    private string[] _stepHealthValueAttrArr;
    /// <summary>
    /// These hold the numbers taken from the attribute-text arrays, one per star (Base) or one per
    /// step (Step).
    /// </summary>
    private int[] _baseAttackValueArr;
    private int[] _baseDefenceValueArr;
    private int[] _baseHealthValueArr;
    private int[] _stepAttackValueArr;
    private int[] _stepDefenceValueArr;
    private int[] _stepHealthValueArr;
    /// <summary>
    /// Built once from CardStepCost by CardStepCostMap.
    /// </summary>
    private Dictionary<int, Dictionary<int, int>> _cardStepCostMap;

    /// <summary>
    /// int.MinValue marks "not parsed yet".
    /// </summary>
    private int _critBasePriority = int.MinValue;
    /// <summary>
    /// These use the same int.MinValue mark as _critBasePriority, so an attribute whose value is
    /// int.MinValue is parsed again on each read.
    /// </summary>
    private int _critBaseRate = int.MinValue;
    private int _blockBasePriority = int.MinValue;
    private int _blockBaseRate = int.MinValue;

    [CsvColumn] public int Id { get; set; }
    [CsvColumn] public int ItemId { get; set; }                             //全侠客道具Id
    [CsvColumn] public string Name { get; set; }
    [CsvColumn] public int Level { get; set; }                              //CARD_LEVEL
    [CsvColumn] public string Comment { get; set; }
    [CsvColumn] public string CommentNoIp { get; set; }
    [CsvColumn] public bool NeedShow { get; set; }
    [CsvColumn] public bool DoubleSCard { get; set; }
    [CsvColumn] public int CardStarShowAdd { get; set; }                    //显示星级 = 星级 + CardStarShowAdd
    [CsvColumn] public string CardFragmentNum { get; set; }                 //升星所需碎片, 每星一项
    [CsvColumn] public int ChangeFragment { get; set; }                     //重复获得时转换的碎片数
    [CsvColumn] public int WeaponSoulId { get; set; }                       //专属器魂
    [CsvColumn] public string PassiveSkill { get; set; }                    //天赋, 每星一项
    [CsvColumn] public int MaxStarPassiveSkill { get; set; }
    [CsvColumn] public string StepPassiveSkill { get; set; }                //突破天赋, 每阶一项
    [CsvColumn] public int BaoYiPassiveSkill { get; set; }
    [CsvColumn] public int UnlockBaoYiStarLevel { get; set; }
    [CsvColumn] public string UnlockBaoYiCost { get; set; }                 //itemId;num
    [CsvColumn] public string BaoYiAttribution { get; set; }                //攻|防|血
    [CsvColumn] public string BYAttr { get; set; }                          //攻|防|血 属性
    [CsvColumn] public string BaoYiSound { get; set; }                      //敲碎宝匣的声音
    [CsvColumn] public string ThreeVsThreeCapacityParam { get; set; }       //3v3战力系数, 每星一项
    [CsvColumn] public string BaseAtkAttr { get; set; }                     //每星一项
    [CsvColumn] public string BaseDefAttr { get; set; }
    [CsvColumn] public string BaseHPAttr { get; set; }
    [CsvColumn] public string CritBasePriorityAttr { get; set; }
    [CsvColumn] public string CritBaseRateAttr { get; set; }
    [CsvColumn] public string BlockBasePriorityAttr { get; set; }
    [CsvColumn] public string BlockBaseRateAttr { get; set; }
    [CsvColumn] public string CardStepCost { get; set; }                    //突破材料, 每阶一项 "id:num;id:num"
    [CsvColumn] public string StepAttackValueAttr { get; set; }             //每阶一项
    [CsvColumn] public string StepDefenceValueAttr { get; set; }
    [CsvColumn] public string StepHealthValueAttr { get; set; }
    [CsvColumn] public float CaveRushMopBattleFactor { get; set; }          //剑冢扫荡伤害系数

    public int[] CardFragmentNumArr
    {
        get
        {
            if (_cardFragmentNumArr == null)
            {
                // One fragment count per star, split on '|'.
                _cardFragmentNumArr = _ParseInts(CardFragmentNum, '|');
            }
            return _cardFragmentNumArr;
        }
    }

    public int[] PassiveSkillArr
    {
        get
        {
            if (_passiveSkillArr == null)
            {
                _passiveSkillArr = _ParseInts(PassiveSkill, '|');
            }
            return _passiveSkillArr;
        }
    }

    /// <summary>
    /// [itemId, num] of the unlock cost; callers check for exactly two entries.
    /// </summary>
    public int[] UnlockBaoYiCostArr
    {
        get
        {
            if (_unlockBaoYiCostArr == null)
            {
                // This cell is split on ';' rather than '|' because it holds one "itemId;num"
                // pair.
                _unlockBaoYiCostArr = _ParseInts(UnlockBaoYiCost, ';');
            }
            return _unlockBaoYiCostArr;
        }
    }

    public int[] BaoYiAttributionArr
    {
        get
        {
            if (_baoYiAttributionArr == null)
            {
                // Attack, defence and health entries in that order, per the column note.
                _baoYiAttributionArr = _ParseInts(BaoYiAttribution, '|');
            }
            return _baoYiAttributionArr;
        }
    }

    public float[] ThreeVsThreeCapacityParamArr
    {
        get
        {
            if (_threeVsThreeCapacityParamArr == null)
            {
                // Parsed as floats, one factor per star.
                _threeVsThreeCapacityParamArr = _ParseFloats(ThreeVsThreeCapacityParam, '|');
            }
            return _threeVsThreeCapacityParamArr;
        }
    }

    public string[] BYAttrArr
    {
        get
        {
            if (_byAttrArr == null)
            {
                _byAttrArr = _ParseStrings(BYAttr);
            }
            return _byAttrArr;
        }
    }

    public string[] BaseAtkAttrArr
    {
        get
        {
            if (_baseAtkAttrArr == null)
            {
                // Kept as whole attribute texts; BaseAttackValueArr takes the numbers out of them.
                _baseAtkAttrArr = _ParseStrings(BaseAtkAttr);
            }
            return _baseAtkAttrArr;
        }
    }

    public string[] BaseDefAttrArr
    {
        get
        {
            if (_baseDefAttrArr == null)
            {
                _baseDefAttrArr = _ParseStrings(BaseDefAttr);
            }
            return _baseDefAttrArr;
        }
    }

    public string[] BaseHPAttrArr
    {
        get
        {
            if (_baseHPAttrArr == null)
            {
                _baseHPAttrArr = _ParseStrings(BaseHPAttr);
            }
            return _baseHPAttrArr;
        }
    }

    public string[] StepAttackValueAttrArr
    {
        get
        {
            if (_stepAttackValueAttrArr == null)
            {
                _stepAttackValueAttrArr = _ParseStrings(StepAttackValueAttr);
            }
            return _stepAttackValueAttrArr;
        }
    }

    public string[] StepDefenceValueAttrArr
    {
        get
        {
            if (_stepDefenceValueAttrArr == null)
            {
                _stepDefenceValueAttrArr = _ParseStrings(StepDefenceValueAttr);
            }
            return _stepDefenceValueAttrArr;
        }
    }

    public string[] StepHealthValueAttrArr
    {
        get
        {
            if (_stepHealthValueAttrArr == null)
            {
                _stepHealthValueAttrArr = _ParseStrings(StepHealthValueAttr);
            }
            return _stepHealthValueAttrArr;
        }
    }

    /// <summary>
    /// The attack of each star: the value of each BaseAtkAttrArr entry (ProxyAttr).
    /// </summary>
    public int[] BaseAttackValueArr
    {
        get
        {
            if (_baseAttackValueArr == null)
            {
                // Reads BaseAtkAttrArr, so the result has the same length, and null when the cell
                // is empty.
                _baseAttackValueArr = _AttrValues(BaseAtkAttrArr);
            }
            return _baseAttackValueArr;
        }
    }

    public int[] BaseDefenceValueArr
    {
        get
        {
            if (_baseDefenceValueArr == null)
            {
                _baseDefenceValueArr = _AttrValues(BaseDefAttrArr);
            }
            return _baseDefenceValueArr;
        }
    }

    public int[] BaseHealthValueArr
    {
        get
        {
            if (_baseHealthValueArr == null)
            {
                _baseHealthValueArr = _AttrValues(BaseHPAttrArr);
            }
            return _baseHealthValueArr;
        }
    }

    /// <summary>
    /// The attack bonus of each step: the value of each StepAttackValueAttrArr entry (ProxyAttr).
    /// </summary>
    public int[] StepAttackValueArr
    {
        get
        {
            if (_stepAttackValueArr == null)
            {
                // One attack bonus per step, in the order of StepAttackValueAttrArr.
                _stepAttackValueArr = _AttrValues(StepAttackValueAttrArr);
            }
            return _stepAttackValueArr;
        }
    }

    public int[] StepDefenceValueArr
    {
        get
        {
            if (_stepDefenceValueArr == null)
            {
                _stepDefenceValueArr = _AttrValues(StepDefenceValueAttrArr);
            }
            return _stepDefenceValueArr;
        }
    }

    public int[] StepHealthValueArr
    {
        get
        {
            if (_stepHealthValueArr == null)
            {
                _stepHealthValueArr = _AttrValues(StepHealthValueAttrArr);
            }
            return _stepHealthValueArr;
        }
    }

    public int CritBasePriority
    {
        get
        {
            if (_critBasePriority == int.MinValue)
            {
                // The number is taken from the attribute text by ProxyAttr on the first read.
                _critBasePriority = ProxyAttr.GetAttrIntValue(CritBasePriorityAttr);
            }
            return _critBasePriority;
        }
    }

    public int CritBaseRate
    {
        get
        {
            if (_critBaseRate == int.MinValue)
            {
                _critBaseRate = ProxyAttr.GetAttrIntValue(CritBaseRateAttr);
            }
            return _critBaseRate;
        }
    }

    public int BlockBasePriority
    {
        get
        {
            if (_blockBasePriority == int.MinValue)
            {
                _blockBasePriority = ProxyAttr.GetAttrIntValue(BlockBasePriorityAttr);
            }
            return _blockBasePriority;
        }
    }

    public int BlockBaseRate
    {
        get
        {
            if (_blockBaseRate == int.MinValue)
            {
                _blockBaseRate = ProxyAttr.GetAttrIntValue(BlockBaseRateAttr);
            }
            return _blockBaseRate;
        }
    }

    /// <summary>
    /// 突破材料: step n (0 = the first breakthrough) -> item id -> number, from the n-th CardStepCost
    /// entry.
    /// </summary>
    public Dictionary<int, Dictionary<int, int>> CardStepCostMap
    {
        get
        {
            if (_cardStepCostMap == null)
            {
                _cardStepCostMap = new Dictionary<int, Dictionary<int, int>>();
                string[] steps = _ParseStrings(CardStepCost);
                // The null check covers an empty cell, which gives an empty map and a CardStepMax
                // of 0.
                for (int i = 0; steps != null && i < steps.Length; i++)
                {
                    Dictionary<int, int> materials = new Dictionary<int, int>();
                    // SplitUtils turns the step's entry into item and count pairs.
                    List<NewItemStruct> items = Singleton<SplitUtils>.Instance.ParseToNewItemStructLst(steps[i]);
                    for (int j = 0; j < items.Count; j++)
                    {
                        int id = items[j].id;
                        int num = items[j].num;
                        // The same item listed twice in one step adds up: item 101 with 2 and
                        // again with 3 gives 101 → 5.
                        if (materials.ContainsKey(id))
                        {
                            materials[id] += num;
                        }
                        else
                        {
                            materials.Add(id, num);
                        }
                    }
                    // The key is the entry's index, so step keys run 0, 1, 2 … with no gaps.
                    _cardStepCostMap.Add(i, materials);
                }
            }
            return _cardStepCostMap;
        }
    }

    /// <summary>
    /// 最高阶: the number of breakthrough steps (CardStepCost entries).
    /// </summary>
    public int CardStepMax
    {
        // Reading this builds the map if it has not been built yet.
        get { return CardStepCostMap.Count; }
    }

    public bool IsCardStepMax(int step)
    {
        // With three cost entries, step 3 or higher returns true. Steps 0 to 2 each have an entry
        // in CardStepCostMap.
        return step >= CardStepMax;
    }

    public override int GetId()
    {
        return Id;
    }

    // As Util splits cells: null for an empty cell.
    private static string[] _ParseStrings(string cell)
    {
        return Util.GetStringArrayFromString(cell, '|');
    }

    private static int[] _ParseInts(string cell, char separator)
    {
        return Util.GetIntArrayFromString(cell, separator);
    }

    private static float[] _ParseFloats(string cell, char separator)
    {
        return Util.GetFloatArrayFromString(cell, separator);
    }

    private static int[] _AttrValues(string[] attrs)
    {
        // Null stays null so the value array matches its text array for an empty cell.
        if (attrs == null)
        {
            return null;
        }
        // One value per entry, in order, so index i is the star or step of attrs[i].
        int[] result = new int[attrs.Length];
        for (int i = 0; i < attrs.Length; i++)
        {
            result[i] = ProxyAttr.GetAttrIntValue(attrs[i]);
        }
        return result;
    }
}
