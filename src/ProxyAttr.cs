/*
 * Computes attribute totals from configuration strings shaped as "id;value[;owner...]" joined by
 * '|'. Each sub-module calculator turns one game record into a SubModAttr, sub-modules are grouped
 * under main modules, and their values are summed into AttrType dictionaries. Init fills every
 * lookup table, so it has to run before any calculation. Per-item results go from
 * SingleSubAttrFuncDic through GetSubModRefAttr, which merges in related sub-modules named by the
 * relationship tables, then through CalMainModAttr and the Combine methods. CalculateTotalAttr
 * sets m_CurCalTotalAttrType and clears the title cache before walking TotalZDLModTypeArr, and
 * both of those shape every nested call.
 */
#pragma warning disable 0067
using Newtonsoft.Json;
using PG;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>
/// Several methods read the lookup tables through Singleton&lt;ProxyAttr&gt;.Instance rather than
/// through this, so calculations expect that shared instance to be the one whose Init has filled
/// the tables.
/// </summary>
public class ProxyAttr : Singleton<ProxyAttr>
{
    /// <summary>
    /// Holds the result of _CalAllTitle between calls. _ClearCache, which runs at the start of each
    /// CalculateTotalAttr, resets it so that every new total pass rebuilds the title data once.
    /// </summary>
    private SubModAttr m_CachedTitleSubModAttr;

    /// <summary>
    /// 计算总攻防血时属性的类型
    /// </summary>
    private TotalAttrType m_CurCalTotalAttrType;

    /// <summary>
    /// Set by UpdateRoyalDuleBattleLevel to the sum of the equipped accessories' BattlePalaceLevel;
    /// it stays 0 until that method runs.
    /// </summary>
    public static int RoyalDuelLevel = 0;

    /// <summary>
    /// 根据id计算单个子模块属性的方法
    /// </summary>
    public Dictionary<AttrSubModType, Func<object, SubModAttr>> SingleSubAttrFuncDic = new Dictionary<AttrSubModType, Func<object, SubModAttr>>();

    /// <summary>
    /// 计算所有数据为0的子模块属性的方法
    /// </summary>
    public Dictionary<AttrSubModType, Func<SubModAttr>> TotalSubAttrFuncDic = new Dictionary<AttrSubModType, Func<SubModAttr>>();

    /// <summary>
    /// Groups sub-module types under their main module. Init puts each sub-module type in exactly
    /// one list, and GetMainModBySubMod, CalMainModAttr and GetSubModRefAttr depend on that. A main
    /// module with no entry here makes CalMainModAttr and CalMainModCorAttr throw
    /// KeyNotFoundException.
    /// </summary>
    public Dictionary<AttrMainModType, List<AttrSubModType>> _MainModToSubModDic = new Dictionary<AttrMainModType, List<AttrSubModType>>();

    /// <summary>
    /// 计算主属性模块的uniqueID的方法
    /// </summary>
    public Dictionary<AttrMainModType, Func<object, int>> _MainModToUniqueIdDic = new Dictionary<AttrMainModType, Func<object, int>>();

    /// <summary>
    /// Maps a final attribute to a two-element pair of base type and add-rate type. For these keys
    /// _GetAttrValue computes base * (1 + rate), so BaseAttack 200 with BaseAttackAdd_Rate 0.25
    /// gives Attack 250. A pair of any other length is logged and yields 0.
    /// </summary>
    public Dictionary<AttrType, AttrType[]> _RateAttrDic = new Dictionary<AttrType, AttrType[]>();

    /// <summary>
    /// These are the attribute types read out when a sub-module is turned into a float dictionary.
    /// GetAttrValue, CalSubModAttrValueDic and CalMainModAttrValue look at no other types, so
    /// values stored under types such as BaseCritDmg or Block never reach their results.
    /// </summary>
    public AttrType[] CalAttrTypeArr = new AttrType[] { AttrType.Attack, AttrType.Defence, AttrType.Health, AttrType.Crit, AttrType.CritRes,
                                                        AttrType.DmgAdd_Rate, AttrType.DmgCut_Rate, AttrType.BlockValue, AttrType.Counter };

    /// <summary>
    /// 这些主模块是计算总属性值的要使用到的模块
    /// </summary>
    public AttrMainModType[] TotalZDLModTypeArr = new AttrMainModType[] { AttrMainModType.User, AttrMainModType.XiaKe, AttrMainModType.Equip, AttrMainModType.WuGong, AttrMainModType.HunShi,
                                                                          AttrMainModType.Liking, AttrMainModType.Accessory,AttrMainModType.Martial,AttrMainModType.Title};

    /// <summary>
    /// Scratch list of owner ids reused by GetAttr. It is cleared for every '|' entry before that
    /// entry's owners are collected, so its contents mean something only inside one loop pass.
    /// </summary>
    private List<int> m_ObjIDLst = new List<int>();

    /// <summary>
    /// Dictionary.Add throws on a duplicate key, so calling Init a second time on the same instance
    /// fails at the first registration.
    /// </summary>
    public override void Init()
    {
        base.Init();
        // Per-id calculators. Each takes one id (card, weapon, equipment, instance or level) boxed
        // as object and returns that item's SubModAttr. AccSuit and the two Martial sub-modules
        // have no per-id entry, because they are only ever computed for the whole equipped set.
        SingleSubAttrFuncDic.Add(AttrSubModType.UserLv, _CalUserLv);
        SingleSubAttrFuncDic.Add(AttrSubModType.XiaKeStar, _CalXiaKeStarAttr);
        SingleSubAttrFuncDic.Add(AttrSubModType.XiaKeStep, _CalXiaKeStepAttr);
        SingleSubAttrFuncDic.Add(AttrSubModType.XiaKeCollapse, _CalXiaKeCollapseAttr);
        SingleSubAttrFuncDic.Add(AttrSubModType.XiaYuan, _CalXiaYuan);
        SingleSubAttrFuncDic.Add(AttrSubModType.XiaKeWeapon, _CalXiaKeWeapon);
        SingleSubAttrFuncDic.Add(AttrSubModType.XiaKeSkin, _CalXiaKeSkin);
        SingleSubAttrFuncDic.Add(AttrSubModType.WeaponBase, _CalWeaponBase);
        SingleSubAttrFuncDic.Add(AttrSubModType.SkinBase, _CalSkinBase);
        SingleSubAttrFuncDic.Add(AttrSubModType.EquipStrengthen, _CalEquipStrengthen);
        SingleSubAttrFuncDic.Add(AttrSubModType.EquipStep, _CalEquipStep);
        SingleSubAttrFuncDic.Add(AttrSubModType.WuGongUpgrade, _CalWuGongUpgrade);
        SingleSubAttrFuncDic.Add(AttrSubModType.WuGongStep, _CalWuGongStep);
        SingleSubAttrFuncDic.Add(AttrSubModType.HunShi, _CalUsedHunShi);
        SingleSubAttrFuncDic.Add(AttrSubModType.LikingLv, _CalLiking);
        SingleSubAttrFuncDic.Add(AttrSubModType.AccBase, _CalAccBase);
        SingleSubAttrFuncDic.Add(AttrSubModType.AccRefine, _CalAccRefine);
        SingleSubAttrFuncDic.Add(AttrSubModType.AccQuench, _CalAccQuench);
        SingleSubAttrFuncDic.Add(AttrSubModType.AccAwaken, _CalAccAwaken);
        SingleSubAttrFuncDic.Add(AttrSubModType.RoyalDuelBuff, _CalRoyalDuelBuff);
        SingleSubAttrFuncDic.Add(AttrSubModType.Title, _CalTitle);

        // Whole-collection calculators. Each walks the current user's owned items and merges their
        // SubModAttr into one. GetSubModRefAttr uses them when a related sub-module belongs to a
        // different main module than the one being computed.
        TotalSubAttrFuncDic.Add(AttrSubModType.UserLv, _CalCurUserLv);
        TotalSubAttrFuncDic.Add(AttrSubModType.XiaKeStar, _CalAllXiaKeStarAttr);
        TotalSubAttrFuncDic.Add(AttrSubModType.XiaKeStep, _CalAllXiaKeStepAttr);
        TotalSubAttrFuncDic.Add(AttrSubModType.XiaKeCollapse, _CalAllXiaKeCollapseAttr);
        TotalSubAttrFuncDic.Add(AttrSubModType.XiaYuan, _CallAllXiaKeXiaYuanAttr);
        TotalSubAttrFuncDic.Add(AttrSubModType.XiaKeWeapon, _CalAllXiaKeWeaponAttr);
        TotalSubAttrFuncDic.Add(AttrSubModType.XiaKeSkin, _CalAllXiaKeSkinAttr);
        TotalSubAttrFuncDic.Add(AttrSubModType.EquipStrengthen, _CalAllEquipStrengthen);
        TotalSubAttrFuncDic.Add(AttrSubModType.EquipStep, _CalAllEquipStep);
        TotalSubAttrFuncDic.Add(AttrSubModType.WuGongUpgrade, _CalAllWuGongUpgrade);
        TotalSubAttrFuncDic.Add(AttrSubModType.WuGongStep, _CalAllWuGongStep);
        TotalSubAttrFuncDic.Add(AttrSubModType.HunShi, _CalAllUsedHunShi);
        TotalSubAttrFuncDic.Add(AttrSubModType.LikingLv, _CalAllLiking);
        TotalSubAttrFuncDic.Add(AttrSubModType.AccBase, _CalAllAccBase);
        TotalSubAttrFuncDic.Add(AttrSubModType.AccRefine, _CalAllAccRefine);
        TotalSubAttrFuncDic.Add(AttrSubModType.AccQuench, _CalAllAccQuench);
        TotalSubAttrFuncDic.Add(AttrSubModType.AccAwaken, _CalAllAccAwaken);
        TotalSubAttrFuncDic.Add(AttrSubModType.AccSuit, _CalAllAccSuit);
        TotalSubAttrFuncDic.Add(AttrSubModType.MartialAccRefine, _CalAllMartialRefine);
        TotalSubAttrFuncDic.Add(AttrSubModType.MartialAccAwaken, _CalAllMartialAwaken);
        TotalSubAttrFuncDic.Add(AttrSubModType.RoyalDuelBuff, _CalAllRoyalDuelBuff);
        TotalSubAttrFuncDic.Add(AttrSubModType.Title, _CalAllTitle);

        //-----------------------------------
        List<AttrSubModType> xkSubMod = new List<AttrSubModType>();
        // The list named xkSubMod holds the User module's entry and userSubMod holds the XiaKe
        // entries, so go by the contents. AccSuit, MartialAccRefine and MartialAccAwaken appear in
        // no list, so GetMainModBySubMod returns None for them.
        xkSubMod.Add(AttrSubModType.UserLv);
        _MainModToSubModDic.Add(AttrMainModType.User, xkSubMod);

        List<AttrSubModType> userSubMod = new List<AttrSubModType>();
        userSubMod.Add(AttrSubModType.XiaKeStar);
        userSubMod.Add(AttrSubModType.XiaKeStep);
        userSubMod.Add(AttrSubModType.XiaKeCollapse);
        userSubMod.Add(AttrSubModType.XiaKeWeapon);
        userSubMod.Add(AttrSubModType.XiaKeSkin);
        userSubMod.Add(AttrSubModType.XiaYuan);
        _MainModToSubModDic.Add(AttrMainModType.XiaKe, userSubMod);

        List<AttrSubModType> modelWeaponSubMod = new List<AttrSubModType>();
        modelWeaponSubMod.Add(AttrSubModType.WeaponBase);
        _MainModToSubModDic.Add(AttrMainModType.Weapon, modelWeaponSubMod);

        List<AttrSubModType> modelSkinSubMod = new List<AttrSubModType>();
        modelSkinSubMod.Add(AttrSubModType.SkinBase);
        _MainModToSubModDic.Add(AttrMainModType.Skin, modelSkinSubMod);

        List<AttrSubModType> equipSubMod = new List<AttrSubModType>();
        equipSubMod.Add(AttrSubModType.EquipStrengthen);
        equipSubMod.Add(AttrSubModType.EquipStep);
        _MainModToSubModDic.Add(AttrMainModType.Equip, equipSubMod);

        List<AttrSubModType> wugongSubMod = new List<AttrSubModType>();
        wugongSubMod.Add(AttrSubModType.WuGongUpgrade);
        wugongSubMod.Add(AttrSubModType.WuGongStep);
        _MainModToSubModDic.Add(AttrMainModType.WuGong, wugongSubMod);

        List<AttrSubModType> hunshiSubMod = new List<AttrSubModType>();
        hunshiSubMod.Add(AttrSubModType.HunShi);
        _MainModToSubModDic.Add(AttrMainModType.HunShi, hunshiSubMod);

        List<AttrSubModType> likingSubMod = new List<AttrSubModType>();
        likingSubMod.Add(AttrSubModType.LikingLv);
        _MainModToSubModDic.Add(AttrMainModType.Liking, likingSubMod);

        List<AttrSubModType> accSubMod = new List<AttrSubModType>();
        accSubMod.Add(AttrSubModType.AccBase);
        accSubMod.Add(AttrSubModType.AccRefine);
        accSubMod.Add(AttrSubModType.AccQuench);
        accSubMod.Add(AttrSubModType.AccAwaken);
        _MainModToSubModDic.Add(AttrMainModType.Accessory, accSubMod);

        // RoyalDuel is grouped here but is not in TotalZDLModTypeArr; _CalculateAttrWithRoyalDuel
        // adds its totals separately on top of the normal pass.
        List<AttrSubModType> royalSubMod = new List<AttrSubModType>();
        royalSubMod.Add(AttrSubModType.RoyalDuelBuff);
        _MainModToSubModDic.Add(AttrMainModType.RoyalDuel, royalSubMod);

        List<AttrSubModType> titlSubMod = new List<AttrSubModType>();
        titlSubMod.Add(AttrSubModType.Title);
        _MainModToSubModDic.Add(AttrMainModType.Title, titlSubMod);

        // Only these five final types are derived from a base part and a rate part. The other
        // entries of CalAttrTypeArr are read directly under their own AttrType.
        _RateAttrDic.Add(AttrType.Attack, new AttrType[] { AttrType.BaseAttack, AttrType.BaseAttackAdd_Rate });
        _RateAttrDic.Add(AttrType.Defence, new AttrType[] { AttrType.BaseDefence, AttrType.BaseDefenceAdd_Rate });
        _RateAttrDic.Add(AttrType.Health, new AttrType[] { AttrType.BaseHealth, AttrType.BaseHealthAdd_Rate });
        _RateAttrDic.Add(AttrType.Crit, new AttrType[] { AttrType.BaseCrit, AttrType.BaseCritAdd_Rate });
        _RateAttrDic.Add(AttrType.CritRes, new AttrType[] { AttrType.BaseCritRes, AttrType.BaseCritResAdd_Rate });
    }

