using System;
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;
using PG;
using Object = UnityEngine.Object;
using System.Linq;
using Random = System.Random;
using System.Security.Cryptography;


#if !HTTP_SERVER
public partial class WebServerMonitor : MonoBehaviour
{
    #region Method

    private bool _itemsEnough(Dictionary<int, int> Items, RecLogin UserSave)
    {
        return UserSave == null ? false : Items.All(x =>
        {
            switch ((ItemType)x.Key)
            {
                case ItemType.Gold:
                    if (UserSave.UserInfo.Gold < x.Value)
                        return false;
                    break;
                case ItemType.Silver:
                    if (UserSave.UserInfo.Silver < x.Value)
                        return false;
                    break;
                case ItemType.Exp:
                    if (UserSave.UserInfo.Exp < x.Value)
                        return false;
                    break;
                case ItemType.ActiveValue:
                    if (UserSave.UserInfo.ActiveValue < x.Value)
                        return false;
                    break;
                case ItemType.WeaponCoin:
                    if (UserSave.UserInfo.WeaponCoin < x.Value)
                        return false;
                    break;
                case ItemType.SkinCoin:
                    if (UserSave.UserInfo.SkinCoin < x.Value)
                        return false;
                    break;
                case ItemType.IntegralMedal:
                    if (ProxyUser.Instance.RecGetUserIntegralData == null || ProxyUser.Instance.RecGetUserIntegralData.info.metal < x.Value)
                        return false;
                    break;
                case ItemType.PhysicalValues:
                    if (UserSave.UserInfo.TiLi < x.Value)
                        return false;
                    break;
                case ItemType.SanShengShi:
                    if (UserSave.UserInfo.SanShengShi < x.Value)
                        return false;
                    break;
                case ItemType.AccessoryFragment:
                    if (!UserSave.UserInfo.AccessorySummaryData.AccessoryFragmentsDic.ContainsKey(x.Key)
                        || (int)UserSave.UserInfo.AccessorySummaryData.AccessoryFragmentsDic[x.Key] < x.Value)
                        return false;
                    break;
                case ItemType.RefineStone:
                    if (!UserSave.UserInfo.AccessorySummaryData.RefineStoneDic.ContainsKey((RefineType)x.Key)
                        || (int)UserSave.UserInfo.AccessorySummaryData.RefineStoneDic[(RefineType)x.Key] < x.Value)
                        return false;
                    break;
                case ItemType.WuMuCoin:
                    if (UserSave.UserInfo.WuMuCoin < x.Value)
                        return false;
                    break;
                default:
                    NewItemData itemData = Ex.GetObject<NewItemData>(DataManager.NewItemData, x.Key);
                    if (itemData.ItemType == (int)ItemType.RefineStone)
                    {
                        if ((!UserSave.UserInfo.AccessorySummaryData.RefineStoneDic.ContainsKey((RefineType)x.Key) && x.Value != 0) ||
                        (int)UserSave.UserInfo.AccessorySummaryData.RefineStoneDic[(RefineType)x.Key] < x.Value)
                            return false;
                    }
                    else if (itemData.ItemType == (int)ItemType.AccessoryFragment)
                    {
                        if (!UserSave.UserInfo.AccessorySummaryData.AccessoryFragmentsDic.ContainsKey(x.Key)
                            || (int)UserSave.UserInfo.AccessorySummaryData.AccessoryFragmentsDic[x.Key] < x.Value)
                            return false;
                    }
                    else
                    {
                        if (!UserSave.UserInfo.Bag.ContainsKey(x.Key) || (int)UserSave.UserInfo.Bag[x.Key] < x.Value)
                            return false;
                    }
                    break;
            }
            return true;
        });
    }

    private bool _itemsEnough(Dictionary<int, List<LimitedGoods>> Items, RecLogin UserSave)
    {
        if (Items != null)
        {
            foreach (var item in Items)
            {
                for (int i = 0, maxI = item.Value.Count; i < maxI; ++i)
                {
                    if (Common.GetLimitItemNum(LoginData.UserInfo, item.Key, item.Value[i].GroupId) < item.Value[i].Num)
                        return false;
                }
            }
        }
        return true;
    }

