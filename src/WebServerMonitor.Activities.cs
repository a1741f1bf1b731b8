/*
 * Serves activity and account requests locally, against the in-memory login save rather than a
 * remote server. Each handler casts the incoming ReqWebBase to its concrete request type, changes
 * LoginData.UserInfo either directly or through a manager or proxy singleton, builds the reply
 * with GetRecWebLocalData, and returns it through _broadcast. That hands the reply to the
 * request's OnRequestFinished. A handler that changes state raises SaveLoginMsgPerFrame so that
 * all changes from one frame are written together, while SaveLoginMsg and ModifyIdAndName write at
 * once through _save. Gold-costing handlers report failure through rec.Result and ErrMsg, and put
 * new balances in rec.Attach.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using PG;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public partial class WebServerMonitor : MonoBehaviour
{
    #region CaveRush

    /// <summary>
    /// Hands the hero ID, path index, hero HP percent and enemy HP to CaveRushReqUtils, which
    /// writes them into the CaveRush part of the save. The request must be of the matching concrete
    /// type, because an `as` cast to another type yields null and the first member access would
    /// throw.
    /// </summary>
    void OnCaveRushSaveBattleInfo(ReqWebBase msg)
    {        
        ReqCaveRushSaveLevelBattleInfo msgR = msg as ReqCaveRushSaveLevelBattleInfo;
        RecLogin loginData = this.LoginData;
        CaveRushReqUtils.Instance.SaveCaveRushBattleInfo(msgR.battleXiaKeID, msgR.pathIndex, msgR.curXiaKeHPPercent, msgR.curEnemyHP, loginData.UserInfo.CaveRushInfo);

        // The reply is built after the battle state is stored, and the save flag is raised before
        // the reply is returned.
        RecCaveRushSaveLevelBattleInfo rec = GetRecWebLocalData(msgR) as RecCaveRushSaveLevelBattleInfo;
        this.SaveLoginMsgPerFrame = true; // 每帧末保存一次login数据
        this._broadcast(msgR, rec);
    }

    /// <summary>
    /// Buys extra CaveRush resets with gold. For example, with Gold 500, costGold 120 and addCount
    /// 1, Gold becomes 380, Attach[1] becomes 380 and ResetTimes rises by 1. With Gold 100 the same
    /// request fails with -200, and a costGold of -5 fails with -201. A costGold of 0 passes both
    /// checks.
    /// </summary>
    void OnCaveRushAddResetCount(ReqWebBase msg)
    {
        ReqCaveRushAddResetCount msgR = msg as ReqCaveRushAddResetCount;       
        RecCaveRushAddResetCount rec = GetRecWebLocalData(msgR) as RecCaveRushAddResetCount;
        RecLogin loginData = this.LoginData;
        if(msgR.costGold >= 0)
        {
            if (loginData.UserInfo.Gold >= msgR.costGold)
            {
                loginData.UserInfo.Gold -= msgR.costGold;
                // Attach key 1 carries the gold balance after the deduction; the BaoYi unlock
                // handler uses the same key for gold.
                rec.Attach.Add(1, loginData.UserInfo.Gold);

                loginData.UserInfo.CaveRushInfo.ResetTimes += msgR.addCount;
                this.SaveLoginMsgPerFrame = true; // 每帧末保存一次login数据
            }
            else
            {
                // A rejected request changes nothing and raises no save flag, but its reply is
                // still returned to the caller.
                rec.Result = -200;
                rec.ErrMsg = "NotEnoughGold";
            }
        }
        else
        {
            rec.Result = -201;
            rec.ErrMsg = "CostGoldNotValid";
        }


        this._broadcast(msgR, rec);
    }

    /// <summary>
    /// Looks up the layer's LevelReward config string and parses it into item structs, using '|'
    /// and ';' as separators. The parsed list is stored on CaveRushReqUtils.m_AddRewardsList and
    /// then added to the package against the CaveRush save.
    /// </summary>
    void OnCaveRushAddRewardsToPackage(ReqWebBase msg)
    {
        ReqCaveRushAddRewards msgR = msg as ReqCaveRushAddRewards;
        RecLogin loginData = this.LoginData;
        int layerID = msgR.layerID;
        CaveRushData caveRushData = DataManager.CaveRushData.GetObject(layerID);
        string itemStr = caveRushData.LevelReward;
        List<NewItemStruct> newItemsList = SplitUtils.Instance.ParseToNewItemStructList(itemStr, true, '|', ';');
        CaveRushReqUtils.Instance.m_AddRewardsList = newItemsList;
        CaveRushReqUtils.Instance.AddToPackageByItemsList(newItemsList, loginData.UserInfo.CaveRushInfo);
        RecCaveRushAddRewards rec = GetRecWebLocalData(msgR) as RecCaveRushAddRewards;
        this._broadcast(msgR, rec);
    }

    /// <summary>
    /// Grants a staged floor chest. The floor's reward ID is expanded into items, kept in
    /// m_FloorRewardList, and added to the package. HasGotRewardFloor then records the highest
    /// MinFloor claimed so far.
    /// </summary>
    void OnCaveRushFloorReward(ReqWebBase msg)
    {
        ReqCaveRushFloorReward msgR = msg as ReqCaveRushFloorReward;
        RecLogin loginData = this.LoginData;
        int rewardsFloor = msgR.floorID;
        CaveFloorRewardsData caveFloorRewardsData = DataManager.CaveFloorData.GetObject(rewardsFloor);
        int rewardsID = caveFloorRewardsData.Rewards;
        int FloorReward = caveFloorRewardsData.MinFloor;
        List<NewItemStruct> rewardsList = Common.GetRewardsByID(rewardsID, true);
        CaveRushReqUtils.Instance.m_FloorRewardList = rewardsList;
        CaveRushReqUtils.Instance.AddToPackageByRewardsID(rewardsList, loginData.UserInfo.CaveRushInfo);

        // HasGotRewardFloor only moves upward. With HasGotRewardFloor 10 and MinFloor 20 it
        // becomes 20; with MinFloor 10 an error is logged and the value is left at 10.
        if (loginData.UserInfo.CaveRushInfo.HasGotRewardFloor >= FloorReward)
        {
            PGDebug.LogError("阶段性宝箱领取逻辑错误");
        }
        else
        {
            loginData.UserInfo.CaveRushInfo.HasGotRewardFloor = FloorReward;
        }
        RecCaveRushFloorReward rec = GetRecWebLocalData(msgR) as RecCaveRushFloorReward;
        this._broadcast(msgR, rec);
    }

    //尸魔军堡新活动 15-3-11 刷新随机副本
    private void OnCaveRushUpdateBattleList(ReqWebBase msg)
    {
        ReqCaveRushUpdateBattleList msgR = msg as ReqCaveRushUpdateBattleList;
        RecLogin loginData = this.LoginData;
        // CaveRushReqUtils rerolls the random battle list inside UserInfo; this handler only wraps
        // that call with a reply and a save flag.
        CaveRushReqUtils.Instance.UpdateBattleList(loginData.UserInfo);
        RecCaveRushUpdateBattleList recR = GetRecWebLocalData(msgR) as RecCaveRushUpdateBattleList;
        this.SaveLoginMsgPerFrame = true;
        this._broadcast(msgR, recR);
    }
    //尸魔军堡新活动 15-3-12 积分转换生命
    private void OnCaveRushConvetToHPPercent(ReqWebBase msg)
    {
        ReqCaveRushConvertToHPPercent msgR = msg as ReqCaveRushConvertToHPPercent;
        RecLogin loginData = this.LoginData;
        // The conversion of score into HP percent is done entirely by CaveRushReqUtils on the
        // CaveRush save.
        CaveRushReqUtils.Instance.UpdateHPPercent(loginData.UserInfo.CaveRushInfo);
        RecCaveRushConvertToHPPercent recR = GetRecWebLocalData(msgR) as RecCaveRushConvertToHPPercent;
        this.SaveLoginMsgPerFrame = true;
        this._broadcast(msgR, recR);
    }

    void OnCaveRushGetMessBattleExtraReward(ReqWebBase msg)
    {
        ReqCaveRushGetMessExtraReward msgR = msg as ReqCaveRushGetMessExtraReward;
        RecLogin loginData = this.LoginData;
        // The reward ID comes straight from the request. Its expanded item list is stored on
        // messBattleExtraReward before GetMessBattleExtraReward applies it to the CaveRush save.
        int rewardsID = msgR.rewardID;
        List<NewItemStruct> mesuareRewardItem = Common.GetRewardsByID(rewardsID, true);
        CaveRushReqUtils.Instance.messBattleExtraReward = mesuareRewardItem;
        CaveRushReqUtils.Instance.GetMessBattleExtraReward(mesuareRewardItem, loginData.UserInfo.CaveRushInfo);
        RecCaveRushGetMessExtraReward rec = GetRecWebLocalData(msgR) as RecCaveRushGetMessExtraReward;
        this._saveLoginMsgPerFrame = true;
        this._broadcast(msgR, rec);
    }


    #endregion

    #region ExchangeActivity

    void OnExchangeActivityExchanged(ReqWebBase msg)
    {
        ReqExchangeActivity msgR = msg as ReqExchangeActivity;
        RecLogin loginData = this.LoginData;
        // On the first exchange for an activity, a per-item counter map is seeded from the
        // activity config, mapping each ExchangeItem ID to its ExchangeCnt. Later calls keep the
        // counts that are already stored. If the activity ID is unknown to HuoDongExchangeManager,
        // no entry is created.
        if (!loginData.UserInfo.ExchangeActivityInfoDic.ContainsKey(msgR.ActivityID))
        {
            ExchangeActivity exchangeActivity = HuoDongExchangeManager.Instance.GetExchangeActivity(msgR.ActivityID);
            if (exchangeActivity != null)
            {
                loginData.UserInfo.ExchangeActivityInfoDic.Add(msgR.ActivityID, new Dictionary<int, int>());
                for (int i = 0, n = exchangeActivity.ExchangeItems.Count; i < n; i++)
                {
                    ExchangeItem exchangeItem = exchangeActivity.ExchangeItems[i];
                    loginData.UserInfo.ExchangeActivityInfoDic[msgR.ActivityID].Add(exchangeItem.ID, exchangeItem.ExchangeCnt);
                }
            }
        }
        // OnExchangeSucceed receives the whole dictionary of all activities, not only the
        // requested one.
        HuoDongExchangeManager.Instance.OnExchangeSucceed(loginData.UserInfo.ExchangeActivityInfoDic);
        RecExchangeActivity rec = GetRecWebLocalData(msgR) as RecExchangeActivity;
        this.SaveLoginMsgPerFrame = true;   // 每帧末保存一次login数据
        this._broadcast(msgR, rec);
    }

    void OnExchangeActivityUpdateSaveInfo(ReqWebBase msg)
    {
        ReqUpdateExchangeSaveInfo msgR = msg as ReqUpdateExchangeSaveInfo;
        RecLogin loginData = this.LoginData;
        // HuoDongExchangeManager rewrites the exchange save data in place; the handler only
        // replies and raises the save flag.
        HuoDongExchangeManager.Instance.UpdateExchangeSaveInfo(loginData.UserInfo.ExchangeActivityInfoDic);
        RecUpdateExchangeSaveInfo rec = GetRecWebLocalData(msgR) as RecUpdateExchangeSaveInfo;
        this.SaveLoginMsgPerFrame = true;   // 每帧末保存一次login数据
        this._broadcast(msgR, rec);
    }

    #endregion

    #region FundActivity

    void OnBuyFund(ReqWebBase msg)
    {
        ReqBuyFund msgR = msg as ReqBuyFund;
        int activityID = msgR.activityID;
        int fundItemID = msgR.fundItemID;
        RecLogin loginData = this.LoginData;
        // BuyFund updates the fund save map for the given activity and fund item. The handler does
        // no cost check of its own.
        HuoDongFundManager.Instance.BuyFund(activityID, fundItemID, loginData.UserInfo.FundActivityInfoDic);
        RecBuyFund rec = GetRecWebLocalData(msgR) as RecBuyFund;
        this.SaveLoginMsgPerFrame = true;   // 每帧末保存一次login数据
        this._broadcast(msgR, rec);
    }

    void OnGetFundReward(ReqWebBase msg)
    {
        ReqGetFundReward msgR = msg as ReqGetFundReward;
        int activityID = msgR.activityID;
        int fundItemID = msgR.fundItemID;
        RecLogin loginData = this.LoginData;
        // Claiming a fund reward is delegated to HuoDongFundManager with the same activity and
        // item pair used by BuyFund.
        HuoDongFundManager.Instance.GetFundReward(activityID, fundItemID, loginData.UserInfo.FundActivityInfoDic);
        RecGetFundReward rec = GetRecWebLocalData(msgR) as RecGetFundReward;
        this.SaveLoginMsgPerFrame = true;   // 每帧末保存一次login数据
        this._broadcast(msgR, rec);
    }

    void OnUpdateFundSaveInfo(ReqWebBase msg)
    {
        ReqUpdateFundSaveInfo msgR = msg as ReqUpdateFundSaveInfo;
        RecLogin loginData = this.LoginData;
        // Refreshes the fund save map as a whole, with no activity or item parameters.
        HuoDongFundManager.Instance.UpdateFundSaveInfo(loginData.UserInfo.FundActivityInfoDic);
        RecUpdateFundSaveInfo rec = GetRecWebLocalData(msgR) as RecUpdateFundSaveInfo;
        this.SaveLoginMsgPerFrame = true;   // 每帧末保存一次login数据
        this._broadcast(msgR, rec);
    }

    #endregion

    #region Elite副本

    /// <summary>
    /// Buys extra Elite dungeon attempts. It follows the same rules as OnCaveRushAddResetCount: a
    /// negative cost gives -201, too little gold gives -200, and on success the new gold balance
    /// goes into Attach[1] and AddCount is added to EliteCount.
    /// </summary>
    void OnAddEliteDailyCount(ReqWebBase msg)
    {
        ReqAddEliteDailyCount msgR = msg as ReqAddEliteDailyCount;
        RecAddEliteDailyCount rec = GetRecWebLocalData(msgR) as RecAddEliteDailyCount;

        if (msgR.CostGold >= 0)
        {
            if (this.LoginData.UserInfo.Gold >= msgR.CostGold)
            {
                this.LoginData.UserInfo.Gold -= msgR.CostGold;
                rec.Attach.Add(1, this.LoginData.UserInfo.Gold);

                this.LoginData.UserInfo.EliteCount += msgR.AddCount;
                this.SaveLoginMsgPerFrame = true; // 每帧末保存一次login数据
            }
            else
            {
                rec.Result = -200;
                rec.ErrMsg = "NotEnoughGold";
            }
        }
        else
        {
            rec.Result = -201;
            rec.ErrMsg = "CostGoldNotValid";
        }


        this._broadcast(msgR, rec);
    }

    #endregion

    #region 充值活动

    void _OnResetChongZhiData(ReqWebBase msg)
    {
        ReqResetChongZhiData msgR = msg as ReqResetChongZhiData;
        int index = msgR.Index;
        RecResetChongZhiData rec = GetRecWebLocalData(msgR) as RecResetChongZhiData;

        // ProxyUser resets the recharge-event data on UserInfo. The request's Index is not passed
        // on to it.
        ProxyUser.Instance.ResetChongZhiHuoDong(this.LoginData.UserInfo);

        this.SaveLoginMsgPerFrame = true; // 每帧末保存一次login数据
        this._broadcast(msgR, rec);
    }
    #endregion

    #region 多日登录

    void OnMultiDayLoginUpdateInfo(ReqWebBase msg)
    {
        ReqMultiDayLoginUpdateInfo msgR = msg as ReqMultiDayLoginUpdateInfo;
        RecLogin loginData = this.LoginData;
        // Refreshes the multi-day login save data through HuoDongMultiLoginManager.
        HuoDongMultiLoginManager.Instance.UpdateMultiDayLoginSaveInfo(loginData.UserInfo.MultiLoginInfo);
        RecMultiDayLoginUpdateInfo rec = GetRecWebLocalData(msgR) as RecMultiDayLoginUpdateInfo;
        this.SaveLoginMsgPerFrame = true;   // 每帧末保存一次login数据
        this._broadcast(msgR, rec);
    }

    void OnMultiDayLoginGetReward(ReqWebBase msg)
    {
        ReqMultiDayLoginGetReward msgR = msg as ReqMultiDayLoginGetReward;
        RecLogin loginData = this.LoginData;
        // Records a claimed multi-day login reward. The manager works out which day from
        // MultiLoginInfo, since the request passes no day.
        HuoDongMultiLoginManager.Instance.UpdateMultiDayLoginOnGetReward(loginData.UserInfo.MultiLoginInfo);
        RecMultiDayLoginGetReward rec = GetRecWebLocalData(msgR) as RecMultiDayLoginGetReward;
        this.SaveLoginMsgPerFrame = true;   // 每帧末保存一次login数据
        this._broadcast(msgR, rec);
    }
    #endregion

    #region 仙鸢活动
    /// <summary>
    /// 领取仙鸢领取雕像
    /// </summary>
    /// <param name="_msg"></param>
    void OnGetXiaYuanAward(ReqWebBase _msg)
    {
        ReqGetXiaYuan msg = _msg as ReqGetXiaYuan;

        // ProxyXiaYuan updates the award list for the given statue ID, using the whole login
        // record rather than only UserInfo.
        ProxyXiaYuan.Instance.UpdateXiaYuanAwardList(msg.xiaYuanId, LoginData);

        RecGetXiaYuan rec = GetRecWebLocalData(msg) as RecGetXiaYuan;
        this.SaveLoginMsgPerFrame = true; // 每帧末保存一次login数据
        this._broadcast(msg, rec);       
    }

    #endregion

    /// <summary>
    /// 连续充值更新
    /// </summary>
    void OnContinueChargeAchieveTask(ReqWebBase msg)
    {
        ReqContinueChargeActivity msgR = msg as ReqContinueChargeActivity;
        int actIndex = msgR.ActIndex;
        RecContinueChargeActivity rec = GetRecWebLocalData(msgR) as RecContinueChargeActivity;       
        // The activity index from the request selects which continuous-charge entry
        // HuoDongContinueChargeManager updates.
        HuoDongContinueChargeManager.Instance.UpdateContinueSaveInfo(LoginData.UserInfo, actIndex);
        this.SaveLoginMsgPerFrame = true; // 每帧末保存一次login数据
        this._broadcast(msgR, rec);
    }

    /// <summary>
    /// 连续充值次日重置
    /// </summary>
    void OnContinueChargeReset(ReqWebBase msg)
    {
        ReqContinueChargeReset msgR = msg as ReqContinueChargeReset;
        RecContinueChargeReset rec = GetRecWebLocalData(msgR) as RecContinueChargeReset;
        // Performs the next-day reset of continuous-charge data on the whole login record.
        HuoDongContinueChargeManager.Instance.UpdateSaveInfo_Reset(LoginData);
        this.SaveLoginMsgPerFrame = true; // 每帧末保存一次login数据
        this._broadcast(msgR, rec);
    }


    #region 消耗礼包活动
    void OnGainHuoDongXiaoHaoGift(ReqWebBase msg)
    {
        ReqGainHuoDongXiaoHaoGift msgR = msg as ReqGainHuoDongXiaoHaoGift;
        RecGainHuoDongXiaoHaoGift rec = GetRecWebLocalData(msgR) as RecGainHuoDongXiaoHaoGift;

        // The proxy's boolean outcome becomes Result 0 on success or -1 on failure, and only a
        // success raises the save flag.
        if (ProxyUser.Instance.PxHuoDong.OnChangeHuoDongXiaoHao(LoginData, msgR.HuoDongId, msgR.ItemId))
        {
            rec.Result = 0;
            this.SaveLoginMsgPerFrame = true; // 每帧末保存一次login数据
        }
        else
        {
            rec.Result = -1;
        }


        this._broadcast(msgR, rec);
    }
    #endregion


    // 新的等级实验方案新用户进游戏加载 全服通用进度服务器存档
    private void OnLoadUserSaveSuccess(RecLogin recLogin)
    {
        Debug.LogError("OnLoadUserSaveSuccess");
        // Replaces the whole login record with the one received from the server and marks it for
        // saving, so every later handler works on the loaded data.
        LoginData = recLogin;
        SaveLoginMsgPerFrame = true;

    }

    #region 临时开发需求
    //----------通用网络玩家信息标记----------
    void OnSaveUserTags(ReqWebBase msg)
    {
        ReqSaveUserTags msgR = msg as ReqSaveUserTags;
        RecLogin loginData = this.LoginData;

        // The tag dictionary is created on first use, because a save without tags can hold null
        // here.
        if(loginData.UserInfo.NetWorkPlayerTags == null)
        {
            loginData.UserInfo.NetWorkPlayerTags = new Dictionary<string, string>();
        }

        // Stores the tag as an upsert: an existing key is overwritten and a new key is added. A
        // null Key would make the Dictionary throw ArgumentNullException.
        if(loginData.UserInfo.NetWorkPlayerTags.ContainsKey(msgR.Key))
        {
            loginData.UserInfo.NetWorkPlayerTags[msgR.Key] = msgR.Value;
        }
        else
        {
            loginData.UserInfo.NetWorkPlayerTags.Add(msgR.Key, msgR.Value);
        }

        RecSaveUserTags rec = GetRecWebLocalData(msgR) as RecSaveUserTags;
        this.SaveLoginMsgPerFrame = true;   // 每帧末保存一次login数据
        this._broadcast(msgR, rec);
    }

    //----------通用网络玩家信息标记----------
    #endregion

    protected void _broadcast(ReqWebBase msgR, RecWebBase rec)
    {
        // Completion happens synchronously: the reply reaches the request's OnRequestFinished
        // within the same handler call.
        msgR.OnRequestFinished(rec);
    }

    /// <summary>
    /// 存档Login数据
    /// </summary>
    public void SaveLoginMsg()
    {        
        // Writes the login record at once, keyed by UserId and REQ_LOGIN_WEB, without waiting for
        // the end-of-frame save.
        _save(UserId, WEB_MSG_TYPE.REQ_LOGIN_WEB, LoginData);
    }

    /// <summary>
    /// 当取名时调用
    /// </summary>
    /// <param name="name">名字</param>
    public void ModifyIdAndName(int id,string name) {
        // Applies a chosen ID and name. UserId is updated before _save, so the record is stored
        // under the new ID. After saving, the user info is registered with the native bridge and a
        // createRole upload is requested.
        RecLogin loginData = LoginData;
        loginData.UserInfo.Uid = id.ToString();
        loginData.UserInfo.Name = name;
        UserId = id;
       
        
        
        _save(UserId,WEB_MSG_TYPE.REQ_LOGIN_WEB, loginData);

        CallJavaManager.Instance.RegisterUserInfo(LoginData.UserInfo.Uid.ToString(), Common.GetReallyDeviceId(), Common.GetShowNickName( ProxyUser.Instance.NickName),ProxyUser.Instance.ServerId);
        CallJavaManager.Instance.DoSdkGetUserInfoByCP(CallJavaManager.UploadCharInfoType.createRole);
    }

    /// <summary>
    /// 添加物品（背包ID， 数量）
    /// </summary>
    public void AddItems(Dictionary<int, int> items)
    {
        RecLogin loginData = this.LoginData;

        // _addItem takes the dictionary by reference, so the caller's dictionary may be changed.
        // The save flag is raised whatever the items were.
        _addItem(ref items);
        this.SaveLoginMsgPerFrame = true;
    }

    /// <summary>
    /// 获取资源副本详细信息
    /// </summary>
    /// <returns></returns>
    public RecResourceLevelInfo GetResourceLevelInfo()
    {
        // Returns the resource dungeon details built by _getResourceLevelInfo.
        return _getResourceLevelInfo();
    }

    /// <summary>
    /// 把vector2装换成Dictionary<int, int>
    /// </summary>
    /// <param name="ItemList"></param>
    /// <returns></returns>
    public Dictionary<int, int> ChangeToDictionary(List<UnityEngine.Vector2> ItemList)
    {
        // Each Vector2 becomes one entry, with x as the key and y as the value, both truncated by
        // the int cast. For example, (1001.0, 5.0) gives 1001→5 and (3.9, 2.7) gives 3→2. Two
        // vectors with the same truncated x make Dictionary.Add throw ArgumentException.
        Dictionary<int, int> changeItemList = new Dictionary<int, int>();

        for (int i = 0; i < ItemList.Count; ++i)
        {
            changeItemList.Add((int)ItemList[i].x, (int)ItemList[i].y);
        }
        return changeItemList;
    }

    /// <summary>
    /// 清除已完成的每日任务和日常任务Id
    /// </summary>
    public void ClearHasFinishDailyTaskIds()
    {
        // Clears the list of finished daily-task IDs if it exists; a null list stays null.
        if (LoginData.UserInfo.HasFinishDailyTaskIds != null)
        {
            LoginData.UserInfo.HasFinishDailyTaskIds.Clear();
        }
    }


    /// <summary>
    /// 清除已完成的每日任务和日常任务
    /// </summary>
    public void ClearHasFinishDailyTasks()
    {
        // Walks the daily task config and removes the stored key of each MeiRiTask or RiChangTask
        // entry from HasFinishDailyTasks, so entries of other task types survive. Keys come from
        // Common.GetDailyTaskKey and pass through the shared _tempStr field.
        if (LoginData.UserInfo.HasFinishDailyTasks != null)
        {
            for (int i = 0; i < DataManager.DailyTaskData.Count; i++)
            {
                if (DataManager.DailyTaskData[i].DailyTaskType ==DailyTaskType.MeiRiTask || DataManager.DailyTaskData[i].DailyTaskType == DailyTaskType.RiChangTask)
                {
                    _tempStr = Common.GetDailyTaskKey(DataManager.DailyTaskData[i]);
                    if (LoginData.UserInfo.HasFinishDailyTasks.Contains(_tempStr))
                    {
                        LoginData.UserInfo.HasFinishDailyTasks.Remove(_tempStr);
                    }
                }
            }
        }
    }


    #region 宝衣
    void _OnUnlockBaoYiCard(ReqWebBase msg)
    {
        ReqUnlockBaoYiCard msgR = msg as ReqUnlockBaoYiCard;
        int cardID = msgR.UnlockCardId;
        int costItemID = msgR.CostItemId;
        int needNum = msgR.NeedNum;
        RecLogin loginData = this.LoginData;
        RecUnlockBaoYiCard recR = GetRecWebLocalData(msgR) as RecUnlockBaoYiCard;
        // A card can be unlocked only once. A repeat request gets Result -1 with "Already
        // Unlocked" and is not charged.
        if (!loginData.UserInfo.UnlockedBaoYiCards.Contains(cardID))
        {
            loginData.UserInfo.UnlockedBaoYiCards.Add(cardID);
            // The card is added and Result is set to 0 before the cost step. The cost is deducted
            // only when the balance covers needNum. For example, with Gold 50 and needNum 30 the
            // balance drops to 20; with Gold 20 it stays at 20.
            recR.Result = 0;
            //扣除道具
            ItemType itemType = Common.GetItemType(costItemID);
            if (itemType == ItemType.Gold)
            {
                if (loginData.UserInfo.Gold >= needNum)
                {
                    loginData.UserInfo.Gold -= needNum;
                }
                // Attach reports the balance after the cost step, under key 1 for gold, key 2 for
                // silver, or the item ID for fragments.
                recR.Attach.Add(1, loginData.UserInfo.Gold);
            }
            else if (itemType == ItemType.Silver)
            {
                if (loginData.UserInfo.Silver >= needNum)
                {
                    loginData.UserInfo.Silver -= needNum;
                }
                recR.Attach.Add(2, loginData.UserInfo.Silver);
            }
            else if (itemType == ItemType.CharacterFlagment)
            {
                // A missing fragment entry is created with a count of 0 first, so the indexer
                // reads below cannot throw KeyNotFoundException.
                if (!loginData.UserInfo.Bag.ContainsKey(costItemID))
                {
                    loginData.UserInfo.Bag.Add(costItemID, 0);
                }
                if (loginData.UserInfo.Bag[costItemID]>=needNum)
                {
                    loginData.UserInfo.Bag[costItemID] -= needNum;
                }
                recR.Attach.Add(costItemID, loginData.UserInfo.Bag[costItemID]);
            }
            else
            {
                // An unsupported cost item type is only logged; the card stays unlocked and the
                // save flag is still raised.
                PGDebug.LogError("未知消耗品!!!");
            }

            this.SaveLoginMsgPerFrame = true;
        }
        else
        {
            recR.Result = -1;
            recR.ErrMsg = "Already Unlocked";
            PGDebug.LogError("Already Unlocked");
        }

        this._broadcast(msgR, recR);
    }

    #endregion

    #region 魂石
    /// <summary>
    /// 获取魂石
    /// </summary>
    /// <param name="msg"></param>
    void OnReqGetHunShi(ReqWebBase msg)
    {
        ReqGetHunShi msgR = msg as ReqGetHunShi;
        RecGetHunShi rec = GetRecWebLocalData(msgR) as RecGetHunShi;
        // ChangeGetHunShiData always returns 0, so this handler always raises the save flag.
        rec.Result = ChangeGetHunShiData(this.LoginData, msgR);
        if (rec.Result == 0)
        {
            this.SaveLoginMsgPerFrame = true;
        }
        this._broadcast(msgR, rec);
    }

    public int ChangeGetHunShiData(RecLogin loginData, ReqGetHunShi msgR)
    {
        // Adds unused soul stones of the given type and experience, Number of them. The HunShiType
        // int is cast straight to the enum.
        loginData.UserInfo.GetUnusedHunshi((HunShiType)msgR.HunShiType, msgR.Exp, msgR.Number);
        return 0;
    }
    /// <summary>
    /// 取下魂石
    /// </summary>
    /// <param name="msg"></param>
    void OnReqHunShiUnPick(ReqWebBase msg)
    {
        ReqUnPickHunShi msgR = msg as ReqUnPickHunShi;
        RecUnPickHunShi rec = GetRecWebLocalData(msgR) as RecUnPickHunShi;
        rec.Result = ChangeHunShiUnPickData(this.LoginData, msgR);
        if (rec.Result == 0)
        {
            this.SaveLoginMsgPerFrame = true;
        }
        this._broadcast(msgR, rec);
    }

    /// <summary>
    /// Removes soul stone Id from its socket. Equipment sockets are scanned first, and weapon-skill
    /// sockets only if nothing was found there. In each list scanned, the first slot holding Id is
    /// set to 0; `break` leaves only the inner loop, so matches in other lists are cleared too.
    /// Returns -1 if no socket held it, -2 if UnequipHunshi fails (the sockets are already zeroed
    /// by then), and 0 otherwise.
    /// </summary>
    public int ChangeHunShiUnPickData(RecLogin loginData, ReqUnPickHunShi msgR)
    {
        int result = 0;
        bool isEquip = false;

        foreach (var item in loginData.UserInfo.XiangQianInfo.EquipXiangQianDic)
        {
            for (int i = 0; i < item.Value.Count; ++i)
            {
                if (item.Value[i] == msgR.Id)
                {
                    item.Value[i] = 0;
                    isEquip = true;
                    break;
                }
            }
        }

        if (!isEquip)
        {
            foreach (var item in loginData.UserInfo.XiangQianInfo.WuGongXiangQianDic)
            {
                for (int i = 0; i < item.Value.Count; ++i)
                {
                    if (item.Value[i] == msgR.Id)
                    {
                        item.Value[i] = 0;
                        isEquip = true;
                        break;
                    }
                }
            }
        }

        if (!isEquip)
        {
            result = -1;
            return result;
        }

        if (!loginData.UserInfo.UnequipHunshi(msgR.Id))
        {
            result = -2;
        }

        return result;
    }

    /// <summary>
    /// 魂石合成
    /// </summary>
    /// <param name="msg"></param>
    void OnReqHunShiHeCheng(ReqWebBase msg)
    {
        ReqHunShiHeCheng msgR = msg as ReqHunShiHeCheng;
        RecHunShiHeCheng rec = GetRecWebLocalData(msgR) as RecHunShiHeCheng;
        rec.Result = ChangeHunShiHeChengData(this.LoginData, msgR);
        if (rec.Result == 0)
        {
            this.SaveLoginMsgPerFrame = true;
        }
        this._broadcast(msgR, rec);
    }

    public int ChangeHunShiHeChengData(RecLogin loginData, ReqHunShiHeCheng msgR)
    {
        // The result code of HechengHunshi passes through unchanged, and only 0 makes the caller
        // raise the save flag.
        return loginData.UserInfo.HechengHunshi(msgR.Id, msgR.MatMap);
    }

    /// <summary>
    /// 魂石镶嵌
    /// </summary>
    /// <param name="msg"></param>
    void OnReqHunShiXiangQian(ReqWebBase msg)
    {
        ReqHunShiXiangQian msgR = msg as ReqHunShiXiangQian;
        RecHunShiXiangQian rec = GetRecWebLocalData(msgR) as RecHunShiXiangQian;
        rec.Result = ChangeHunShiXiangQianData(this.LoginData, msgR);
        if (rec.Result == 0)
        {
            this.SaveLoginMsgPerFrame = true;
        }
        this._broadcast(msgR, rec);
    }

    public int ChangeHunShiXiangQianData(RecLogin loginData, ReqHunShiXiangQian msgR)
    {
        // Equips a stone of the given type and experience into the socket chosen by system type,
        // sub-type and index, and returns the code from UserInfo.EquipHunshi.
        return loginData.UserInfo.EquipHunshi(msgR.HunshiType, msgR.Exp, (SystemType)msgR.SystemType, msgR.SystemSmallType, msgR.Index);
    }

    #endregion

    #region 魏魇魅陆贞 助阵

    void OnUnlockLover(ReqWebBase msg)
    {
        ReqUnlockLover msgR = msg as ReqUnlockLover;
        RecUnlockLover rec = GetRecWebLocalData(msgR) as RecUnlockLover;
        int loverId = msgR.LoverId;
        // An unknown lover is first added as an inactive entry with zero liking and happiness and
        // an empty reward list. It is then activated, so repeating the request only sets IsActive
        // to true again.
        if (!this.LoginData.UserInfo.BeautyInfo.ContainsKey(loverId))
        {
            this.LoginData.UserInfo.BeautyInfo.Add(loverId, new BeautyInfo() { IsActive = false, Liking = 0, Happiness = 0, ReceivedRewards = new List<int>() });
        }

        this.LoginData.UserInfo.BeautyInfo[loverId].IsActive = true;

        this.SaveLoginMsgPerFrame = true;

        this._broadcast(msgR, rec);
    }

    #endregion

    #region VIP礼包
    void OnBuyVipGiftBag(ReqWebBase msg)
    {
        ReqBuyVipGiftBag msgR = msg as ReqBuyVipGiftBag;
        int vipGiftBagID = msgR.vipGiftBagID;
        RecBuyVipGiftBag rec = GetRecWebLocalData(msgR) as RecBuyVipGiftBag;
        // ProxyVip updates the gift purchase data from UserInfo alone; the requested vipGiftBagID
        // is not passed on.
        ProxyVip.Instance.UpdateVipGiftBuyInfo(LoginData.UserInfo);

        this.SaveLoginMsgPerFrame = true;
        this._broadcast(msgR, rec);
    }


    /// <summary>
    /// VIP等级提升后计数器变化，重置所有相关数据
    /// </summary>
    /// <param name="msg"></param>
    void OnUpdateVipResetCount(ReqWebBase msg)
    {
        ReqUpdateVipResetCount msgR = msg as ReqUpdateVipResetCount;
        RecUpdateVipResetCount rec = GetRecWebLocalData(msgR) as RecUpdateVipResetCount;
        // Resets every VIP-dependent refresh counter on the login record; the meaning of the true
        // argument lies with Common.ResetAllVipRefreshData.
        Common.ResetAllVipRefreshData(LoginData,true);
        this.SaveLoginMsgPerFrame = true;
        this._broadcast(msgR, rec);
    }
    #endregion

    #region 抽奖活动

    /// <summary>
    /// 端上修改本地积分数值
    /// </summary>
    /// <param name="msg"></param>
    private void _OnUpdateLotteryIntegral_Local(ReqWebBase msg)
    {
        ReqUpdateLotteryIntegral_Local msgR = msg as ReqUpdateLotteryIntegral_Local;
        // Overwrites the lottery score with the value sent by the client, with no range check.
        LoginData.UserInfo.HuoDongLotteryInfo.LotteryIntegral = msgR.curIntegral;
        RecUpdateLotteryIntegral_Local rec = this.GetRecWebLocalData(msgR) as RecUpdateLotteryIntegral_Local;
        this._saveLoginMsgPerFrame = true; // 每帧末保存一次login数据
        this._broadcast(msgR, rec);
    }

    /// <summary>
    /// 领取积分奖励
    /// </summary>
    /// <param name="msg"></param>
    private void _OnGetIntegralReward(ReqWebBase msg)
    {
        ReqGetIntegralReward msgR = msg as ReqGetIntegralReward;
        // Each reward ID is recorded at most once. A duplicate claim leaves the list unchanged but
        // still gets a reply and a save flag.
        if (!LoginData.UserInfo.HuoDongLotteryInfo.HasGotIntegralRewardIDLst.Contains(msgR.IntegralRewardID))
        {
            LoginData.UserInfo.HuoDongLotteryInfo.HasGotIntegralRewardIDLst.Add(msgR.IntegralRewardID);
        }
        RecGetIntegralReward rec = this.GetRecWebLocalData(msgR) as RecGetIntegralReward;
        this._saveLoginMsgPerFrame = true; // 每帧末保存一次login数据
        this._broadcast(msgR, rec);
    }

    /// <summary>
    /// 重置存档
    /// </summary>
    /// <param name="msg"></param>
    private void _OnUpdateLotterySaveInfo(ReqWebBase msg)
    {
        ReqUpdateLotterySaveInfo msgR = msg as ReqUpdateLotterySaveInfo;
        // HuoDongLotteryManager rebuilds the lottery save data on the login record with the flag
        // set to true.
        HuoDongLotteryManager.Instance.UpdateLotterySaveInfo(LoginData, true);
        RecUpdateLotterySaveInfo rec = GetRecWebLocalData(msgR) as RecUpdateLotterySaveInfo;
        this._saveLoginMsgPerFrame = true; // 每帧末保存一次login数据
        this._broadcast(msgR, rec);
    }
    #endregion

    #region 皇族决斗相关

    public void OnPassRoyalDuelLayer(ReqWebBase msg)
    {
        ReqPassRoyalDuelOneLayer msgR = msg as ReqPassRoyalDuelOneLayer;
        RecPassRoyalDuelOneLayer rec = GetRecWebLocalData(msgR) as RecPassRoyalDuelOneLayer;
        // The royal duel save lives on ProxyRoyalDuel.WebRoyalDuelSaveInfo, not on LoginData.
        // Every royal duel handler works on that object and then raises the login save flag.
        var royalDuelSaveInfo = ProxyRoyalDuel.Instance.WebRoyalDuelSaveInfo;
        // The join time is stamped only when the current layer is 1, so it marks the start of a
        // run; deeper layers keep the earlier timestamp.
        if (royalDuelSaveInfo.CurrentLayer == 1)
        {
            royalDuelSaveInfo.LastJoinTime = Common.GetStandardCurDateTimeStr(true);
        }
        ProxyRoyalDuel.Instance.ChangeRoyalDuelSaveInfo(royalDuelSaveInfo);
        this.SaveLoginMsgPerFrame = true;
        this._broadcast(msgR, rec);
    }

    public void OnSaveRoyalDuelEnemyInfo(ReqWebBase msg)
    {
        ReqSaveRoyalDuelEnemyInfo msgR = msg as ReqSaveRoyalDuelEnemyInfo;
        RecSaveRoyalDuelEnemyInfo rec = GetRecWebLocalData(msgR) as RecSaveRoyalDuelEnemyInfo;
        // The difficulty int is cast straight to RoyalDuelStageDiffculty. The spawner ID and blood
        // percent record that enemy's remaining state for the chosen difficulty.
        ProxyRoyalDuel.Instance.ChangeEnemyInfos(ProxyRoyalDuel.Instance.WebRoyalDuelSaveInfo, (RoyalDuelStageDiffculty)msgR.Diff, msgR.CharacterSpawnerID, msgR.BloodPct);
        this.SaveLoginMsgPerFrame = true;
        this._broadcast(msgR, rec);
    }

    public void OnUseRoyalDuelStar(ReqWebBase msg)
    {
        ReqRoyalDuelUseStar msgR = msg as ReqRoyalDuelUseStar;
        RecRoyalDuelUseStar rec = GetRecWebLocalData(msgR) as RecRoyalDuelUseStar;
        // Spends UseNum stars from the royal duel save; any floor or validation is left to
        // ProxyRoyalDuel.
        ProxyRoyalDuel.Instance.MinusRoyalDuelStarNum(ProxyRoyalDuel.Instance.WebRoyalDuelSaveInfo, msgR.UseNum);
        this.SaveLoginMsgPerFrame = true;
        this._broadcast(msgR, rec);
    }

    public void OnRoyalDuelAddBuff(ReqWebBase msg)
    {
        ReqRoyalDuelAddBuff msgR = msg as ReqRoyalDuelAddBuff;
        RecRoyalDuelAddBuff rec = GetRecWebLocalData(msgR) as RecRoyalDuelAddBuff;
        // Adds a buff by ID with its percentage and star cost; IsSaoDang is passed on unchanged to
        // ProxyRoyalDuel.
        ProxyRoyalDuel.Instance.AddBuffInfo(ProxyRoyalDuel.Instance.WebRoyalDuelSaveInfo, msgR.RoyalDuelBuffId, msgR.AddBuffPercentage, msgR.CostStar, msgR.IsSaoDang);
        this.SaveLoginMsgPerFrame = true;
        this._broadcast(msgR, rec);
    }

    public void OnRoyalDuelChangeMember(ReqWebBase msg)
    {
        ReqRoyalDuelChangeMember msgR = msg as ReqRoyalDuelChangeMember;
        RecRoyalDuelChangeMember rec = GetRecWebLocalData(msgR) as RecRoyalDuelChangeMember;
        // Changing the battle heroes takes no request fields; ProxyRoyalDuel derives the change
        // from the save alone.
        ProxyRoyalDuel.Instance.ChangeBattleXiaKeLogic(ProxyRoyalDuel.Instance.WebRoyalDuelSaveInfo);
        this.SaveLoginMsgPerFrame = true;
        this._broadcast(msgR, rec);
    }

    public void OnRoyalDyelBattleLose(ReqWebBase msg)
    {
        ReqRoyalDuelBattleLose msgR = msg as ReqRoyalDuelBattleLose;
        RecRoyalDuelBattleLose rec = GetRecWebLocalData(msgR) as RecRoyalDuelBattleLose;
        // The list of dead heroes from the request is applied to the royal duel save after a lost
        // battle.
        ProxyRoyalDuel.Instance.OnBattleLoseChangeInfo(ProxyRoyalDuel.Instance.WebRoyalDuelSaveInfo, msgR.DeadXiaKes);
        this.SaveLoginMsgPerFrame = true;
        this._broadcast(msgR, rec);
    }
    #endregion
}