    /// <summary>
    /// Builds a MainModAttr for one item, computing each of the main module's sub-modules with its
    /// related sub-modules merged in. It differs from CalMainModAttr only in how the unique id is
    /// chosen.
    /// </summary>
    public MainModAttr CalMainModCorAttr(AttrMainModType mainModType, object param)
    {
        List<AttrSubModType> subMod = _MainModToSubModDic[mainModType];
        Dictionary<AttrSubModType, SubModAttr> subModDic = new Dictionary<AttrSubModType, SubModAttr>();
        for (int i = 0, iMax = subMod.Count; i < iMax; i++)
        {
            SubModAttr subModAttr = GetSubModRefAttr(param, subMod[i]);
            subModDic.Add(subMod[i], subModAttr);
        }
        int uniqueID = -1;
        // A function registered for the main module derives the id from param. Without one, param
        // is converted with Convert.ToInt32, which throws for non-numeric input.
        if (_MainModToUniqueIdDic.ContainsKey(mainModType))
        {
            uniqueID = _MainModToUniqueIdDic[mainModType](param);
        }
        else
        {
            uniqueID = Convert.ToInt32(param);
        }
        return new MainModAttr(mainModType, subModDic, uniqueID);
    }

    /// <summary>
    /// 注意,不是所有的百分比属性都能转换成整数,这个方法是为了计算攻防血使用
    /// </summary>
    /// <param name="value"></param>
    /// <returns></returns>
    private static int _ConvertToInt(float value)
    {
        // Mathf.RoundToInt rounds to the nearest integer and sends halves to the even neighbour,
        // so 2.5 becomes 2, 3.5 becomes 4 and 2.6 becomes 3.
        return Mathf.RoundToInt(value);
    }

    /// <summary>
    /// Linear scan of the grouping table that returns the first main module whose list holds the
    /// sub-module. For ungrouped types such as AccSuit it returns None, which makes
    /// GetSubModRefAttr return null.
    /// </summary>
    public AttrMainModType GetMainModBySubMod(AttrSubModType subModType)
    {
        var enumerator = _MainModToSubModDic.GetEnumerator();
        while (enumerator.MoveNext())
        {
            var kvp = enumerator.Current;
            if (kvp.Value.Contains(subModType)) { return kvp.Key; }
        }
        return AttrMainModType.None;
    }

    #region 效率较低的接口, 通过属性配置计算属性

    /// <summary>
    /// Finds which other sub-modules feed a given sub-module. In a RoyalDuel pass the RoyalDuel
    /// relationship row is tried first and the Normal row is the fallback; a Normal pass uses the
    /// Normal row directly. ModuleRelationship is a '|' list of enum names, so "EquipStep|HunShi"
    /// gives [EquipStep, HunShi]. A missing row or empty text gives an empty list.
    /// </summary>
    public List<AttrSubModType> GetRefSubModTypeLst(AttrSubModType subModType)
    {
        List<AttrSubModType> refLst = new List<AttrSubModType>();
        AttrModRelation modRelation = null;
        switch (m_CurCalTotalAttrType)
        {
            case TotalAttrType.Normal:
                break;
            case TotalAttrType.RoyalDuel:
                modRelation = AttrModRelation.RoyalDuelDataLst.GetObject(subModType);
                break;
            default:
                Debug.LogError("没有这种计算总属性的类型: {0}" + m_CurCalTotalAttrType.ToString());
                break;
        }

        if (modRelation == null)
        {
            modRelation = AttrModRelation.NormalDataLst.GetObject(subModType);
        }

        if (modRelation == null || string.IsNullOrEmpty(modRelation.ModuleRelationship))
        {
            return refLst;
        }

        string[] strArr = modRelation.ModuleRelationship.Split('|');
        for (int i = 0, iMax = strArr.Length; i < iMax; i++)
        {
            AttrSubModType tmpType;
            // None is passed as the fallback value; names that EnumUtil.TryParse rejects are not
            // added to the list.
            if (EnumUtil.TryParse(strArr[i], out tmpType, AttrSubModType.None))
            {
                refLst.Add(tmpType);
            }
        }
        return refLst;
    }

    /// <summary>
    /// 解析属性配置表中的一个属性在该属性模块中的属性集合
    /// </summary>
    /// <param name="attrStr"></param>
    /// <returns></returns>
    public Dictionary<AttrSubModType, Dictionary<AttrType, SubAttrStruct>> GetAttr(string attrStr, int ownerID)
    {
        // Parses '|'-separated "attrID;value[;owner...]" entries into a map of sub-module to
        // attribute type to per-owner values. With ownerID 7, "101;50|102;0.1;3;-1" records 50 for
        // owner 7 under attribute 101's row, and 0.1 for owners 3 and 7 under attribute 102's row,
        // because -1 is replaced by ownerID. The sub-module and AttrType come from the
        // AttributeData row, not from the caller.
        Dictionary<AttrSubModType, Dictionary<AttrType, SubAttrStruct>> attrDic = new Dictionary<AttrSubModType, Dictionary<AttrType, SubAttrStruct>>();
        string[] sArr = attrStr.Split('|');
        for (int i = 0, iMax = sArr.Length; i < iMax; i++)
        {
            // Empty segments, such as the one after a trailing '|', are skipped, as is a bare "0".
            // This lets callers join several config strings with '|' even when some are empty.
            if (string.IsNullOrEmpty(sArr[i]) || "0" == sArr[i]) { continue; }
            string[] tmpArr = sArr[i].Split(';');
            // An entry without a value part is logged and skipped; the entries after it are still
            // parsed.
            if (tmpArr.Length < 2)
            {
                Debug.LogError(string.Format("属性配置不正确: {0}", attrStr));
                continue;
            }
            m_ObjIDLst.Clear();
            int attrID = 0;
            float value = 0f;
            // The TryParse results are ignored, so an unreadable id or value stays 0.
            int.TryParse(tmpArr[0], out attrID);
            float.TryParse(tmpArr[1], out value);
            // With no explicit owner fields, the whole value goes to ownerID.
            if (tmpArr.Length <= 2)
            {
                m_ObjIDLst.Add(ownerID);
            }
            for (int j = 2, jMax = tmpArr.Length; j < jMax; j++)
            {
                int objID = 0;
                // Owner fields that are not integers are skipped silently.
                if (int.TryParse(tmpArr[j], out objID))
                {
                    if (objID == -1) { objID = ownerID; }
                    m_ObjIDLst.Add(objID);
                }
            }

            AttributeData data = DataManager.AttributeData.GetObject(attrID);
            // An unknown attribute id ends parsing. Entries after it are dropped, and only what
            // has been gathered so far is returned.
            if (data == null)
            {
                Debug.LogError(string.Format("不存在属性ID为{0}的配置", attrID));
                return attrDic;
            }
            Dictionary<AttrType, SubAttrStruct> subModDic = null;
            if (!attrDic.TryGetValue(data.ModuleType, out subModDic))
            {
                subModDic = new Dictionary<AttrType, SubAttrStruct>();
                attrDic.Add(data.ModuleType, subModDic);
            }

            SubAttrStruct subMod = null;
            if (!subModDic.TryGetValue(data.AttributeType, out subMod))
            {
                subMod = new SubAttrStruct(data.AttributeType);
                subModDic.Add(data.AttributeType, subMod);
            }

            // The same value is passed to AddValue once for each owner, so an entry that lists two
            // owners records the value under each owner separately.
            for (int j = 0, jMax = m_ObjIDLst.Count; j < jMax; j++)
            {
                subMod.AddValue(m_ObjIDLst[j], value);
            }
        }
        return attrDic;
    }

    /// <summary>
    /// 解析一个属性配置中的id
    /// </summary>
    /// <param name="attrConfig"></param>
    /// <returns></returns>
    public static int GetAttrID(string attrConfig)
    {
        // Null, empty, or a string without ';' gives 0. "12;5" gives 12 and "12" gives 0. The
        // split is on ';' only, so "12;5|13;7" still yields 12 from the first entry.
        if (string.IsNullOrEmpty(attrConfig)) { return 0; }
        string[] valueArr = attrConfig.Split(';');
        if (valueArr.Length < 2) { return 0; }
        int id = 0;
        int.TryParse(valueArr[0], out id);
        return id;
    }

    /// <summary>
    /// 解析一个属性配置中的数值
    /// </summary>
    /// <param name="attrConfig"></param>
    /// <returns></returns>
    public static float GetAttrValue(string attrConfig)
    {
        // Reads only the first '|' entry, so "12;5|13;7" gives 5. A missing value part or an
        // unparseable number gives 0.
        if (string.IsNullOrEmpty(attrConfig)) { return 0f; }
        string[] subArr = attrConfig.Split('|');
        if (subArr == null || string.IsNullOrEmpty(subArr[0])) { return 0f; }
        string[] valueArr = subArr[0].Split(';');
        if (valueArr.Length < 2) { return 0f; }
        float value = 0;
        float.TryParse(valueArr[1], out value);
        return value;
    }

    /// <summary>
    /// Loaded from the "AttributeData" CSV on first access and kept in the static field afterwards,
    /// so later reads do not reload the file.
    /// </summary>
    public static IList<AttributeData> AttributeData
    {
        get
        {
            if (_AttributeData == null)
            {
                _AttributeData = CSVTools.LoadAndAnalyse<AttributeData>("AttributeData", true);
            }
            return _AttributeData;
        }
    }
    private static IList<AttributeData> _AttributeData = null;

    /// <summary>
    /// Linear search over the loaded rows that returns null when no row has the id.
    /// </summary>
    public static AttributeData GetAttributeDataById(int _id)
    {
        foreach (var item in AttributeData)
        {
            if (item.Id == _id)
                return item;
        }
        return null;
    }

    /// <summary>
    /// Rounds through _ConvertToInt, so a stored 12.5 becomes 12 and 13.5 becomes 14.
    /// </summary>
    public static int GetAttrIntValue(string attrConfig)
    {
        return _ConvertToInt(GetAttrValue(attrConfig));
    }

    /// <summary>
    /// Multiplies the value field of every '|' entry by rate and leaves ids and owner fields
    /// unchanged. "11;100|12;40;3" with rate 1.5 becomes "11;150|12;60;3". Null or empty input is
    /// returned as is, and an entry without ';' passes through unchanged.
    /// </summary>
    public static string GetAttrConfigWithRate(string attrConfig, float rate)
    {
        if (string.IsNullOrEmpty(attrConfig)) { return attrConfig; }
        StringBuilder sb = new StringBuilder();
        string[] subAttr = attrConfig.Split('|');
        for (int i = 0, iMax = subAttr.Length; i < iMax; i++)
        {
            string sub = subAttr[i];
            float value = GetAttrValue(sub);
            float nValue = value * rate;
            string[] subSub = sub.Split(';');
            for (int j = 0, jMax = subSub.Length; j < jMax; j++)
            {
                if (j != 1)
                {
                   sb.Append(subSub[j]);
                }
                else
                {
                   sb.Append(nValue);
                }
                // Separators are put back between fields and between entries, so the output keeps
                // the same shape that GetAttr expects from the input.
                if(j != jMax -1)
                    sb.Append(';');
            }
            if(i != iMax -1)
                sb.Append('|');
        }
        return sb.ToString();
    }