    private Dictionary<int, int> _minusItem(Dictionary<int, int> items)
    {
        Dictionary<int, int> temp = new Dictionary<int, int>() { { -1, 0 } };
        items.Keys.ForEach((k) =>
            {
                switch ((ItemType)k)
                {
                    case ItemType.Gold:
                        LoginData.UserInfo.Gold -= items[k];
                        temp.Add((int)ItemType.Gold, LoginData.UserInfo.Gold);

                        Singleton<ProxyNewYear>.Instance.AddConstGoldCount(items[k]);
                        break;
                    case ItemType.Silver:
                        LoginData.UserInfo.Silver -= items[k];
                        temp.Add((int)ItemType.Silver, LoginData.UserInfo.Silver);
                        break;
                    case ItemType.PhysicalValues:
                        LoginData.UserInfo.TiLi -= items[k];
                        break;
                    case ItemType.Exp:
                        LoginData.UserInfo.Exp -= items[k];
                        temp.Add((int)ItemType.Exp, LoginData.UserInfo.Exp);
                        break;
                    case ItemType.WeaponCoin:
                        LoginData.UserInfo.WeaponCoin -= items[k];
                        temp.Add((int)ItemType.WeaponCoin, LoginData.UserInfo.WeaponCoin);
                        break;
                    case ItemType.SkinCoin:
                        LoginData.UserInfo.SkinCoin -= items[k];
                        temp.Add((int)ItemType.SkinCoin, LoginData.UserInfo.SkinCoin);
                        break;
                    case ItemType.CaveRushMopCoin:
                        LoginData.UserInfo.CaveRushInfo.MopCoinNum -= items[k];
                        temp.Add((int)ItemType.CaveRushMopCoin, (int)LoginData.UserInfo.CaveRushInfo.MopCoinNum);
                        break;
                    case ItemType.SanShengShi:
                        LoginData.UserInfo.SanShengShi -= items[k];
                        temp.Add((int)ItemType.SanShengShi, LoginData.UserInfo.SanShengShi);
                        break;
                    case ItemType.WuMuCoin:
                        LoginData.UserInfo.WuMuCoin -= items[k];
                        temp.Add((int)ItemType.WuMuCoin, LoginData.UserInfo.WuMuCoin);
                        break;
                    default:
                        NewItemData itemData = Ex.GetObject<NewItemData>(DataManager.NewItemData, k);
                        if (itemData.ItemType == (int)ItemType.RefineStone)
                        {
                            LoginData.UserInfo.AccessorySummaryData.RefineStoneDic[(RefineType)k] -= items[k];
                            temp.Add(k, (int)LoginData.UserInfo.AccessorySummaryData.RefineStoneDic[(RefineType)k]);
                        }
                        else if (itemData.ItemType == (int)ItemType.AccessoryFragment)
                        {
                            LoginData.UserInfo.AccessorySummaryData.AccessoryFragmentsDic[k] -= items[k];
                            temp.Add(k, (int)LoginData.UserInfo.AccessorySummaryData.AccessoryFragmentsDic[k]);
                        }
                        else
                        {
                            //体力道具没有限制 
                            if (k == 3)
                                return;
                            if (LoginData.UserInfo.Bag.ContainsKey(k))
                                LoginData.UserInfo.Bag[k] -= items[k];
                            else
                                LoginData.UserInfo.Bag.Add(k, (EncryptInt)items[k]);
                            temp.Add(k, (int)LoginData.UserInfo.Bag[k]);
                        }
                        break;
                }


            }
        );
        return temp;
    }

