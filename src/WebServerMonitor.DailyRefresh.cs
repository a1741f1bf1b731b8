/*
 * Runs player requests locally, with no server call, by editing the cached LoginData. The requests
 * cover battle-card equipping, card star and step upgrades, current-character selection, level and
 * resource-level passes, stage resets, attributes, and using or adding stamina. Each handler casts
 * the incoming message, gets a reply object from GetRecWebLocalData, and fills it, using a
 * negative Result and an ErrMsg on rejection. It then sends the request and reply through
 * _broadcast. Changes to LoginData are flagged with SaveLoginMsgPerFrame instead of being saved
 * inline. _loginRefreshDataHndler runs at login and chains the daily resets; most of them compare
 * a stored timestamp with Common.IsAnotherDay and write a new one. Stamina regeneration is
 * measured from a tick timestamp that _setTiLiNotMaxTime writes and _refreshTiLi reads.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using UnityEngine;
using PG;
using BestHTTP;
using DG.Tweening;

//服务器完全对等的监控中心，用于上网式单机的数据刷新，以前在User相关类中
public partial class WebServerMonitor : MonoBehaviour
{
    #region 炼宝 changbao

    /// <summary>
    /// Adds the card id to BattleCards when IsEquip is set and removes it otherwise. The Contains
    /// guards mean equipping twice leaves a single entry and unequipping an absent id does nothing.
    /// The reply from GetRecWebLocalData is broadcast without changes, and the save flag is set
    /// even when the list did not change.
    /// </summary>
    void OnChangeBattleCards(ReqWebBase msg)
    {
        ReqChangeBattleCards reqMemberInfo = msg as ReqChangeBattleCards;
        int id = reqMemberInfo.CardId;
        bool isEquip = reqMemberInfo.IsEquip;
        RecLogin localLoginMsg = LoginData;
        RecChangeBattleCards recMsg = GetRecWebLocalData(reqMemberInfo) as RecChangeBattleCards;
        if (isEquip)
        {
            if (!localLoginMsg.UserInfo.BattleCards.Contains(id))
            {
                localLoginMsg.UserInfo.BattleCards.Add(id);
            }
        }
        else
        {
            if (localLoginMsg.UserInfo.BattleCards.Contains(id))
            {
                localLoginMsg.UserInfo.BattleCards.Remove(id);
            }
        }
        SaveLoginMsgPerFrame = true;
        this._broadcast(reqMemberInfo, recMsg);
    }
    #endregion

    #region 武将相关
    /// <summary>
    /// The fragment cost comes from _getCardUpgradeStarItems for the card's current star, and a
    /// cost of 0 means the card is at max star (-1301). Otherwise the Bag entry keyed by the card
    /// id must hold at least that cost, unless Free is set. Example: star 2, CardFragmentNumArr[2]
    /// = 30, bag 45; the bag drops to 15, Attach gets {cardId: 15}, and the star becomes 3.
    /// </summary>
    void OnCardUpgradeStar(ReqWebBase msg)
    {
        ReqCardUpgradeStar reqCardStar = msg as ReqCardUpgradeStar;
        int cardId = reqCardStar.CardId;
        RecLogin localLoginMsg = LoginData;
        RecCardUpgradeStar recMsg = GetRecWebLocalData(reqCardStar) as RecCardUpgradeStar;
        // An unowned card is inserted at star 0 so that the Cards[cardId] index below cannot
        // throw. The entry stays in memory even if the upgrade is then rejected.
        if (!localLoginMsg.UserInfo.Cards.ContainsKey(cardId))
        {
            localLoginMsg.UserInfo.Cards.Add(cardId, 0);
        }
        int curStar=_getCardUpgradeStarItems(cardId, (int)localLoginMsg.UserInfo.Cards[cardId]);
        if (curStar != 0)
        {
            // Free skips both the bag check and the deduction, so a free upgrade succeeds even
            // when the bag has no entry for this card.
            if ((localLoginMsg.UserInfo.Bag.ContainsKey(cardId) && localLoginMsg.UserInfo.Bag[cardId] >= curStar) || reqCardStar.Free)
            {
                if (!reqCardStar.Free)
                {
                    localLoginMsg.UserInfo.Bag[cardId] -= curStar;
                    recMsg.Attach.Add(cardId, localLoginMsg.UserInfo.Bag[cardId]);
                }
                // AppointCardStar of 0 means a one-star increment. Any other value overwrites the
                // star directly and is not checked against the fragment table.
                if (reqCardStar.AppointCardStar == 0)
                {
                    localLoginMsg.UserInfo.Cards[cardId]++;
                }
                else
                {
                    localLoginMsg.UserInfo.Cards[cardId] = reqCardStar.AppointCardStar;
                }
                // While the local royal duel save has at least one battle left, the upgraded card
                // is added once to the web-side CanUseXiake list.
                if (Singleton<ProxyRoyalDuel>.Instance.LocalRoyalDuelSaveInfo.LeftBattleCount >= 1 && !Singleton<ProxyRoyalDuel>.Instance.WebRoyalDuelSaveInfo.CanUseXiake.Contains(cardId))
                {
                    Singleton<ProxyRoyalDuel>.Instance.WebRoyalDuelSaveInfo.CanUseXiake.Add(cardId);
                }
                SaveLoginMsgPerFrame = true;
            }
            else
            {
                recMsg.Result = -1300;
                recMsg.ErrMsg = "not enough item";
            }
        }
        else
        {
            recMsg.Result = -1301;
            recMsg.ErrMsg = "Already max star";
        }
        this._broadcast(reqCardStar, recMsg);
    }

    /// <summary>
    /// Indexes the card's CardFragmentNumArr with the current star to get the fragments needed for
    /// the next star. There is no bounds check, so CurStar must be below the array length;
    /// OnCardUpgradeStar reads a 0 entry as max star.
    /// </summary>
    int _getCardUpgradeStarItems(int CardId, int CurStar)
    {
        CardData _cardData = Ex.GetObject(DataManager.CardData, CardId);
        int[] needFragmentNumArr = _cardData.CardFragmentNumArr;
        
        return needFragmentNumArr[CurStar];
    }

    /// <summary>
    /// The current step is taken from the client-sent Level. Common.GetCardStepMaterial returns
    /// null when no further step exists, which yields -2512. Otherwise _itemsEnough must pass
    /// before _minusItem consumes the materials, and the stored step becomes Level + 1.
    /// </summary>
    void OnReqCardStep(ReqWebBase msg)
    {
        ReqCardStep reqCardStep = msg as ReqCardStep;
        int cardId = reqCardStep.CardId;
        int curStep = reqCardStep.Level;
        RecLogin localLoginMsg = LoginData;
        RecCardStep recMsg = GetRecWebLocalData(reqCardStep) as RecCardStep;

        //武将升阶信息
        CardData _cardData = Ex.GetObject(DataManager.CardData, cardId);

        var needMat = Common.GetCardStepMaterial(cardId, curStep);

        if (needMat != null)//可以升阶
        {
            if (_itemsEnough(needMat, localLoginMsg))//材料足够
            {
                _minusItem(needMat);//消耗材料

                //增加阶数
                localLoginMsg.UserInfo.CardsStepInfo[cardId] = curStep + 1;
                foreach (KeyValuePair<int, int> kvp in needMat)
                {
                    recMsg.Attach.Add(kvp.Key, Common.GetItemNumber(kvp.Key) - kvp.Value);
                }

                SaveLoginMsgPerFrame = true;
            }
            else//材料不够
            {
                recMsg.Result = -2511;
                recMsg.ErrMsg = "Not Enough Materials";
            }
        }
        else//不可以升阶
        {
            recMsg.Result = -2512;
            recMsg.ErrMsg = "Max Card Level";
        }
        this._broadcast(reqCardStep, recMsg);
    }
    #endregion

    #region 角色相关
    /// <summary>
    /// Copies the three current-card slots straight from the request with no validation, then
    /// broadcasts the unchanged reply.
    /// </summary>
    void OnChangeCharacter(ReqWebBase msg)
    {
        ReqSingleChangeMember reqMemberInfo = msg as ReqSingleChangeMember;
        RecLogin localLoginMsg = LoginData;
        RecSingleChangeMember recMsg = GetRecWebLocalData(reqMemberInfo) as RecSingleChangeMember;
        localLoginMsg.UserInfo.CurCard1 = reqMemberInfo.CurCard1;
        localLoginMsg.UserInfo.CurCard2 = reqMemberInfo.CurCard2;
        localLoginMsg.UserInfo.CurCard3 = reqMemberInfo.CurCard3;

        SaveLoginMsgPerFrame = true;
        this._broadcast(reqMemberInfo, recMsg);
    }
    #endregion

    #region 冒险相关

    #region 普通闯关
    /// <summary>
    /// The stamina cost is CostTiLi × Count; for example, 6 × 3 = 18. On success the handler
    /// records stars and PassCount, grants items, deducts gold and reports the changed values in
    /// Attach. The save flag is set on both branches.
    /// </summary>
    void OnPassLevel(ReqWebBase msg)
    {
        ReqPassLevel reqLevel = msg as ReqPassLevel;
        RecLogin localLoginMsg = LoginData;
        RecPassLevel recMsg = GetRecWebLocalData(reqLevel) as RecPassLevel;

        int oldTili = localLoginMsg.UserInfo.TiLi;

        NewLevelData levelInfo = Ex.GetObject(DataManager.NewLevelData, reqLevel.LevelId);
        int costTili = levelInfo.CostTiLi * reqLevel.Count;

        // For elite levels EliteCount drops by Count and is floored at 0. This happens before the
        // stamina check, so it also happens when the pass is then rejected for lack of stamina.
        if (levelInfo.LevelSystemType == LevelSystemType.EliteLevel)
        {
            LoginData.UserInfo.EliteCount -= reqLevel.Count;

            if (LoginData.UserInfo.EliteCount < 0)
            {
                LoginData.UserInfo.EliteCount = 0;
            }
        }

        if (localLoginMsg.UserInfo.TiLi >= costTili)
        {
            // Stamina is deducted through ProxyUser.Instance.ReqUseTiLi. localLoginMsg is then
            // re-read from LoginData, and the TiLi reported in Attach further down comes from that
            // re-read object.
            ProxyUser.Instance.ReqUseTiLi(costTili);
            localLoginMsg = LoginData;

            if (localLoginMsg.UserInfo.StageDic.ContainsKey(reqLevel.LevelId))
            {
                // The star record is replaced only when the stored StarCount is no greater than
                // the number of star conditions sent. Example: stored 3, request with 2 conditions
                // keeps the stored record.
                if (localLoginMsg.UserInfo.StageDic[reqLevel.LevelId].StarCount <= reqLevel.StarConditionType.Count)
                {
                    localLoginMsg.UserInfo.StageDic[reqLevel.LevelId].LevelStarType = Singleton<ProxySaveInfoConvert>.Instance.ConvertStarCondLstToStarType(
                            reqLevel.StarConditionType);
                }
            }
            else
            {
                StageProgress sp = new StageProgress();
                sp.LevelStarType = Singleton<ProxySaveInfoConvert>.Instance.ConvertStarCondLstToStarType(
                            reqLevel.StarConditionType);
                localLoginMsg.UserInfo.StageDic.Add(reqLevel.LevelId, sp);
            }
            // PassCount is a short, so Count is cast before being added; this runs for both new
            // and existing stage entries.
            localLoginMsg.UserInfo.StageDic[reqLevel.LevelId].PassCount += (short)reqLevel.Count;

            // Normal passes grant items through _addItem, and its result replaces Attach. Cave
            // rush passes put the items into the CaveRushInfo package instead, and Attach keeps
            // the object from GetRecWebLocalData.
            if (!reqLevel.isCaveRushLevelPass)
            {
                recMsg.Attach = _addItem(ref reqLevel.Items);
            }
            else
            {
                CaveRushReqUtils.Instance.AddToPackageByItemsDic(reqLevel.Items, localLoginMsg.UserInfo.CaveRushInfo);
            }

            // Gold is only touched when CostGold is positive. It is floored at 0 and reported
            // under the 人民币 id.
            if (reqLevel.CostGold > 0)
            {
                localLoginMsg.UserInfo.Gold -= reqLevel.CostGold;
                if (localLoginMsg.UserInfo.Gold < 0)
                {
                    localLoginMsg.UserInfo.Gold = 0;
                }
                recMsg.Attach.Add((int)IdSpecialType.人民币, localLoginMsg.UserInfo.Gold);
            }

            if (costTili > 0)
            {
                recMsg.Attach.Add((int)IdSpecialType.体力, localLoginMsg.UserInfo.TiLi);
            }

        }
        else
        {
            recMsg.Result = -107;
            recMsg.ErrMsg = "Not Enough TiLi!";
        }

        SaveLoginMsgPerFrame = true;
        this._broadcast(reqLevel, recMsg);
    }
    #endregion

    #region 资源闯关

    /// <summary>
    /// Each info entry whose type matches loses one leftnum, floored at 0, and gets lasttime
    /// stamped with server time. The first pass of a new type creates an entry at the full
    /// RESOURCE_LEVEL_LIMIT_COUNT and does not decrement it. The result is stored through
    /// _saveResource instead of the login save flag.
    /// </summary>
    void OnPassResource(ReqWebBase msg)
    {
        ReqPassResource reqResource = msg as ReqPassResource;
        RecPassResource recMsg = GetRecWebLocalData(reqResource) as RecPassResource;

        RecResourceLevelInfo localResourceInfo = _getResourceLevelInfo();
        int type = (int)reqResource.type;

        bool haveResourceLevel = false;
        for (int i = 0; i < localResourceInfo.info.Count; i++)
        {
            if (localResourceInfo.info[i].type == type)
            {
                haveResourceLevel = true;
                localResourceInfo.info[i].leftnum--;
                if (localResourceInfo.info[i].leftnum < 0)
                {
                    localResourceInfo.info[i].leftnum = 0;
                }
                // This lasttime string is what OnResourceLevelInfo later passes to
                // Common.IsAnotherDay to decide whether to refill.
                localResourceInfo.info[i].lasttime = ServerTime.Instance.GetTime(true).ToString("yyyy-MM-dd HH:mm:ss");
            }
        }
        if (!haveResourceLevel)
        {
            RescouceLevelInfo newResourceLevel = new RescouceLevelInfo();
            newResourceLevel.lasttime = ServerTime.Instance.GetTime(true).ToString("yyyy-MM-dd HH:mm:ss");
            newResourceLevel.leftnum = (int)Common.GetStaticData(StaticDataEnum.RESOURCE_LEVEL_LIMIT_COUNT);
            newResourceLevel.type = type;
            localResourceInfo.info.Add(newResourceLevel);
        }
        this._saveResource(msg.UserId, WEB_MSG_TYPE.REQ_RESOURCE_LEVEL_INFO, localResourceInfo);


        this._broadcast(reqResource, recMsg);
    }

    /// <summary>
    /// Keeps the request in _reqResource, then refills leftnum to the daily limit for every entry
    /// whose lasttime falls on another day. lasttime is not updated here, so an entry keeps
    /// qualifying on each call until OnPassResource stamps it; the refill writes the same limit
    /// every time. The info object itself is broadcast as the reply.
    /// </summary>
    void OnResourceLevelInfo(ReqWebBase msg)
    {
        ReqResourceLevelInfo reqResource = msg as ReqResourceLevelInfo;
        _reqResource = reqResource;
        RecResourceLevelInfo localResourceInfo = _getResourceLevelInfo();

        bool refilled = false;
        for (int i = 0; i < localResourceInfo.info.Count; i++)
        {
            if (Common.IsAnotherDay(localResourceInfo.info[i].lasttime))
            {
                localResourceInfo.info[i].leftnum = (int)Common.GetStaticData(StaticDataEnum.RESOURCE_LEVEL_LIMIT_COUNT);
                refilled = true;
            }
        }

        if (refilled)
        {
            this._saveResource(msg.UserId, WEB_MSG_TYPE.REQ_RESOURCE_LEVEL_INFO, localResourceInfo);
        }


        this._broadcast(reqResource, localResourceInfo);
    }
    #endregion

    #region 重置闯关次数
    /// <summary>
    /// Gold must be strictly greater than CostGold; gold 50 with cost 50 is rejected with -200. The
    /// stage must already exist in StageDic, or the result is -1043. On success PassCount goes to 0
    /// and the new gold is attached under key 1.
    /// </summary>
    void OnResetStageNum(ReqWebBase msg)
    {
        ReqResetStageNum reqResetStageNum = msg as ReqResetStageNum;
        RecResetStageNum recMsg = GetRecWebLocalData(reqResetStageNum) as RecResetStageNum;
        RecLogin localLoginMsg = LoginData;
        if (localLoginMsg.UserInfo.Gold > reqResetStageNum.CostGold)
        {
            if (localLoginMsg.UserInfo.StageDic.ContainsKey(reqResetStageNum.StageId))
            {
                localLoginMsg.UserInfo.StageDic[reqResetStageNum.StageId].PassCount = 0;
                localLoginMsg.UserInfo.Gold -= reqResetStageNum.CostGold;
                recMsg.Attach.Add(1, localLoginMsg.UserInfo.Gold);
                SaveLoginMsgPerFrame = true;
            }
            else
            {
                recMsg.Result = -1043;
                recMsg.ErrMsg = "InvalidStageId";
            }
        }
        else
        {
            recMsg.Result = -200;
            recMsg.ErrMsg = "NotEnoughGold";
        }
        this._broadcast(reqResetStageNum, recMsg);
    }
    #endregion
    #endregion

    #region 角色属性
    void OnChangeBattlePoint(ReqWebBase msg)
    {
        ReqAttackDefenceHealth reqABH = msg as ReqAttackDefenceHealth;
        RecLogin localLoginMsg = LoginData;
        RecAttackDefenceHealth recMsg = GetRecWebLocalData(reqABH) as RecAttackDefenceHealth;
        // Only the three scalar fields are checked for negatives. On success the request's AttrDic
        // replaces the stored one, and Attack, Defence and Health themselves are not stored.
        if (reqABH.Attack < 0 || reqABH.Defence < 0 || reqABH.Health < 0)
        {
            recMsg.Result = -104;
            recMsg.ErrMsg = "Invalid Attacg/Healty/Defence Data";
        }
        else
        {
            localLoginMsg.UserInfo.AttrDic = reqABH.AttrDic;

            SaveLoginMsgPerFrame = true;
        }
        this._broadcast(reqABH, recMsg);
    }
    #endregion

    #region 体力消费
    /// <summary>
    /// Rejects a negative amount (-108) or more than the player holds (-107).
    /// </summary>
    void OnUseTiLi(ReqWebBase msg)
    {
        ReqUseTiLi reqTiLi = msg as ReqUseTiLi;
        RecLogin localLoginMsg = LoginData;
        RecUseTiLi recMsg = GetRecWebLocalData(reqTiLi) as RecUseTiLi;
        if (reqTiLi.TiLi >= 0)
        {
            if (localLoginMsg.UserInfo.TiLi >= reqTiLi.TiLi)
            {
                int oldTiLi = localLoginMsg.UserInfo.TiLi;
                localLoginMsg.UserInfo.TiLi -= reqTiLi.TiLi;
                recMsg.Attach.Add((int)IdSpecialType.体力, localLoginMsg.UserInfo.TiLi);
                // The regen clock only restarts when this use crosses from at-or-above max to
                // below it. Example: max 100, had 100, use 6 leaves 94; RecoveryTime becomes the
                // full interval and the anchor is set to now. If stamina was already below max,
                // the running clock is left alone.
                if (localLoginMsg.UserInfo.TiLi < GetTiLiMaxValue() && oldTiLi >= GetTiLiMaxValue())//小于体力上限 && 之前>=体力上限
                {
                    localLoginMsg.UserInfo.RecoveryTime = GetTiLiRecoverTime();
                    _setTiLiNotMaxTime(0);
                }
                SaveLoginMsgPerFrame = true;
            }
            else
            {
                recMsg.Result = -107;
                recMsg.ErrMsg = "Not Enough TiLi!";
            }
        }
        else
        {
            recMsg.Result = -108;
            recMsg.ErrMsg = "非法的体力值";
        }
        this._broadcast(reqTiLi, recMsg);
    }
    #endregion

    #region 刷新相关
    /// <summary>
    /// Runs once at login. _refreshTiLi goes first and settles offline stamina gain; the stage,
    /// beauty and elite resets follow, then the remaining daily routines. The save flag is set once
    /// at the end, which also covers routines that do not set it themselves.
    /// </summary>
    void _loginRefreshDataHndler()
    {
        _refreshTiLi();//登录的时候，检测体力是否需要加

        StageRefreshInfo refreshInfo = _getStageRefreshFlag();
        // A missing flag object or list is replaced with an empty one. Contains then fails below,
        // so the stage reset runs and the flag is created.
        if (refreshInfo == null || refreshInfo.StageCountResetFlag == null)
        {
            refreshInfo = new StageRefreshInfo();
            refreshInfo.StageCountResetFlag = new List<string>();
        }
        // The flag list holds only the current standard date string. When that string is absent,
        // the list is reset to it and every stage's PassCount is zeroed.
        if (!refreshInfo.StageCountResetFlag.Contains(Common.GetStandardCurDateTimeStr(true)))
        {
            refreshInfo.StageCountResetFlag.Clear();
            refreshInfo.StageCountResetFlag.Add(Common.GetStandardCurDateTimeStr(true));
            _setStageRefreshFlag(refreshInfo);
            foreach (KeyValuePair<int, StageProgress> kvp in LoginData.UserInfo.StageDic)
            {
                kvp.Value.PassCount = 0;//每日副本清零
            }
        }

        string curRefreshFlag = _getBeautyRefreshTime();
        // On a new day the double-cultivation count is set from static data and received beauty
        // stamina is cleared. Each beauty's IsActive is recomputed through Common.UnlockLover, and
        // only active ones have Happiness and ReceivedRewards reset. The LoveT tag then gets the
        // current time string.
        if (Common.IsAnotherDay(curRefreshFlag))
        {
            LoginData.UserInfo.ShuangXiuCnt = (int)Common.GetStaticData(StaticDataEnum.MAJOR_COUNT_EVERY_DAY);
            LoginData.UserInfo.BeautyReceivedTiLi.Clear();
            foreach (KeyValuePair<int, BeautyInfo> kvp in LoginData.UserInfo.BeautyInfo)
            {
                kvp.Value.IsActive = Common.UnlockLover(kvp.Key, true);
                if (kvp.Value.IsActive)
                {
                    kvp.Value.Happiness = 0;
                    kvp.Value.ReceivedRewards.Clear();
                }
            }
            _setNetWorkPlayerTags(PlayerPrefsEnum.LoveT.ToString(), Common.GetStandardCurDateTimeStr(true));

            //每日跨天 刷新精英副本次数
            if (LoginData.UserInfo.EliteCount < (int)Common.GetStaticData(StaticDataEnum.ELITE_DAILY_LIMIT))
            {
                // EliteCount is raised to the daily limit only when it is below it; a higher count
                // is kept.
                LoginData.UserInfo.EliteCount = (int)Common.GetStaticData(StaticDataEnum.ELITE_DAILY_LIMIT);
            }
        }



        // Several of the routines below return early when server time has not synced, so their
        // resets are skipped on that call.
        HandleVipRefresh();
        _refreshWeekLoginRewardTime();
        _refreshWeekNoLoopLoginRewardTime();
        _refreshDailyTask();
        _refreshShakeTree();
        _refreshLotteryPool();

        _RefreshCaveRushResetTimes();
        _refreshRoyalDuelLogic();
		_refreshLimitItemsLogic();
        _refreshBigLiBaoLogic();
        _refreshWeaponShopLogic();
        SaveLoginMsgPerFrame = true;
    }

	/// <summary>
	/// The guard checks RoyalDuelSaveInfo even though only LimitedBag is touched. An empty flag is
	/// replaced with a fixed fallback timestamp before the day comparison.
	/// </summary>
	public void _refreshLimitItemsLogic()
    {
        if (this.LoginData.UserInfo.RoyalDuelSaveInfo == null)
        {
            return;
        }
        if (!ServerTime.Instance.syncTimeFlag)
        {
            return;
        }
        string curLimitFlag = _getLimitItemRefreshTime();
        if (string.IsNullOrEmpty(curLimitFlag))
        {
            curLimitFlag = "1991-11-26 05:00:00";
        }
        string nowTime = Common.GetStandardCurDateTimeStr(true);
        if (Common.IsAnotherDay(curLimitFlag))
        {
            Dictionary<int, List<LimitedGoods>> shop = LoginData.UserInfo.LimitedBag;
            
            foreach (var v in shop)
            {
                for (int i = 0, count = v.Value.Count; i < count; i++)
                {
                    // The same nowTime string is used for every comparison, and goods with an
                    // empty EndTime are never removed.
                    if (!string.IsNullOrEmpty(v.Value[i].EndTime) && DateTime.Parse(v.Value[i].EndTime) <= DateTime.Parse(nowTime))
                    {
                        // RemoveAt(i--) together with count-- keeps the loop on the same index
                        // after a removal. Example: [A expired, B]: at i = 0 A is removed, i goes
                        // to -1 and then back to 0, and B is checked next.
                        v.Value.RemoveAt(i--);
                        count--;
                    }
                }
            }
            
            _setNetWorkPlayerTags(PlayerPrefsEnum.LimitItemRefreshDayTime.ToString(), nowTime);
            SaveLoginMsgPerFrame = true;
        }

    }

    /// <summary>
    /// On a new day the handler adds one friend login, updates the duel history from the days since
    /// LastJoinTime, and sets the first-join flag. It then resets the save info, refreshes the
    /// usable and go-battle card lists on the web-side save info, resets the duel shop, and stamps
    /// the tag. It returns early when the save info is null or server time is unsynced.
    /// </summary>
    public void _refreshRoyalDuelLogic()
    {
        if (this.LoginData.UserInfo.RoyalDuelSaveInfo == null)
        {
            return;
        }
        if (!ServerTime.Instance.syncTimeFlag)
        {
            return;
        }
        string curRoyalDuelFlag = _getRoyalDuelRefreshTime();
        if (string.IsNullOrEmpty(curRoyalDuelFlag))
        {
            curRoyalDuelFlag = "1991-11-26 05:00:00";
        }
        if (Common.IsAnotherDay(curRoyalDuelFlag))
        {
            Singleton<ProxyFriend>.Instance.AddLoginCount(1);

            if (string.IsNullOrEmpty(LoginData.UserInfo.RoyalDuelSaveInfo.LastJoinTime))
            {
                LoginData.UserInfo.RoyalDuelSaveInfo.LastJoinTime = "1991-11-26 05:00:00";
            }

            TimeSpan ts = ServerTime.Instance.GetTime(true) - DateTime.Parse(LoginData.UserInfo.RoyalDuelSaveInfo.LastJoinTime);
            // ts.Days keeps whole days only, so 1 day 23 hours counts as 1.
            int days = ts.Days;
            if (days == 1)
            {
                // Exactly one day since the last join appends MaxLayerToday under key Count + 1;
                // with 2 entries, the new key is 3. More than one day clears the history, and 0
                // days leaves it unchanged.
                LoginData.UserInfo.RoyalDuelSaveInfo.HistoryInfo.Add(LoginData.UserInfo.RoyalDuelSaveInfo.HistoryInfo.Count + 1, LoginData.UserInfo.RoyalDuelSaveInfo.MaxLayerToday);
            }
            else if (days > 1)
            {
                LoginData.UserInfo.RoyalDuelSaveInfo.HistoryInfo.Clear();
            }


            int newDays = (ServerTime.Instance.GetTime(true) - DateTime.Parse(curRoyalDuelFlag)).Days;
            // A day count from the refresh flag above 9000 sets IsFirstJoin true. Otherwise
            // IsFirstJoin is set false only when IsFirstOpen is already true.
            if (newDays > 9000)
            {
                LoginData.UserInfo.RoyalDuelSaveInfo.IsFirstJoin = true;
            }
            else if (LoginData.UserInfo.RoyalDuelSaveInfo.IsFirstOpen)
            {
                LoginData.UserInfo.RoyalDuelSaveInfo.IsFirstJoin = false;
            }


            Singleton<ProxyRoyalDuel>.Instance.ResetRoyalDuelSaveInfo(LoginData.UserInfo.RoyalDuelSaveInfo, days);

            Singleton<ProxyRoyalDuel>.Instance.RefreshCanUseXiakeData(Singleton<ProxyRoyalDuel>.Instance.WebRoyalDuelSaveInfo);


            Singleton<ProxyRoyalDuel>.Instance.RefreshGoBattleXiaKes(Singleton<ProxyRoyalDuel>.Instance.WebRoyalDuelSaveInfo);


            Singleton<ProxyRoyalDuelShop>.Instance.ResetAllShopItem(LoginData.UserInfo.RoyalDuelSaveInfo);


            _setNetWorkPlayerTags(PlayerPrefsEnum.RoyalDuelRefreshDayTime.ToString(), Common.GetStandardCurDateTimeStr(true));
            SaveLoginMsgPerFrame = true;
        }
    }

    /// <summary>
    /// Resets the weapon integral shop once per day from its own timestamp. It does not set
    /// SaveLoginMsgPerFrame; _loginRefreshDataHndler sets it after all routines.
    /// </summary>
    private void _refreshWeaponShopLogic()
    {
        if (LoginData.UserInfo.WeaponIntegralShopSaveInfo == null) {
            return;
        }
        if (!ServerTime.Instance.syncTimeFlag)
        {
            return;
        }
        string curWeaponShopFlag = _getWeaponShopRefreshTime();
        if (string.IsNullOrEmpty(curWeaponShopFlag))
        {
            curWeaponShopFlag = "1991-11-26 05:00:00";
        }
        if (Common.IsAnotherDay(curWeaponShopFlag))
        {
            Singleton<ProxyWeaponIntegralShop>.Instance.ResetAllShopItem(LoginData.UserInfo.WeaponIntegralShopSaveInfo);
            _setNetWorkPlayerTags(PlayerPrefsEnum.WeaponShopRefreshDayTime.ToString(), Common.GetStandardCurDateTimeStr(true));
        }
    }

	public void _refreshBigLiBaoLogic()
    {
        if (!ServerTime.Instance.syncTimeFlag)
        {
            return;
        }
        // Unlike the other routines, this flag is read straight from PlayerPrefsUtil with
        // LoginData rather than through a _get helper.
        string curBigLiBaoFlag = PlayerPrefsUtil.GetString(PlayerPrefsEnum.BigLiBaoRefreshDayTime.ToString(), string.Empty, false, LoginData);
        if (string.IsNullOrEmpty(curBigLiBaoFlag))
        {
            curBigLiBaoFlag = "1991-11-26 05:00:00";
        }
        if (Common.IsAnotherDay(curBigLiBaoFlag))
        {
            foreach (var item in LoginData.UserInfo.BigLiBaoInfo.BigLiBaoItemdic)
            {
                // Only items with Type 0 get their BuyCount and GetCount zeroed; other types keep
                // their counts.
                if (item.Value.Type == 0)
                {
                    item.Value.BuyCount = 0;
                    item.Value.GetCount = 0;
                    if (LoginData.UserInfo.HasFinishDailyTasks != null)
                    {
                        // The task key joins fixed numbers with Sum and Type using '_', then BuyId
                        // after '|'. An entry is removed only if a string of exactly this form is
                        // present.
                        string taskKeyBiaoshi = 61 + "_" + 25 + "_" + 0 + "_" + item.Value.Sum + "_" + item.Value.Type + "|" + item.Value.BuyId;
                        if (LoginData.UserInfo.HasFinishDailyTasks.Contains(taskKeyBiaoshi))
                        {
                            LoginData.UserInfo.HasFinishDailyTasks.Remove(taskKeyBiaoshi);
                        }
                    }
                }
            }
            _setNetWorkPlayerTags(PlayerPrefsEnum.BigLiBaoRefreshDayTime.ToString(), Common.GetStandardCurDateTimeStr(true));
            SaveLoginMsgPerFrame = true;
        }

    }

    /// <summary>
    /// Gives one cave rush reset per new day, capped at MAX_RESET_TIMES. The increment is one
    /// whatever the number of days missed. The value is mirrored into ProxyUser.Instance.RecLogin
    /// when that is not null.
    /// </summary>
    void _RefreshCaveRushResetTimes()
    {
        if (!ServerTime.Instance.syncTimeFlag)
        {
            return;
        }
        if (Common.IsAnotherDay(LoginData.UserInfo.CaveRushInfo.LastCheckResetTime))
        {
            if (LoginData.UserInfo.CaveRushInfo.ResetTimes < CaveRushUtils.MAX_RESET_TIMES)
            {
                LoginData.UserInfo.CaveRushInfo.ResetTimes += 1;
            }
            if (ProxyUser.Instance.RecLogin != null)
            {
                ProxyUser.Instance.RecLogin.UserInfo.CaveRushInfo.ResetTimes = LoginData.UserInfo.CaveRushInfo.ResetTimes;
            }
        }

        // LastCheckResetTime is overwritten on every synced call, including same-day calls, so the
        // next comparison always starts from the latest check.
        LoginData.UserInfo.CaveRushInfo.LastCheckResetTime = Common.GetStandardCurDateTimeStr(true);

        if (ProxyUser.Instance.RecLogin != null)
        {
            ProxyUser.Instance.RecLogin.UserInfo.CaveRushInfo.LastCheckResetTime = LoginData.UserInfo.CaveRushInfo.LastCheckResetTime;
        }
    }

    /// <summary>
    /// Only clears the weekly reward flag on a new day. No timestamp is written here, so the stored
    /// time comes from elsewhere.
    /// </summary>
    void _refreshWeekLoginRewardTime()
    {
        string flagTime = _getWeekLoginRewardTime();
        if (Common.IsAnotherDay(flagTime))
        {
            LoginData.UserInfo.WeekLoginHasReward = false;
        }
    }

    /// <summary>
    /// Same pattern as _refreshWeekLoginRewardTime, for the no-loop weekly reward flag.
    /// </summary>
    void _refreshWeekNoLoopLoginRewardTime()
    {
        string flagTime = _getWeekNoLoopLoginRewardTime();
        if (Common.IsAnotherDay(flagTime))
        {
            LoginData.UserInfo.WeekNoLoopLoginHasReward = false;
        }
    }

	void _refreshLotteryPool()
	{
		// On a new day the main pool gets one free, one free special and one discount draw, is
		// marked for re-randomising, and has its buy limit reset. The weapon and special pools are
		// reset the same way before the timestamp is stored.
		string refreshTime = _getLotteryPoolRefreshTime ();
		if (Common.IsAnotherDay (refreshTime)) {
			LoginData.UserInfo.LotteryPoolSaveInfos.FreeCount = 1;
			LoginData.UserInfo.LotteryPoolSaveInfos.FreeCountSpecial = 1;
			LoginData.UserInfo.LotteryPoolSaveInfos.DicountCount = 1;
			LoginData.UserInfo.LotteryPoolSaveInfos.IsNeedRandom = true;
			LoginData.UserInfo.LotteryPoolSaveInfos.LotteryBuyLimits = 99999;
            _refreshWeaponLotteryPool();
            _refreshSpecialLotteryPool();
			_setLotteryPoolRefreshTime();
			SaveLoginMsgPerFrame = true;
		}
	}

    void _refreshWeaponLotteryPool()
    {
        LoginData.UserInfo.LotteryPoolWeaponSaveInfos.FreeCount = 1;
        LoginData.UserInfo.LotteryPoolWeaponSaveInfos.FreeCountSpecial = 1;
        LoginData.UserInfo.LotteryPoolWeaponSaveInfos.DicountCount = 1;
        LoginData.UserInfo.LotteryPoolWeaponSaveInfos.IsNeedRandom = true;
        // The weapon pool gets a different buy limit value from the main and special pools.
        LoginData.UserInfo.LotteryPoolWeaponSaveInfos.LotteryBuyLimits = 100000;
    }

    void _refreshSpecialLotteryPool()
    {
        LoginData.UserInfo.LotteryPoolSpecialSaveInfos.FreeCount = 1;
        LoginData.UserInfo.LotteryPoolSpecialSaveInfos.FreeCountSpecial = 1;
        LoginData.UserInfo.LotteryPoolSpecialSaveInfos.DicountCount = 1;
        LoginData.UserInfo.LotteryPoolSpecialSaveInfos.IsNeedRandom = true;
        LoginData.UserInfo.LotteryPoolSpecialSaveInfos.LotteryBuyLimits = 99999;
    }

    void _refreshShakeTree()
    {
        string refreshTime = _getShakeTreeRefreshTime();
        // On a new day the timed rewards and shake counts are cleared, FreeCount is set to 3, and
        // the timestamp is stored.
        if (Common.IsAnotherDay(refreshTime))
        {
            LoginData.UserInfo.ShakeTreeInfo.TimeRewardsId.Clear();
            LoginData.UserInfo.ShakeTreeInfo.ShakeCount = 0;
            LoginData.UserInfo.ShakeTreeInfo.FreeCount = 3;
            LoginData.UserInfo.ShakeTreeInfo.ZhaoCaiTieCount = 0;
            _setShakeTreeRefreshTime();
            SaveLoginMsgPerFrame = true;
        }
    }


    void _refreshDailyTask()
    {
        string curRefreshFlag = _getDailyTaskRefreshTime();
        // On a new day box rewards, finished task ids, finished tasks, ActiveValue and daily
        // statistics are cleared, and the refresh time is stored.
        if (Common.IsAnotherDay(curRefreshFlag))
        {
            PGDebug.LogError("清除每日任务数据");

            LoginData.UserInfo.HasFinishBoxRewardIds.Clear();

            ClearHasFinishDailyTaskIds();

            ClearHasFinishDailyTasks();

            LoginData.UserInfo.ActiveValue = 0;
            _setDdilyTaksRefreshTime();

			ClearStatisticsByEveryDay ();
            SaveLoginMsgPerFrame = true;
        }

        // curRefreshFlag was read before _setDdilyTaksRefreshTime, so elapsed time is measured
        // from the previous refresh. An unparsable flag skips the month-card step.
        var lastTime = new DateTime();
        if (DateTime.TryParse(curRefreshFlag, out lastTime))
        {
            var palyerTimeN = DateTime.Parse(Common.GetStandardCurDateTimeStr(true));
            var timeSub = palyerTimeN - lastTime;

            if (timeSub.TotalDays >= 1)
            {
                if (LoginData.UserInfo.MonthCardRemindTime > 0)
                {
                    var lastRemindTime = LoginData.UserInfo.MonthCardRemindTime;
                    // Whole elapsed days are subtracted; remind 5 with 2.7 days elapsed gives 3.
                    // At zero or below, a TalkingData event records both dates, the interval and
                    // the old value, and the count is floored at 0.
                    LoginData.UserInfo.MonthCardRemindTime -= (int)timeSub.TotalDays;

                    if (LoginData.UserInfo.MonthCardRemindTime <= 0)
                    {
                        var talkingDatan = new Dictionary<string, object>();
                        talkingDatan.Add("nowDate", palyerTimeN.ToString());
                        talkingDatan.Add("lastDate", lastTime.ToString()); 
                        talkingDatan.Add("intervalDays", timeSub.TotalDays.ToString()); 
                        talkingDatan.Add("monthCardRemindTime", lastRemindTime.ToString()); 
                        TalkingDataGA.OnEvent("MonthCardClear", talkingDatan);

                        LoginData.UserInfo.MonthCardRemindTime = 0;
                    }
                }
            }
        }
    }

    // 清除需要每天刷新的统计数据
    public void ClearStatisticsByEveryDay()
    {
        // Matching keys are collected first and removed afterwards, because removing from a
        // Dictionary while enumerating it throws.
        List<string> removeTags = new List<string>();
        foreach (var item in LoginData.UserInfo.NetWorkPlayerTags)
        { 
            // DVal的数据要每天重置
            if (item.Key.Contains(PlayerPrefsEnum.DVal.ToString()))
            {
                // The key is parsed by Util.GetIntArrayFromString with '_' as the separator, and
                // element [1] is looked up as a daily task id. Keys with fewer than two parts or
                // no matching task are kept. _tempIntArrays is a shared field that gets
                // overwritten.
                _tempIntArrays = Util.GetIntArrayFromString(item.Key, '_');
                if (_tempIntArrays == null || _tempIntArrays.Length <= 1)
                {
                    continue;
                }
                var dailyTaskData = DataManager.GetOneDailyTaskData(_tempIntArrays[1]);
                if (dailyTaskData == null)
                {
                    continue;
                }

                // 每日和日常任务一定会刷新
                if (dailyTaskData.DailyTaskType == DailyTaskType.MeiRiTask || dailyTaskData.DailyTaskType == DailyTaskType.RiChangTask)
                {
                    removeTags.Add(item.Key);
                }
            }
        }

        // remove tag
        for (int i = 0; i < removeTags.Count; i++)
        {
            LoginData.UserInfo.NetWorkPlayerTags.Remove(removeTags[i]);
        }
    }

    /// <summary>
    /// ShopItemRefresh drops sold gift bags of type ShopItem, and JiFenShopItemRefresh drops those
    /// of type IntegralShopItem. Other refresh types and ids with no GiftBagData remove nothing.
    /// Removal happens after the scan, and each List.Remove call takes out one occurrence.
    /// </summary>
    void _refreshSolfGiftBags(VipRefreshType vipRefreshType)
    {
        List<int> giftsToRemove = new List<int>();

        if (vipRefreshType == VipRefreshType.ShopItemRefresh)
        {
            for (int i = 0; i < LoginData.UserInfo.SoldGiftBags.Count; i++)
            {
                var giftBagData = Ex.GetObject(DataManager.GiftBagData, LoginData.UserInfo.SoldGiftBags[i]);
                if (giftBagData != null && giftBagData.GiftBagType == GiftBagType.ShopItem)
                {
                    giftsToRemove.Add(LoginData.UserInfo.SoldGiftBags[i]);
                }
            }
        }
        else if (vipRefreshType == VipRefreshType.JiFenShopItemRefresh)
        {
            for (int i = 0; i < LoginData.UserInfo.SoldGiftBags.Count; i++)
            {
                var giftBagData = Ex.GetObject(DataManager.GiftBagData, LoginData.UserInfo.SoldGiftBags[i]);
                if (giftBagData != null && giftBagData.GiftBagType == GiftBagType.IntegralShopItem)
                {
                    giftsToRemove.Add(LoginData.UserInfo.SoldGiftBags[i]);
                }
            }
        }

        for (int i = 0; i < giftsToRemove.Count; i++)
        {
            LoginData.UserInfo.SoldGiftBags.Remove(giftsToRemove[i]);
        }
    }

    /// <summary>
    /// Builds a new dictionary instead of assigning values inside the foreach, which would
    /// invalidate the enumeration. Due entries get _getRefreshMaxNum for the current VIP level; the
    /// others keep their value. Any due entry also clears matching sold gift bags, records the
    /// refresh time and sets NeedRandomDaoJuShop.
    /// </summary>
    void HandleVipRefresh()
    {
        Dictionary<int, EncryptInt> refreshedInfo = new Dictionary<int, EncryptInt>();
        foreach (KeyValuePair<int, EncryptInt> kvp in LoginData.UserInfo.ResetCount)
        {
            string lastRefreshTime = _getLastRefreshTime(kvp.Key);
            if (Common.IsAnotherDay(lastRefreshTime))
            {
                refreshedInfo.Add(kvp.Key, _getRefreshMaxNum(kvp.Key, LoginData.UserInfo.VipLv));

                // The ResetCount key is cast directly to VipRefreshType, so keys and enum values
                // must line up.
                _refreshSolfGiftBags((VipRefreshType)kvp.Key);
                _setTodayFixedRefreshTime(kvp.Key, LoginData.UserInfo.VipLv);

                NeedRandomDaoJuShop = true;
            }
            else
            {
                refreshedInfo.Add(kvp.Key, kvp.Value);
            }
        }
        LoginData.UserInfo.ResetCount = new Dictionary<int, EncryptInt>(refreshedInfo);
    }

    /// <summary>
    /// Works only below max. Example: interval 300 s, 1000 s since the anchor: 3 points are added,
    /// the remainder is 100 and leftSeconds is 200. With max 100, stamina goes from 50 to 53. A
    /// negative elapsed time is floored to 0, which gives no gain and a full interval.
    /// </summary>
    void _refreshTiLi()
    {
        if (LoginData.UserInfo.TiLi < GetTiLiMaxValue())
        {
            var curTime = ServerTime.Instance.GetTime(true);
            var tiLiLessTime = _getTiLiNotMaxTime();
            var ts = curTime - tiLiLessTime;
            double totalSeconds = ts.TotalSeconds;

            if (totalSeconds < 0)//容错
            {
                totalSeconds = 0;
            }

            int totalAddTimes = (int)(totalSeconds / GetTiLiRecoverTime());
            double leftSeconds = GetTiLiRecoverTime() - totalSeconds % GetTiLiRecoverTime();


            LoginData.UserInfo.TiLi += totalAddTimes;
            if (LoginData.UserInfo.TiLi < GetTiLiMaxValue())
            {
                if (totalAddTimes > 0)
                {
                    // The anchor is moved back by the leftover seconds so the partial interval
                    // carries over to the next recovery. When no point was added, the anchor is
                    // left alone.
                    _setTiLiNotMaxTime(totalSeconds % GetTiLiRecoverTime());//recount
                }

                LoginData.UserInfo.RecoveryTime = leftSeconds;
            }
            else
            {
                // Reaching max clamps the value, sets the anchor to now and sets RecoveryTime to
                // -1.
                LoginData.UserInfo.TiLi = GetTiLiMaxValue();
                _setTiLiNotMaxTime(0);
                LoginData.UserInfo.RecoveryTime = -1;
            }
        }


    }
    #endregion

    #region 恢复体力相关
    void OnAddTiLi(ReqWebBase msg)
    {
        ReqAddTiLi reqTiLi = msg as ReqAddTiLi;
        RecAddTiLi recMsg = GetRecWebLocalData(reqTiLi) as RecAddTiLi;
        // TiLi must be positive (-108). Auto-add is rejected at max (-109); otherwise it adds the
        // amount, which can pass max, and restarts the clock. A purchase needs a non-negative
        // CostGold (-201) and enough gold (-200).
        if (reqTiLi.TiLi > 0)
        {
            RecLogin localLoginMsg = LoginData;
            if (reqTiLi.IsAutoAdd && localLoginMsg.UserInfo.TiLi >= GetTiLiMaxValue())//自动增加体力
            {
                recMsg.Result = -109;
                recMsg.ErrMsg = "Already Max TiLi";
            }
            else
            {
                if (reqTiLi.IsAutoAdd)//自动增加体力
                {
                    if (localLoginMsg.UserInfo.TiLi < GetTiLiMaxValue())
                    {
                        localLoginMsg.UserInfo.TiLi += reqTiLi.TiLi;
                        localLoginMsg.UserInfo.RecoveryTime = GetTiLiRecoverTime();
                        _setTiLiNotMaxTime(0);
                    }
                }
                else//购买体力
                {
                    if (reqTiLi.CostGold >= 0)
                    {
                        if (localLoginMsg.UserInfo.Gold >= reqTiLi.CostGold)
                        {
                            localLoginMsg.UserInfo.TiLi += reqTiLi.TiLi;

                            // A purchase restarts the regen clock only when it lifts stamina to
                            // max or beyond.
                            if (localLoginMsg.UserInfo.TiLi >= GetTiLiMaxValue())
                            {
                                localLoginMsg.UserInfo.RecoveryTime = GetTiLiRecoverTime();
                                _setTiLiNotMaxTime(0);
                            }

                            localLoginMsg.UserInfo.Gold -= reqTiLi.CostGold;
                            recMsg.Attach.Add(1, localLoginMsg.UserInfo.Gold);
                        }
                        else
                        {
                            recMsg.Result = -200;
                        }
                    }
                    else
                    {
                        recMsg.Result = -201;//扣的钱数为负数
                    }
                }
                // Key 4 carries stamina and key 1 carries gold. A purchase that failed on gold
                // still attaches TiLi and sets the save flag.
                recMsg.Attach.Add(4, localLoginMsg.UserInfo.TiLi);
                SaveLoginMsgPerFrame = true;
            }
        }
        else
        {
            recMsg.Result = -108;
            recMsg.ErrMsg = "Not valid value";
        }
        this._broadcast(reqTiLi, recMsg);
    }

    /// <summary>
    /// Stores now minus DeltaSeconds as DateTime ticks under the TiLiT tag; a delta of 100 puts the
    /// anchor 100 seconds ago. Nothing is written while server time is unsynced, so the previous
    /// anchor stays in place.
    /// </summary>
    void _setTiLiNotMaxTime(double DeltaSeconds)
    {
        if (!ServerTime.Instance.syncTimeFlag)
        {
            return;
        }
        DateTime nowTime = ServerTime.Instance.GetTime(true);
        nowTime = nowTime.AddSeconds(-DeltaSeconds);

        string key = PlayerPrefsEnum.TiLiT.ToString();
        string val = nowTime.Ticks.ToString();
        _setNetWorkPlayerTags(key, val);
    }
    #endregion
}