    /// <summary>
    /// 计算字典中的属性值
    /// </summary>
    /// <param name="attrDicLst"></param>
    /// <returns></returns>
    public Dictionary<AttrType, float> CombineAttrDic(List<Dictionary<AttrType, float>> attrDicLst)
    {
        // Sums the dictionaries key by key. An empty list yields an empty dictionary, and a key
        // missing from some inputs simply adds nothing from them.
        Dictionary<AttrType, float> combineDic = new Dictionary<AttrType, float>();
        Dictionary<AttrType, float> tmpDic = null;
        for (int i = 0, iMax = attrDicLst.Count; i < iMax; i++)
        {
            tmpDic = attrDicLst[i];
            foreach (var item in tmpDic)
            {
                if (!combineDic.ContainsKey(item.Key))
                {
                    combineDic.Add(item.Key, 0);
                }
                combineDic[item.Key] += item.Value;
            }
        }
        return combineDic;
    }
    /// <summary>
    /// Evaluates each SubModAttr for uniqueID, appends the results to the given dictionaries, and
    /// sums everything. CalMainModAttr uses it with uniqueID 0 for the accessory totals plus the
    /// suit and martial bonuses.
    /// </summary>
    public Dictionary<AttrType, float> CombineAttrDic(List<Dictionary<AttrType, float>> attrDicLst, List<SubModAttr> subModLst, int uniqueID)
    {
        Dictionary<AttrType, float> combineDic = new Dictionary<AttrType, float>();
        List<Dictionary<AttrType, float>> combineLst = new List<Dictionary<AttrType, float>>();
        combineLst.AddRange(attrDicLst);
        for (int i = 0, iMax = subModLst.Count; i < iMax; i++)
        {
            combineLst.Add(GetAttrValue(subModLst[i], uniqueID));
        }
        combineDic = CombineAttrDic(combineLst);
        return combineDic;
    }

    /// <summary>
    /// Only the m_ModAttrDic entry keyed by the sub-module's own type is evaluated; entries under
    /// other keys are ignored. Each CalAttrTypeArr type is read with _GetAttrValue, and only
    /// positive results are kept, so a type that sums to 0 or below is left out of the dictionary
    /// rather than stored as 0.
    /// </summary>
    public Dictionary<AttrType, float> GetAttrValue(SubModAttr subMod, int uniqueID = 0)
    {
        Dictionary<AttrType, float> attr = new Dictionary<AttrType, float>();
        AttrSubModType subModType = subMod.m_SubModType;
        foreach (var item in subMod.m_ModAttrDic)
        {
            if (subModType == item.Key)
            {
                for (int i = 0, iMax = CalAttrTypeArr.Length; i < iMax; i++)
                {
                    float value = _GetAttrValue(item.Value, CalAttrTypeArr[i], uniqueID);
                    if (value > 0)
                    {
                        if (!attr.ContainsKey(CalAttrTypeArr[i]))
                        {
                            attr.Add(CalAttrTypeArr[i], 0);
                        }
                        attr[CalAttrTypeArr[i]] += value;
                    }
                }
            }
        }
        return attr;
    }


    /// <summary>
    /// Uses the same read-out as GetAttrValue, but takes the owner filter from the sub-module's own
    /// m_UniqueID, and a null sub-module yields an empty dictionary.
    /// </summary>
    public Dictionary<AttrType, float> CalSubModAttrValueDic(SubModAttr subMod)
    {
        Dictionary<AttrType, float> attr = new Dictionary<AttrType, float>();
        if (subMod == null) { return attr; }
        AttrSubModType subModType = subMod.m_SubModType;
        Dictionary<AttrType, SubAttrStruct> subModDic = null;
        if (!subMod.m_ModAttrDic.TryGetValue(subModType, out subModDic))
        {
            return attr;
        }

        for (int i = 0, iMax = CalAttrTypeArr.Length; i < iMax; i++)
        {
            float value = _GetAttrValue(subModDic, CalAttrTypeArr[i], subMod.m_UniqueID);
            if (value > 0)
            {
                if (!attr.ContainsKey(CalAttrTypeArr[i]))
                {
                    attr.Add(CalAttrTypeArr[i], 0);
                }
                attr[CalAttrTypeArr[i]] += value;
            }
        }
        return attr;
    }

    /// <summary>
    /// 计算某一个主模块下面所有的子模块的属性
    /// </summary>
    /// <param name="mainModType"></param>
    /// <param name="subModLst"></param>
    /// <returns></returns>
    public Dictionary<AttrType, float> CalMainModAttrValue(AttrMainModType mainModType, List<SubModAttr> subModLst, int uniqueID = 0)
    {
        // Sums the CalAttrTypeArr values of the sub-modules in subModLst that belong to
        // mainModType, and skips the rest. A main module with no grouping entry is logged and
        // gives an empty result.
        Dictionary<AttrType, float> attr = new Dictionary<AttrType, float>();
        List<AttrSubModType> subModTypes = new List<AttrSubModType>();
        if (!Singleton<ProxyAttr>.Instance._MainModToSubModDic.TryGetValue(mainModType, out subModTypes))
        {
            Debug.LogError(string.Format("该主模块不包含任何子模块, 主模块为: {0}", mainModType.ToString()));
            return attr;
        }

        SubModAttr subMod = null;
        for (int i = 0, iMax = subModLst.Count; i < iMax; i++)
        {
            subMod = subModLst[i];
            if (subModTypes.Contains(subMod.m_SubModType))
            {
                Dictionary<AttrType, SubAttrStruct> subModDic = null;
                if (!subMod.m_ModAttrDic.TryGetValue(subMod.m_SubModType, out subModDic))
                {
                    continue;
                }

                for (int j = 0, jMax = CalAttrTypeArr.Length; j < jMax; j++)
                {
                    float value = _GetAttrValue(subModDic, CalAttrTypeArr[j], uniqueID);
                    if (value > 0)
                    {
                        if (!attr.ContainsKey(CalAttrTypeArr[j]))
                        {
                            attr.Add(CalAttrTypeArr[j], 0);
                        }
                        attr[CalAttrTypeArr[j]] += value;
                    }
                }
            }
        }
        return attr;
    }

    /// <summary>
    /// Returns the total for attrType among the values SubAttrStruct.GetTotalValue gives for
    /// uniqueID. For a rate-derived type, a missing base row gives 0 whatever the rate, and a
    /// missing rate row leaves the base unchanged, so base 200 with no rate row stays 200.
    /// </summary>
    private float _GetAttrValue(Dictionary<AttrType, SubAttrStruct> attrDic, AttrType attrType, int uniqueID)
    {
        float value = 0f;
        float baseAttr = 0f;
        float rateAttr = 0f;
        SubAttrStruct subAttrValue = null;
        AttrType[] attrTypes = null;
        if (Singleton<ProxyAttr>.Instance._RateAttrDic.TryGetValue(attrType, out attrTypes))
        {
            if (attrTypes.Length != 2)
            {
                Debug.LogError(string.Format("百分比计算的属性类型关系设置不正确: {0}", attrType));
                return 0f;
            }
            if (attrDic.TryGetValue(attrTypes[0], out subAttrValue))
            {
                baseAttr = subAttrValue.GetTotalValue(uniqueID);
            }
            if (attrDic.TryGetValue(attrTypes[1], out subAttrValue))
            {
                rateAttr = subAttrValue.GetTotalValue(uniqueID);
            }
            value = baseAttr * (1 + rateAttr);
        }
        else
        {
            if (attrDic.TryGetValue(attrType, out subAttrValue))
            {
                value = subAttrValue.GetTotalValue(uniqueID);
            }
            else
            {
                value = 0;
            }
        }
        return value;
    }

    /// <summary>
    /// 合并某一个武将的所有主属性
    /// </summary>
    /// <param name="toCombineLst"></param>
    /// <returns></returns>
    public Dictionary<AttrType, float> CombineMainModAttr(List<MainModAttr> toCombineLst)
    {
        // Adds up the already evaluated m_MainAttrDic of each MainModAttr, summing per AttrType.
        Dictionary<AttrType, float> combineDic = new Dictionary<AttrType, float>();
        MainModAttr combine = null;
        for (int i = 0, iMax = toCombineLst.Count; i < iMax; i++)
        {
            combine = toCombineLst[i];
            foreach (var item in combine.m_MainAttrDic)
            {
                if (!combineDic.ContainsKey(item.Key))
                {
                    combineDic.Add(item.Key, 0);
                }
                combineDic[item.Key] += item.Value;
            }
        }
        return combineDic;
    }

    /// <summary>
    /// 合并模块属性
    /// </summary>
    /// <param name="moduleAttrLst"></param>
    /// <returns></returns>
    public SubModAttr CombineModAttr(List<SubModAttr> moduleAttrLst, AttrSubModType combineType = AttrSubModType.Combine)
    {
        // A null or empty list gives an empty SubModAttr of combineType with unique id 0.
        if (moduleAttrLst == null || moduleAttrLst.Count == 0)
        {
            PGDebug.Log("合并属性列表为空或者数量为0");
            return new SubModAttr(combineType, string.Empty, 0);
        }

        // A single element is returned as it is, not copied, and keeps its own sub-module type
        // even when combineType is different.
        if (moduleAttrLst.Count == 1)
        {
            return moduleAttrLst[0];
        }

        SubModAttr combine = new SubModAttr(combineType);
        SubModAttr subModAttr = null;
        for (int i = 0, iMax = moduleAttrLst.Count; i < iMax; i++)
        {
            subModAttr = moduleAttrLst[i];
            foreach (var item in subModAttr.m_ModAttrDic)
            {
                // The first source to bring a sub-module key contributes its inner dictionary by
                // reference, so values from later sources are added into that same dictionary
                // object.
                if (!combine.m_ModAttrDic.ContainsKey(item.Key))
                {
                    combine.m_ModAttrDic.Add(item.Key, item.Value);
                    continue;
                }
                // Later sources are merged per attribute type and then per owner, with each
                // owner's value passed to AddValue under the same owner key.
                foreach (var attr in item.Value)
                {
                    if (!combine.m_ModAttrDic[item.Key].ContainsKey(attr.Key))
                    {
                        combine.m_ModAttrDic[item.Key].Add(attr.Key, new SubAttrStruct(attr.Key));
                    }
                    foreach (var ownerValue in attr.Value.m_AttrValueDic)
                    {
                        combine.m_ModAttrDic[item.Key][attr.Key].AddValue(ownerValue.Key, ownerValue.Value);
                    }
                }
            }
        }
        return combine;
    }

    /// <summary>
    /// 合并属性到目标属性集中
    /// </summary>
    /// <param name="targetMod"></param>
    /// <param name="toCombineLst"></param>
    /// <returns></returns>
    public SubModAttr CombineToTargetModAttr(SubModAttr targetMod, List<SubModAttr> toCombineLst)
    {
        // Merges into targetMod only the entries of the other sub-modules that are keyed by the
        // target's own type, and skips sources of the same type. Because GetAttrValue reads only
        // the own-type key, this is how related sub-modules affect the target. Nothing is merged
        // when targetMod has no entry under its own type. targetMod is changed in place and
        // returned.
        AttrSubModType subModType = targetMod.m_SubModType;
        SubModAttr subModAttr = null;
        for (int i = 0, iMax = toCombineLst.Count; i < iMax; i++)
        {
            subModAttr = toCombineLst[i];

            if (subModAttr.m_SubModType == subModType)
            {
                continue;
            }

            foreach (var item in subModAttr.m_ModAttrDic)
            {
                if (item.Key != subModType)
                {
                    continue;
                }

                foreach (var attr in item.Value)
                {
                    if (!targetMod.m_ModAttrDic.ContainsKey(subModType))
                    {
                        continue;
                    }
                    if (!targetMod.m_ModAttrDic[subModType].ContainsKey(attr.Key))
                    {
                        targetMod.m_ModAttrDic[subModType].Add(attr.Key, new SubAttrStruct(attr.Key));
                    }
                    foreach (var ownerValue in attr.Value.m_AttrValueDic)
                    {
                        targetMod.m_ModAttrDic[subModType][attr.Key].AddValue(ownerValue.Key, ownerValue.Value);
                    }
                }
            }

        }
        return targetMod;
    }

    #endregion

    #region 根据亲密度等级返回属性
    //玩家等级
    private SubModAttr _CalUserLv(object lv)
    {
        int userLv = Convert.ToInt32(lv);
        UserLevelData userLvData = DataManager.UserLevelData.GetObject(userLv);
        string attack = userLvData.BaseAttackAttr;
        string defence = userLvData.BaseDefenceAttr;
        string health = userLvData.BaseHealthAttr;
        string totalAttr = string.Format("{0}|{1}|{2}", attack, defence, health);
        return new SubModAttr(AttrSubModType.UserLv, totalAttr, 0);
    }