    private Dictionary<int, List<LimitedGoods>> _minusItem(ref Dictionary<int, List<LimitedGoods>> items)
    {
        Dictionary<int, List<LimitedGoods>> temp = new Dictionary<int, List<LimitedGoods>>();
        temp.Add(-1, new List<LimitedGoods>() { new LimitedGoods(-1, string.Empty, string.Empty, 0) });
        if (items != null)
        {
            foreach (var item in items)
            {
                for (int i = 0, maxI = item.Value.Count; i < maxI; ++i)
                {
                    Common.MinusLimitItem(LoginData.UserInfo, item.Key, item.Value[i].Num, item.Value[i].GroupId);
                }
                temp.Add(item.Key, LoginData.UserInfo.LimitedBag[item.Key]);
            }
        }
        return temp;
    }

    public RecLogin _getUserSave()
    {
        RecLogin login = GetRecWebLocalData(
            _reqLoginmsgR
            ) as RecLogin;

        if (login.UserInfo.Bag == null)
            login.UserInfo.Bag = new Dictionary<int, EncryptInt>();

        return login;
    }

    private RecResourceLevelInfo _getResourceLevelInfo()
    {
        if(_reqResource == null)
        {
            _reqResource = new ReqResourceLevelInfo();
            _reqResource.WebMsgType = WEB_MSG_TYPE.REQ_RESOURCE_LEVEL_INFO;
        }

        if (LoginData.UserInfo.NetWorkPlayerTags != null)
            if (LoginData.UserInfo.NetWorkPlayerTags.ContainsKey(WEB_MSG_TYPE.REQ_RESOURCE_LEVEL_INFO.ToString()))
            {
                return JsonConvert.DeserializeObject<RecResourceLevelInfo>(
                    LoginData.UserInfo.NetWorkPlayerTags[WEB_MSG_TYPE.REQ_RESOURCE_LEVEL_INFO.ToString()]     
                    );
            }

        return GetRecWebLocalData(_reqResource) as RecResourceLevelInfo;
    }

    private void OnExchangeItem(ReqWebBase msg)
    {
        ReqExchangeItem req = msg as ReqExchangeItem;
        RecExchangeItem recExchange = GetRecWebLocalData(req) as RecExchangeItem;


        RecLogin UserSave = LoginData;
        if (_itemsEnough(req.DeductItem, UserSave) && _itemsEnough(req.LimitsDeductItem, UserSave))
        {
            var dec = _minusItem(req.DeductItem);
            var add = _addItem(ref req.GainItem);

            var addLimit = _addItem(ref req.GainLimitsItem);
            var decLimit = _minusItem(ref req.LimitsDeductItem);
            Dictionary<int, int> DeductItems = new Dictionary<int, int>();
            Dictionary<int, List<LimitedGoods>> LimitsDeductItem = new Dictionary<int, List<LimitedGoods>>();
            foreach (var item in dec)
            {
                if (!DeductItems.ContainsKey(item.Key))
                {
                    DeductItems.Add(item.Key, item.Value);
                }
                else
                {
                    DeductItems[item.Key] = item.Value;
                }
            }

            foreach (var item in add)
            {
                if (!DeductItems.ContainsKey(item.Key))
                {
                    DeductItems.Add(item.Key, item.Value);
                }
                else
                {
                    DeductItems[item.Key] = item.Value;
                }
            }
            foreach (var item in decLimit)
            {
                if (!LimitsDeductItem.ContainsKey(item.Key))
                {
                    LimitsDeductItem.Add(item.Key, item.Value);
                }
                else
                {
                    LimitsDeductItem[item.Key] = item.Value;
                }
            }
            foreach (var item in addLimit)
            {
                if (!LimitsDeductItem.ContainsKey(item.Key))
                {
                    LimitsDeductItem.Add(item.Key, item.Value);
                }
                else
                {
                    LimitsDeductItem[item.Key] = item.Value;
                }
            }

            SaveLoginMsgPerFrame = true;

            recExchange.Attach = DeductItems;
            recExchange.LimitsAttach = LimitsDeductItem;
        }
        else
        {
            recExchange.Result = -111;
            recExchange.ErrMsg = "ExchangeNotEnoughItem";
        }

        _broadcast(req, recExchange);

    }

