/*
 * Manages the player's accessory collection, which is held in two parallel summary objects: one
 * reached through ProxyUser's login record and one through WebServerMonitor's login data. Methods
 * that change an accessory apply the same change to both copies through a private *Sync helper,
 * set WebServerMonitor.Instance.SaveLoginMsgPerFrame, and usually broadcast a MSG_HUD message.
 * Many of them also submit item gains and deductions through ProxyUser.ReqExchangeItem. Bag,
 * equipped, fragment and statistics queries read the ProxyUser copy. Refine levels come from a
 * lazily built cumulative experience table, scaled per accessory by ExpAddRate. Costs paid for
 * quenching and awakening are recorded on each accessory so that smelting and rebirth can refund
 * them.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Broadcast;
using Newtonsoft.Json;
using System.Linq;

public class ProxyAccessoryUser : Singleton<ProxyAccessoryUser>
{
    public HudAccessoryType HudAccessoryType;

    //等级经验需求缓存字典
    Dictionary<int, int> _levelExpCacheDic = null;

    //获取饰品数据
    public AccessorySummaryData GetProxyUserSummaryData()
    {
        return ProxyUser.Instance.RecLogin.UserInfo.AccessorySummaryData;
    }
    public AccessorySummaryData GetWebserverSummaryData()
    {
        // This is the second copy of the same data. Every *Sync helper in this class is called
        // once with each copy so that the two stay matched.
        return WebServerMonitor.Instance.LoginData.UserInfo.AccessorySummaryData;
    }
    public List<AccessorySavaInfo> GetAccessorysData()
    {
        // Returns a new list, so callers may remove entries without touching the dictionary. The
        // entries are the stored objects themselves, so field changes made through them are seen
        // by the ProxyUser copy.
        var tLst = new List<AccessorySavaInfo>();
        tLst.AddRange(GetProxyUserSummaryData().AccessorysDic.Values.ToList());
        return tLst;
    }
    //添加饰品
    public List<AccessorySavaInfo> SetNewAccessorysData(int _accId, int _num)
    {
        List<AccessorySavaInfo> _lstInfo = new List<AccessorySavaInfo>();

        // Each pass creates, stores and broadcasts one accessory. A _num of zero or less returns
        // an empty list, but the counter and save flag below still run.
        for (int i = 0; i < _num; i++)
        {
            AccessorySavaInfo info = NewOneAccessory(_accId);
            _lstInfo.Add(info);
        }

        // This runs once per call, whatever _num is.
        Singleton<ProxyFriend>.instance.AddHaveLianShenCount();

        WebServerMonitor.Instance.SaveLoginMsgPerFrame = true;

        return _lstInfo;
    }

    //获取一个新饰品
    AccessorySavaInfo NewOneAccessory(int _accId)
    {
        AccessoryData tDat = DataManager.GetAccessoryDataById(_accId);
        AccessorySavaInfo tModel = new AccessorySavaInfo();

        // Only RefinementNum points are spread over the three stats at creation.
        Vector3 tPro = GetRandomPotential(tDat.RefinementNum);

        tModel.AccessoryID = _accId;
        tModel.CurExp = 0;
        tModel.IsEquipped = false;
        // RemainPotential is the part of Potential not handed out at creation. For example,
        // Potential 30 with RefinementNum 10 gives 10 random points and 20 remaining.
        tModel.RemainPotential = (tDat.Potential - tDat.RefinementNum);
        tModel.AttackPotential = (int)tPro.x;
        tModel.DefensePotential = (int)tPro.y;
        tModel.HpPotential = (int)tPro.z;
        // The Init* values keep the starting split so that InitNewAccessorySync can restore it on
        // rebirth.
        tModel.InitAttackPotential = (int)tPro.x;
        tModel.InitDefensePotential = (int)tPro.y;
        tModel.InitHpPotential = (int)tPro.z;
        // The new id is taken from the ProxyUser counter. SetNewAccessorysDataSync then increments
        // the counter in each copy, so both counters advance together as long as they started
        // equal.
        tModel.InstanceID = GetProxyUserSummaryData().InstanceId + 1;

        // The JSON round trip produces an independent object with the same field values. Because
        // of this, the two copies never share one instance, and the per-copy Sync helpers (for
        // example CurExp +=) are not applied twice to the same object.
        string _str = JsonConvert.SerializeObject(tModel);
        AccessorySavaInfo _info = JsonConvert.DeserializeObject<AccessorySavaInfo>(_str);

        SetNewAccessorysDataSync(GetProxyUserSummaryData(), tModel);
        SetNewAccessorysDataSync(GetWebserverSummaryData(), _info);

        // The broadcast carries the new instance id.
        Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.ACCESSORY_GET_SUCCESS.ToString(), tModel.InstanceID);
        // The seven-day statistic is recomputed after every single accessory is added.
        AccessoryStatics();
        return tModel;
    }
    public void AccessoryStatics()
    {
        var tLst = GetAccessorysData();
        int tNum = 0;
        // Counts every owned accessory, equipped or not, whose item quality is at least
        // QUALITY_BLUE, and reports that total.
        for (int i = 0, iMax = tLst.Count; i < iMax; i++)
        {
            AccessoryData tDat = DataManager.GetAccessoryDataById(tLst[i].AccessoryID);
            NewItemData tIdt = Ex.GetObject(DataManager.NewItemData, tDat.ItemId);
            if (tIdt.ItemQuality >= (int)QUALITY_EMUM.QUALITY_BLUE)
            {
                tNum++;
            }
        }

        ProxyUser.Instance.UserStatistics.AddSevenDayStatistics(SevenDayCeleType.GetLanAccesoryCount, tNum);
    }

    public void AccessoryRefineStatics()
    {
        var tLst = GetAccessorysData();
        int tNum = 0;
        // Reports the highest refine level among all owned accessories, or 0 when none are owned.
        for (int i = 0, iMax = tLst.Count; i < iMax; i++)
        {
            if (GetRefineLevelByExp(tLst[i].CurExp, tLst[i].AccessoryID) > tNum)
            {
                tNum = GetRefineLevelByExp(tLst[i].CurExp, tLst[i].AccessoryID);
            }
        }

        ProxyUser.Instance.UserStatistics.AddSevenDayStatistics(SevenDayCeleType.AccessoryRefineCount, tNum);
    }

    //添加饰品到用户信息
    void SetNewAccessorysDataSync(AccessorySummaryData _data, AccessorySavaInfo _info)
    {
        var _dic = _data.AccessorysDic;
        // Dictionary.Add throws on an existing key. Incrementing InstanceId keeps the next
        // generated id past the one just used.
        _data.InstanceId++;
        _dic.Add(_info.InstanceID, _info);
    }

    //获取随机潜力点
    public Vector3 GetRandomPotential(int _num)
    {
        // Unity's integer Random.Range excludes its max. For _num 10: a is 0..9, and if a = 3 then
        // b is 0..6; with b = 4, c = 3. The three always sum to _num, and c is at least 1 when
        // _num ≥ 1.
        int a = UnityEngine.Random.Range(0, _num);
        int b = UnityEngine.Random.Range(0, _num - a);
        int c = _num - a - b;
        return new Vector3(a, b, c);
    }

    //获取背包饰品
    public List<AccessorySavaInfo> GetBagAccessorysData()
    {
        var tLst = GetAccessorysData();
        int _count = tLst.Count();
        // Removing at i, stepping i back and shrinking _count keeps the loop on the element that
        // slid into slot i. For example, with [A equipped, B], A is removed, i returns to -1, and
        // the next pass checks B at index 0.
        for (int i = 0; i < _count; i++)
        {
            if (tLst[i].IsEquipped)
            {
                tLst.Remove(tLst[i--]);
                _count--;
            }
        }
        return tLst;
    }

    //获取背包饰品可进阶的
    public List<AccessorySavaInfo> GetBagAccessorysJingJieData()
    {
        var tLst = GetAccessorysData();
        int _count = tLst.Count();
        for (int i = 0; i < _count; i++)
        {
            // Keeps only unequipped accessories whose config id has an evolution row.
            if (tLst[i].IsEquipped || !CheckAccessoryCanJingJie(tLst[i].AccessoryID))
            {
                tLst.Remove(tLst[i--]);
                _count--;
            }
        }
        return tLst;
    }

    public List<float> CalculateAllAccessoryAdd()
    {
        Dictionary<AttrType, float> dicMod = Singleton<ProxyAttr>.Instance.CalMainModAttr(AttrMainModType.Accessory);
        // Callers index this list by position: attack, defence, health, crit, then the three rate
        // stats. The first four are rounded to whole numbers but stored as floats; the rates stay
        // unrounded.
        var _lstAllAdd = new List<float>()
                {
                    Mathf.RoundToInt(Singleton<ProxyAttr>.Instance.GetAttrValueByType(dicMod, AttrType.Attack)),
                    Mathf.RoundToInt(Singleton<ProxyAttr>.Instance.GetAttrValueByType(dicMod, AttrType.Defence)),
                    Mathf.RoundToInt(Singleton<ProxyAttr>.Instance.GetAttrValueByType(dicMod, AttrType.Health)),
                    Mathf.RoundToInt(Singleton<ProxyAttr>.Instance.GetAttrValueByType(dicMod, AttrType.Crit)),
                    Singleton<ProxyAttr>.Instance.GetAttrValueByType(dicMod, AttrType.DmgAdd_Rate),
                    Singleton<ProxyAttr>.Instance.GetAttrValueByType(dicMod, AttrType.DmgCut_Rate),
                    Singleton<ProxyAttr>.Instance.GetAttrValueByType(dicMod, AttrType.CritRes)

                };
        return _lstAllAdd;
    }

    //检验是否可以激活套装效果
    public bool CheckSuiCondition(int _id)
    {

        var tLst = ProxyAccessoryUser.Instance.GetEquipAccessorysData();

        Dictionary<SuitType, List<AccessoryType>> dicSuit = new Dictionary<SuitType, List<AccessoryType>>();
        // Groups equipped accessories by SuitType. Each equipped piece adds its AccessoryType, so
        // two equipped pieces of the same type both count toward the suit.
        for (int i = 0; i < tLst.Count; i++)
        {
            AccessoryData tDat = DataManager.GetAccessoryDataById(tLst[i].AccessoryID);
            if (dicSuit.ContainsKey(tDat.SuitType))
            {
                dicSuit[tDat.SuitType].Add(tDat.AccessoryType);
            }
            else
            {
                List<AccessoryType> _lstType = new List<AccessoryType>();
                _lstType.Add(tDat.AccessoryType);

                dicSuit.Add(tDat.SuitType, _lstType);
            }
        }

        // _id is an instance id in the ProxyUser dictionary, and a missing key throws. The
        // accessory itself need not be equipped for this to return true.
        AccessoryData _tAcc = DataManager.GetAccessoryDataById(ProxyAccessoryUser.instance.GetProxyUserSummaryData().AccessorysDic[_id].AccessoryID);
        foreach (var _suitType in dicSuit)
        {
            // Returns true when at least two equipped pieces share this accessory's suit.
            if (_suitType.Value.Count >= 2 && _suitType.Key == _tAcc.SuitType)
            {
                return true;
            }
        }

        return false;
    }

    //检验是否可以激活共鸣效果
    public bool CheckGongMingCondition()
    {
        var tLst = GetEquipAccessorysData();
        // Both level helpers return 0 when fewer than six accessories are equipped, so resonance
        // needs a full set.
        int _refineMinLevel = GetCurRefineGongMinLevel(tLst);
        int _starMinLevel = GetCurJueXingGongMinLevel(tLst);
        if (_refineMinLevel > 0 || _starMinLevel > 0)
        {
            return true;
        }

        return false;
    }

    //获取当前全身饰品觉醒共鸣最小数值
    public int GetCurJueXingGongMinLevel(List<AccessorySavaInfo> _list)
    {
        if (_list.Count < 6)
        {
            return 0;
        }
        // 100 acts as a starting ceiling before the lowest AwakeLevel among the equipped pieces is
        // taken.
        int tMinLevel = 100;
        for (int i = 0; i < _list.Count; i++)
        {
            int tCurLevel = _list[i].AwakeLevel;

            if (tCurLevel < tMinLevel)
            {
                tMinLevel = tCurLevel;
            }
        }

        List<MartialData> tJueXingDatLst = DataManager.GetMartialDataByType(MartialType.JueXing);

        // Turns the minimum into the highest table grade not above it, treating the rows as sorted
        // by ascending grade. For example, with grades 0, 5, 10 and a minimum of 7: at i = 2, 10 >
        // 7, so 5 is returned. A minimum at or above the last grade returns that last grade.
        for (int i = 0; i < tJueXingDatLst.Count; i++)
        {
            if (tJueXingDatLst[i].MartislGrade > tMinLevel)
            {
                tMinLevel = tJueXingDatLst[i - 1].MartislGrade;
                return tMinLevel;
            }
            else if (i == DataManager.GetMartialDataByType(MartialType.JueXing).Count - 1)
            {
                return tJueXingDatLst[i].MartislGrade;
            }
        }

        // This is reached only when the table is empty, in which case the raw minimum is returned.
        return tMinLevel;
    }

    //获取当前全身饰品精炼共鸣最小数值
    public int GetCurRefineGongMinLevel(List<AccessorySavaInfo> _list)
    {
        if (_list.Count < 6)
        {
            return 0;
        }
        int tMinLevel = 100;
        for (int i = 0; i < _list.Count; i++)
        {
            // Uses the same scheme as the awake version, but the per-piece level is the refine
            // level derived from CurExp.
            int tCurLevel = Singleton<ProxyAccessoryUser>.Instance.GetRefineLevelByExp(_list[i].CurExp, _list[i].AccessoryID);

            if (tCurLevel < tMinLevel)
            {
                tMinLevel = tCurLevel;
            }
        }

        List<MartialData> tJingLianDatLst = DataManager.GetMartialDataByType(MartialType.JingLian);

        // This walk matches the awake version: it returns the highest grade of the refine rows not
        // above the lowest refine level.
        for (int i = 0; i < tJingLianDatLst.Count; i++)
        {
            if (tJingLianDatLst[i].MartislGrade > tMinLevel)
            {
                tMinLevel = tJingLianDatLst[i - 1].MartislGrade;
                return tMinLevel;
            }
            else if (i == DataManager.GetMartialDataByType(MartialType.JingLian).Count - 1)
            {
                return tJingLianDatLst[i].MartislGrade;
            }
        }

        return tMinLevel;
    }

    //根据当前经验获取当前等级
    public int GetRefineLevelByExp(int _curExp, int _id)
    {
        AccessoryData tDat = DataManager.GetAccessoryDataById(_id);
        int tRefineMaxLevel = tDat.UpgradeLevel;
        float tCurExpRate = tDat.ExpAddRate;
        // Returns the first level whose scaled cumulative threshold exceeds _curExp. For example,
        // with cumulative values {0:10, 1:30, 2:60} and ExpAddRate 1.5, the thresholds are 15, 45,
        // 90; exp 40 fails 15 and passes 45, so level 1 is returned.
        for (int i = 0, iMax = tDat.UpgradeLevel; i < iMax; i++)
        {
            if ((int)((GetExpByLevelFromDic(i) * tCurExpRate)) > _curExp)
            {
                return i;
            }
            if (((int)((GetExpByLevelFromDic(i) * tCurExpRate))) >= _curExp && i == tRefineMaxLevel - 1)
            {
                return tRefineMaxLevel;
            }
        }

        // Exp at or above every threshold gives UpgradeLevel, the maximum.
        return tRefineMaxLevel;
    }

    //获取当前等级需求经验 正常数据
    public int GetExpByLevel(int _level)
    {
        // Returns the same cumulative value as GetExpByLevelFromDic, not the exp of that level
        // alone.
        return GetExpByLevelFromDic(_level);
    }

    //从字典获取当前等级需求经验
    public int GetExpByLevelFromDic(int _level)
    {
        //第一次进来的缓存
        if (_levelExpCacheDic == null)
        {
            //初始化
            _levelExpCacheDic = new Dictionary<int, int>();
            int num = 0;
            // Stores running totals, so the entry for level i is the exp needed to finish level i
            // from zero. For example, NeedExp 10, 20, 30 gives {0:10, 1:30, 2:60}. The cache is
            // built on the first call and never rebuilt.
            for (int i = 0, iMax = DataManager.AccessoryUpgradeData.Count; i < iMax; i++)
            {
                num += DataManager.GetAccessoryUpgradeDataByLevelFromDic(i).NeedExp;
                _levelExpCacheDic.Add(i, num);
            }
        }
        int _currExp = 0;
        // A level outside the table yields 0, because TryGetValue leaves the out value at its
        // default.
        _levelExpCacheDic.TryGetValue(_level, out _currExp);

        return _currExp;
    }

    public bool CheckAccessoryCanJingJie(int _id)
    {
        var tDat = DataManager.AccessroyRevolution;
        for (int i = 0, iMax = tDat.Count; i < iMax; i++)
        {
            // _id here is an accessory config id, not an instance id.
            if (tDat[i].AssociatedID == _id)
            {
                return true;
            }
        }

        return false;
    }

    public bool CheckAccessoryCanJingJieCondition(int _id)
    {
        // Returns false when there is no evolution row for this config id.
        var tDat = DataManager.GetAccessroyRevolutionByAssociatedId(_id);
        if (tDat == null)
        {
            return false;
        }
        // EvolveResource holds "itemId;count". Both parts are parsed as integers.
        string[] tMoneyDat = tDat.EvolveResource.Split(';');

        // Both checks must hold: silver must cover CostMoney, and the player must own at least
        // count of the item.
        if (tDat.CostMoney <= Common.GetItemNumber((int)ItemType.Silver) && Common.GetItemNumber(int.Parse(tMoneyDat[0])) >= int.Parse(tMoneyDat[1]))
        {
            return true;
        }

        return false;
    }

    //通过itemid查找饰品id
    public int GetAccessoryIdByItemId(int _itemId)
    {
        var _accessoryDic = DataManager.AccessoryData;
        for (int i = 0; i < _accessoryDic.Count; i++)
        {
            // This is a linear search over all accessory config rows. It returns 0 when no
            // accessory uses the item id.
            if (_accessoryDic[i].ItemId == _itemId)
            {
                return _accessoryDic[i].Id;
            }
        }
        return 0;
    }

    //获取穿戴饰品
    public List<AccessorySavaInfo> GetEquipAccessorysData()
    {
        var tLst = GetAccessorysData();
        int _count = tLst.Count();
        for (int i = 0; i < _count; i++)
        {
            // Keeps only equipped pieces, using the same in-place removal as GetBagAccessorysData.
            if (!tLst[i].IsEquipped)
            {
                tLst.Remove(tLst[i--]);
                _count--;
            }
        }
        return tLst;
    }

    //获取碎片
    public Dictionary<int, int> GetAccessoryFragmentData()
    {
        var tDic = GetProxyUserSummaryData().AccessoryFragmentsDic;

        var _dicRes = new Dictionary<int, int>();

        foreach (var _info in tDic)
        {
            // Fragment ids stored with a count of 0 stay in the stored dictionary but are left out
            // of the result.
            if (_info.Value > 0)
            {
                _dicRes.Add(_info.Key, _info.Value);
            }
        }

        return _dicRes;
    }

    //获取banner对应的精炼石数目
    public int GetRefineByType(RefineType _type)
    {
        // The dictionary indexer throws when the type has no entry.
        return GetProxyUserSummaryData().RefineStoneDic[_type];
    }

    //获取还能增加的最大潜力点
    public int GetAddQuenchTimes(int _id)
    {
        var tInfo = GetProxyUserSummaryData().AccessorysDic[_id];
        var tData = DataManager.GetAccessoryDataById(tInfo.AccessoryID);

        // Reads the counter stored at key 4340 in DevelopedConstDic, which AddAccessoryLinQiSync
        // raises by one per use. The result is 0 before the first use.
        if (tInfo.DevelopedConstDic.ContainsKey(4340))
        {
            return tInfo.DevelopedConstDic[4340];
        }

        return 0;
    }

    //检验背包与碎片栏是否已满
    public bool IsBagFull(ItemType _type)
    {
        if (_type == ItemType.Accessory)
        {
            //饰品
            if (Singleton<ProxyAccessoryUser>.instance.GetBagAccessorysData().Count >= 100)
            {
                return true;
            }
        }
        else
        {
            //碎片
            if (Singleton<ProxyAccessoryUser>.instance.GetAccessoryFragmentData().Count >= 100)
            {
                return true;
            }
        }
        return false;
    }

    //碎片随机合成饰品
    public int GetAccessoryIdByFragId(int _id)
    {
        // The fragment row's Id field holds '|'-separated accessory ids. One is picked uniformly:
        // for "101|102|103", Range(0, 3) yields an index from 0 to 2.
        string[] _tAccId = DataManager.GetAccessoryFragmentDatayId(_id).Id.Split('|');
        int _tRandomDat = UnityEngine.Random.Range(0, _tAccId.Length);
        return int.Parse(_tAccId[_tRandomDat]);
    }

    //通过经验获取精炼石
    Dictionary<RefineType, int> GetReFineStoneNum(int _exp)
    {
        //先大后小计算 exp/per = stonethis  exp-per*stonethis = stonemore
        var _dic = new Dictionary<RefineType, int>();
        int green = (int)Common.GetStaticData(StaticDataEnum.CHUJIJINGLIANSHI_JINGYAN);
        int blue = (int)Common.GetStaticData(StaticDataEnum.CHONGJIJINGLIANSHI_JIANYAN);
        int violet = (int)Common.GetStaticData(StaticDataEnum.GAOJIJINGLIANSHI_JINGYAN);
        int orange = (int)Common.GetStaticData(StaticDataEnum.DINGJIJINGLIANSHI_JINGYAN);

        int _green = 0;
        int _blue = 0;
        int _violet = 0;
        int _orange = 0;


        // Works greedily from the largest stone down. For example, with stone values 500, 200, 50
        // and 10, exp 777 gives 1 orange (277 left), 1 violet (77), 1 blue (27) and 2 green. The
        // final 7 exp is dropped.
        var _temExp = GetSingleRefineStone(ref _orange, _exp, orange);
        var _temExp1 = GetSingleRefineStone(ref _violet, _temExp, violet);
        var _temExp2 = GetSingleRefineStone(ref _blue, _temExp1, blue);
        var _temExp3 = GetSingleRefineStone(ref _green, _temExp2, green);

        // The result is keyed by RefineType. SmeltAccessory and ReNewalAccessory cast the key to
        // int and use it as an item id.
        _dic.Add(RefineType.GreenRefine, _green);
        _dic.Add(RefineType.BlueRefine, _blue);
        _dic.Add(RefineType.VioletRefine, _violet);
        _dic.Add(RefineType.OrangeRefine, _orange);

        return _dic;
    }

    int GetSingleRefineStone(ref int _stoneCost, int _exp, int _stoneExp)
    {

        // Counts up from the value passed in, which is 0 in every call here. For example, with exp
        // 277 and stoneExp 200, it stops at 1 stone and returns 77.
        while (_exp - _stoneCost * _stoneExp >= _stoneExp)
        {
            _stoneCost = _stoneCost + 1;
        }
        return _exp - _stoneCost * _stoneExp;

    }

    //重新创建饰品招注 重生，熔炼等使用
    public void InitNewAccessory(int _id)
    {
        // Resets both copies. AccessoryID and InstanceID are kept.
        InitNewAccessorySync(GetProxyUserSummaryData(), _id);
        InitNewAccessorySync(GetWebserverSummaryData(), _id);
        WebServerMonitor.Instance.SaveLoginMsgPerFrame = true;
    }

    //重新创建饰品招注 重生，熔炼等使用
    void InitNewAccessorySync(AccessorySummaryData _data, int _id)
    {
        // A missing id throws KeyNotFoundException.
        AccessorySavaInfo _acc = _data.AccessorysDic[_id];
        AccessoryData _tDat = DataManager.GetAccessoryDataById(_acc.AccessoryID);
        _acc.CurExp = 0;
        _acc.IsEquipped = false;
        // Restores the creation state: RemainPotential is recomputed from config, and the
        // potentials return to the Init* split.
        _acc.RemainPotential = (_tDat.Potential - _tDat.RefinementNum);
        _acc.AttackPotential = _acc.InitAttackPotential;
        _acc.DefensePotential = _acc.InitDefensePotential;
        _acc.HpPotential = _acc.InitHpPotential;
        // Clearing the quench counters and DevelopedConstDic matters because ReNewalAccessory
        // refunds them before calling this. Left in place, they would be refunded again on the
        // next rebirth.
        _acc.QuenchCostGold = 0;
        _acc.QuenchCostNum = 0;
        _acc.AwakeLevel = 0;
        _acc.DevelopedConstDic.Clear();
    }

    public Vector3 CalculBasicLANSALIX(AccessorySavaInfo _info)
    {
        // Uses config base stats only; no instance state is involved.
        AccessoryData _tDat = DataManager.GetAccessoryDataById(_info.AccessoryID);
        //基础属性
        return new Vector3(_tDat.BasicsAttack, _tDat.BasicsDefence, _tDat.BasicsHealth);
    }

    public Vector3 CalculRefineLANSALIX(AccessorySavaInfo _info)
    {
        AccessoryData _tDat = DataManager.GetAccessoryDataById(_info.AccessoryID);
        AccessoryAwakeData _tDatAcc = DataManager.GetAccessoryAwakeDataByStar(_info.AwakeLevel);
        int _refLevel = Singleton<ProxyAccessoryUser>.Instance.GetRefineLevelByExp(_info.CurExp, _info.AccessoryID);
        //精炼属性
        int _refAtt = (int)(DataManager.GetAccessoryUpgradeDataByLevel(_refLevel).AttackAdd * _tDat.LevelAttackAddRate * (1 + _tDatAcc.AccessoryRefineAdd));
        int _refDef = (int)(DataManager.GetAccessoryUpgradeDataByLevel(_refLevel).DefenceAdd * _tDat.LevelDefenceAddRate * (1 + _tDatAcc.AccessoryRefineAdd));
        int _refHp = (int)(DataManager.GetAccessoryUpgradeDataByLevel(_refLevel).HealthAdd * _tDat.LevelHealthAddRate * (1 + _tDatAcc.AccessoryRefineAdd));
        return new Vector3(_refAtt, _refDef, _refHp);
    }

    public Vector3 CalculQuenchLANSALIX(AccessorySavaInfo _info)
    {
        //潜力属性
        int _lanAtt = _info.AttackPotential * (int)Common.GetStaticData(StaticDataEnum.GONGJIQIANLIZHI_BILI);
        int _lanDef = _info.DefensePotential * (int)Common.GetStaticData(StaticDataEnum.FANGYUQIANLIZHI_BILI);
        int _lanHp = _info.HpPotential * (int)Common.GetStaticData(StaticDataEnum.XULIANGQIANLIZHI_BILI);
        return new Vector3(_lanAtt, _lanDef, _lanHp);
    }

    public Vector3 CalculAwakeLANSALIX(AccessorySavaInfo _info)
    {
        AccessoryData _tDat = DataManager.GetAccessoryDataById(_info.AccessoryID);
        AccessoryAwakeData _tDatAcc = DataManager.GetAccessoryAwakeDataByStar(_info.AwakeLevel);
        //觉醒属性
        int _jueAtt = (int)(_tDat.AwakeAttackAddRate * _tDatAcc.AttackAdd);
        int _jueDef = (int)(_tDat.AwakeDefenceAddRate * _tDatAcc.DefenceAdd);
        int _jueHp = (int)(_tDat.AwakelHealthAddRate * _tDatAcc.HealthAdd);
        return new Vector3(_jueAtt, _jueDef, _jueHp);
    }


    public int CalculAccessoryZDL(AccessorySavaInfo _info)
    {
        // Sums base, refine, quench and awake values per stat, then passes the truncated totals to
        // Common.CalculateFightingCapacity. Each Calcul helper runs three times, once per stat.
        int _att = (int)(CalculBasicLANSALIX(_info).x + CalculRefineLANSALIX(_info).x + CalculQuenchLANSALIX(_info).x + CalculAwakeLANSALIX(_info).x);

        int _def = (int)(CalculBasicLANSALIX(_info).y + CalculRefineLANSALIX(_info).y + CalculQuenchLANSALIX(_info).y + CalculAwakeLANSALIX(_info).y);

        int _hp = (int)(CalculBasicLANSALIX(_info).z + CalculRefineLANSALIX(_info).z + CalculQuenchLANSALIX(_info).z + CalculAwakeLANSALIX(_info).z);

        return (int)Common.CalculateFightingCapacity(_att, _def, _hp);
    }
    //饰品精炼
    public void AccessoryUpgradeLevel(Dictionary<int, int> _cost, int _id, int _exp)
    {
        int _realExp = _exp;

        // The web server copy is read here. The clamp below assumes both copies hold the same
        // CurExp.
        AccessorySavaInfo _tAcc = GetWebserverSummaryData().AccessorysDic[_id];
        AccessoryData _tDat = DataManager.GetAccessoryDataById(_tAcc.AccessoryID);

        int _oldRefLevel = GetRefineLevelByExp(_tAcc.CurExp, _tAcc.AccessoryID);
        // tLst holds the same objects stored in the ProxyUser dictionary. Re-evaluating it after
        // the update therefore sees the new exp.
        var tLst = GetEquipAccessorysData();
        int _refineMinLevel = GetCurRefineGongMinLevel(tLst);

        // An accessory already at its maximum level gets a tip and returns before any cost is
        // charged or exp is added.
        if (_oldRefLevel >= _tDat.UpgradeLevel)
        {
            HudTips.Instance.PlayTip("当前饰品已精炼至最大等级");
            return;
        }

        int _curExp = _tAcc.CurExp + _exp;
        int _newRefLevel = GetRefineLevelByExp(_curExp, _tAcc.AccessoryID);

        if (_newRefLevel > _oldRefLevel)
        {
            // This broadcast fires before the cost is deducted and the exp is written.
            Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.ACCESSORY_REFINESUCCESS_SUCCESS.ToString());
        }

        // Clamps the gain so that CurExp stops at the scaled threshold of the last level. For
        // example, with a cap of 600, CurExp 550 and _exp 100, _curExp is 650, so _realExp becomes
        // 50.
        if (_curExp >= (int)(GetExpByLevel(_tDat.UpgradeLevel - 1) * _tDat.ExpAddRate))
        {
            _realExp = (int)(GetExpByLevel(_tDat.UpgradeLevel - 1) * _tDat.ExpAddRate - _tAcc.CurExp);
        }

        //扣快照
        Dictionary<int, int> m_Add = new Dictionary<int, int>() { };
        Dictionary<int, int> m_Sub = new Dictionary<int, int>() { };

        // m_Sub now refers to the caller's dictionary itself, and m_Add stays empty.
        m_Sub = _cost;

        ProxyUser.Instance.ExChangeItemTip = "扣除精炼石";
        ProxyUser.Instance.ReqExchangeItem(SourceGetChineseType.NONE, SourceGetChineseType.NONE, SourceUseChineseType.NONE, SourceUseChineseType.NONE,
            m_Sub, m_Add, 1, false, null, null, true);

        // The clamped exp is added to both copies.
        AccessoryUpgradeLevelSync(GetWebserverSummaryData(), _id, _realExp);
        AccessoryUpgradeLevelSync(GetProxyUserSummaryData(), _id, _realExp);

        int _temminLevel = GetCurRefineGongMinLevel(tLst);
        // The tip shows only when the lowest refine resonance grade among the equipped set rose.
        if (_temminLevel > _refineMinLevel)
        {
            HudTips.Instance.PlayTip("共鸣效果已激活！");
        }

        WebServerMonitor.Instance.SaveLoginMsgPerFrame = true;
        // The broadcast carries the clamped exp, not the requested amount.
        Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.ACCESSORY_UPGRADE_LEVEL_SUCCESS.ToString(), _id, _realExp);
        Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.UPDATE_RED_POINT.ToString());
    }

    void AccessoryUpgradeLevelSync(AccessorySummaryData _data, int _id, int _exp)
    {
        _data.AccessorysDic[_id].CurExp += _exp;
    }

    //装备饰品
    public void EquipAccessory(int _id)
    {
        // Only the IsEquipped flag changes and no slot is checked here. EquipExChangeAccessory
        // handles the swap case.
        EquipAccessorySync(GetWebserverSummaryData(), _id, true);
        EquipAccessorySync(GetProxyUserSummaryData(), _id, true);

        WebServerMonitor.Instance.SaveLoginMsgPerFrame = true;

        Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.ACCESSORY_EQUIP_SUCCESS.ToString(), _id);
        Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.UPDATE_RED_POINT.ToString());

        // Requests a stat refresh after the equipped set changes.
        ProxyUser.Instance.ReqAttackDefenceHealth();
    }

    //设置饰品穿戴状态
    void EquipAccessorySync(AccessorySummaryData _data, int _id, bool _isEquip)
    {
        _data.AccessorysDic[_id].IsEquipped = _isEquip;
    }

    //取下饰品
    public void UnEquipAccessory(int _id)
    {
        EquipAccessorySync(GetWebserverSummaryData(), _id, false);
        EquipAccessorySync(GetProxyUserSummaryData(), _id, false);

        WebServerMonitor.Instance.SaveLoginMsgPerFrame = true;

        Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.ACCESSORY_UNEQUIP_SUCCESS.ToString(), _id);
        Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.UPDATE_RED_POINT.ToString());

        ProxyUser.Instance.ReqAttackDefenceHealth();
    }

    //替换饰品
    public void EquipExChangeAccessory(int _downId, int _upId)
    {
        // The new piece is flagged first, then the old one is cleared. Both changes land before
        // the save flag and broadcast.
        EquipAccessorySync(GetWebserverSummaryData(), _upId, true);
        EquipAccessorySync(GetProxyUserSummaryData(), _upId, true);

        EquipAccessorySync(GetWebserverSummaryData(), _downId, false);
        EquipAccessorySync(GetProxyUserSummaryData(), _downId, false);

        WebServerMonitor.Instance.SaveLoginMsgPerFrame = true;

        Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.ACCESSORY_EXCHANGE_SUCCESS.ToString(), _downId, _upId);
        Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.UPDATE_RED_POINT.ToString());

        ProxyUser.Instance.ReqAttackDefenceHealth();
    }


    //碎片出售
    public void FragmentSell(Dictionary<int, int> _dic, bool isPreView = false)
    {
        var _addDic = new Dictionary<int, int>();
        var _subDic = new Dictionary<int, int>();

        int _orders = 0;//获取返还秩序值

        // _dic maps fragment id to count. All listed counts are deducted, and key 20 is credited
        // with the sum of count × DecomposeOrders. For example, 3 × 5 + 2 × 10 gives 35.
        foreach (var time in _dic)
        {
            _orders += time.Value * DataManager.GetAccessoryFragmentDatayId(time.Key).DecomposeOrders;
            _subDic.Add(time.Key, time.Value);
        }

        _addDic.Add(20, _orders);

        if (!isPreView)
        {
            ProxyUser.Instance.ExChangeItemTip = "扣除碎片";
            ProxyUser.Instance.ReqExchangeItem(SourceGetChineseType.NONE, SourceGetChineseType.NONE, SourceUseChineseType.NONE, SourceUseChineseType.NONE,
           _subDic, _addDic, 1, false, null, null, true);
            WebServerMonitor.Instance.SaveLoginMsgPerFrame = true;

            Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.ACCESSORY_SELL_SUCCESS.ToString(), _dic, _orders);
        }
        else
        {
            // Preview computes the same totals but only broadcasts them; nothing is deducted.
            Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.ACCESSORY_SELLPREVIEW_SUCCESS.ToString(), _dic, _orders);
        }


    }


    //碎片合成饰品
    public void SynthesisAccessory(int _id)
    {

        // The accessory is chosen at random first. Its own FragmentNum sets the fragment cost, so
        // the cost can differ between picks.
        AccessoryData _tAcc = DataManager.GetAccessoryDataById(GetAccessoryIdByFragId(_id));

        var _addDic = new Dictionary<int, int>();
        var _subDic = new Dictionary<int, int>();

        _addDic.Add(_tAcc.ItemId, 1);
        _subDic.Add(_id, _tAcc.FragmentNum);

        ProxyUser.Instance.ExChangeItemTip = "合成饰品";
        ProxyUser.Instance.ReqExchangeItem(SourceGetChineseType.NONE, SourceGetChineseType.NONE, SourceUseChineseType.NONE, SourceUseChineseType.NONE,
                   _subDic, _addDic, 1, false, null, null, false);
        WebServerMonitor.Instance.SaveLoginMsgPerFrame = true;

        Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.ACCESSORY_SYNTHESIS_SUCCESS.ToString(), _id);
    }

    //淬炼饰品
    public void AccessoryQuench(int _id, int _Cost, int _attack, int _defanse, int _hp, bool isOK, QuenchType _type)
    {
        // Both copies are updated before the currency is charged.
        AccessoryQuenchSync(GetProxyUserSummaryData(), _id, _Cost, _attack, _defanse, _hp, isOK, _type);
        AccessoryQuenchSync(GetWebserverSummaryData(), _id, _Cost, _attack, _defanse, _hp, isOK, _type);

        var _costDic = new Dictionary<int, int>();
        var _subDic = new Dictionary<int, int>();

        int tPerCost = (int)Common.GetStaticData(StaticDataEnum.CUILIANSHI_XIAOHAO_PUTONG);
        int tSupCost = (int)Common.GetStaticData(StaticDataEnum.CUILIAN_XIAOHAOJINZHUAN_1);

        // Elaborate quenching charges key 1 and key 4301. The normal type charges key 4301 only.
        // AccessoryQuenchSync records the same amounts.
        if (_type == QuenchType.Elaborate)
        {
            //精细需消耗两种货币
            int tCost = (int)Common.GetStaticData(StaticDataEnum.CUILIAN_XIAOHAOJINZHUAN);
            _costDic.Add(1, tCost);
            _costDic.Add(4301, tSupCost);
        }
        else
        {
            _costDic.Add(4301, tPerCost);
        }


        ProxyUser.Instance.ExChangeItemTip = "扣钱";
        // _costDic is passed in the taken position here.
        ProxyUser.Instance.ReqExchangeItem(SourceGetChineseType.NONE, SourceGetChineseType.NONE, SourceUseChineseType.NONE, SourceUseChineseType.NONE,
                   _costDic, _subDic, 1, false, null, null, true);
        WebServerMonitor.Instance.SaveLoginMsgPerFrame = true;

        Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.ACCESSORY_QUENCH_SUCCESS.ToString(), _id, isOK);
        Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.UPDATE_RED_POINT.ToString());

        ProxyUser.Instance.ReqAttackDefenceHealth();

        // The sound depends on whether the rolled result was kept.
        if (isOK)
        {
            AudioManager.PlaySound(AudioManager.AccessoryQuench, 0.1f, 1f);
        }
        else
        {
            AudioManager.PlaySound(AudioManager.AccessoryQuenchCancel, 0.1f, 1f);
        }
    }

    void AccessoryQuenchSync(AccessorySummaryData _data, int _id, int _Cost, int _attack, int _defanse, int _hp, bool isOK, QuenchType _type)
    {
        AccessorySavaInfo _acc = _data.AccessorysDic[_id];
        // Accepting applies the rolled deltas and spends _Cost from RemainPotential. Rejecting
        // leaves the potentials unchanged.
        if (isOK)
        {
            _acc.AttackPotential += _attack;
            _acc.DefensePotential += _defanse;
            _acc.HpPotential += _hp;
            _acc.RemainPotential -= _Cost;
        }

        // The cost is recorded even when isOK is false, because AccessoryQuench charges it either
        // way. SmeltAccessory and ReNewalAccessory refund these totals.
        int tPerCost = (int)Common.GetStaticData(StaticDataEnum.CUILIANSHI_XIAOHAO_PUTONG);
        int tSupCost = (int)Common.GetStaticData(StaticDataEnum.CUILIAN_XIAOHAOJINZHUAN_1);
        if (_type == QuenchType.Elaborate)
        {
            _acc.QuenchCostNum += tSupCost;
        }
        else
        {
            _acc.QuenchCostNum += tPerCost;
        }

        if (_type == QuenchType.Elaborate)
        {
            int tCost = (int)Common.GetStaticData(StaticDataEnum.CUILIAN_XIAOHAOJINZHUAN);
            _acc.QuenchCostGold += tCost;
        }
    }

    //洗练重置
    public void RestQuench(int _id)
    {
        var _addDic = new Dictionary<int, int>() { };
        var _subDic = new Dictionary<int, int>() { };

        // One unit of item 4320 goes in the position AccessoryUpgradeLevel uses for its cost
        // dictionary.
        _addDic.Add(4320, 1);

        ProxyUser.Instance.ExChangeItemTip = "扣除重置符";
        ProxyUser.Instance.ReqExchangeItem(SourceGetChineseType.NONE, SourceGetChineseType.NONE, SourceUseChineseType.NONE, SourceUseChineseType.NONE,
             _addDic, _subDic, 1, false, null, null, true);

        // Both copies return their allocated points to the pool.
        RestQuenchSync(GetProxyUserSummaryData(), _id);
        RestQuenchSync(GetWebserverSummaryData(), _id);
        WebServerMonitor.Instance.SaveLoginMsgPerFrame = true;

        Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.ACCESSORY_RESTQUENCH_SUCCESS.ToString(), _id);
        Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.UPDATE_RED_POINT.ToString());
    }

    //灵气丹添加洗练次数
    public void AddAccessoryQuench(int _id)
    {

        var _addDic = new Dictionary<int, int>() { };
        var _subDic = new Dictionary<int, int>() { };

        // Like RestQuench, one unit of item 4340 goes in the cost position.
        _addDic.Add(4340, 1);

        ProxyUser.Instance.ExChangeItemTip = "扣除灵气符";
        ProxyUser.Instance.ReqExchangeItem(SourceGetChineseType.NONE, SourceGetChineseType.NONE, SourceUseChineseType.NONE, SourceUseChineseType.NONE,
             _addDic, _subDic, 1, false, null, null, true);


        AddAccessoryLinQiSync(GetProxyUserSummaryData(), _id);
        AddAccessoryLinQiSync(GetWebserverSummaryData(), _id);
        WebServerMonitor.Instance.SaveLoginMsgPerFrame = true;

        Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.ACCESSORY_ADDQUENCH_SUCCESS.ToString(), _id);
        Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.UPDATE_RED_POINT.ToString());
    }

    void AddAccessoryLinQiSync(AccessorySummaryData _data, int _id)
    {
        var _info = _data.AccessorysDic[_id];
        // Each use raises RemainPotential by the static amount.
        _info.RemainPotential += (int)Common.GetStaticData(StaticDataEnum.LINGQIFU_TISHENGSHUZHI);

        if (_data.AccessorysDic[_id].DevelopedConstDic == null)
        {
            _data.AccessorysDic[_id].DevelopedConstDic = new Dictionary<int, int>();
        }
        else
        {
            // Counts uses under key 4340. GetAddQuenchTimes reads this count, and smelt and
            // rebirth refund it, since they copy every DevelopedConstDic entry into their gains.
            if (_data.AccessorysDic[_id].DevelopedConstDic.ContainsKey(4340))
            {
                _data.AccessorysDic[_id].DevelopedConstDic[4340] += 1;
            }
            else
            {
                _data.AccessorysDic[_id].DevelopedConstDic.Add(4340, 1);
            }

        }
    }

    void RestQuenchSync(AccessorySummaryData _data, int _id)
    {
        AccessorySavaInfo _acc = _data.AccessorysDic[_id];
        AccessoryData _tDat = DataManager.GetAccessoryDataById(_acc.AccessoryID);

        // Returns every allocated point to the pool. For example, remain 2 with 3, 1 and 4
        // allocated gives remain 10 and zeros.
        _acc.RemainPotential = (_acc.RemainPotential + _acc.AttackPotential + _acc.DefensePotential + _acc.HpPotential);

        _acc.AttackPotential = 0;
        _acc.HpPotential = 0;
        _acc.DefensePotential = 0;
    }

    //熔炼饰品
    public void SmeltAccessory(List<int> _idList, bool ispreview = false)
    {
        var _addDic = new Dictionary<int, int>();
        var _subDic = new Dictionary<int, int>();

        for (int i = 0; i < _idList.Count; i++)
        {
            // Reads the ProxyUser copy before the removal later in the same pass. Each id must
            // exist there; outside preview, an id listed twice fails on its second lookup.
            AccessorySavaInfo _acc = GetProxyUserSummaryData().AccessorysDic[_idList[i]];
            // Refine exp is converted back into stones.
            Dictionary<RefineType, int> tDicInfo = GetReFineStoneNum(_acc.CurExp);

            //变成熔炼石，熔炼石加算出来
            if (_addDic.ContainsKey(20))
            {
                _addDic[20] += DataManager.GetAccessoryDataById(_acc.AccessoryID).WuMuNum;
            }
            else
            {
                _addDic.Add(20, DataManager.GetAccessoryDataById(_acc.AccessoryID).WuMuNum);
            }


            // Quench stones and gold spent on the accessory are returned. Zero totals add no
            // entry.
            if (_acc.QuenchCostNum != 0)
            {
                if (_addDic.ContainsKey(4301))
                {
                    _addDic[4301] += _acc.QuenchCostNum;
                }
                else
                {
                    _addDic.Add(4301, _acc.QuenchCostNum);
                }
            }


            if (_acc.QuenchCostGold != 0)
            {
                if (_addDic.ContainsKey(1))
                {
                    _addDic[1] += _acc.QuenchCostGold;
                }
                else
                {
                    _addDic.Add(1, _acc.QuenchCostGold);
                }
            }


            foreach (var time in tDicInfo)
            {
                // Stone counts go in under (int)RefineType, and types with zero stones are
                // skipped.
                if (time.Value != 0)
                {
                    if (_addDic.ContainsKey((int)time.Key))
                    {
                        _addDic[(int)time.Key] += time.Value;
                    }
                    else
                    {
                        _addDic.Add((int)time.Key, time.Value);
                    }
                }
            }

            // Everything recorded in DevelopedConstDic is returned item for item, including
            // awakening costs and key 4340 uses.
            if (_acc.DevelopedConstDic != null)
            {
                foreach (var time in _acc.DevelopedConstDic)
                {
                    if (_addDic.ContainsKey(time.Key))
                    {
                        _addDic[time.Key] += time.Value;
                    }
                    else
                    {
                        _addDic.Add(time.Key, time.Value);
                    }
                }
            }

            // In preview, nothing is removed, so the same ids can be previewed again.
            if (!ispreview)
            {
                SmeltAccessorySync(GetProxyUserSummaryData(), _idList[i]);
                SmeltAccessorySync(GetWebserverSummaryData(), _idList[i]);
            }
        }


        // _subDic stays empty, so smelting only grants items.
        if (!ispreview)
        {
            ProxyUser.Instance.ExChangeItemTip = "饰品熔炼";
            ProxyUser.Instance.ReqExchangeItem(SourceGetChineseType.NONE, SourceGetChineseType.NONE, SourceUseChineseType.NONE, SourceUseChineseType.NONE,
                       _subDic, _addDic, 1, false, null, null, true);

            WebServerMonitor.Instance.SaveLoginMsgPerFrame = true;

            Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.ACCESSORY_SMELT_SUCCESS.ToString(), _idList, _addDic);
        }
        else
        {
            // Preview broadcasts the same totals without any exchange.
            Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.ACCESSORY_SMELTPREVIEW_SUCCESS.ToString(), _idList, _addDic);
        }
    }

    void SmeltAccessorySync(AccessorySummaryData _data, int _id)
    {
        _data.AccessorysDic.Remove(_id);
    }


    //重生饰品
    public void ReNewalAccessory(List<int> _idList, bool ispreview = false)
    {
        var _addDic = new Dictionary<int, int>();
        var _subDic = new Dictionary<int, int>();

        for (int i = 0; i < _idList.Count; i++)
        {
            AccessorySavaInfo _acc = GetProxyUserSummaryData().AccessorysDic[_idList[i]];
            AccessoryData _tDat = DataManager.GetAccessoryDataById(_acc.AccessoryID);
            var tDicInfo = GetReFineStoneNum(_acc.CurExp);
            //重生消耗金币

            if (_subDic.ContainsKey(1))
            {
                _subDic[1] += _tDat.CoinNum;
            }
            else
            {
                _subDic.Add(1, _tDat.CoinNum);
            }


            // The refunds match SmeltAccessory, except that nothing is granted under key 20.
            if (_acc.QuenchCostNum != 0)
            {
                if (_addDic.ContainsKey(4301))
                {
                    _addDic[4301] += _acc.QuenchCostNum;
                }
                else
                {
                    _addDic.Add(4301, _acc.QuenchCostNum);
                }
            }

            if (_acc.QuenchCostGold != 0)
            {

                if (_addDic.ContainsKey(1))
                {
                    _addDic[1] += _acc.QuenchCostGold;
                }
                else
                {
                    _addDic.Add(1, _acc.QuenchCostGold);
                }
            }

            foreach (var time in tDicInfo)
            {
                if (time.Value != 0)
                {
                    if (_addDic.ContainsKey((int)time.Key))
                    {
                        _addDic[(int)time.Key] += time.Value;
                    }
                    else
                    {
                        _addDic.Add((int)time.Key, time.Value);
                    }
                }
            }

            if (_acc.DevelopedConstDic != null)
            {
                foreach (var time in _acc.DevelopedConstDic)
                {
                    if (_addDic.ContainsKey(time.Key))
                    {
                        _addDic[time.Key] += time.Value;
                    }
                    else
                    {
                        _addDic.Add(time.Key, time.Value);
                    }
                }
            }


            if (!ispreview)
            {
                // InitNewAccessory resets both copies and sets the save flag on each pass.
                InitNewAccessory(_idList[i]);
            }
        }


        if (!ispreview)
        {
            ProxyUser.Instance.ExChangeItemTip = "饰品重生";
            // Key 1 can appear in both dictionaries: the coin charge in _subDic and the quench
            // gold refund in _addDic.
            ProxyUser.Instance.ReqExchangeItem(SourceGetChineseType.NONE, SourceGetChineseType.NONE, SourceUseChineseType.NONE, SourceUseChineseType.NONE,
                       _subDic, _addDic, 1, false, null, null, true);

            WebServerMonitor.Instance.SaveLoginMsgPerFrame = true;

            Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.ACCESSORY_RENEWAL_SUCCESS.ToString(), _idList, _addDic);
        }
        else
        {
            Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.ACCESSORY_RENEWALPREVIEW_SUCCESS.ToString(), _idList, _addDic);
        }

    }


    //觉醒
    public void AwakeAccessory(int _id)
    {

        // Costs come from the awake row for the accessory's current star level.
        AccessoryAwakeData _tCon = DataManager.GetAccessoryAwakeDataByStar(GetProxyUserSummaryData().AccessorysDic[_id].AwakeLevel);

        var _addDic = new Dictionary<int, int>() { };
        var _subDic = new Dictionary<int, int>() { };

        _addDic.Add(4350, _tCon.AwakeStoneConsume);

        _addDic.Add(2, _tCon.CoinConsume);

        //饰品id需求
        string[] _accDat = _tCon.AccessoryConsume.Split('|');
        for (int i = 0; i < _accDat.Length; i++)
        {
            string[] _accInfo = _accDat[i].Split(';');
            _addDic.Add(int.Parse(_accInfo[0]), int.Parse(_accInfo[1]));
        }

        var tLst = GetEquipAccessorysData();
        // The resonance grade is captured before the upgrade so the tip below can detect a rise.
        int _curMinLevel = GetCurJueXingGongMinLevel(tLst);

        //觉醒扣掉道具
        AwakeAccessorySync(GetProxyUserSummaryData(), _id, _addDic);
        AwakeAccessorySync(GetWebserverSummaryData(), _id, _addDic);

        int jueXingMinLevel = GetCurJueXingGongMinLevel(tLst);
        if (jueXingMinLevel > _curMinLevel)
        {
            HudTips.Instance.PlayTip("共鸣效果已激活！");
        }

        ProxyUser.Instance.ExChangeItemTip = "扣除觉醒消耗";
        // The cost dictionary named _addDic is passed in the deduction position, as in
        // AccessoryUpgradeLevel.
        ProxyUser.Instance.ReqExchangeItem(SourceGetChineseType.NONE, SourceGetChineseType.NONE, SourceUseChineseType.NONE, SourceUseChineseType.NONE,
                   _addDic, _subDic, 1, false, null, null, true);

        WebServerMonitor.Instance.SaveLoginMsgPerFrame = true;

        Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.ACCESSORY_AWAKE_SUCCESS.ToString(), _id);
        Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.UPDATE_RED_POINT.ToString());

        ProxyUser.Instance.ReqAttackDefenceHealth();

    }
    void AwakeAccessorySync(AccessorySummaryData _data, int _id, Dictionary<int, int> _costDic)
    {
        AccessoryAwakeData _tDatCon = DataManager.GetAccessoryAwakeDataByStar(_data.AccessorysDic[_id].AwakeLevel);
        // The next level is the row with Id + 1, so the code expects awake rows to be consecutive
        // by Id. Each copy looks up its own current level.
        AccessoryAwakeData _tNewDatCon = DataManager.GetAccessoryAwakeDataById(_tDatCon.Id + 1);

        _data.AccessorysDic[_id].AwakeLevel = _tNewDatCon.StarGrade;

        // Costs accumulate per key so that smelting and rebirth refund them. InitNewAccessorySync
        // clears them on rebirth.
        if (_data.AccessorysDic[_id].DevelopedConstDic == null)
        {
            _data.AccessorysDic[_id].DevelopedConstDic = new Dictionary<int, int>();
            foreach (var time in _costDic)
            {
                _data.AccessorysDic[_id].DevelopedConstDic.Add(time.Key, time.Value);
            }
        }
        else
        {
            foreach (var time in _costDic)
            {
                if (_data.AccessorysDic[_id].DevelopedConstDic.ContainsKey(time.Key))
                {
                    _data.AccessorysDic[_id].DevelopedConstDic[time.Key] += time.Value;
                }
                else
                {
                    _data.AccessorysDic[_id].DevelopedConstDic.Add(time.Key, time.Value);
                }
            }

        }
    }


    //进阶
    public void AccessoryJingJie(int _id)
    {

        AccessorySavaInfo _acc = Singleton<ProxyAccessoryUser>.Instance.GetProxyUserSummaryData().AccessorysDic[_id];
        AccessroyRevolution _tCon = DataManager.GetAccessroyRevolutionByAssociatedId(_acc.AccessoryID);

        var _addDic = new Dictionary<int, int>() { };
        var _subDic = new Dictionary<int, int>() { };

        // The cost is the EvolveResource item count plus CostMoney under key 2, taken from the
        // evolution row for the current config id.
        _addDic.Add(int.Parse(_tCon.EvolveResource.Split(';')[0]), int.Parse(_tCon.EvolveResource.Split(';')[1]));
        _addDic.Add(2, _tCon.CostMoney);

        ProxyUser.Instance.ExChangeItemTip = "扣除进阶消耗";
        ProxyUser.Instance.ReqExchangeItem(SourceGetChineseType.NONE, SourceGetChineseType.NONE, SourceUseChineseType.NONE, SourceUseChineseType.NONE,
                   _addDic, _subDic, 1, false, null, null, true);

        // Each call re-reads its own copy's AccessoryID, so the change to the ProxyUser copy does
        // not affect the second lookup.
        AccessoryJingJieSync(GetProxyUserSummaryData(), _id);
        AccessoryJingJieSync(GetWebserverSummaryData(), _id);
        WebServerMonitor.Instance.SaveLoginMsgPerFrame = true;

        Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.ACCESSORY_JINGJIE_SUCCESS.ToString(), _id);
        ProxyUser.Instance.ReqAttackDefenceHealth();
    }
    void AccessoryJingJieSync(AccessorySummaryData _data, int _id)
    {
        AccessorySavaInfo _tInfo = _data.AccessorysDic[_id];
        AccessroyRevolution _tDat = DataManager.GetAccessroyRevolutionByAssociatedId(_tInfo.AccessoryID);
        // Only the config id changes; the instance id, CurExp and potentials are kept. The refine
        // level is later re-derived from CurExp using the new ExpAddRate and UpgradeLevel.
        _tInfo.AccessoryID = _tDat.ID;
        AccessoryData _tBook = DataManager.GetAccessoryDataById(_tDat.AssociatedID);
        // RemainPotential gains the difference in Potential between the new and old configs. For
        // example, 20 to 30 adds 10.
        AccessoryData _tBook1 = DataManager.GetAccessoryDataById(_tDat.ID);

        //获得潜力更正
        _tInfo.RemainPotential += (_tBook1.Potential - _tBook.Potential);
    }
}