    //玩家等级
    private SubModAttr _CalCurUserLv()
    {
        // Uses the logged-in user's level from ProxyUser, so the User module always reflects the
        // current account.
        return _CalUserLv(ProxyUser.Instance.RecLogin.UserInfo.Lv);
    }

    //玩家等级
    private Dictionary<AttrType, float> _CalUserLvAttr()
    {
        SubModAttr subMod = _CalCurUserLv();
        return GetAttrValue(subMod, 0);
    }
    #endregion

    #region 侠客相关

    /// <summary>
    /// Runs the per-card calculator for every key of UserInfo.Cards and merges the results under
    /// subModType. With no cards the result is an empty SubModAttr.
    /// </summary>
    private SubModAttr _CallAllXiaKeAttrByType(AttrSubModType subModType)
    {
        Dictionary<int, EncryptInt> _cardsDict = ProxyUser.Instance.RecLogin.UserInfo.Cards;
        List<SubModAttr> modAttrLst = new List<SubModAttr>();
        foreach (var item in _cardsDict)
        {
            SubModAttr subModAttr = SingleSubAttrFuncDic[subModType].Invoke(item.Key);
            modAttrLst.Add(subModAttr);
        }
        return CombineModAttr(modAttrLst, subModType);
    }

    /// <summary>
    /// 侠客升星属性
    /// </summary>
    /// <param name="cardID"></param>
    /// <returns></returns>
    private SubModAttr _CalXiaKeStarAttr(object cardID)
    {
        // The card id is used both as the config key and as the owner id of the recorded values.
        int tmpCardID = Convert.ToInt32(cardID);
        int uniqueID = Convert.ToInt32(cardID);

        EncryptInt cardLv = 0;
        if (!ProxyUser.Instance.RecLogin.UserInfo.Cards.TryGetValue(uniqueID, out cardLv))
        {
            cardLv = 0;
        }

        SubModAttr cardLvSupMod;
        // A card missing from Cards is treated as level 0 and gives an empty sub-module that still
        // carries the card id as owner.
        if (cardLv == 0)
        {
            cardLvSupMod = new SubModAttr(AttrSubModType.XiaKeStar, string.Empty, tmpCardID);
        }
        else
        {
            CardData cardData = DataManager.CardData.GetObject(tmpCardID);
            // Star arrays are indexed at level − 1 + CardStarShowAdd, so level 3 with
            // CardStarShowAdd 1 reads index 3.
            string attack = cardData.BaseAtkAttrArr[cardLv - 1 + cardData.CardStarShowAdd];
            string defence = cardData.BaseDefAttrArr[cardLv - 1 + cardData.CardStarShowAdd];
            string health = cardData.BaseHPAttrArr[cardLv - 1 + cardData.CardStarShowAdd];
            // The crit and block entries come from fixed card fields and do not depend on the star
            // level.
            string critPriority = cardData.CritBasePriorityAttr;
            string critRate = cardData.CritBaseRateAttr;
            string defPriority = cardData.BlockBasePriorityAttr;
            string defRate = cardData.BlockBaseRateAttr;
            string totalAttr = string.Format("{0}|{1}|{2}|{3}|{4}|{5}|{6}", attack, defence, health, critPriority, critRate, defPriority, defRate);
            cardLvSupMod = new SubModAttr(AttrSubModType.XiaKeStar, totalAttr, tmpCardID);
        }
        return cardLvSupMod;
    }

    /// <summary>
    /// 侠客升星属性
    /// </summary>
    /// <returns></returns>
    private SubModAttr _CalAllXiaKeStarAttr()
    {
        return _CallAllXiaKeAttrByType(AttrSubModType.XiaKeStar);
    }

    /// <summary>
    /// 侠客进阶属性
    /// </summary>
    /// <param name="cardID"></param>
    /// <returns></returns>
    private SubModAttr _CalXiaKeStepAttr(object cardID)
    {
        int tmpCardID = Convert.ToInt32(cardID);
        int uniqueID = Convert.ToInt32(cardID);

        EncryptInt stepLevel = 0;
        SubModAttr subMod = null;
        // Step arrays are read at stepLevel − 1, so step 1 reads index 0. Step 0 or an absent card
        // gives an empty sub-module.
        if (ProxyUser.Instance.RecLogin.UserInfo.CardsStepInfo.TryGetValue(uniqueID, out stepLevel) && stepLevel > 0)
        {
            CardData cardData = DataManager.CardData.GetObject(tmpCardID);
            string attack = cardData.StepAttackValueAttrArr[stepLevel - 1];
            string defence = cardData.StepDefenceValueAttrArr[stepLevel - 1];
            string health = cardData.StepHealthValueAttrArr[stepLevel - 1];
            string totalAttr = string.Format("{0}|{1}|{2}", attack, defence, health);
            subMod = new SubModAttr(AttrSubModType.XiaKeStep, totalAttr, tmpCardID);
        }
        else
        {
            subMod = new SubModAttr(AttrSubModType.XiaKeStep, string.Empty, tmpCardID);
        }
        return subMod;
    }

    //侠客进阶属性集
    private SubModAttr _CalAllXiaKeStepAttr()
    {
        return _CallAllXiaKeAttrByType(AttrSubModType.XiaKeStep);
    }

    //侠客爆义属性
    private SubModAttr _CalXiaKeCollapseAttr(object cardID)
    {
        int tmpCardID = Convert.ToInt32(cardID);
        int uniqueID = Convert.ToInt32(cardID);

        EncryptInt cardLv = 0;
        SubModAttr subMod = null;
        CardData cardData = DataManager.CardData.GetObject(tmpCardID);
        // The bonus applies only when the card row exists and the card id is in
        // UnlockedBaoYiCards. BYAttrArr is read at indexes 0, 1 and 2 for attack, defence and
        // health.
        if (cardData != null && ProxyUser.Instance.RecLogin.UserInfo.UnlockedBaoYiCards.Contains(uniqueID))
        {
            string attack = cardData.BYAttrArr[0];
            string defence = cardData.BYAttrArr[1];
            string health = cardData.BYAttrArr[2];
            string totalAttr = string.Format("{0}|{1}|{2}", attack, defence, health);
            subMod = new SubModAttr(AttrSubModType.XiaKeCollapse, totalAttr, tmpCardID);
        }
        else
        {
            subMod = new SubModAttr(AttrSubModType.XiaKeCollapse, string.Empty, tmpCardID);
        }
        return subMod;
    }

    //侠客爆义属性集
    private SubModAttr _CalAllXiaKeCollapseAttr()
    {
        return _CallAllXiaKeAttrByType(AttrSubModType.XiaKeCollapse);
    }

    //侠客武器属性
    private SubModAttr _CalXiaKeWeapon(object cardID)
    {
        // Each fashion weapon of the card is computed with the card id as owner, so its values
        // count for this card, and then the weapons are merged.
        int uniqueID = Convert.ToInt32(cardID);
        byte characterID = Convert.ToByte(cardID);
        List<int> weaponList = FashionUtil.GetThisCardFashions(characterID, ItemType.Weapon);
        List<SubModAttr> addList = new List<SubModAttr>();

        for (int i = 0; i < weaponList.Count; i++)
        {
            addList.Add(_CalWeaponBaseWithID(weaponList[i], uniqueID));
        }

        SubModAttr combineSubMod = CombineModAttr(addList, AttrSubModType.XiaKeWeapon);
        SubModAttr subMod = new SubModAttr(AttrSubModType.XiaKeWeapon, string.Empty, uniqueID);

        // Entries are re-keyed from WeaponBase to XiaKeWeapon because GetAttrValue and
        // CombineToTargetModAttr look only at the key equal to the sub-module's own type. Left
        // under WeaponBase, the weapon values would be ignored.
        foreach (var item in combineSubMod.m_ModAttrDic)
        {
            if (item.Key == AttrSubModType.WeaponBase)
            {
                subMod.m_ModAttrDic.Add(AttrSubModType.XiaKeWeapon, item.Value);
            }
            else
            {
                subMod.m_ModAttrDic.Add(item.Key, item.Value);
            }
        }

        return subMod;
    }

    //侠客武器属性集
    private SubModAttr _CalAllXiaKeWeaponAttr()
    {
        return _CallAllXiaKeAttrByType(AttrSubModType.XiaKeWeapon);
    }

    //侠客皮肤属性
    private SubModAttr _CalXiaKeSkin(object cardID)
    {
        // Follows the same pattern as _CalXiaKeWeapon: skins get the card id as owner, and the
        // SkinBase key is renamed to XiaKeSkin so the values are read.
        int uniqueID = Convert.ToInt32(cardID);
        int characterID = Convert.ToInt32(cardID);
        List<int> skinList = FashionUtil.GetThisCardFashions(characterID, ItemType.Skin);
        List<SubModAttr> addList = new List<SubModAttr>();
        for (int i = 0; i < skinList.Count; i++)
        {
            addList.Add(_CalSkinBaseWithUniqueID(skinList[i], uniqueID));
        }

        SubModAttr combineSubMod = CombineModAttr(addList, AttrSubModType.XiaKeSkin);
        SubModAttr subMod = new SubModAttr(AttrSubModType.XiaKeSkin, string.Empty, uniqueID);
        foreach (var item in combineSubMod.m_ModAttrDic)
        {
            if (item.Key == AttrSubModType.SkinBase)
            {
                subMod.m_ModAttrDic.Add(AttrSubModType.XiaKeSkin, item.Value);
            }
            else
            {
                subMod.m_ModAttrDic.Add(item.Key, item.Value);
            }
        }

        return subMod;
    }

    //侠客皮肤属性集
    private SubModAttr _CalAllXiaKeSkinAttr()
    {
        return _CallAllXiaKeAttrByType(AttrSubModType.XiaKeSkin);
    }

    //侠客侠缘属性
    private SubModAttr _CalXiaYuan(object cardID)
    {
        // Gathers the bonus strings of every bond that includes the card, is fully collected, and
        // whose id is in HasGetXiaYuanIDList. Each string is followed by '|', and GetAttr skips
        // the resulting empty last segment.
        int tmpCardID = Convert.ToInt32(cardID);
        SubModAttr subMod = null;
        StringBuilder allAttr = new StringBuilder();
        foreach (var item in DataManager.CharacterBundData)
        {
            //如果侠客属于侠缘中的侠客并且侠缘已经被集齐
            if (item.CharacterGroupList.Contains(tmpCardID) && item.IsCollectFinish() &&
                ProxyUser.Instance.RecLogin.UserInfo.HasGetXiaYuanIDList.Contains(item.ID))
            {
                allAttr.Append(item.BandAttribute).Append('|');
            }
        }
        subMod = new SubModAttr(AttrSubModType.XiaYuan, allAttr.ToString(), tmpCardID);
        return subMod;
    }

    //侠客侠缘属性集
    private SubModAttr _CallAllXiaKeXiaYuanAttr()
    {
        // Unlike the per-card version, this checks only IsCollectFinish and records owner id 0.
        SubModAttr subMod = null;
        StringBuilder allAttr = new StringBuilder();
        foreach (var item in DataManager.CharacterBundData)
        {
            //如果侠缘中的侠客被完全集齐
            if (item.IsCollectFinish())
            {
                allAttr.Append(item.BandAttribute).Append('|');
            }
        }
        subMod = new SubModAttr(AttrSubModType.XiaYuan, allAttr.ToString(), 0);
        return subMod;
    }

    //侠客所有属性集
    private Dictionary<AttrType, float> _CalAllXiaKeAttr()
    {
        // Builds the XiaKe main module for every owned card, each with its related sub-modules
        // merged in, then sums their m_MainAttrDic values.
        Dictionary<AttrType, float> attrDic = new Dictionary<AttrType, float>();
        List<MainModAttr> mainModLst = new List<MainModAttr>();
        MainModAttr mainMod = null;
        Dictionary<int, EncryptInt> _cardsDict = ProxyUser.Instance.RecLogin.UserInfo.Cards;
        foreach (var item in _cardsDict)
        {
            mainMod = CalMainModAttr(AttrMainModType.XiaKe, item.Key);
            mainModLst.Add(mainMod);
        }
        attrDic = CombineMainModAttr(mainModLst);
        return attrDic;
    }
    #endregion
    #region 称号属性

    private SubModAttr _CalTitle(object lv)
    {
        // The argument is an IdentityFrame id. The row's six bonus strings are joined, and owner
        // id 0 is recorded.
        int temp = Convert.ToInt32(lv);
        IdentityFrame idf = DataManager.IdentityFrame.GetObject(temp);
        string attack = idf.AttackAddAttr;
        string defence = idf.DefenceAddAttr;
        string health = idf.HealthAddAttr;

        string damageAdd = idf.DamageAddAttr;
        string damageCut = idf.DamageReduceAttr;
        string criticalAdd = idf.CriticalAttr;
        
        string totalAttr = string.Format("{0}|{1}|{2}|{3}|{4}|{5}", attack, defence, health,damageAdd,damageCut,criticalAdd);
        return new SubModAttr(AttrSubModType.Title, totalAttr, 0);
    }