    private void OnGetWeekDailyReward(ReqWebBase msg)
    {
        ReqGetWeekDailyReward req = msg as ReqGetWeekDailyReward;
        var rec = GetRecWebLocalData(req) as RecGetWeekDailyReward;

        RecLogin login = LoginData;
        if (login.UserInfo.WeekLoginHasReward == false && login.UserInfo.WeekLoginRewardFlag < Common.WeekRewardDayth)
        {
            login.UserInfo.WeekLoginRewardFlag++;
            login.UserInfo.WeekLoginHasReward = true;
            WeekLoginAwardData data = DataManager.GetWeekLoginAwardData(login.UserInfo.WeekLoginRewardFlag, DailyAwardType.LOOP);//循环奖励

            var items = new Dictionary<int, int>();
            int rewardNum1 = data.RewardNum1;
            if (login.UserInfo.VipLv >= data.VipLv)
            {
                if (data.VIPRewardAddType1 == VIPRewardAddType.AddNum)
                {
                    rewardNum1 += (int)data.VIPRewardAddValue1;
                }
                else if (data.VIPRewardAddType1 == VIPRewardAddType.AddRate)
                {
                    rewardNum1 += (int)(rewardNum1 * data.VIPRewardAddValue1);
                }
            }
            items.Add(data.RewardId1, rewardNum1);

            if (items.ContainsKey(2))
            {
                CollectInfoManager.OnSourcesOutputConsumpt(TalkingDataEvent.Silver_Get, SourceGetChineseType.任务及活动.ToString(), items[2]);
            }
            if (items.ContainsKey(1))
            {
                CollectInfoManager.OnSourcesOutputConsumpt(TalkingDataEvent.Gold_Get, SourceGetChineseType.任务及活动.ToString(), items[1]);
            }
            rec.Attach = _addItem(ref items);

            if (login.UserInfo.WeekLoginRewardFlag == Common.WeekRewardDayth)
            {
                login.UserInfo.WeekLoginRewardFlag = 0;
            }

            _setWeekLoginRewardTime();

            SaveLoginMsgPerFrame = true;
        }
        else
        {
            rec.Result = -10001;
        }
        _broadcast(req, rec);
    }

    private void OnGetWeekNoLoopDailyReward(ReqWebBase msg)
    {
        ReqGetWeekNoLoopDailyReward req = msg as ReqGetWeekNoLoopDailyReward;
        var rec = GetRecWebLocalData(req) as RecGetWeekNoLoopDailyReward;

        RecLogin login = LoginData;
        if (login.UserInfo.WeekNoLoopLoginHasReward == false && login.UserInfo.WeekNoLoopLoginRewardFlag < Common.WeekRewardDayth)
        {
            login.UserInfo.WeekNoLoopLoginRewardFlag++;
            login.UserInfo.WeekNoLoopLoginHasReward = true;
            WeekLoginAwardData data = DataManager.GetWeekLoginAwardData(login.UserInfo.WeekNoLoopLoginRewardFlag, DailyAwardType.NOLOOP);//非循环奖励

            var items = new Dictionary<int, int>();
            int rewardNum1 = data.RewardNum1;
            items.Add(data.RewardId1, rewardNum1);

            if (items.ContainsKey(2))
            {
                CollectInfoManager.OnSourcesOutputConsumpt(TalkingDataEvent.Silver_Get, SourceGetChineseType.任务及活动.ToString(), items[2]);
            }
            if (items.ContainsKey(1))
            {
                CollectInfoManager.OnSourcesOutputConsumpt(TalkingDataEvent.Gold_Get, SourceGetChineseType.任务及活动.ToString(), items[1]);
            }
            rec.Attach = _addItem(ref items);

            _setWeekNoLoopLoginRewardTime();
            SaveLoginMsgPerFrame = true;
        }
        else
        {
            rec.Result = -10001;
        }
        _broadcast(req, rec);
    }

