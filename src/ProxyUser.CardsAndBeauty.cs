/*
 * Mirrors server-confirmed changes to cards, lovers, stamina, daily tasks and account registration
 * into the cached login data in RecLogin.UserInfo. Each Req method fills a request object and
 * keeps the values it expects the server to accept in pending fields, then calls HttpRequest. The
 * matching On handler later reads those fields, writes them into the cache, broadcasts a MSG_HUD
 * message so open screens refresh, and records statistics and analytics events. Each kind of
 * request keeps one set of pending fields, so a second request of that kind sent before the first
 * answer arrives overwrites what the first handler will apply. Most handlers treat a null message
 * as success and return early on any nonzero Result.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Broadcast;
using PG;
using Newtonsoft.Json;
using DG.Tweening;

public partial class ProxyUser : ProxyBase
{
    #region 切换上阵卡牌 回调

    /// <summary>
    /// Applies a confirmed deploy or withdraw of _reqingGoToBattleCharacter: it is added to
    /// BattleCards when _reqingGoToBattle is true and removed otherwise. The Contains checks keep
    /// the list free of duplicates, and a repeated answer changes nothing.
    /// </summary>
    public void OnChangeBattleCards(RecWebBase msg)
    {
        if (null != msg && msg.Result != 0)return;

        if (_reqingGoToBattle)
        {
            if (!ProxyUser.Instance.RecLogin.UserInfo.BattleCards.Contains(_reqingGoToBattleCharacter))
            {
                ProxyUser.Instance.RecLogin.UserInfo.BattleCards.Add(_reqingGoToBattleCharacter);
            }
        }
        else
        {
            if (ProxyUser.Instance.RecLogin.UserInfo.BattleCards.Contains(_reqingGoToBattleCharacter))
            {
                ProxyUser.Instance.RecLogin.UserInfo.BattleCards.Remove(_reqingGoToBattleCharacter);
            }
        }

        // Broadcast on every success, even when the list already held the expected state, so
        // listeners always refresh.
        BroadcastMsg.Instance.Broadcast(MSG_HUD.UPDATE_CHARACTER_CHANGE_GO_TO_BATTLE.ToString());
    }

    #endregion

    #region 角色升级星级

    /// <summary>
    /// Grants a card through the same ReqCardUpgradeStar message and precomputes the star that
    /// OnCardUpgradeStar will store. With cardStar 0 the target is the next star: an owned card at
    /// 3 stars expects 4, and an unowned card expects 1 and is flagged new. A nonzero cardStar is
    /// sent as AppointCardStar and stored as given, so 5 stores 5, and the card is flagged new only
    /// if it is not owned. _playFx is cleared, so the handler skips its whole first-unlock block.
    /// </summary>
    public void ReqGetCard(int cardId, int cardStar = 0, bool free = false)
    {
        ReqCardUpgradeStar req = new ReqCardUpgradeStar();
        req.CardId = cardId;
        req.Free = free;
        req.AppointCardStar = cardStar;

        _playFx = false;
        _reqingCardUpgradeStarId = req.CardId;
        // Default of 1 is the expected star for an unowned card when cardStar is 0; every other
        // branch below overwrites it.
        _reqingCardUpgradeStar = 1;
        _reqingCardUpgradeNew = false;
        if (cardStar == 0)
        {
            if (ProxyUser.Instance.RecLogin.UserInfo.Cards.ContainsKey(req.CardId))
            {
                _reqingCardUpgradeStar = ProxyUser.Instance.RecLogin.UserInfo.Cards[req.CardId] + 1;
            }
            else
            {
                _reqingCardUpgradeNew = true;
            }
        }
        else
        {
            if (ProxyUser.Instance.RecLogin.UserInfo.Cards.ContainsKey(req.CardId))
            {
                _reqingCardUpgradeStar = cardStar;
            }
            else
            {
                _reqingCardUpgradeStar = cardStar;
                _reqingCardUpgradeNew = true;
            }
        }

        req.HttpRequest();
    }

    /// <summary>
    /// Requests one more star for cardId, expecting the stored star plus one. A card missing from
    /// Cards, or present with value 0, expects star 1 and is flagged new, and for it
    /// AttachRewardPop is forced false whatever attachPop says. Example: stored 2 gives expected 3
    /// with the pop setting taken from attachPop.
    /// </summary>
    public void ReqCardUpgradeStar(int cardId, bool free = false,bool playFx = true, bool attachPop = true)
    {
        ReqCardUpgradeStar req = new ReqCardUpgradeStar();
        req.CardId = cardId;
        req.Free = free;

        _playFx = playFx;
        _reqingCardUpgradeStarId = req.CardId;
        _reqingCardUpgradeStar = 1;

        GameRunningData.Instance.AttachRewardPop = attachPop;
        _reqingCardUpgradeNew = false;
        if (ProxyUser.Instance.RecLogin.UserInfo.Cards.ContainsKey(req.CardId))
        {
            if (ProxyUser.Instance.RecLogin.UserInfo.Cards[req.CardId] == 0)
            {
                GameRunningData.Instance.AttachRewardPop = false;
                _reqingCardUpgradeNew = true;
            }
            _reqingCardUpgradeStar = ProxyUser.Instance.RecLogin.UserInfo.Cards[req.CardId] + 1;
        }
        else
        {
            _reqingCardUpgradeNew = true;
            GameRunningData.Instance.AttachRewardPop = false;
        }

        req.HttpRequest();
    }

    /// <summary>
    /// Stores the pending star, re-requests attack, defence and health, and broadcasts the new-card
    /// flag. Star 1 counts as an acquisition and any higher star as an upgrade. Upgrades update
    /// statistics, per-quality new-year counters and analytics, and a system announcement follows
    /// at star 5. Royal duel eligibility and the friend and seven-day counters at the end run after
    /// every successful response.
    /// </summary>
    public void OnCardUpgradeStar(RecWebBase msg)
    {
        // Reset before the result check, so a failed or rejected response still restores the value
        // that the request methods may have set to false.
        GameRunningData.Instance.AttachRewardPop = true;
        if (null != msg && msg.Result != 0) return;

        // Assigns the value computed at request time instead of incrementing the cache. The stored
        // star is therefore what was requested.
        ProxyUser.Instance.RecLogin.UserInfo.Cards[_reqingCardUpgradeStarId] = _reqingCardUpgradeStar;

        // The same call follows a step change and a liking change further down.
        ReqAttackDefenceHealth(false, true);

        BroadcastMsg.Instance.Broadcast(MSG_HUD.UPDDATE_CARD_STAR.ToString(),_reqingCardUpgradeNew);

        CharacterData curCharacterData = Ex.GetObject(DataManager.CharacterData, _reqingCardUpgradeStarId);
        // The unlock presentation needs both a first star and _playFx. ReqGetCard always clears
        // _playFx, so its grants also skip the statistics and the immediate save upload inside
        // this block.
        if (_reqingCardUpgradeStar == 1 && _playFx)
        {
            // A model preview opens when the server control CG switch is 1 or the id is in
            // Common.ManCardIds. Otherwise a congratulation tip shows the character's display
            // name.
            if (this.RecServerControl.SwitchControl.CG == 1 || Common.ManCardIds.Contains(_reqingCardUpgradeStarId))
            {
                HudCardPreview preview = HudManager.Instance.OpenHud(HudType.HudCardPreview, true) as HudCardPreview;

                string preModelName = string.Empty;
                SkinData curCharacterSkin = DataManager.GetDefaultSkinData(_reqingCardUpgradeStarId);
                preModelName = curCharacterSkin.ShortModelName;

                // OpenCardCallback is attached only when a fight mode exists and has reached Over.
                // In every other state no callback is passed.
                if (FightManager.Instance.CurFightMode != null)
                {
                    if (FightManager.Instance.CurFightMode.FightRunningType == FightRunningType.Over)
                    {
                        preview.StartDownLoad(preModelName, OpenCardCallback);
                    }
                    else
                    {
                        preview.StartDownLoad(preModelName, null);
                    }
                }
                else
                {
                    preview.StartDownLoad(preModelName, null);
                }
            }
            else
            {
                // Same rule as the preview branch: the tip gets OpenCardCallback only after a
                // finished fight.
                if (FightManager.Instance.CurFightMode != null)
                {
                    if (FightManager.Instance.CurFightMode.FightRunningType == FightRunningType.Over)
                    {
                        HudCongratulate.Instance.PlayTips("解锁新角色[ffff00]:" + Common.GetNameByIp(curCharacterData.Name) + "[-]" , true, 1.0f, OpenCardCallback);
					}
					else
					{
						HudCongratulate.Instance.PlayTips("解锁新角色[ffff00]:" + Common.GetNameByIp(curCharacterData.Name) + "[-]" , true, 1.0f, null);
					}
				}
				else
				{
					HudCongratulate.Instance.PlayTips("解锁新角色[ffff00]:" + Common.GetNameByIp(curCharacterData.Name) + "[-]" , true, 1.0f, null);
				}
            }

            // Passes the total number of owned cards, which now includes this card, not a per-call
            // increment.
            ProxyUser.Instance.UserStatistics.AddSevenDayStatistics(SevenDayCeleType.GetXiaKe, ProxyUser.Instance.RecLogin.UserInfo.Cards.Count, false, false);

            if (ProxyUser.Instance.RecLogin.UserInfo.Cards != null && ProxyUser.Instance.RecLogin.UserInfo.Cards.Count > 0)
            {
                // Records one statistics entry per achieve type that TaskManager returns, each
                // with its own value.
                Dictionary<TaskAchieveType, int> statisticsDic = TaskManager.Instance.GetCardUserStatistics();
                foreach (KeyValuePair<TaskAchieveType, int> kvp in statisticsDic)
                {
                    UserStatistics.AddStatistics(UserStatisticsType.GetXiaKe, kvp.Value, 0, kvp.Key, true);
                }
            }
            //立马上传
            ReqUploadUserSave();
        }

        // While at least one royal duel battle is left, the new or upgraded card becomes usable
        // there. Contains keeps CanUseXiake free of duplicates.
        if (Singleton<ProxyRoyalDuel>.Instance.LocalRoyalDuelSaveInfo.LeftBattleCount >= 1)
        {
            if (!Singleton<ProxyRoyalDuel>.Instance.LocalRoyalDuelSaveInfo.CanUseXiake.Contains(_reqingCardUpgradeStarId))
            {
                Singleton<ProxyRoyalDuel>.Instance.LocalRoyalDuelSaveInfo.CanUseXiake.Add(_reqingCardUpgradeStarId);
            }
        }

        // This split between acquisition and upgrade runs whatever _playFx is.
        if (_reqingCardUpgradeStar == 1)
        {
            BroadcastMsg.Instance.Broadcast<int>(MSG_HUD.GET_NEW_CARD.ToString(), _reqingCardUpgradeStarId);
            CollectInfoManager.TalkingDataEvent(TalkingDataEvent.Role_Get, curCharacterData.Name);
        }
        else
        {

            // Upgrade statistics are recorded only when character data was found for the id.
            if (curCharacterData != null)
            {
                UserStatistics.AddStatistics(UserStatisticsType.XiaKeUpgradeStar, 1, 0, TaskAchieveType.Normal, false);
                UserStatistics.AddSevenDayStatistics(SevenDayCeleType.XiaKeUpgradeStar, UserStatistics.GetSevenDayStatistics(SevenDayCeleType.XiaKeUpgradeStar) + 1, false, false);//加一颗星，相当于任务进度
                CharQuality chracaQuality = curCharacterData.CharacterQuality;

                // Only qualities B, A and S feed the new-year counters. Any other quality falls to
                // default and adds nothing.
                switch (chracaQuality)
                {
                    case CharQuality.B:
                        Singleton<ProxyNewYear>.Instance.AddStaticLeiJi(NewYearCeleType.UpGradeBXiake, 1);
                        break;
                    case CharQuality.A:
                        Singleton<ProxyNewYear>.Instance.AddStaticLeiJi(NewYearCeleType.UpGradeAXiake, 1);
                        break;
                    case CharQuality.S:
                        Singleton<ProxyNewYear>.Instance.AddStaticLeiJi(NewYearCeleType.UpGradeSXiake, 1);
                        break;
                    default:
                        break;
                }

                CollectInfoManager.TalkingDataEvent(TalkingDataEvent.Role_Upstar, curCharacterData.Name + "_" + _reqingCardUpgradeStar + "星");

                // Reaching exactly 5 stars posts system announcement 4, with the player's nick
                // name and the character's display name as its parameters.
                if (_reqingCardUpgradeStar == 5)
                {
                    Singleton<ProxyFriend>.Instance.ReqSystemGongGao(4, new string[] { ProxyUser.Instance.NickName, Common.GetNameByIp(curCharacterData.Name) });
                }
            }
        }

        // These counters run after both branches on every successful response. AddHaveXiaKeCount
        // receives the absolute number of owned cards.
        Singleton<ProxySevenDay>.Instance.AddXiakeStatics();
        Singleton<ProxyFriend>.Instance.AddHaveXiaKeCount(ProxyUser.Instance.RecLogin.UserInfo.Cards.Count);

        Singleton<ProxyFriend>.Instance.AddXiaKe5StarCount();
    }
    #endregion

    #region 角色升级阶数

    /// <summary>
    /// Keeps the sent level in _reqingCardStepLevel. The handler adds one before storing it, so
    /// sending level 2 stores step 3 in CardsStepInfo for the card.
    /// </summary>
    public void ReqCardStep(int cardId, int level)
    {
        ReqCardStep req = new ReqCardStep();
        req.CardId = cardId;
        req.Level = level;

        _reqingCardStepId = req.CardId;
        _reqingCardStepLevel = level;
        req.HttpRequest();
    }

    public void OnRecCardStep(RecWebBase msg)
    {
        if (null != msg && msg.Result != 0) return;

        // Incremented in the field itself, so the broadcast, the analytics label and the log line
        // below all use the new step.
        _reqingCardStepLevel += 1;
        ProxyUser.Instance.RecLogin.UserInfo.CardsStepInfo[_reqingCardStepId] = _reqingCardStepLevel;

        ReqAttackDefenceHealth(false, true);

        BroadcastMsg.Instance.Broadcast<int>(MSG_HUD.CARD_STEP_SUCCESS.ToString(), _reqingCardStepLevel);

        CharacterData curCharacterData = Ex.GetObject(DataManager.CharacterData, _reqingCardStepId);
        CollectInfoManager.TalkingDataEvent(TalkingDataEvent.Role_TuPo, curCharacterData.Name+"_"+_reqingCardStepLevel + "阶");
        PGDebug.LogError(curCharacterData.Name + "_" + _reqingCardStepLevel + "阶");
    }

    /// <summary>
    /// Passed as the completion callback of the unlock preview or tip after a finished fight. It
    /// loads the Level scene unless that scene is already loaded, in which case it does nothing.
    /// </summary>
    public void OpenCardCallback()
    {
        if (GameRunningData.Instance.GetLoadedLevelName() != SceneName.Level.ToString())
            HudLoading.Instance.ApplicationLoadLevel(SceneName.Level, false);
    }
    #endregion

    #region 体力相关操作

    /// <summary>
    /// Both callbacks end up on the success delegate: successCallback first, then _collectCallback
    /// combined onto it. A null successCallback leaves only _collectCallback, and both null leaves
    /// no success callback.
    /// </summary>
    public void ReqAddTiLi(Callback _collectCallback, int _TiLi , bool _IsAutoAdd = false, int costGold = 0 ,Callback successCallback = null, Action<int> failedCallback = null)
    {
        ReqAddTiLi req = new ReqAddTiLi();
        req.IsAutoAdd = _IsAutoAdd;
        req.TiLi = _TiLi;
        req.CostGold = costGold;
        req.ReqSuccessCallback = successCallback;

        req.ReqSuccessCallback += _collectCallback;

        //失败的回调函数
        req.ReqFailedCallback = failedCallback;

        req.HttpRequest();
    }

    /// <summary>
    /// Non-positive amounts send nothing. The flag is set only when stamina is at or above the
    /// maximum now and this use takes it below. With a maximum of 100: stamina 100 and use 6 gives
    /// 94, so the flag is set; stamina 120 and use 6 gives 114, which is still at or above, so no
    /// flag; stamina 80 is already below, so no flag.
    /// </summary>
    public void ReqUseTiLi(int _TiLi)
    {
        if (_TiLi <= 0)
        {
            return;
        }
            
        ReqUseTiLi req = new ReqUseTiLi();
        _reqingUseTiLi = _TiLi;
        req.TiLi = _TiLi;

        _reqingToNeedRecover = false;
        if (RecLogin.UserInfo.TiLi >= Common.GetTiLiMaxValue()
                && RecLogin.UserInfo.TiLi - _TiLi < Common.GetTiLiMaxValue())
        {
            _reqingToNeedRecover = true;
        }

        req.HttpRequest();
    }

    /// <summary>
    /// Resets RecoveryTime only when the flag computed at request time says stamina went from full
    /// to below full. The cached stamina value itself is not written here.
    /// </summary>
    public void OnUseTiLi(RecWebBase msg)
    {
        if (null != msg && msg.Result != 0)return;

        if (_reqingToNeedRecover)
        {
            RecLogin.UserInfo.RecoveryTime = Common.GetTiLiRecoverTime();
        }
    }

    /// <summary>
    /// Any add that leaves cached stamina at or above the maximum resets RecoveryTime. This handler
    /// reads TiLi but does not write it.
    /// </summary>
    private void OnAddTiLi(RecWebBase msg)
    {
        if (null != msg && msg.Result != 0) return;

        if (RecLogin.UserInfo.TiLi >= Common.GetTiLiMaxValue())
        {
            RecLogin.UserInfo.RecoveryTime = Common.GetTiLiRecoverTime();
        }
        BroadcastMsg.Instance.Broadcast(MSG_HUD.ADD_TILI_SUCCESS.ToString());

    }

    #endregion

    #region 双修

    /// <summary>
    /// Precomputes the lover's new happiness as current Happiness plus addHappiness, and the
    /// remaining session count. BeautyInfo must contain loveId. The count is deducted from
    /// ShuangXiuCnt when this lover's LoveData has ReduceMajorCount &gt; 0, or when server control
    /// exists with SpecialDoubleMajor 0. Example: with 10 left and count 3, success stores 7, or 10
    /// when neither condition holds.
    /// </summary>
    public void ReqMajor(int loveId, int count = 1, int addHappiness = 0, bool oneKey = false)
    {
        ReqBeautyShuangxiu req = new ReqBeautyShuangxiu();
        req.BeautyId = loveId;
        _reqingMajorCount = count;
        _reqingMajorOneKey = oneKey;
        req.Count = _reqingMajorCount;
        reqingMajorHappiness = ProxyUser.Instance.RecLogin.UserInfo.BeautyInfo[req.BeautyId].Happiness + addHappiness;
        reqingMajorLoveId = req.BeautyId;

        _reqingMajorLoveData = Ex.GetObject(DataManager.LoveData, loveId);
        //New 排除双修折扣服的影响  新增：同时去服务期配置里控制服务期双修次数
        if ((_reqingMajorLoveData != null && _reqingMajorLoveData.ReduceMajorCount > 0)
            || (null != ProxyUser.Instance.RecServerControl && ProxyUser.Instance.RecServerControl.SwitchControl.SpecialDoubleMajor == 0))
        {
            reqingMajorRemindCount = ProxyUser.Instance.RecLogin.UserInfo.ShuangXiuCnt - req.Count;
        }
        else
        {
            reqingMajorRemindCount = ProxyUser.Instance.RecLogin.UserInfo.ShuangXiuCnt;
        }

        req.HttpRequest();

    }

    /// <summary>
    /// Applies the precomputed remaining count and happiness. It then broadcasts UPDATE_LOVE_MAJOR
    /// with false for a single session and true for any other count.
    /// </summary>
    public void OnMajor(RecWebBase msg)
    {
        if (null != msg && msg.Result != 0) return;
        ProxyUser.Instance.RecLogin.UserInfo.ShuangXiuCnt = reqingMajorRemindCount;
        ProxyUser.Instance.RecLogin.UserInfo.BeautyInfo[reqingMajorLoveId].Happiness = reqingMajorHappiness;

        if (_reqingMajorCount == 1)
        {
            BroadcastMsg.Instance.Broadcast(MSG_HUD.UPDATE_LOVE_MAJOR.ToString(), false);
        }
        else
        {
            BroadcastMsg.Instance.Broadcast(MSG_HUD.UPDATE_LOVE_MAJOR.ToString(), true);
        }

        // Statistics add the session count. The one-key flag below adds one extra entry of its
        // own.
        UserStatistics.AddStatistics(UserStatisticsType.ShuangXiu, _reqingMajorCount, 0, TaskAchieveType.Normal, false);

        ProxyUser.Instance.UserStatistics.AddSevenDayStatistics(SevenDayCeleType.QingYuanCount, _reqingMajorCount, true, false);

        if (_reqingMajorOneKey)
        {
            UserStatistics.AddStatistics(UserStatisticsType.OneKeyShuangXiu, 1, 0, TaskAchieveType.Normal, false);
        }

        LoveData curLoveData = Ex.GetObject(DataManager.LoveData, reqingMajorLoveId);

        if (curLoveData != null)
        {
            CollectInfoManager.TalkingDataEvent(TalkingDataEvent.Love_Role, curLoveData.Name + "_" + reqingMajorHappiness);

            // Lover id 4 is checked on the LoveData kept at request time. The extra analytics
            // label depends only on the one-key flag.
            if (_reqingMajorLoveData != null && _reqingMajorLoveData.Id == 4)
            {
                CollectInfoManager.TalkingDataEvent(TalkingDataEvent.Love_DiaoMei, _reqingMajorOneKey ? "十次" : "一次");
            }
        }
    }

    #endregion

    #region 赠送礼物

	/// <summary>
	/// reqingLikingValue is the absolute target liking, current liking plus addLiking, for example
	/// 40 + 15 = 55. Only _collectCallback becomes the success callback.
	/// </summary>
	public void ReqLiking(Callback _collectCallback, int loveId, int addLiking, int coinCost, int specialCost)
    {
        ReqBeautyGive req = new ReqBeautyGive();
        req.BeautyId = loveId;
        req.Liking = addLiking;
        req.Coin = coinCost;
		req.SpecialCost = specialCost;
		reqingLikingLoveId = req.BeautyId;
        reqingLikingValue = req.Liking + ProxyUser.Instance.RecLogin.UserInfo.BeautyInfo[req.BeautyId].Liking;

        req.ReqSuccessCallback = _collectCallback;

        req.HttpRequest();

    }

    /// <summary>
    /// The liking level is computed twice. myHaoGanDu is computed before the cache is updated, so
    /// it is the old level. hasliking is computed after the update, so it is the new level, and a
    /// higher new level triggers the level-up analytics event.
    /// </summary>
    public void OnLiking(RecWebBase msg)
    {
        if (null != msg && msg.Result != 0) return;

        //获取地好感度等级统计到统计里面 用户存档里的好感度
        int myHaoGanDu = 0;
        // The level is the Id of the last LikingLvData entry whose MinLikingValue is strictly
        // below the liking, so the table order matters, and the level stays 0 if no entry
        // qualifies. Example: thresholds 0, 50 and 100 with ids 1, 2 and 3 give level 2 for liking
        // 55 and level 1 for liking exactly 50.
        foreach (var item in DataManager.LikingLvData)
        {
            if (ProxyUser.Instance.RecLogin.UserInfo.BeautyInfo[reqingLikingLoveId].Liking >
                item.MinLikingValue)
            {
                myHaoGanDu = item.Id;
            }
        }

		// Logged before the cache update, so target minus cached liking equals the addLiking sent.
		// In the example, 55 − 40 = 15.
		CollectInfoManager.TalkingDataEvent (TalkingDataEvent.Love_Gift,"" + (reqingLikingValue - ProxyUser.Instance.RecLogin.UserInfo.BeautyInfo[reqingLikingLoveId].Liking));
        ProxyUser.Instance.RecLogin.UserInfo.BeautyInfo[reqingLikingLoveId].Liking = reqingLikingValue;
        
        // Runs after the new liking is stored, so its unlock checks see the updated cache.
        HandleLoverActiveFlag();

        ReqAttackDefenceHealth(false, true);

        BroadcastMsg.Instance.Broadcast(MSG_HUD.UPDATE_LOVE_LIKING.ToString());

        UserStatistics.AddStatistics(UserStatisticsType.DingQing, 1, 0, TaskAchieveType.Normal, false);
        //七日活动统计：总的赠送礼物数
        ProxyUser.Instance.UserStatistics.AddSevenDayStatistics(SevenDayCeleType.DingQingCount, 1, true, false);

        //成长基金统计好感度用户存档里的好感度
        foreach (var item in ProxyUser.Instance.RecLogin.UserInfo.BeautyInfo)
        {
            if (item.Key == 2)  //2 为龙女
            {
                //七日活动统计：龙女好感度 
                ProxyUser.Instance.UserStatistics.AddSevenDayStatistics(SevenDayCeleType.QYLongNvLevel, item.Value.Liking, false, false);
            }
        }

        // Set on every successful gift.
        PlayerPrefsUtil.SetInt(PlayerPrefsEnum.HAS_LIKING.ToString(), 1, false);

        //获取地好感度等级统计到统计里面 
        LoveData curLoveData = Ex.GetObject(DataManager.LoveData, reqingLikingLoveId);

        // Same level rule as above, now applied to the updated liking.
        int hasliking = 0;
        foreach (var item in DataManager.LikingLvData)
        {
            if (ProxyUser.Instance.RecLogin.UserInfo.BeautyInfo[reqingLikingLoveId].Liking >
                item.MinLikingValue)
            {
                hasliking = item.Id;
            }
        }

        // Records hasliking under the lover id only when that id appears in LoveData. A repeated
        // id in the table would record it once per match.
        for (int i = 0; i < DataManager.LoveData.Count; i++)
        {
            if (reqingLikingLoveId == DataManager.LoveData[i].Id)
            {
                UserStatistics.AddStatistics(UserStatisticsType.HaoGanDu, hasliking, DataManager.LoveData[i].Id, TaskAchieveType.LoveId, true);
            }
        }

        //与以前的好感度等级比较
        if (curLoveData != null && hasliking > myHaoGanDu)
        {
            // Logged only when the level rose, labelled with the lover name and the new level.
            CollectInfoManager.TalkingDataEvent(TalkingDataEvent.Love_Favorite, curLoveData.Name + "_" + hasliking);
        }
    }

    /// <summary>
    /// Activates each inactive lover whose unlock check passes while the love system is unlocked.
    /// IsActive is set locally before ReqUnlockLover, so a later pass does not request the same
    /// lover again. The counts below are absolute: the number of active lovers, and 1 or 0 for
    /// whether lovers 2 and 4 are active.
    /// </summary>
    public void HandleLoverActiveFlag()
    {
        foreach (var item in ProxyUser.Instance.RecLogin.UserInfo.BeautyInfo)
        {
            if (!item.Value.IsActive && SystemUtil.IsUnlockSystem(SystemType.LoveSystem) && Common.UnlockLover(item.Key, false))
            {
                item.Value.IsActive = true;
                ReqUnlockLover(item.Key);
            }
        }

        int beautyCount = 0;
        int loveCount = 0; //长龙女数量
        int erduckCount = 0;//长傻妞数量

        foreach (var item in ProxyUser.Instance.RecLogin.UserInfo.BeautyInfo)
        {
            if (item.Value.IsActive)
            {
                beautyCount++;
                if (item.Key == 2)
                {
                    loveCount = 1;
                }
                if (item.Key == 4)
                {
                    erduckCount = 1;
                }
            }
        }
        UserStatistics.AddStatistics(UserStatisticsType.UnlockLover, beautyCount, 0, TaskAchieveType.Normal, true);

        //七日活动统计：长龙女的用户个数
        ProxyUser.Instance.UserStatistics.AddSevenDayStatistics(SevenDayCeleType.QYUnLockLongNv, loveCount, false, false);

        //七日活动统计：解锁长傻妞用户个数
        ProxyUser.Instance.UserStatistics.AddSevenDayStatistics(SevenDayCeleType.QYUnLockDiaoMei, erduckCount, false, false);
    }

    #endregion

    #region 解锁双修美女

    /// <summary>
    /// The id is kept in _unlockingLoveId for OnUnlockLover, which is wired as this request's
    /// success callback instead of receiving a message.
    /// </summary>
    public void ReqUnlockLover(int loveId)
    {
        _unlockingLoveId = loveId;
        ReqUnlockLover req = new ReqUnlockLover();
        req.LoverId = loveId;
        req.ReqSuccessCallback = OnUnlockLover;

        req.HttpRequest();
    }

    public void OnUnlockLover()
    {
        BroadcastMsg.Instance.Broadcast<int>(MSG_HUD.UNLOCK_SHUANGXIU_LOVER.ToString(), _unlockingLoveId);
    }

    #endregion

    #region 美女领取体力

    /// <summary>
    /// Keeps the slot index and the gold cost for OnLoveGetTiLi. That handler marks the index as
    /// received once and records gold spent only when the cost is above zero.
    /// </summary>
    public void ReqLoveGetTiLi(Callback _collectCallback, int index, int goldCost , int addTiLi)
    {
        _reqingGetTiLiGoldCost = goldCost;
        ReqBeautyReciiveTiLi req = new ReqBeautyReciiveTiLi();
        req.Index = index;
        req.Gold = goldCost;
        req.TiLi = addTiLi;

        _reqingGetTiLiIndex = req.Index;
        req.ReqSuccessCallback = _collectCallback;

        req.HttpRequest();
    }

    public void OnLoveGetTiLi(RecWebBase msg)
    {
        if (null != msg && msg.Result != 0) return;
        // The Contains check keeps each slot index listed once, even if the answer repeats.
        if(!ProxyUser.Instance.RecLogin.UserInfo.BeautyReceivedTiLi.Contains(_reqingGetTiLiIndex))
        {
            ProxyUser.Instance.RecLogin.UserInfo.BeautyReceivedTiLi.Add(_reqingGetTiLiIndex);
        }

        CollectInfoManager.TalkingDataEvent(TalkingDataEvent.Power_Get, _reqingGetTiLiIndex.ToString());
        BroadcastMsg.Instance.Broadcast(MSG_HUD.UPDATE_LOVE_TILI.ToString());
        if (_reqingGetTiLiGoldCost > 0)
        {
            CollectInfoManager.OnSourcesOutputConsumpt(TalkingDataEvent.Gold_Use, SourceUseChineseType.体力补领.ToString(), _reqingGetTiLiGoldCost);
        }
    }
    #endregion

    #region 领取幸福度奖品

    /// <summary>
    /// Remembers the award and lover ids, so the handler adds the award to that lover's
    /// ReceivedRewards exactly once.
    /// </summary>
    public void ReqRecLoveHappinessReward(int beautyId, int awardId)
    {
        ReqBeautyReceiveHappinessAward req = new ReqBeautyReceiveHappinessAward();
        req.AwardId = awardId;
        req.BeautyId = beautyId;

        reqingHappinessAwardId = req.AwardId;
        reqingHappinessAwardLoveId = req.BeautyId;
         
        req.HttpRequest();
    }

    public void OnLoveHappinessReward(RecWebBase msg)
    {
        if (null != msg && msg.Result != 0) return;
        // BeautyInfo must hold the lover id stored at request time.
        if (!ProxyUser.Instance.RecLogin.UserInfo.BeautyInfo[reqingHappinessAwardLoveId].ReceivedRewards.Contains(reqingHappinessAwardId))
        {
            ProxyUser.Instance.RecLogin.UserInfo.BeautyInfo[reqingHappinessAwardLoveId].ReceivedRewards.Add(reqingHappinessAwardId);
        }
        BroadcastMsg.Instance.Broadcast(MSG_HUD.LOVE_GET_HAPINESS_REWARD_SUCCESS.ToString());
    }

    #endregion

    #region 增加道具

    /// <summary>
    /// items is passed by ref and reassigned from req.Items after HttpRequest returns, so the
    /// caller's variable ends up referring to whatever the request object holds at that point.
    /// </summary>
    public void ReqAddItems(ref Dictionary<int, int> items, Callback _callback = null, Dictionary<int, List<LimitedGoods>> limitTtems = null)
    {
        ReqAddItems req = new ReqAddItems();
        req.Items = items;
        req.LimitItems = limitTtems;
        req.ReqSuccessCallback = _callback;

        req.HttpRequest();
        items = req.Items;
    }

    /// <summary>
    /// Only broadcasts; this handler writes no item counts into the cache.
    /// </summary>
    public void OnAddItems(RecWebBase msg)
    {
        if (null != msg && msg.Result != 0) return;

        BroadcastMsg.Instance.Broadcast(MSG_HUD.ADD_ITEMS_SUCCESS.ToString());
    }

    #endregion

    #region 上传任务完成标志

    /// <summary>
    /// Keeps the whole DailyTaskData, because the handler needs its id, achieve type, both values
    /// and additional key to look the task up again.
    /// </summary>
    public void ReqFinishTaskFlag(DailyTaskData dailyTaskData)
    {
        _reqingFinishTaskData = dailyTaskData;

        ReqFinishTaskFlag req = new ReqFinishTaskFlag();
        req.TaskId = dailyTaskData.Id;
        req.TaskAchieveType = (int)dailyTaskData.TaskAchieveType;
        req.Param1 = dailyTaskData.AchieveValue1;
        req.Param2 = dailyTaskData.AchieveValue2;
        req.AdditionalKey = dailyTaskData.AdditionalKey;

        req.HttpRequest();
    }

    public void OnFinishTaskFlag(RecWebBase msg)
    {
        if (null != msg && msg.Result != 0) return;
       
        // The task is looked up again from DataManager. The key built from it is what
        // HasFinishDailyTasks stores, and it is added only once.
        DailyTaskData dailyTaskData = DataManager.GetDailyTaskDataById(_reqingFinishTaskData.Id, _reqingFinishTaskData.TaskAchieveType, _reqingFinishTaskData.AchieveValue2, _reqingFinishTaskData.AchieveValue1, _reqingFinishTaskData.AdditionalKey);
        string keyValue = Common.GetDailyTaskKey(dailyTaskData);

        if (!RecLogin.UserInfo.HasFinishDailyTasks.Contains(keyValue))
        {
            RecLogin.UserInfo.HasFinishDailyTasks.Add(keyValue);
        }

        BroadcastMsg.Instance.Broadcast<DailyTaskData>(MSG_HUD.FINISH_TASK_FLAG.ToString(), dailyTaskData);

        CollectInfoManager.TalkingDataEvent(TalkingDataEvent.Active_Task, TaskManager.Instance.GetDailyTaskTitle(dailyTaskData));
    }

    #endregion

    #region 完成每日任务宝箱

    public void ReqFinishDailyTaskBoxFlag(int boxId)
    {
        _reqingFinishDailyTaskBoxId = boxId;

        ReqFinishDailyTaskBoxFlag req = new ReqFinishDailyTaskBoxFlag();
        req.BoxId = _reqingFinishDailyTaskBoxId;
        req.HttpRequest();
    }

    public void OnFinishDailyTaskBoxFlag(RecWebBase msg)
    {
        if (null != msg && msg.Result != 0) return;

        // The box id is added only once. The broadcast and analytics event still fire on each
        // success.
        if(!RecLogin.UserInfo.HasFinishBoxRewardIds.Contains(_reqingFinishDailyTaskBoxId))
        {
            RecLogin.UserInfo.HasFinishBoxRewardIds.Add(_reqingFinishDailyTaskBoxId);
        }

        BroadcastMsg.Instance.Broadcast<int>(MSG_HUD.FINISH_DAILY_TASK_BOX_FLAG.ToString(), _reqingFinishDailyTaskBoxId);


        CollectInfoManager.TalkingDataEvent(TalkingDataEvent.Active_Award, _reqingFinishDailyTaskBoxId.ToString());
    }

    #endregion

    #region 注册设备id

    /// <summary>
    /// Sends the device id, then combines the failure callbacks: Common.RequestFailedCallback, plus
    /// failCallback when it is given. callback waits in _reqDeviceCallback until OnRegDevice or
    /// OnRegName runs it once. The wait panel opened here is closed by those handlers. The register
    /// server list is fetched if none is cached.
    /// </summary>
    public void ReqRegDevice(Callback callback = null, Action<int> failCallback = null)
    {
        ReqRegDevice req = new ReqRegDevice();
        req.DeviceId = Common.DeviceId();
        req.HttpRequest();
        req.ReqFailedCallback = Common.RequestFailedCallback;
        if (null != failCallback)
            req.ReqFailedCallback += failCallback;
        _reqDeviceCallback = callback;

        HudManager.Instance.OpenHud(HudType.HudWaitLoadPanel);

        if (ProxyUser.Instance.RecServerList == null)
        {
            ProxyUser.Instance.ReqGetRegServerList();
        }
    }

    public void OnRegDevice(RecWebBase msg)
    {
        if (null != msg && msg.Result != 0)
        {
            return;
        }
        // int.Parse throws on a non-numeric Uid. The id is stored in the cache and in prefs,
        // together with the device id and network key.
        RecRegDevice device = msg as RecRegDevice;
        int uid = int.Parse(device.Uid);           

        if (ProxyUser.Instance.RecLogin != null)
        {
            ProxyUser.Instance.RecLogin.UserInfo.Uid = uid.ToString();
        }

        ProxyUser.Instance.UserId = uid;
        PlayerPrefsUtil.SetInt(PlayerPrefsEnum.UserId.ToString(), uid, true);
        ProxyUser.Instance.DeviceId = Common.DeviceId();
        ProxyUser.Instance.NetworkKey = device.Key;

        // A returned name with login data completes setup and runs the pending callback once.
        // Otherwise IsReqName is set to FALSE and the name creation screen opens, which leaves the
        // callback for OnRegName.
        if (ProxyUser.Instance.RecLogin != null && !string.IsNullOrEmpty(device.Name))
        {
            ProxyUser.Instance.RecLogin.UserInfo.Name = MemoryTools.bianma(device.Name);
            PlayerPrefsUtil.SetString(PlayerPrefsEnum.UserName.ToString(), MemoryTools.bianma(device.Name),true);
            PlayerPrefsUtil.SetString(PlayerPrefsEnum.IsReqName.ToString(), "TRUE");

            BroadcastMsg.Instance.Broadcast(MSG_HUD.REFRESH_GOLD_AND_GEM.ToString());

			WebServerMonitor.Instance.ModifyIdAndName(ProxyUser.Instance.UserId, ProxyUser.Instance.RecLogin.UserInfo.Name);
            HudManager.Instance.CloseHud(HudType.HudWaitLoadPanel);

            if (_reqDeviceCallback != null)
            {
                _reqDeviceCallback();
                _reqDeviceCallback = null;
            }
        }
        else
        {
            PlayerPrefsUtil.SetString(PlayerPrefsEnum.IsReqName.ToString(), "FALSE");
            HudManager.Instance.OpenHud(HudType.HudCreateName);
            HudManager.Instance.CloseHud(HudType.HudWaitLoadPanel);
        }
    }
    #endregion

    #region 检查 账号是否绑定 返回结果 Instance.RecCheckAccountBind
    public RecCheckAccountBind RecCheckAccountBind
    {
        get { return _recCheckAccountBind; }
    }
    /// <summary>
    /// Stores the response without looking at Result, so readers of RecCheckAccountBind must check
    /// it themselves.
    /// </summary>
    public void OnCheckAccountBindSuccess(RecWebBase msg)
    {
        _recCheckAccountBind = msg as RecCheckAccountBind;
        Debug.LogError("11111111111111111111111111111111OnCheckAccountBindSuccess");
    }
    #endregion

    #region 注册角色
    public RecRegName RecRegName
    {
        get { return _recRegName; }
        set { _recRegName = value; }
    }

    /// <summary>
    /// Reads msg.Result directly and maps the codes: -10 shows a name-taken tip, -100100 shows the
    /// version upgrade, and any other nonzero code shows an invalid-character tip. _recRegName is
    /// assigned before these checks, so it holds even a rejected response.
    /// </summary>
    public void OnRegName(RecWebBase msg)
    {
        _recRegName = msg as RecRegName;

        if (msg.Result == -10)
        {
            HudTips.Instance.PlayTip("该昵称已存在");
            return;
        }
        else if(msg.Result == -100100)
        {
            // 强制更新
            Singleton<ProxyVersionCheck>.Instance.ShowVersionUpgrade();
            return;
        }
        else if (msg.Result != 0)
        {
            HudTips.Instance.PlayTip("含有非法字符");
            return;
        }

        // With binding channels, a successful response stops here without applying ids, name or
        // key.
        if (ConfigManager.Instance.IsBindingChannels)
        {
            return;
        }

        CollectInfoManager.instance.InitTalkingData();


        HudManager.Instance.CloseHud(HudType.HudWaitLoadPanel);

        if (ProxyUser.Instance.RecLogin != null)
        {
            ProxyUser.Instance.RecLogin.UserInfo.Uid = _recRegName.Uid;
        }

        // UserId is parsed from the Uid string, so a non-numeric Uid throws here before the key
        // and prefs are stored.
        ProxyUser.Instance.UserId = int.Parse(_recRegName.Uid);
        ProxyUser.Instance.NetworkKey = _recRegName.Key;
        PlayerPrefsUtil.SetInt(PlayerPrefsEnum.UserId.ToString(), ProxyUser.Instance.UserId, true);

		// The same bianma-processed name is written to login data, prefs and the server monitor.
		string nickName = MemoryTools.bianma(_recRegName.Name);
        if (ProxyUser.Instance.RecLogin != null)
        {
			ProxyUser.Instance.RecLogin.UserInfo.Name = nickName;
        }

        PlayerPrefsUtil.SetString(PlayerPrefsEnum.UserName.ToString(), MemoryTools.bianma(_recRegName.Name), true);
        PlayerPrefsUtil.SetString(PlayerPrefsEnum.IsReqName.ToString(), "TRUE");

		PlayerPrefsUtil.SetInt (PlayerPrefsEnum.ServerId.ToString (), ProxyUser.Instance.ServerId, true);
		PlayerPrefsUtil.SetString (PlayerPrefsEnum.SName.ToString (), ServerName, true);

        PGDebug.LogError("注册成功: 服务器Id : " + ProxyUser.Instance.ServerId);

        // Runs a callback left by ReqRegDevice when OnRegDevice found no name, then clears it so
        // it runs only once.
        if (_reqDeviceCallback != null)
        {
            _reqDeviceCallback();
            _reqDeviceCallback = null;
        }

        BroadcastMsg.Instance.Broadcast(MSG_HUD.REFRESH_GOLD_AND_GEM.ToString());
		WebServerMonitor.Instance.ModifyIdAndName(int.Parse(_recRegName.Uid), nickName);
        BroadcastMsg.Instance.Broadcast(MSG_HUD.REG_DEVICE_NAME_SUCCESS.ToString());
 
		CollectInfoManager.TalkingDataEvent (TalkingDataEvent.User_Regist, ProxyUser.Instance.UserId.ToString (), ProxyUser.Instance.NickName);

        CollectInfoManager.instance.SetAccountName();


		// A default mail is requested only when the server control switch GenDefaultMail is
		// nonzero.
		if (ProxyUser.Instance.RecServerControl.SwitchControl.GenDefaultMail != 0) {
			ReqDefaultMail req = new ReqDefaultMail ();
			req.HasCopyRight = ConfigManager.Instance.GetHasCopyRight();
			req.HttpRequest ();
		}

		// Outside the main menu, the player sees a completion screen when SaveBtn > 0 or a
		// greeting tip otherwise, and server control is re-requested. In the main menu only a
		// welcome-back tip appears.
		if (Application.loadedLevelName != SceneName.MainMenu.ToString ()) {

			if (ProxyUser.Instance.RecServerControl != null && ProxyUser.Instance.RecServerControl.SwitchControl.SaveBtn > 0) {
                HudManager.Instance.OpenHud(HudType.HudRegistComplete);
			} else {
				HudTips.Instance.PlayTip (Common.GetShowNickName (ProxyUser.Instance.NickName) + ", 一起开始新的冒险吧");
			}

			ProxyUser.Instance.ReqServerControl (false);
		} else {
			HudTips.Instance.PlayTip ("欢迎回来," + ProxyUser.Instance.NickName);
		}

        // The save upload, the collect client registration and the socket connection come last,
        // after the id, key and name have been stored.
        ReqUploadUserSave();
        //注册设备
        PGCollectClient.Instance.RegistDeviceWhenRegistName();

        //建立服务器的连接
        Singleton<WebSocketClient>.Instance.Open();
    }
    #endregion
}