    #endregion

    #region 武器相关

    /// <summary>
    /// A missing weapon row gives an empty WeaponBase sub-module. Otherwise the base strings are
    /// first raised by polishing and then scaled by forging, in that order, so the forging rate
    /// also applies to the polishing bonus: 100 + 30 polish with rate 0.2 gives 156.
    /// </summary>
    private SubModAttr _CalWeaponBaseWithID(object weaponID, int uniqueID)
    {
        int tmpWeaponID = Convert.ToInt32(weaponID);
        WeaponData weaponData = DataManager.WeaponData.GetObject(tmpWeaponID, true);
        SubModAttr subMod = null;
        if (weaponData == null)
        {
            subMod = new SubModAttr(AttrSubModType.WeaponBase);
        }
        else
        {
            string attack = weaponData.AddAttackAttr;
            string defence = weaponData.AddDefenceAttr;
            string health = weaponData.AddHealthAttr;
            GetPolishAttr(tmpWeaponID, ref attack, ref defence, ref health);
            GetForgAttr(tmpWeaponID, ref attack, ref defence, ref health);
            string totalAttr = string.Format("{0}|{1}|{2}", attack, defence, health);
            subMod = new SubModAttr(AttrSubModType.WeaponBase, totalAttr, uniqueID);
        }
        return subMod;
    }

    /// <summary>
    /// For a standalone weapon the weapon id is also the owner id.
    /// </summary>
    private SubModAttr _CalWeaponBase(object weaponID)
    {
        int tmpWeaponID = Convert.ToInt32(weaponID);
        return _CalWeaponBaseWithID(weaponID, tmpWeaponID);
    }

    /// <summary>
    /// Does nothing when the weapon's fashion id is not in WeaponsDic. Otherwise each string is
    /// rebuilt as "id;sum" from rounded values, so "11;100" with polish "11;30" becomes "11;130".
    /// The id comes from the weapon string, and any owner fields or later '|' entries of the
    /// original are dropped.
    /// </summary>
    private void GetPolishAttr(int weaponID, ref string attack, ref string defanse, ref string hp)
    {
        var useInfo = ProxyUser.Instance.RecLogin.UserInfo;
        FashionData fashion = DataManager.GetFashionDataByFashionId(ItemType.Weapon, weaponID);
        NewItemData newItemData = DataManager.NewItemData.GetObject(fashion.ItemId);
        if (!useInfo.WeaponsDic.ContainsKey(fashion.Id))
            return;
        var weaponPolish = DataManager.GetWeaponPolishingDataByLevelAndQulity(useInfo.WeaponsDic[fashion.Id], newItemData.ItemQuality);
        attack = GetAttrID(attack) + ";" + (GetAttrIntValue(attack) + GetAttrIntValue(weaponPolish.AddAttackAttr));
        defanse = GetAttrID(defanse) + ";" + (GetAttrIntValue(defanse) + GetAttrIntValue(weaponPolish.AddDefenceAttr));
        hp = GetAttrID(hp) + ";" + (GetAttrIntValue(hp) + GetAttrIntValue(weaponPolish.AddHealthAttr));

    }

    /// <summary>
    /// Applies the forging add-rate of the soul linked to the weapon's card, but only when the
    /// soul's Weapon data contains the weapon id as text. Each rate is read with GetAttrValue and
    /// used as 1 + rate, so a rate of 0.2 turns "11;130" into "11;156".
    /// </summary>
    private void GetForgAttr(int weaponID, ref string attack, ref string defanse, ref string hp)
    {
        FashionData fashion = DataManager.GetFashionDataByFashionId(ItemType.Weapon, weaponID);
        CardData card = DataManager.CardData.GetObject(fashion.CharacterId);
        WeaponSoul weaponSoul = DataManager.WeaponSoul.GetObject(card.WeaponSoulId);
        WeaponForgingData weaponData = Singleton<ProxyWeapon>.Instance.GetWeaponForgingDataBySoulId(weaponSoul.ID);
        if (!weaponSoul.Weapon.Contains(weaponID.ToString()))
            return;
        attack = GetAttrConfigWithRate(attack, 1 + GetAttrValue(weaponData.BaseAttackAdd_Rate));
        defanse = GetAttrConfigWithRate(defanse, 1 + GetAttrValue(weaponData.BaseDefenceAdd_Rate));
        hp = GetAttrConfigWithRate(hp, 1 + GetAttrValue(weaponData.BaseHealthAdd_Rate));

        
    }

    #endregion
    #region 皮肤相关

    /// <summary>
    /// Works like _CalWeaponBaseWithID but without polishing or forging; a missing skin row gives
    /// an empty SkinBase sub-module.
    /// </summary>
    private SubModAttr _CalSkinBaseWithUniqueID(object skinID, int uniqueID)
    {
        int tmpSkinID = Convert.ToInt32(skinID);
        SkinData skinData = DataManager.SkinData.GetObject(tmpSkinID, true);
        SubModAttr subMod = null;
        if (skinData == null)
        {
            subMod = new SubModAttr(AttrSubModType.SkinBase);
        }
        else
        {
            string attack = skinData.AddAttackAttr;
            string defence = skinData.AddDefenceAttr;
            string health = skinData.AddHealthAttr;
            string totalAttr = string.Format("{0}|{1}|{2}", attack, defence, health);
            subMod = new SubModAttr(AttrSubModType.SkinBase, totalAttr, uniqueID);
        }
        return subMod;
    }

    private SubModAttr _CalSkinBase(object skinID)
    {
        int tmpSkinID = Convert.ToInt32(skinID);
        return _CalSkinBaseWithUniqueID(skinID, tmpSkinID);
    }

    #endregion
    #region 装备相关属性计算方法

    /// <summary>
    /// 装备强化
    /// </summary>
    /// <param name="equipID"></param>
    /// <returns></returns>
    private SubModAttr _CalEquipStrengthenByLv(int equipID, int strengthenLv)
    {
        SubModAttr subMod = new SubModAttr(AttrSubModType.EquipStrengthen);
        subMod.m_ModAttrDic.Add(AttrSubModType.EquipStrengthen, new Dictionary<AttrType, SubAttrStruct>());
        subMod.m_ModAttrDic[AttrSubModType.EquipStrengthen].Add(AttrType.BaseAttack, new SubAttrStruct(AttrType.BaseAttack, 100));
        subMod.m_ModAttrDic[AttrSubModType.EquipStrengthen].Add(AttrType.Crit, new SubAttrStruct(AttrType.Crit, 100));
        return subMod;
    }

    /// <summary>
    /// 装备强化
    /// </summary>
    /// <param name="equipID"></param>
    /// <returns></returns>
    private SubModAttr _CalEquipStrengthen(object equipID)
    {
        // The strengthen level comes from UserInfo.Equip, or 0 when the equipment is absent, and
        // selects the EquipUpgradeData row. That row's values are scaled by the equipment's own
        // level rates, so upgrade attack 50 with LevelAttackAddRate 1.2 gives 60. A missing
        // equipment or upgrade row gives an empty sub-module.
        int tmpEquipID = Convert.ToInt32(equipID);
        EncryptInt strengthenLv = 0;
        if (!ProxyUser.Instance.RecLogin.UserInfo.Equip.TryGetValue(tmpEquipID, out strengthenLv))
        {
            strengthenLv = 0;
        }

        EquipData equipData = DataManager.EquipData.GetObject(tmpEquipID);
        SubModAttr subMod = null;
        if (equipData == null)
        {
            subMod = new SubModAttr(AttrSubModType.EquipStrengthen);
        }
        else
        {
            EquipUpgradeData equipUpgradeData = DataManager.EquipUpgradeData.GetObject(strengthenLv);
            if (equipUpgradeData == null)
            {
                subMod = new SubModAttr(AttrSubModType.EquipStrengthen);
            }
            else
            {
                string attack = GetAttrConfigWithRate(equipUpgradeData.AttackAddAttr, equipData.LevelAttackAddRate);
                string defence = GetAttrConfigWithRate(equipUpgradeData.DefenceAddAttr, equipData.LevelDefenceAddRate);
                string health = GetAttrConfigWithRate(equipUpgradeData.HealthAddAttr, equipData.LevelHealthAddRate);
                string totalAttr = string.Format("{0}|{1}|{2}", attack, defence, health);
                subMod = new SubModAttr(AttrSubModType.EquipStrengthen, totalAttr, tmpEquipID);
            }
        }
        return subMod;

    }

    /// <summary>
    /// 装备强化
    /// </summary>
    /// <returns></returns>
    private SubModAttr _CalAllEquipStrengthen()
    {
        // Every key of UserInfo.Equip is included whatever its level. The initial empty SubModAttr
        // is replaced by the merged result.
        SubModAttr subMod = new SubModAttr(AttrSubModType.EquipStrengthen);
        List<SubModAttr> strengthenLst = new List<SubModAttr>();
        var enumerator = ProxyUser.Instance.RecLogin.UserInfo.Equip.GetEnumerator();
        while (enumerator.MoveNext())
        {
            var kvp = enumerator.Current;
            strengthenLst.Add(_CalEquipStrengthen(kvp.Key));
        }
        subMod = CombineModAttr(strengthenLst, AttrSubModType.EquipStrengthen);
        return subMod;
    }

    /// <summary>
    /// 装备进阶
    /// </summary>
    /// <param name="equipID"></param>
    /// <returns></returns>
    private SubModAttr _CalEquipStep(object equipID)
    {
        int tmpEquipID = Convert.ToInt32(equipID);
        SubModAttr subMod = null;
        EquipData equipData = DataManager.EquipData.GetObject(tmpEquipID);
        if (equipData == null)
        {
            subMod = new SubModAttr(AttrSubModType.EquipStep);
        }
        else
        {
            // Step bonuses come straight from the equipment row without any level lookup, and the
            // equipment id is the owner.
            string attack = equipData.AttackAddAttr;
            string defence = equipData.DefenceAddAttr;
            string health = equipData.HealthAddAttr;
            string totalAttr = string.Format("{0}|{1}|{2}", attack, defence, health);
            subMod = new SubModAttr(AttrSubModType.EquipStep, totalAttr, tmpEquipID);
        }
        return subMod;
    }

    /// <summary>
    /// 装备进阶
    /// </summary>
    /// <returns></returns>
    private SubModAttr _CalAllEquipStep()
    {
        SubModAttr subMod = new SubModAttr(AttrSubModType.EquipStep);
        List<SubModAttr> stepLst = new List<SubModAttr>();
        var enumerator = ProxyUser.Instance.RecLogin.UserInfo.Equip.GetEnumerator();
        while (enumerator.MoveNext())
        {
            var kvp = enumerator.Current;
            stepLst.Add(_CalEquipStep(kvp.Key));
        }
        subMod = CombineModAttr(stepLst, AttrSubModType.EquipStep);
        return subMod;
    }

    //装备所有属性集
    private Dictionary<AttrType, float> _CalAllEquipAttr()
    {
        // Builds one Equip main module per owned equipment, each with related sub-modules merged
        // in, then sums them.
        Dictionary<AttrType, float> attrDic = new Dictionary<AttrType, float>();
        List<MainModAttr> mainModLst = new List<MainModAttr>();
        MainModAttr mainMod = null;
        Dictionary<int, EncryptInt> equips = ProxyUser.Instance.RecLogin.UserInfo.Equip;
        foreach (var item in equips)
        {
            mainMod = CalMainModAttr(AttrMainModType.Equip, item.Key);
            mainModLst.Add(mainMod);
        }
        attrDic = CombineMainModAttr(mainModLst);
        return attrDic;
    }
    #endregion
    #region 武功相关属性计算方法

    /// <summary>
    /// 武功升级属性变化
    /// </summary>
    /// <param name="wuGongID"></param>
    /// <returns></returns>
    private SubModAttr _CalWuGongUpgradeByLv(int wuGongID, int upgradeLv)
    {
        SubModAttr subMod = null;
        // Level 0 gives an empty sub-module. When either the WuGong row or the upgrade row is
        // missing, the method returns null and callers receive that null.
        if (upgradeLv == 0)
        {
            subMod = new SubModAttr(AttrSubModType.WuGongUpgrade);
            return subMod;
        }

        WuGongData wuGongData = DataManager.WuGongData.GetObject(wuGongID);
        WuGongUpgradeData wuGongUpgradeData = DataManager.WuGongUpgradeData.GetObject(upgradeLv);
        if (wuGongData != null && wuGongUpgradeData != null)
        {
            // Level bonuses are scaled by the WuGong's own rates, in the same way as equipment
            // strengthening.
            string attack = GetAttrConfigWithRate(wuGongUpgradeData.AttackAddAttr, wuGongData.LevelAttackAddRate);
            string defence = GetAttrConfigWithRate(wuGongUpgradeData.DefenceAddAttr, wuGongData.LevelDefenceAddRate);
            string health = GetAttrConfigWithRate(wuGongUpgradeData.HealthAddAttr, wuGongData.LevelHealthAddRate);
            string totalAttr = string.Format("{0}|{1}|{2}", attack, defence, health);
            subMod = new SubModAttr(AttrSubModType.WuGongUpgrade, totalAttr, wuGongID);
        }
        return subMod;
    }