    private void OnFinishTaskFlag(ReqWebBase msg)
    {
        ReqFinishTaskFlag req = msg as ReqFinishTaskFlag;
        var rec = GetRecWebLocalData(req) as RecFinishTaskFlag;

        RecLogin login = LoginData;
        DailyTaskData data = DataManager.GetDailyTaskDataById(req.TaskId, (TaskAchieveType)req.TaskAchieveType, req.Param2, req.Param1, req.AdditionalKey);
        var key = Common.GetDailyTaskKey(data);
        if (!login.UserInfo.HasFinishDailyTasks.Contains(key))
        {
            login.UserInfo.HasFinishDailyTasks.Add(key);
            SaveLoginMsgPerFrame = true;
        }

        _broadcast(req, rec);
    }

    private void OnFinishDailyTaskBoxFlag(ReqWebBase msg)
    {
        ReqFinishDailyTaskBoxFlag req = msg as ReqFinishDailyTaskBoxFlag;
        var rec = GetRecWebLocalData(req) as RecFinishDailyTaskBoxFlag;

        RecLogin login = LoginData;
        if (!login.UserInfo.HasFinishBoxRewardIds.Contains(req.BoxId))
        {
            login.UserInfo.HasFinishBoxRewardIds.Add(req.BoxId);
            SaveLoginMsgPerFrame = true;
        }

        _broadcast(req, rec);
    }

    private void OnCaveRushBattleMemberChanged(ReqWebBase msg)
    {
        var req = msg as ReqCaveRushChangeBattleMember;
        RecLogin recInfo = LoginData;
        recInfo.UserInfo.CaveRushInfo.BattleList = CaveRushUtils.ConvertXiaKeDataToSaveInfoList(req.battleList);
        CaveRushUtils.ChangeBattleList(req.oldCardID, req.newCardID, recInfo.UserInfo.CaveRushInfo.BattleList);

        var rec = GetRecWebLocalData(req) as RecCaveRushChangeBattleMember;
        SaveLoginMsgPerFrame = true;
        _broadcast(req, rec);
    }

    private void OnCaveRushConfirmBattleMember(ReqWebBase msg)
    {
        var req = msg as ReqCaveRushConfirmBattleMember;
        RecLogin recInfo = LoginData;

        recInfo.UserInfo.CaveRushInfo.BattleList = CaveRushUtils.ConvertXiaKeDataToSaveInfoList(req.battleList);
        recInfo.UserInfo.CaveRushInfo.BattleListConfirmed = true;

        if (recInfo.UserInfo.CaveRushInfo.CurBattleXiaKeIDList == null)
            recInfo.UserInfo.CaveRushInfo.CurBattleXiaKeIDList = new List<int>();
        recInfo.UserInfo.CaveRushInfo.CurBattleXiaKeIDList.Clear();
        recInfo.UserInfo.CaveRushInfo.CurBattleXiaKeIDList.Add(req.battleList[0].m_CardInfo.CardId);

        var rec = GetRecWebLocalData(req) as RecCaveRushConfirmBattleMember;
        SaveLoginMsgPerFrame = true;
        _broadcast(req, rec);
    }

    private void OnCaveRushChangeOnBattleXiaKe(ReqWebBase msg)
    {
        var req = msg as ReqCaveRushChangeOnBattleXiaKe;
        RecLogin recInfo = LoginData;
        recInfo.UserInfo.CaveRushInfo.CurBattleXiaKeIDList = req.onBattleXiaKeIDList;

        var rec = GetRecWebLocalData(req) as RecCavcRushChangeOnBattleXiaKe;
        SaveLoginMsgPerFrame = true;
        _broadcast(req, rec);
    }

    private void OnCaveRushReset(ReqWebBase msg)
    {
        var req = msg as ReqCaveRushReset;
        RecLogin recInfo = LoginData;

        CaveRushUtils.CaveRushResetSaveData(recInfo.UserInfo.CaveRushInfo);

        if (recInfo.UserInfo.CaveRushInfo.ResetTimes < 0)
        {
            PGDebug.LogError("洞窟探索重置次数为负");
            return;
        }

        var rec = GetRecWebLocalData(req) as RecCaveRushReset;
        SaveLoginMsgPerFrame = true;
        _broadcast(req, rec);
    }