    private SubModAttr _CalWuGongUpgrade(object wuGongID)
    {
        int tmpWuGongID = Convert.ToInt32(wuGongID);
        EncryptInt upgradeLv = 0;
        // A WuGong not in UserInfo.WuGong gives an empty sub-module without reading any config.
        if (ProxyUser.Instance.RecLogin.UserInfo.WuGong.TryGetValue(tmpWuGongID, out upgradeLv))
        {
            return _CalWuGongUpgradeByLv(tmpWuGongID, upgradeLv);
        }
        else
        {
            return new SubModAttr(AttrSubModType.WuGongUpgrade);
        }
    }

    private SubModAttr _CalAllWuGongUpgrade()
    {
        SubModAttr subMod = new SubModAttr(AttrSubModType.WuGongUpgrade);
        List<SubModAttr> upgradeLst = new List<SubModAttr>();
        var enumerator = ProxyUser.Instance.RecLogin.UserInfo.WuGong.GetEnumerator();
        while (enumerator.MoveNext())
        {
            var kvp = enumerator.Current;
            upgradeLst.Add(_CalWuGongUpgrade(kvp.Key));
        }
        subMod = CombineModAttr(upgradeLst, AttrSubModType.WuGongUpgrade);
        return subMod;
    }

    /// <summary>
    /// 武功升阶
    /// </summary>
    /// <param name="wuGongID"></param>
    private SubModAttr _CalWuGongStep(object wuGongID)
    {
        int tmpWuGongID = Convert.ToInt32(wuGongID);

        return new SubModAttr(AttrSubModType.WuGongStep);
    }

    private SubModAttr _CalAllWuGongStep()
    {
        SubModAttr subMod = new SubModAttr(AttrSubModType.WuGongStep);
        List<SubModAttr> stepLst = new List<SubModAttr>();
        var enumerator = ProxyUser.Instance.RecLogin.UserInfo.WuGong.GetEnumerator();
        while (enumerator.MoveNext())
        {
            var kvp = enumerator.Current;
            stepLst.Add(_CalWuGongStep(kvp.Key));
        }
        subMod = CombineModAttr(stepLst, AttrSubModType.WuGongStep);
        return subMod;
    }

    /// <summary>
    /// 武功的总属性
    /// </summary>
    /// <returns></returns>
    private Dictionary<AttrType, float> _CalAllWuGongAttr()
    {
        // Builds one WuGong main module per owned WuGong, keyed by the WuGong id, then sums them.
        Dictionary<AttrType, float> attrDic = new Dictionary<AttrType, float>();
        List<MainModAttr> mainModLst = new List<MainModAttr>();
        MainModAttr mainMod = null;
        Dictionary<int, EncryptInt> wuGong = ProxyUser.Instance.RecLogin.UserInfo.WuGong;
        foreach (var item in wuGong)
        {
            mainMod = CalMainModAttr(AttrMainModType.WuGong, item.Key);
            mainModLst.Add(mainMod);
        }
        attrDic = CombineMainModAttr(mainModLst);
        return attrDic;
    }

    #endregion

    #region 称号总属性

    /// <summary>
    /// 称号的总属性
    /// </summary>
    /// <returns></returns>
    private Dictionary<AttrType, float> _CalAllTitleAttr()
    {
        // Each owned limited good of type 8500 is mapped through GetIdentityFrameByItemId to an
        // IdentityFrame id. That id becomes the unique id of its Title main module.
        Dictionary<AttrType, float> attrDic = new Dictionary<AttrType, float>();
        List<MainModAttr> mainModLst = new List<MainModAttr>();
        MainModAttr mainMod = null;
        Dictionary<int, List<LimitedGoods>> dic = Common.GetLimitedGoodsByType(8500);


        foreach (var item in dic)
        {
            mainMod = CalMainModAttr(AttrMainModType.Title, DataManager.GetIdentityFrameByItemId(item.Key).ID);
            mainModLst.Add(mainMod);
        }
        attrDic = CombineMainModAttr(mainModLst);
        return attrDic;
    }

    #endregion
    #region 魂石相关
    public SubModAttr CalHunShi(HunShiInfo hunShiInfo)
    {
        // Builds the HunShi sub-module from a HunShiInfo, using the info's Id as owner. When no
        // matching HunShiData exists, the result is an empty sub-module.
        HunShiData hunShiData = DataManager.GetHunShiDataByHunShiInfo(hunShiInfo);
        SubModAttr subMod = null;
        if (hunShiData == null)
        {
            subMod = new SubModAttr(AttrSubModType.HunShi);
        }
        else
        {
            string attack = hunShiData.AddAttackAttr;
            string defence = hunShiData.AddDefenceAttr;
            string health = hunShiData.AddHealthAttr;
            string totalAttr = string.Format("{0}|{1}|{2}", attack, defence, health);
            subMod = new SubModAttr(AttrSubModType.HunShi, totalAttr, hunShiInfo.Id);
        }
        return subMod;
    }

    /// <summary>
    /// 魂石属性
    /// </summary>
    /// <param name="instanceID"></param>
    /// <returns></returns>
    private SubModAttr _CalUsedHunShi(object instanceID)
    {
        int tmpInsID = Convert.ToInt32(instanceID);
        SubModAttr subMod = null;
        HunShiInfo hunShiInfo;
        // An instance id not in UsedHunShiInfos gives an empty sub-module.
        if (!ProxyUser.Instance.RecLogin.UserInfo.UsedHunShiInfos.TryGetValue(tmpInsID, out hunShiInfo))
        {
            subMod = new SubModAttr(AttrSubModType.HunShi);
            return subMod;
        }

        return CalHunShi(hunShiInfo);
    }

    /// <summary>
    /// 魂石属性集
    /// </summary>
    /// <returns></returns>
    private SubModAttr _CalAllUsedHunShi()
    {
        SubModAttr subMod = new SubModAttr(AttrSubModType.HunShi);
        List<SubModAttr> hunshiLst = new List<SubModAttr>();
        var enumerator = ProxyUser.Instance.RecLogin.UserInfo.UsedHunShiInfos.GetEnumerator();
        while (enumerator.MoveNext())
        {
            var kvp = enumerator.Current;
            // The total uses the stored HunShiInfo values directly instead of looking each one up
            // again by key.
            hunshiLst.Add(CalHunShi(kvp.Value));
        }
        subMod = CombineModAttr(hunshiLst, AttrSubModType.HunShi);
        return subMod;
    }

    /// <summary>
    /// 魂石属性的总属性
    /// </summary>
    /// <returns></returns>
    private Dictionary<AttrType, float> _CalAllHunShiAttr()
    {
        // Main modules are keyed by the UsedHunShiInfos instance ids, so _CalUsedHunShi can find
        // each of them again.
        Dictionary<AttrType, float> attrDic = new Dictionary<AttrType, float>();
        List<MainModAttr> mainModLst = new List<MainModAttr>();
        MainModAttr mainMod = null;
        Dictionary<int, HunShiInfo> hunShiDic = ProxyUser.Instance.RecLogin.UserInfo.UsedHunShiInfos;
        foreach (var item in hunShiDic)
        {
            mainMod = CalMainModAttr(AttrMainModType.HunShi, item.Key);
            mainModLst.Add(mainMod);
        }
        attrDic = CombineMainModAttr(mainModLst);
        return attrDic;
    }
    #endregion

    #region 美人珍宝相关

    private SubModAttr _CalLiking(object likingID)
    {
        SubModAttr subMod = null;
        int tmpLikingID = Convert.ToInt32(likingID);
        // An unknown id gives an empty sub-module. Otherwise the Liking value, cast to int,
        // selects the LikingLvData row, and a missing row also gives an empty sub-module.
        if (!ProxyUser.Instance.RecLogin.UserInfo.BeautyInfo.ContainsKey(tmpLikingID))
        {
            subMod = new SubModAttr(AttrSubModType.LikingLv);
        }
        else
        {
            LikingLvData likingLvData = DataManager.GetLikingLvData((int)ProxyUser.Instance.RecLogin.UserInfo.BeautyInfo[tmpLikingID].Liking);

            if (likingLvData == null)
            {
                subMod = new SubModAttr(AttrSubModType.LikingLv);
            }
            else
            {
                string attack = likingLvData.AttackAddAttr;
                string defence = likingLvData.DefenceAddAttr;
                string health = likingLvData.HealthAddAttr;
                string totalAttr = string.Format("{0}|{1}|{2}", attack, defence, health);
                subMod = new SubModAttr(AttrSubModType.LikingLv, totalAttr, tmpLikingID);
            }
        }
        return subMod;
    }

    private SubModAttr _CalAllLiking()
    {
        // _CalLiking itself does not test IsActive, so the active filter lives here and in
        // _CalAllLikingAttr.
        List<SubModAttr> subModLst = new List<SubModAttr>();
        var enumerator = ProxyUser.Instance.RecLogin.UserInfo.BeautyInfo.GetEnumerator();
        while (enumerator.MoveNext())
        {
            var kvp = enumerator.Current;
            //未解锁的美人无任何属性
            if (!kvp.Value.IsActive) { continue; }
            subModLst.Add(_CalLiking(kvp.Key));
        }
        return CombineModAttr(subModLst, AttrSubModType.LikingLv);
    }

    /// <summary>
    /// 美人珍宝的总属性
    /// </summary>
    /// <returns></returns>
    private Dictionary<AttrType, float> _CalAllLikingAttr()
    {
        Dictionary<AttrType, float> attrDic = new Dictionary<AttrType, float>();
        List<MainModAttr> mainModLst = new List<MainModAttr>();
        MainModAttr mainMod = null;
        Dictionary<int, BeautyInfo> likingDic = ProxyUser.Instance.RecLogin.UserInfo.BeautyInfo;
        foreach (var item in likingDic)
        {
            //未解锁的美人无任何属性
            if (!item.Value.IsActive) { continue; }
            mainMod = CalMainModAttr(AttrMainModType.Liking, item.Key);
            mainModLst.Add(mainMod);
        }
        attrDic = CombineMainModAttr(mainModLst);
        return attrDic;
    }
    #endregion

    #region 饰品相关

    private SubModAttr _CallAllAccAttrByType(AttrSubModType subModType)
    {
        // Runs the per-instance calculator for each equipped accessory returned by
        // ProxyAccessoryUser, passing its InstanceID, and merges the results under subModType.
        List<SubModAttr> modAttrLst = new List<SubModAttr>();
        List<AccessorySavaInfo> accEquipLst = Singleton<ProxyAccessoryUser>.Instance.GetEquipAccessorysData();
        for (int i = 0, iMax = accEquipLst.Count; i < iMax; i++)
        {
            modAttrLst.Add(SingleSubAttrFuncDic[subModType].Invoke(accEquipLst[i].InstanceID));
        }
        return CombineModAttr(modAttrLst, subModType);
    }

    /// <summary>
    /// 饰品基础属性
    /// </summary>
    /// <param name="instanceID"></param>
    /// <returns></returns>
    private SubModAttr _CalAccBase(object instanceID)
    {
        SubModAttr subMod = null;
        int tmpInsID = Convert.ToInt32(instanceID);
        AccessorySavaInfo savaInfo = null;
        // An instance id not in AccessorysDic gives an empty sub-module. Otherwise base attack,
        // defence and health come from the accessory row, with the instance id as owner.
        if (!ProxyUser.Instance.RecLogin.UserInfo.AccessorySummaryData.AccessorysDic.TryGetValue(tmpInsID, out savaInfo))
        {
            subMod = new SubModAttr(AttrSubModType.AccBase);
        }
        else
        {
            AccessoryData accData = DataManager.GetAccessoryDataById(savaInfo.AccessoryID);
            string attack = accData.BasicsAttackAttr;
            string defence = accData.BasicsDefenceAttr;
            string health = accData.BasicsHealthAttr;
            string totalAttr = string.Format("{0}|{1}|{2}", attack, defence, health);
            subMod = new SubModAttr(AttrSubModType.AccBase, totalAttr, tmpInsID);
        }
        return subMod;
    }

    private SubModAttr _CalAllAccBase()
    {
        return _CallAllAccAttrByType(AttrSubModType.AccBase);
    }