    private void OnCaveRushExploreDoor(ReqWebBase msg)
    {
        var req = msg as ReqCaveRushExploreDoor;
        RecLogin recInfo = LoginData;

        var exploreInfo = CaveRushUtils.ExploreDoor(req.pathIndex, recInfo.UserInfo.CaveRushInfo);

        if (exploreInfo == null)
        {
            PGDebug.LogError("数据配置不对");
            return;
        }

        CaveRushReqUtils.Instance.m_CaveRushExploreSaveInfo = exploreInfo;
        ProxyUser.Instance.RecLogin.UserInfo.CaveRushInfo.m_NoEnemyDoorCount = recInfo.UserInfo.CaveRushInfo.m_NoEnemyDoorCount;

        var rec = GetRecWebLocalData(req) as RecCaveRushExploreDoor;
        SaveLoginMsgPerFrame = true;
        _broadcast(req, rec);
    }

    private void OnCaveRushGotoNextLayer(ReqWebBase msg)
    {
        var req = msg as ReqCaveRushGotoNextLayer;
        RecLogin recInfo = LoginData;

        CaveRushUtils.GoToNextLayer(recInfo.UserInfo.CaveRushInfo);

        var rec = GetRecWebLocalData(req) as RecCaveRushGotoNextLayer;
        SaveLoginMsgPerFrame = true;
        _broadcast(req, rec);
    }

    private void OnCaveRushChangeHP(ReqWebBase msg)
    {
        var req = msg as ReqCaveRushChangeHP;
        RecLogin recInfo = LoginData;

        List<CaveRushXiaKeSaveInfo> xiaKeInfoList = CaveRushUtils.GetCurOnBattleFightXiaKeSaveInfoList(recInfo.UserInfo.CaveRushInfo);
        for (int i = 0, maxI = xiaKeInfoList.Count; i < maxI; ++i )
        {
            int maxHP = CaveRushUtils.GetMaxHPByID(xiaKeInfoList[i].ID);
            xiaKeInfoList[i].CurHPPercent = Mathf.Clamp(xiaKeInfoList[i].CurHPPercent + req.deltaHP * 1.0f / maxHP, 0.0f, 1.0f);
        }

        var rec = GetRecWebLocalData(req) as RecCaveRushChangeHP;
        SaveLoginMsgPerFrame = true;
        _broadcast(req, rec);
    }

    private void OnCaveRushBoxOpened(ReqWebBase msg)
    {
        var req = msg as ReqCaveRushOpenBox;
        RecLogin recInfo = LoginData;

        CaveRushExploreSaveInfo exploreInfo = CaveRushUtils.GetExploreInfoByPathIndex(req.pathIndex, recInfo.UserInfo.CaveRushInfo);
        if (exploreInfo != null)
        {
            exploreInfo.Opened = true;
        }

        int itemValue = CaveRushUtils.GetItemConfigValue(exploreInfo);
        List<NewItemStruct> itemList = Common.GetRewardsByID(itemValue, true, -1);
        CaveRushReqUtils.Instance.m_BoxRewardList = itemList;
        CaveRushReqUtils.Instance.AddToPackageByRewardsID(itemList, recInfo.UserInfo.CaveRushInfo);

        var rec = GetRecWebLocalData(req) as RecCaveRushOpenBox;
        SaveLoginMsgPerFrame = true;
        _broadcast(req, rec);
    }

    private void OnCaveRushSelectLevel(ReqWebBase msg)
    {
        var req = msg as ReqCaveRushSelectLevel;
        RecLogin recInfo = LoginData;

        CaveRushReqUtils.Instance.SetCurrentLayer(req.levelID, recInfo.UserInfo.CaveRushInfo);

        CaveRushReqUtils.Instance.ConfirmBattleList(recInfo.UserInfo.CaveRushInfo);

        var rec = GetRecWebLocalData(req) as RecCaveRushSelectLevel;
        SaveLoginMsgPerFrame = true;
        _broadcast(req, rec);
    }

    private void OnCaveRushGetPackageRewards(ReqWebBase msg)
    {
        var req = msg as ReqCaveRushGetPackageRewards;
        RecLogin recInfo = LoginData;

        float discount = req.discount;
        Dictionary<int, int> packageDic = recInfo.UserInfo.CaveRushInfo.PackageDic;

        Dictionary<int, int> newItemsDic = new Dictionary<int, int>();
        ProxyUser.Instance.ExChangeItemTip = "剑冢_背包奖励";
        foreach (KeyValuePair<int, int> kvp in packageDic)
        {
            int newValue = (int)(kvp.Value * discount);
            if (newValue <= 0)
                continue;
             
            newItemsDic.Add(kvp.Key, newValue);
        }
        ProxyUser.Instance.ReqAddItems(ref newItemsDic, new Callback(() => {
            if (newItemsDic.ContainsKey(1))
            {
                CollectInfoManager.OnSourcesOutputConsumpt(TalkingDataEvent.Gold_Get, SourceGetChineseType.剑冢.ToString(), newItemsDic[1]);
            }
            if (newItemsDic.ContainsKey(2))
            {
                CollectInfoManager.OnSourcesOutputConsumpt(TalkingDataEvent.Silver_Get, SourceGetChineseType.剑冢.ToString(), newItemsDic[2]);
            }
        }),null);

        packageDic.Clear();

        int curLayer = (int)recInfo.UserInfo.CaveRushInfo.CurrentLayer;
        if (CaveRushUtils.m_CurLevelMaxLayer == curLayer
            && recInfo.UserInfo.CaveRushInfo.CurBossHP <= 0 
            && recInfo.UserInfo.CaveRushInfo.MaxReachLayer < curLayer)
        {
            recInfo.UserInfo.CaveRushInfo.MaxReachLayer = curLayer;
            ProxyUser.Instance.RecLogin.UserInfo.CaveRushInfo.MaxReachLayer = curLayer;
        }

        var rec = GetRecWebLocalData(req) as RecCaveRushGetPackageRewards;
        SaveLoginMsgPerFrame = true;
        _broadcast(req, rec);
    }