    /// <summary>
    /// 饰品精炼
    /// </summary>
    /// <param name="instanceID"></param>
    /// <returns></returns>
    private SubModAttr _CalAccRefine(object instanceID)
    {
        SubModAttr subMod = null;
        int tmpInsID = Convert.ToInt32(instanceID);
        AccessorySavaInfo savaInfo = null;
        if (!ProxyUser.Instance.RecLogin.UserInfo.AccessorySummaryData.AccessorysDic.TryGetValue(tmpInsID, out savaInfo))
        {
            subMod = new SubModAttr(AttrSubModType.AccRefine);
        }
        else
        {
            AccessoryData accData = DataManager.GetAccessoryDataById(savaInfo.AccessoryID);
            // The refine level is derived from the accumulated experience by ProxyAccessoryUser.
            // The refining row for that level is then scaled by the accessory's level rates.
            int refineLv = Singleton<ProxyAccessoryUser>.Instance.GetRefineLevelByExp((int)savaInfo.CurExp, savaInfo.AccessoryID);
            AccessoryRefiningData refineData = DataManager.GetAccessoryUpgradeDataByLevel(refineLv);
            AccessoryAwakeData awakeData = DataManager.GetAccessoryAwakeDataByStar(savaInfo.AwakeLevel);
            string attack = GetAttrConfigWithRate(refineData.AttackAddAttr, accData.LevelAttackAddRate);
            string defence = GetAttrConfigWithRate(refineData.DefenceAddAttr, accData.LevelDefenceAddRate);
            string health = GetAttrConfigWithRate(refineData.HealthAddAttr, accData.LevelHealthAddRate);
            string totalAttr = string.Format("{0}|{1}|{2}", attack, defence, health);
            subMod = new SubModAttr(AttrSubModType.AccRefine, totalAttr, tmpInsID);
        }
        return subMod;
    }

    private SubModAttr _CalAllAccRefine()
    {
        return _CallAllAccAttrByType(AttrSubModType.AccRefine);
    }

    private SubModAttr _CalAccQuench(object instanceID)
    {
        int tmpInsID = Convert.ToInt32(instanceID);
        SubModAttr subMod = null;
        AccessorySavaInfo savaInfo = null;
        if (!ProxyUser.Instance.RecLogin.UserInfo.AccessorySummaryData.AccessorysDic.TryGetValue(tmpInsID, out savaInfo))
        {
            subMod = new SubModAttr(AttrSubModType.AccQuench);
        }
        else
        {
            // Each potential is multiplied by a static ratio truncated to int and written under
            // the fixed attribute ids declared here. A potential of 4 with a ratio of 2.7 gives 4
            // * 2 = 8.
            int attackID = 7301;
            int defenceID = 7303;
            int hpID = 7305;
            string attack = attackID + ";" + savaInfo.AttackPotential * (int)Common.GetStaticData(StaticDataEnum.GONGJIQIANLIZHI_BILI);
            string defence = defenceID + ";" + savaInfo.DefensePotential * (int)Common.GetStaticData(StaticDataEnum.FANGYUQIANLIZHI_BILI);
            string hp = hpID + ";" + savaInfo.HpPotential * (int)Common.GetStaticData(StaticDataEnum.XULIANGQIANLIZHI_BILI);
            string totalAttr = string.Format("{0}|{1}|{2}", attack, defence, hp);
            subMod = new SubModAttr(AttrSubModType.AccQuench, totalAttr, tmpInsID);
        }
        return subMod;
    }

    private SubModAttr _CalAllAccQuench()
    {
        return _CallAllAccAttrByType(AttrSubModType.AccQuench);
    }

    private SubModAttr _CalAccAwaken(object instanceID)
    {
        int tmpInsID = Convert.ToInt32(instanceID);
        SubModAttr subMod = null;
        AccessorySavaInfo savaInfo = null;
        if (!ProxyUser.Instance.RecLogin.UserInfo.AccessorySummaryData.AccessorysDic.TryGetValue(tmpInsID, out savaInfo))
        {
            subMod = new SubModAttr(AttrSubModType.AccAwaken);
        }
        else
        {
            AccessoryData accData = DataManager.GetAccessoryDataById(savaInfo.AccessoryID);
            AccessoryAwakeData awakeData = DataManager.GetAccessoryAwakeDataByStar(savaInfo.AwakeLevel);
            // A missing accessory row or awake row gives an empty sub-module.
            if (accData == null || awakeData == null)
            {
                subMod = new SubModAttr(AttrSubModType.AccAwaken);
            }
            else
            {
                // The awake row's refine bonus is added as it is, while attack, defence and health
                // are scaled by the accessory's awake rates.
                string refine = awakeData.AccessoryRefineAddAttr;
                string attack = GetAttrConfigWithRate(awakeData.AttackAddAttr, accData.AwakeAttackAddRate);
                string defence = GetAttrConfigWithRate(awakeData.DefenceAddAttr, accData.AwakeDefenceAddRate);
                string health = GetAttrConfigWithRate(awakeData.HealthAddAttr, accData.AwakelHealthAddRate);
                string totalAttr = string.Format("{0}|{1}|{2}|{3}", attack, defence, health, refine);
                subMod = new SubModAttr(AttrSubModType.AccAwaken, totalAttr, tmpInsID);
            }
        }
        return subMod;
    }

    private SubModAttr _CalAllAccAwaken()
    {
        return _CallAllAccAttrByType(AttrSubModType.AccAwaken);
    }

    private Dictionary<AttrType, float> _CalAllAccAttr()
    {
        // Builds one Accessory main module per equipped accessory, with InstanceID as the unique
        // id, then sums them.
        Dictionary<AttrType, float> attrDic = new Dictionary<AttrType, float>();
        List<MainModAttr> mainModLst = new List<MainModAttr>();
        List<AccessorySavaInfo> accEquipLst = Singleton<ProxyAccessoryUser>.Instance.GetEquipAccessorysData();
        for (int i = 0, iMax = accEquipLst.Count; i < iMax; i++)
        {
            MainModAttr mainMod = CalMainModAttr(AttrMainModType.Accessory, accEquipLst[i].InstanceID);
            mainModLst.Add(mainMod);
        }
        attrDic = CombineMainModAttr(mainModLst);
        return attrDic;
    }

    private SubModAttr _CalAllAccSuit()
    {
        // Groups the equipped accessories by suit type and lists their accessory types, so two
        // pieces of the same type both count. The strings of each qualifying SuitData row are
        // appended with '|', including a trailing one that GetAttr skips. Owner id 0 is recorded.
        List<AccessorySavaInfo> accEquipLst = Singleton<ProxyAccessoryUser>.Instance.GetEquipAccessorysData();
        Dictionary<SuitType, List<AccessoryType>> info = new Dictionary<SuitType, List<AccessoryType>>();
        for (int i = 0; i < accEquipLst.Count; i++)
        {
            AccessoryData data = DataManager.GetAccessoryDataById(accEquipLst[i].AccessoryID);
            if (info.ContainsKey(data.SuitType))
            {
                info[data.SuitType].Add(data.AccessoryType);
            }
            else
            {
                List<AccessoryType> accessoryList = new List<AccessoryType>();
                accessoryList.Add(data.AccessoryType);
                info.Add(data.SuitType, accessoryList);
            }
        }
        StringBuilder sb = new StringBuilder();
        foreach (var item in info)
        {
            // A suit with one piece gives nothing. With three pieces only the row for count 3 is
            // used, not the rows for 2 and 3 together.
            if (item.Value.Count >= 2)
            {
                SuitData suitData = DataManager.GetSuitDataByTypeAndNum(item.Key, item.Value.Count);
                if (suitData != null)
                {
                    string suit = string.Format("{0}|{1}|{2}|{3}|{4}|{5}|{6}|", suitData.AttackAddAttr, suitData.DefenceAddAttr, suitData.HealthAddAttr, suitData.CriticalAttr,
                        suitData.DamageAddAttr, suitData.DamageReduceAttr, suitData.ConfrontCriticalAttr);
                    sb.Append(suit);
                }
            }
        }
        return new SubModAttr(AttrSubModType.AccSuit, sb.ToString(), 0);
    }

    /// <summary>
    /// 饰品武功加成
    /// </summary>
    /// <returns></returns>
    private SubModAttr _CalAllMartialRefine()
    {
        // The bonus level is what GetCurRefineGongMinLevel returns for the equipped set. With no
        // MartialData row for that level, the attribute string stays empty.
        List<AccessorySavaInfo> accEquipLst = Singleton<ProxyAccessoryUser>.Instance.GetEquipAccessorysData();
        int lv = Singleton<ProxyAccessoryUser>.Instance.GetCurRefineGongMinLevel(accEquipLst);
        MartialData martialData = DataManager.GetMartialDataByLevel(lv, MartialType.JingLian);
        string attr = string.Empty;
        if (martialData != null)
        {
            attr = string.Format("{0}|{1}|{2}|{3}|{4}", martialData.AttackAddAttr, martialData.DefenceAddAttr, martialData.HealthAddAttr, martialData.DamageAddAttr, martialData.DamageReduceAttr);
        }
        return new SubModAttr(AttrSubModType.MartialAccRefine, attr, 0);
    }

    private SubModAttr _CalAllMartialAwaken()
    {
        // Uses the same pattern as _CalAllMartialRefine, with the awakening level and the JueXing
        // martial table.
        List<AccessorySavaInfo> accEquipLst = Singleton<ProxyAccessoryUser>.Instance.GetEquipAccessorysData();
        int lv = Singleton<ProxyAccessoryUser>.Instance.GetCurJueXingGongMinLevel(accEquipLst);
        MartialData martialData = DataManager.GetMartialDataByLevel(lv, MartialType.JueXing);
        string attr = string.Empty;
        if (martialData != null)
        {
            attr = string.Format("{0}|{1}|{2}|{3}|{4}", martialData.AttackAddAttr, martialData.DefenceAddAttr, martialData.HealthAddAttr, martialData.DamageAddAttr, martialData.DamageReduceAttr);
        }
        return new SubModAttr(AttrSubModType.MartialAccAwaken, attr, 0);
    }


    #endregion

    #region 称号

    private SubModAttr _CalAllTitle()
    {
        // Returns the cached merge when it exists. The cache is set below and cleared only by
        // _ClearCache at the start of CalculateTotalAttr, so title changes after that point are
        // not seen until the next total pass.
        if (m_CachedTitleSubModAttr != null)
        {
            return m_CachedTitleSubModAttr;
        }

        Dictionary<int, List<LimitedGoods>> dic = Common.GetLimitedGoodsByType(8500);
        List<SubModAttr> indentityAttrLst = new List<SubModAttr>();
        foreach (var item in dic)
        {
            indentityAttrLst.Add(_CalTitle(DataManager.GetIdentityFrameByItemId(item.Key).ID));
        }
        m_CachedTitleSubModAttr = CombineModAttr(indentityAttrLst, AttrSubModType.Title);
        return m_CachedTitleSubModAttr;
    }

    #endregion

    #region 擂台装备属性

    private string _CalRoyalDuelBuffAttrConfig()
    {
        // Writes each current buff as "key;value|", so {101: 0.05} becomes "101;0.05|". Without
        // login data or a RoyalDuelSaveInfo the string is empty.
        StringBuilder sb = new StringBuilder();
        if (ProxyUser.Instance.RecLogin != null && ProxyUser.Instance.RecLogin.UserInfo.RoyalDuelSaveInfo != null)
        {
            Dictionary<int, float> curBuffDic = ProxyUser.Instance.RecLogin.UserInfo.RoyalDuelSaveInfo.CurBuffDatas;
            var enumerator = curBuffDic.GetEnumerator();
            while (enumerator.MoveNext())
            {
                var kvp = enumerator.Current;
                sb.Append(string.Format("{0};{1}|", kvp.Key, kvp.Value));
            }
        }
        return sb.ToString();
    }

    private SubModAttr _CalRoyalDuelBuff(object cardID)
    {
        // The argument is ignored; every id receives the same buff string.
        SubModAttr subMod = null;
        string totalAttr = _CalRoyalDuelBuffAttrConfig();
        subMod = new SubModAttr(AttrSubModType.RoyalDuelBuff, totalAttr);
        return subMod;
    }

    private SubModAttr _CalAllRoyalDuelBuff()
    {
        SubModAttr subMod = null;
        string totalAttr = _CalRoyalDuelBuffAttrConfig();
        subMod = new SubModAttr(AttrSubModType.RoyalDuelBuff, totalAttr);
        return subMod;
    }