    private void OnCaveRushMopBattle(ReqWebBase msg)
    {
        var req = msg as ReqCaveRushMopBattle;
        RecLogin recInfo = LoginData;

        int pathIndex = req.pathIndex;
        int battleXiaKeID = req.battleXiaKeID;

        CaveRushXiaKeData xiaKeData = CaveRushUtils.GetXiaKeDataByID(battleXiaKeID);
        CaveRushEnemyData enemyData = req.enemyData;

        MopBattle battle = new MopBattle();
        battle.mopBattleDataList = new List<MopBattleData>();
        battle.pathIndex = pathIndex;
        battle.xiaKeID = battleXiaKeID;
        battle.enemyID = enemyData.m_CharacterID;
        battle.xiaKeOriginHPValue = xiaKeData.CurHPAbsolute;
        battle.xiaKeMaxHPValue = xiaKeData.Health;
        battle.enemyOriginHPValue = enemyData.CurHP;
        battle.enemyMaxHPValue = enemyData.MaxHP;
        battle.enemyZDLValue = enemyData.m_RecZDL;
        battle.levelID = enemyData.LevelID;
        battle.isFakerPlayer = enemyData.IsFakePlayer;
        battle.FakePlayerName = enemyData.m_FakePlayer == null ? string.Empty : enemyData.m_FakePlayer.Name;

        CardData cardData = Ex.GetObject<CardData>(DataManager.CardData, battleXiaKeID);
        int xiaKeZDLValue = (int)(xiaKeData.m_ZDL * Singleton<CaveRushMopUtils>.Instance.xiaKeZDLFactor);
        MopBattleData enemyMopBattleData = default(MopBattleData);
        MopBattleData xiaKeMopBattleData = default(MopBattleData);
        int battleHPValue;

        while (xiaKeData.CurHPAbsolute > 0 && enemyData.CurHP > 0)
        {
            battleHPValue = (int)(Singleton<CaveRushMopUtils>.Instance.GetMopBeatHP(xiaKeZDLValue, enemyData.m_RecZDL, enemyData.MaxHP) * cardData.CaveRushMopBattleFactor);

            enemyMopBattleData.m_MopBeatRoleType = MopBeatRole.Enemy;
            enemyMopBattleData.m_BeatHP = battleHPValue;
            enemyData.CurHP -= enemyMopBattleData.m_BeatHP;
            if (enemyData.CurHP < 0)
                enemyData.CurHP = 0;
            enemyMopBattleData.m_CurHP = enemyData.CurHP;
            battle.mopBattleDataList.Add(enemyMopBattleData);

            if (enemyData.CurHP <= 0)
            {
                break;
            }

            battleHPValue = Singleton<CaveRushMopUtils>.Instance.GetMopBeatHP(enemyData.m_RecZDL, xiaKeZDLValue, xiaKeData.Health);
            xiaKeMopBattleData.m_MopBeatRoleType = MopBeatRole.Self;
            xiaKeMopBattleData.m_BeatHP = battleHPValue;
            xiaKeData.CurHPPercent -= xiaKeMopBattleData.m_BeatHP * 1.0f / xiaKeData.Health;
            if (xiaKeData.CurHPAbsolute < 0)
                xiaKeData.CurHPPercent = 0;
            xiaKeMopBattleData.m_CurHP = xiaKeData.CurHPAbsolute;
            battle.mopBattleDataList.Add(xiaKeMopBattleData);
        }

        battle.isSucceed = (xiaKeData.CurHPAbsolute > 0 ? true : false);


        CaveRushReqUtils.Instance.m_MopBattle = battle;

        CaveRushReqUtils.Instance.m_CurXiaKeHPPercent = xiaKeData.CurHPPercent;
        CaveRushReqUtils.Instance.m_CurEnemyHP = enemyData.CurHP;

        List<NewItemStruct> mopRewardsList = null;
        if (battle.isSucceed)
        {
            mopRewardsList = CaveRushReqUtils.Instance.GetLevelRewardItemList(battle.levelID);
            if (battle.isFakerPlayer)
            {
                int curLayer = (int)recInfo.UserInfo.CaveRushInfo.CurrentLayer;
                CaveRushData levelData = Ex.GetObject<CaveRushData>(DataManager.CaveRushData, curLayer);
                if (levelData != null)
                {
                    int extraRewardsValue = levelData.MessBattleExtraReward;
                    List<NewItemStruct> extraItemList = Common.GetRewardsByID(extraRewardsValue, true, -1);
                    mopRewardsList = Common.CombineItemList(mopRewardsList, extraItemList);
                }
            }
        }

        if (battle.isFakerPlayer)
        {
            enemyData.CurHP = 0;
        }
        CaveRushReqUtils.Instance.m_CurEnemyHP = enemyData.CurHP;
        CaveRushReqUtils.Instance.m_MopRewardsList = mopRewardsList;

        CaveRushReqUtils.Instance.UpdateMopSaveInfo(pathIndex, recInfo.UserInfo.CaveRushInfo, 
            xiaKeData.CurHPPercent, enemyData.CurHP, battle.levelID, mopRewardsList);

        var rec = GetRecWebLocalData(req) as RecCaveRushMopBattle;
        SaveLoginMsgPerFrame = true;
        _broadcast(req, rec);
    }

    private void OnCaveRushUseMopCoin(ReqWebBase msg)
    {
        var req = msg as ReqCaveRushUseMopCoin;
        RecLogin recInfo = LoginData;

        CaveRushReqUtils.Instance.UseCaveRushMopCoin(recInfo.UserInfo.CaveRushInfo);

        var rec = GetRecWebLocalData(req) as RecCaveRushUseMopCoin;
        SaveLoginMsgPerFrame = true;
        _broadcast(req, rec);
    }

    #endregion
}
#endif