    #endregion
    /// <summary>
    /// 计算影响某一个子模块属性改变的子模块
    /// </summary>
    /// <param name="uniqueID"></param>
    /// <param name="subModType"></param>
    public SubModAttr GetSubModRefAttr(object uniqueID, AttrSubModType subModType)
    {
        // Computes the sub-module for one id and merges in the related sub-modules from
        // GetRefSubModTypeLst. A related type in the same main module is computed for the same id,
        // while one from another main module comes from TotalSubAttrFuncDic as a total over all
        // owned items. If XiaKeStep's row listed XiaKeStar and HunShi, a card's XiaKeStep would
        // take that card's XiaKeStar plus the HunShi total. Ungrouped types give null.
        SubModAttr subMod = null;
        AttrMainModType mainMod = GetMainModBySubMod(subModType);
        if (mainMod == AttrMainModType.None)
        {
            return null;
        }
        List<AttrSubModType> mainModLst = null;
        _MainModToSubModDic.TryGetValue(mainMod, out mainModLst);
        List<AttrSubModType> refLst = GetRefSubModTypeLst(subModType);
        SubModAttr oriSubMod = SingleSubAttrFuncDic[subModType].Invoke(uniqueID);
        List<SubModAttr> otherLst = new List<SubModAttr>();
        for (int i = 0, iMax = refLst.Count; i < iMax; i++)
        {
            if (mainModLst.Contains(refLst[i]))
            {
                otherLst.Add(SingleSubAttrFuncDic[refLst[i]].Invoke(uniqueID));
            }
            else
            {
                otherLst.Add(TotalSubAttrFuncDic[refLst[i]].Invoke());
            }
        }
        subMod = CombineToTargetModAttr(oriSubMod, otherLst);
        return subMod;
    }
    /// <summary>
    /// 计算主模块属性, 只计算主模块,不进行属性合并
    /// </summary>
    /// <returns></returns>
    public MainModAttr CalMainModAttr(AttrMainModType mainModType, object uniqueID)
    {
        // Works like CalMainModCorAttr, except that the unique id is always
        // Convert.ToInt32(uniqueID), which throws for non-numeric input.
        List<AttrSubModType> subMod = _MainModToSubModDic[mainModType];
        Dictionary<AttrSubModType, SubModAttr> subModDic = new Dictionary<AttrSubModType, SubModAttr>();
        for (int i = 0, iMax = subMod.Count; i < iMax; i++)
        {
            SubModAttr subModAttr = GetSubModRefAttr(uniqueID, subMod[i]);
            subModDic.Add(subMod[i], subModAttr);
        }
        int tmpUniqueID = Convert.ToInt32(uniqueID);
        return new MainModAttr(mainModType, subModDic, tmpUniqueID);
    }

    public Dictionary<AttrType, float> CalMainModAttr(AttrMainModType mainModType)
    {
        // Returns the total for one main module across all owned items. Weapon, Skin and any other
        // type without a case here give an empty dictionary.
        Dictionary<AttrType, float> attr = new Dictionary<AttrType, float>();
        switch (mainModType)
        {
            case AttrMainModType.User:
                attr = _CalUserLvAttr();
                break;
            case AttrMainModType.XiaKe:
                attr = _CalAllXiaKeAttr();
                break;
            case AttrMainModType.Equip:
                attr = _CalAllEquipAttr();
                break;
            case AttrMainModType.HunShi:
                attr = _CalAllHunShiAttr();
                break;
            case AttrMainModType.Liking:
                attr = _CalAllLikingAttr();
                break;
            case AttrMainModType.WuGong:
                attr = _CalAllWuGongAttr();
                break;
            case AttrMainModType.Title:// 称号
                attr = _CalAllTitleAttr();
                break;
            // Accessories add three bonuses computed from the equipped set (suit, martial refine
            // and martial awaken), evaluated with unique id 0, on top of the per-accessory totals.
            case AttrMainModType.Accessory:
                List<Dictionary<AttrType, float>> lst_1 = new List<Dictionary<AttrType, float>>();
                Dictionary<AttrType, float> acc = _CalAllAccAttr();
                lst_1.Add(acc);
                SubModAttr subAcc = _CalAllAccSuit();
                SubModAttr martial = _CalAllMartialRefine();
                SubModAttr martial1 = _CalAllMartialAwaken();
                List<SubModAttr> subModLst_1 = new List<SubModAttr>();
                subModLst_1.Add(subAcc);
                subModLst_1.Add(martial);
                subModLst_1.Add(martial1);
                attr = CombineAttrDic(lst_1, subModLst_1, 0);
                break;
            // RoyalDuel buffs are read through GetAttrValue with its default unique id 0.
            case AttrMainModType.RoyalDuel:
                SubModAttr subMod = _CalAllRoyalDuelBuff();
                attr = GetAttrValue(subMod);
                break;
            default:
                break;
        }
        return attr;
    }

    #region 计算总属性

    /// <summary>
    /// A null dictionary or a missing type gives 0.
    /// </summary>
    public float GetAttrValueByType(Dictionary<AttrType, float> attrDic, AttrType attrType)
    {
        float value = 0;
        if (attrDic == null) { return value; }
        if (!attrDic.TryGetValue(attrType, out value))
        {
            value = 0;
        }
        return value;
    }

    /// <summary>
    /// The cast truncates toward zero, so 3.7 gives 3 and −3.7 gives −3. ParseToMeasurements
    /// instead rounds 3.7 to 4.
    /// </summary>
    public int GetAttrIntValueByType(Dictionary<AttrType, float> attrDic, AttrType attrType)
    {
        float value = GetAttrValueByType(attrDic, attrType);
        return (int)value;
    }

    /// <summary>
    /// Only non-zero arguments become entries, so an absent key means 0, which GetAttrValueByType
    /// already handles. critDmg is stored under BaseCritDmg.
    /// </summary>
    public Dictionary<AttrType, float> CreateAttrDic(int attack = 0, int defence = 0, long health = 0,
        int crit = 0, int critRes = 0, int critDmg = 0, int critDmgCut = 0,
        int blockValue = 0, int counter = 0, int block = 0, float dmgAddRate = 0, float dmgCutRate = 0)
    {
        Dictionary<AttrType, float> attrDic = new Dictionary<AttrType, float>();
        if (attack != 0)
        {
            attrDic.Add(AttrType.Attack, attack);
        }
        if (defence != 0)
        {
            attrDic.Add(AttrType.Defence, defence);
        }
        if (health != 0)
        {
            attrDic.Add(AttrType.Health, health);
        }
        if (crit != 0)
        {
            attrDic.Add(AttrType.Crit, crit);
        }
        if (critRes != 0)
        {
            attrDic.Add(AttrType.CritRes, critRes);
        }
        if (critDmg != 0)
        {
            attrDic.Add(AttrType.BaseCritDmg, critDmg);
        }
        if (critDmgCut != 0)
        {
            attrDic.Add(AttrType.CritDmgCut, critDmgCut);
        }
        if (blockValue != 0)
        {
            attrDic.Add(AttrType.BlockValue, blockValue);
        }
        if (counter != 0)
        {
            attrDic.Add(AttrType.Counter, counter);
        }
        if (block != 0)
        {
            attrDic.Add(AttrType.Block, block);
        }

        if (dmgAddRate != 0)
        {
            attrDic.Add(AttrType.DmgAdd_Rate, dmgAddRate);
        }
        if (dmgCutRate != 0)
        {
            attrDic.Add(AttrType.DmgCut_Rate, dmgCutRate);
        }

        return attrDic;
    }

    /// <summary>
    /// userID only gates the zero case; the module totals come from the logged-in user's data. Each
    /// TotalZDLModTypeArr entry is evaluated in turn, and the results are summed.
    /// </summary>
    private Dictionary<AttrType, float> _CalculateAttrNormal(int userID)
    {
        Dictionary<AttrType, float> attrDic = new Dictionary<AttrType, float>();
        if (userID == 0) { return attrDic; }

        List<Dictionary<AttrType, float>> attrLst = new List<Dictionary<AttrType, float>>();
        Dictionary<AttrType, float> subDic = new Dictionary<AttrType, float>();
        for (int i = 0, iMax = TotalZDLModTypeArr.Length; i < iMax; i++)
        {
            subDic = CalMainModAttr(TotalZDLModTypeArr[i]);
            attrLst.Add(subDic);
        }
        attrDic = CombineAttrDic(attrLst);
        return attrDic;
    }

    /// <summary>
    /// Returns the normal totals plus the RoyalDuel buff totals. For userID 0 only the buff part
    /// remains, because the normal part is empty.
    /// </summary>
    private Dictionary<AttrType, float> _CalculateAttrWithRoyalDuel(int userID)
    {
        Dictionary<AttrType, float> attrNormDic = _CalculateAttrNormal(userID);

        Dictionary<AttrType, float> attrRoyalDic = CalMainModAttr(AttrMainModType.RoyalDuel);

        List<Dictionary<AttrType, float>> combineLst = new List<Dictionary<AttrType, float>>();
        combineLst.Add(attrNormDic);
        combineLst.Add(attrRoyalDic);
        return CombineAttrDic(combineLst);
    }

    /// <summary>
    /// 获取userID玩家的所有战斗力属性ATTR类型的数据
    /// </summary>
    /// <param name="userID"></param>
    public Dictionary<AttrType, float> CalculateTotalAttr(int userID, TotalAttrType totalType)
    {
        // The type has to be set before any module is evaluated, because GetRefSubModTypeLst reads
        // it to choose the relationship table. It stays set after the call, so later direct calls
        // to CalMainModAttr use the last type. Clearing the title cache here makes each pass
        // rebuild titles once.
        m_CurCalTotalAttrType = totalType;
        _ClearCache();
        switch (totalType)
        {
            case TotalAttrType.Normal:
                return _CalculateAttrNormal(userID);
            case TotalAttrType.RoyalDuel:
                return _CalculateAttrWithRoyalDuel(userID);
            default:
                Debug.LogError("不存在这种总属性计算方式" + totalType.ToString());
                return new Dictionary<AttrType, float>();
        }
    }

    private void _ClearCache()
    {
        m_CachedTitleSubModAttr = null;
    }

    public Dictionary<AttrType, float> CalculateAttrDic(int userID, int userLv = 1)
    {
        Dictionary<AttrType, float> attr = new Dictionary<AttrType, float>();
        if (userID == 0) { return attr; }
        // For the logged-in user the full normal total is computed. For anyone else, only base
        // attack, defence and health from the level row for userLv (default 1) are returned.
        if (userID == ProxyUser.Instance.UserId)
        {
            attr = CalculateTotalAttr(userID, TotalAttrType.Normal);
        }
        else
        {
            UserLevelData userLvData = DataManager.UserLevelData.GetObject(userLv);
            attr.Add(AttrType.Attack, userLvData.BaseAttack);
            attr.Add(AttrType.Defence, userLvData.BaseDefence);
            attr.Add(AttrType.Health, userLvData.BaseHealth);
        }
        return attr;
    }


    /// <summary>
    /// Returns the rounded attack, defence and health of the normal total as x, y and z; userID 0
    /// gives a zero vector.
    /// </summary>
    public Vector3 CalculateMeasurements(int userID)
    {
        Vector3 vector3 = Vector3.zero;
        if (userID == 0) { return vector3; }

        Dictionary<AttrType, float> attrDic = CalculateTotalAttr(userID, TotalAttrType.Normal);
        vector3 = ParseToMeasurements(attrDic);

        return vector3;
    }

    public Vector3 ParseToMeasurements(Dictionary<AttrType, float> attrDic)
    {
        Vector3 vector3 = Vector3.zero;
        if (attrDic == null) { return vector3; }
        // RoundToInt sends halves to the even neighbour, so 2.5 gives 2 and 3.5 gives 4.
        int attack = Mathf.RoundToInt(GetAttrValueByType(attrDic, AttrType.Attack));
        int defence = Mathf.RoundToInt(GetAttrValueByType(attrDic, AttrType.Defence));
        int health = Mathf.RoundToInt(GetAttrValueByType(attrDic, AttrType.Health));
        vector3 = new Vector3(attack, defence, health);
        return vector3;
    }
    #endregion

    #region 辅助方法

    /// <summary>
    /// Writes through Debug.LogError, so the output shows as an error in the Unity console. In this
    /// overload the entries are concatenated with no line breaks between them.
    /// </summary>
    public void Log(Dictionary<AttrType, SubAttrStruct> attrDic)
    {
        StringBuilder sb = new StringBuilder();
        foreach (var item in attrDic)
        {
            sb.Append(string.Format("<color=red>AttrType: {0}</color>\t SubAttrStruct: {1}", item.Key.ToString(), item.Value.ToString()));
        }
        Debug.LogError(sb.ToString());
    }

    public void Log(Dictionary<AttrType, float> attrDic)
    {
        StringBuilder sb = new StringBuilder();
        foreach (var item in attrDic)
        {
            sb.Append(string.Format("<color=red>AttrType:</color> {0}\t Value: {1}\n", item.Key.ToString(), item.Value.ToString()));
        }
        Debug.LogError(sb.ToString());
    }

    #endregion

    ///更新擂台加成
    public void UpdateRoyalDuleBattleLevel()
    {
        // Recomputes RoyalDuelLevel as the sum of BattlePalaceLevel over the currently equipped
        // accessories, so levels 2, 0 and 3 give 5. It has to be called again after the equipment
        // changes for RoyalDuelLevel to follow.
        int result = 0;
        List<AccessorySavaInfo> accEquipLst = Singleton<ProxyAccessoryUser>.Instance.GetEquipAccessorysData();
        for (int i = 0, iMax = accEquipLst.Count; i < iMax; i++)
        {
            AccessoryData accData = DataManager.GetAccessoryDataById(accEquipLst[i].AccessoryID);
            result += accData.BattlePalaceLevel;
        }
        RoyalDuelLevel = result;
    }
}
