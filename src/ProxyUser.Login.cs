/*
 * Processes server replies for login, ranking, PVP info and rewards, and integral-rank data on the
 * partial user proxy. OnLogin copies the login reply into RecLogin, fills in and activates beauty
 * entries, then seeds a long run of statistics, uploads, broadcasts and socket connections from
 * that state, so later steps depend on the earlier ones having run. The PVP-info and user-integral
 * handlers store their reply, request any team card the user lacks or holds at star zero or below,
 * and then send a change-member request when a slot's local star differs from the server's. Most
 * handlers return early on a non-success Result, which leaves the previously stored reply in
 * place. _reqingPVPInfoErrorTip is set by ReqPVPInfo, read by OnRecPVPInfo, and reset to true
 * after every reply, so a silent request affects only one response.
 */
using System;
using System.Collections.Generic;
using Broadcast;
using UnityEngine;
using PG;
using Newtonsoft.Json;
using DG.Tweening;

public partial class ProxyUser : ProxyBase
{
    #region 替换过的 cyretra_user

    /// <summary>
    /// Login reply handler. The order inside matters: beauty entries are filled and activated
    /// first, then counted by the statistics steps, and only after all statistics are seeded are
    /// hasLogin set and the login broadcasts sent.
    /// </summary>
    private void OnLogin(RecWebBase msg)
    {
        // A failing Result leaves RecLogin and every statistic untouched.
        if (msg != null && msg.Result != (int)MyErrorCode.ERR_SUCCEED)
           return;
        // Serialising and then deserialising gives RecLogin its own RecLogin instance instead of
        // holding the message object. Later edits in this method, such as added BeautyInfo entries
        // or removed task keys, therefore change only RecLogin and not msg.
        string strMsg = JsonConvert.SerializeObject(msg as RecLogin);
        this.RecLogin = JsonConvert.DeserializeObject<RecLogin>(strMsg);

        // 初始化UserInfo.BeautyInfo中的值，免得后续有一些取值的时候报错
        foreach (LoveData item in DataManager.LoveData)
        {
            // This guarantees every configured LoveData id has an entry. The liking loop near the
            // end indexes BeautyInfo by each LoveData id and relies on this.
            if (!this.RecLogin.UserInfo.BeautyInfo.ContainsKey(item.Id))
            {
                BeautyInfo beautyInfo = new BeautyInfo();
                // New entries start inactive with an empty reward list. The activation pass below
                // may still switch them on.
                beautyInfo.ReceivedRewards = new List<int>();
                this.RecLogin.UserInfo.BeautyInfo.Add(item.Id, beautyInfo);
            }
        }
        Dictionary<int, BeautyInfo> beautyDic = this.RecLogin.UserInfo.BeautyInfo;
        foreach (KeyValuePair<int, BeautyInfo> item in beautyDic)
        {
            // An entry switches to active only when it is currently inactive,
            // Common.UnlockLover(id, false) returns true and the love system is unlocked. Setting
            // IsActive changes the BeautyInfo object, not the dictionary, so the foreach is not
            // disturbed.
            if (!item.Value.IsActive && Common.UnlockLover(item.Key, false)
                && SystemUtil.IsUnlockSystem(SystemType.LoveSystem)
                )
            {
                item.Value.IsActive = true;
            }
        }

        {
            //统计玩家的持续时间
            if (Instance.RecLogin.UserInfo.MonthCardRemindTime > 0)
            {
                // Only positive remaining times are recorded, so a zero or negative value adds
                // nothing for the month card, and the same holds for the week card below.
                UserStatistics.AddStatistics(UserStatisticsType.MonthCard, Instance.RecLogin.UserInfo.MonthCardRemindTime);
            }

            if (Instance.RecLogin.UserInfo.WeekCardRemindTime > 0)
            {
                UserStatistics.AddStatistics(UserStatisticsType.WeekCardReward, Instance.RecLogin.UserInfo.WeekCardRemindTime);
            }
            // 至尊卡
            if (Instance.RecLogin.UserInfo.HasSupremeCard)
            {
                // The supreme card is recorded as a flag value of 1, not as a remaining time.
                UserStatistics.AddStatistics(UserStatisticsType.SupremeCardReward, 1);
            }

            //初始拥有的侠客数量及各星级数量
            {
                // Card statistics are skipped completely when Cards is null or empty, including
                // the per-achievement entries from TaskManager.
                if (Instance.RecLogin.UserInfo.Cards != null && Instance.RecLogin.UserInfo.Cards.Count > 0)
                {
                    Dictionary<TaskAchieveType, int> cardUserStatistics = TaskManager.Instance.GetCardUserStatistics();
                    Instance.UserStatistics.AddSevenDayStatistics(SevenDayCeleType.GetXiaKe, Instance.RecLogin.UserInfo.Cards.Count, false, false);
                    Core.Singleton<ProxySevenDay>.Instance.AddXiakeStatics();
                    Core.Singleton<ProxyFriend>.Instance.AddHaveXiaKeCount(Instance.RecLogin.UserInfo.Cards.Count);
                    Core.Singleton<ProxyFriend>.Instance.AddXiaKe5StarCount();

                    foreach (var item in cardUserStatistics)
                    {
                        // Each TaskAchieveType from the card statistics map is recorded
                        // separately, with its own count.
                        UserStatistics.AddStatistics(UserStatisticsType.GetXiaKe, item.Value, 0, item.Key, true, null, string.Empty);
                    }
                }                
            }

            Core.Singleton<ProxyFriend>.Instance.AddHaveLianShenCount();
            Core.Singleton<ProxyFriend>.Instance.AddHaveSkinCount();
            // The VIP level comes straight from the login data, and the friend proxy's owned-item
            // counters are refreshed just before it.
            Core.Singleton<ProxyFriend>.Instance.AddVipLevel(Instance.RecLogin.UserInfo.VipLv);

            //初始拥有的装备数量
            {
                // The accessories of one list feed two statistics: the total count, and the count
                // whose item quality reaches QUALITY_BLUE.
                List<AccessorySavaInfo> accesoryList = Core.Singleton<ProxyAccessoryUser>.Instance.GetEquipAccessorysData();
                int equipAccessoryCount = accesoryList.Count;
                int blueEquipAccessoryCount = 0;

                Instance.UserStatistics.AddSevenDayStatistics(SevenDayCeleType.EquipAccessoryCount, equipAccessoryCount, false, true);

                for (int i = 0, isize = accesoryList.Count; i < isize; i++)
                {
                    // Quality is not stored on the saved accessory. It is found in two steps:
                    // accessory data by AccessoryID, then item data by that accessory's ItemId.
                    AccessoryData accessoryData = DataManager.GetAccessoryDataById(accesoryList[i].AccessoryID);
                    NewItemData newItemData = DataManager.NewItemData.GetObject(accessoryData.ItemId);

                    // The comparison uses the enum's integer value, so every quality whose value
                    // is at or above QUALITY_BLUE's counts.
                    if (newItemData.ItemQuality >= (int)QUALITY_EMUM.QUALITY_BLUE)
                    {
                        blueEquipAccessoryCount++;
                    }
                }
                Instance.UserStatistics.AddSevenDayStatistics(SevenDayCeleType.GetLanAccessoryCount, blueEquipAccessoryCount, false, true);

                Core.Singleton<ProxyAccessoryUser>.Instance.AccessoryStatics();
                TaskManager.Instance.AddWuGongQualityStatistics();
                TaskManager.Instance.AddLvHunShiStatistics();

                int purpleWuGongCount = 0;
                // WuGong qualities are looked up in WuGongData by each owned key.
                Dictionary<QUALITY_EMUM, int> wugongDic = new Dictionary<QUALITY_EMUM, int>();
                // This builds a count per quality; the purple count is used below.
                foreach (var item in Instance.RecLogin.UserInfo.WuGong)
                {
                    WuGongData wugongData = DataManager.WuGongData.GetObject(item.Key);
                    if (!wugongDic.ContainsKey((QUALITY_EMUM)wugongData.Quality))
                    {
                        wugongDic.Add((QUALITY_EMUM)wugongData.Quality, 0);
                    }
                    // Worked example: three owned WuGong of qualities purple, purple and blue give
                    // the map {purple: 2, blue: 1}, and the loop below then reports 2.
                    wugongDic[(QUALITY_EMUM)wugongData.Quality] = wugongDic[(QUALITY_EMUM)wugongData.Quality] + 1;
                }

                // Each quality appears at most once as a key, so purpleWuGongCount ends up as
                // the stored count for the purple quality.
                foreach (var item in wugongDic)
                {
                    if (item.Key == QUALITY_EMUM.QUALITY_PUREPLE)
                    {
                        purpleWuGongCount += item.Value;
                    }
                }

                Instance.UserStatistics.AddSevenDayStatistics(SevenDayCeleType.GetZiSeWuGon, purpleWuGongCount, false, false);

                Core.Singleton<ProxyAccessoryUser>.Instance.AccessoryRefineStatics();
            }


            if (Instance.NeedClearChongZhiActIndexList != null)
            {
                for (int i = 0, isize = Instance.NeedClearChongZhiActIndexList.Count; i < isize; i++)
                {
                    UserStatistics.AddStatistics(UserStatisticsType.ChongZhi, 0, 0, TaskAchieveType.ChongZhi, true, null, Instance.NeedClearChongZhiActIndexList[i].ToString());
                }
            }

            // The chapter count is derived from the highest configured level id. For example, a
            // max id of 57 gives 57 / 10 + 1 = 6, so chapters 1 to 6 are checked.
            int chapter = DataManager.GetMaxLevelId(LevelSystemType.AdventureLevel) / 10 + 1;
            for (int i = 1; i < chapter + 1; i++)
            {
                int pasCount = PassLevelCountByChapter(LevelSystemType.AdventureLevel, i, true);
                // Chapters with no passed levels are not recorded, so they produce no PassChapter
                // entry at all.
                if (pasCount != 0)
                {
                    UserStatistics.AddStatistics(UserStatisticsType.PassChapter, pasCount, i, TaskAchieveType.PassChapter, true, null, string.Empty);
                }
            }

            // This repeats the chapter pass for the hard adventure levels, using the same /10 + 1
            // rule but a separate statistics type.
            int wzChapter = DataManager.GetMaxLevelId(LevelSystemType.AdventureLevel_Hard) / 10 + 1;
            for (int i = 1; i < wzChapter + 1; i++)
            {
                int pasCount = PassLevelCountByChapter(LevelSystemType.AdventureLevel_Hard, i, true);
                if (pasCount != 0)
                {
                    UserStatistics.AddStatistics(UserStatisticsType.PassWaiZhuanChapter, pasCount, i, TaskAchieveType.PassChapter, true, null, string.Empty);
                }
            }

            UserStatistics.AddStatistics(UserStatisticsType.UserLevel, this.RecLogin.UserInfo.Lv);
            Instance.UserStatistics.AddSevenDayStatistics(SevenDayCeleType.UpgradeLevel, this.RecLogin.UserInfo.Lv, false, false);

            {
                // This count runs after the activation pass at the top of the method, so it
                // includes entries switched on there.
                int acturedLoverCount = 0;
                Dictionary<int, BeautyInfo> temp = Instance.RecLogin.UserInfo.BeautyInfo;
                foreach (KeyValuePair<int, BeautyInfo> item in temp)
                {
                    if (item.Value.IsActive)
                        acturedLoverCount++;
                }
                UserStatistics.AddStatistics(UserStatisticsType.UnlockLover, acturedLoverCount);
            }

            // The highest passed level id for each of the three level systems is reported as-is,
            // not as a count.
            int xiaKeDaoPassLevelId = Core.Singleton<ProxyUser>.Instance.GetMaxLevelId(LevelSystemType.EliteLevel, true);
            int maoXianPassLevelId = Instance.GetMaxLevelId(LevelSystemType.AdventureLevel, true);
            int waiZhuanPassLevelId = Instance.GetMaxLevelId(LevelSystemType.AdventureLevel_Hard, true);
            Instance.UserStatistics.AddSevenDayStatistics(SevenDayCeleType.MaoXianPass, maoXianPassLevelId, false, false);
            Instance.UserStatistics.AddSevenDayStatistics(SevenDayCeleType.XiaKeDaoPass, xiaKeDaoPassLevelId, false, false);
            Instance.UserStatistics.AddSevenDayStatistics(SevenDayCeleType.WaiZhuanPass, waiZhuanPassLevelId, false, false);

            {
                // Each of the two flags becomes 1 only when the entry with that exact key is
                // active, and stays 0 otherwise or when the key is absent.
                int unlockLongNvCount = 0;
                int unlockDiaoMeiCount = 0;
                Dictionary<int, BeautyInfo> temp = Instance.RecLogin.UserInfo.BeautyInfo;
                foreach (KeyValuePair<int, BeautyInfo> item in temp)
                {
                    if (item.Value.IsActive)
                    {
                        if (item.Key == 2)
                        {
                            unlockLongNvCount = 1;
                        }
                        if (item.Key == 4)
                        {
                            unlockDiaoMeiCount = 1;
                        }
                    }
                }

                Instance.UserStatistics.AddSevenDayStatistics(SevenDayCeleType.QYUnLockLongNv, unlockLongNvCount, false, false);
                Instance.UserStatistics.AddSevenDayStatistics(SevenDayCeleType.QYUnLockDiaoMei, unlockDiaoMeiCount, false, false);

                // The liking of the entry with key 2 is reported whether or not that entry is
                // active.
                foreach (KeyValuePair<int, BeautyInfo> item in temp)
                {
                    if (item.Key == 2)
                    {
                        Instance.UserStatistics.AddSevenDayStatistics(SevenDayCeleType.QYLongNvLevel, (int)item.Value.Liking, false, false)
;                    }
                }
            }

            {
                int jinJie2WuGongCount = 0;
                // Step is read from the WuGong configuration, not from the owned value. Entries
                // whose Step is 2 or more are counted.
                foreach (KeyValuePair<int, EncryptInt> item in this.RecLogin.UserInfo.WuGong)
                {
                    WuGongData wuGongData = DataManager.WuGongData.GetObject(item.Key);
                    if (wuGongData.Step >= 2)
                        jinJie2WuGongCount++;
                }
                Instance.UserStatistics.AddSevenDayStatistics(SevenDayCeleType.Get2JieWuGong, jinJie2WuGongCount, false, false);
                // This reports the total number of owned WuGong entries, whatever their step or
                // quality.
                Instance.UserStatistics.AddSevenDayStatistics(SevenDayCeleType.GetWuGongCount, this.RecLogin.UserInfo.WuGong.Count , false, false);
            }

            {
                int jinJieBuleEquipCount = 0;
                foreach (KeyValuePair<int, EncryptInt> item in this.RecLogin.UserInfo.Equip)
                {
                    EquipData equipData = DataManager.EquipData.GetObject(item.Key);
                    // Equipment quality comes from EquipData by key, and uses the same
                    // at-or-above-QUALITY_BLUE rule as the accessories.
                    if ((int)equipData.Quality >= (int)QUALITY_EMUM.QUALITY_BLUE)
                        jinJieBuleEquipCount++;
                }
                Instance.UserStatistics.AddSevenDayStatistics(SevenDayCeleType.JinJieBuleEquipCount, jinJieBuleEquipCount, false, false);
            }

            {
                int get30EquipCount = 0;
                int get60LevelEquipCount = 0;
                int upGrade50LevelEquipCount = 0;
                foreach (KeyValuePair<int, EncryptInt> item in this.RecLogin.UserInfo.Equip)
                {
                    // The thresholds are nested, so one item can count in several buckets. For
                    // example, a value of 55 counts toward 30 and 50 but not toward 60, and a
                    // value of 20 counts toward none.
                    if ((int)(item.Value) >= 30)
                    {
                        get30EquipCount++;
                        if ((int)(item.Value) >= 50)
                        {
                            upGrade50LevelEquipCount++;
                            if ((int)(item.Value) >= 60)
                            {
                                get60LevelEquipCount++;
                            }
                        }
                    }   
                }
                Instance.UserStatistics.AddSevenDayStatistics(SevenDayCeleType.Get30EquipCount, get30EquipCount, false, false);
                Instance.UserStatistics.AddSevenDayStatistics(SevenDayCeleType.Get60LevelEquipCount, get60LevelEquipCount, false, false);
                Instance.UserStatistics.AddSevenDayStatistics(SevenDayCeleType.UpGradeEquip50LevelCount, upGrade50LevelEquipCount, false, false);
            }

            {
                int wuGongUpperLevelCount = 0;
                foreach (KeyValuePair<int, EncryptInt> item in this.RecLogin.UserInfo.WuGong)
                {
                    // This finds the largest owned WuGong value, starting from 0, so an empty
                    // dictionary or all non-positive values report 0.
                    if ((int)(item.Value) > wuGongUpperLevelCount) 
                    {
                        wuGongUpperLevelCount = (int)(item.Value);
                    }
                }
                Instance.UserStatistics.AddSevenDayStatistics(SevenDayCeleType.WuGongUpgradLevel, wuGongUpperLevelCount, false, true);
            }
            
            Instance.UserStatistics.AddSevenDayStatistics(SevenDayCeleType.ActiveXiaYuanCount, Instance.RecLogin.UserInfo.HasGetXiaYuanIDList.Count, false, false);

            // For each LoveData entry, likingLevelId ends as the Id of the last LikingLvData row,
            // in DataManager order, whose MinLikingValue is strictly below the liking. Example:
            // minimums 0, 100 and 300 with liking 150 give the second row's Id. A liking of 0
            // matches no row and gives 0.
            for (int i = 0; i < DataManager.LoveData.Count; i++)
            {
                int likingLevelId = 0;
                foreach (LikingLvData item in DataManager.LikingLvData)
                {
                    if ((int)Instance.RecLogin.UserInfo.BeautyInfo[DataManager.LoveData[i].Id].Liking > item.MinLikingValue)
                    {
                        likingLevelId = item.Id;
                    }
                }
                {
                    UserStatistics.AddStatistics(UserStatisticsType.HaoGanDu, likingLevelId, DataManager.LoveData[i].Id, TaskAchieveType.LoveId, true, null, string.Empty);
                }                
            }

            {
                // 防止当前佩戴的限定头像框过期后还带在头像上面
                List<LimitedGoods> curheadFrameLimit = Common.GetLimitedGoods((DataManager.IdentityFrame.GetObject(Instance.RecLogin.UserInfo.UserHead.HeadFrame).ItemId));
                // A reset request to head frame 1 is sent only when the limited-goods list exists
                // and is empty. A null list leaves the current frame alone.
                if (curheadFrameLimit != null && curheadFrameLimit.Count == 0)
                {
                    Core.Singleton<ProxyFriend>.Instance.ReqExchangeHead(ItemType.HeadFrame, 1);
                }
            }

            // The lookup runs only for a user id that is set while no server id and no server name
            // are known yet.
            if (Instance.UserId > 0 && Instance.ServerId <= 0 && string.IsNullOrEmpty(ServerName))
            {
                // 在数据已经登录，但是没有服务器Id的时间，尝试从注册表里面取服务器名字
                this.ReqGetRegServerList(true, null, null);
            }

            // hasLogin is set after all statistics are seeded and before the login broadcasts, so
            // listeners see the completed state.
            hasLogin = true;

            GameStaticData.Load();
            VersionCorrectScript.Instance.VersionCorrect();

            // 更新数据完之后，广播通知
            BroadcastMsg.Instance.Broadcast(MSG_HUD.LOGIN_SUCCESS.ToString());
            BroadcastMsg.Instance.Broadcast(MSG_HUD.REFRESH_GOLD_AND_GEM.ToString());
            BroadcastMsg.Instance.Broadcast(MSG_HUD.REFRESH_EXP.ToString());
            BroadcastMsg.Instance.Broadcast(MSG_HUD.REFRESH_MATERIALS.ToString());

            // Later steps use the refreshed data: attack and defence values are requested, then
            // the socket is connected and the task lists are rebuilt.
            ReqAttackDefenceHealth(false, true);

            GameRunningData.Instance.SocketLoginScript.ConnectSocket();

            TaskManager.Instance.CreateXinShouChongZhiTaskDatas();

            if (Instance.RecLogin != null)
            {
                PGDebug.LogError("每日福利数据刷新");
                TaskManager.Instance.CreateVipDailyAwardsTaskDatas();
            }
            ProxyVip.Instance.RefreshCurShowVipLv();
            TaskManager.Instance.RefreshXiaoHaoTaskDatas();
            Instance.PxHuoDong.RefreshLoginDataForXiaoHao();
            Core.Singleton<ProxyRoyalDuel>.Instance.CreateEventSaveDic(this.recLogin.UserInfo.RoyalDuelSaveInfo);

            // Saved data for consume-gain activities is handled only when the server control lists
            // at least one such activity.
            if (Instance.RecServerControl.ConsumeGainActivity != null
                && Instance.RecServerControl.ConsumeGainActivity.Count > 0)
            {
                Instance.PxHuoDong.HandleXiaoHaoHuoDongSaveData();
            }

            // When the flag is set, the new-player top-up statistic is reset to 0. Each old task's
            // key is then removed from both RecLogin and the monitor's login data, and the
            // per-frame save flag makes the change get saved.
            if (NeedClearHuoDongXinShouChongZhiMoney)
            {
                UserStatistics.AddStatistics(UserStatisticsType.XinShouChongZhi, 0);
                List<DailyTaskData> taskList = TaskManager.Instance._oldXinShouChongZhiTaskDatas;
                for (int i = 0, isize = taskList.Count; i < isize; i++)
                {
                    string key = Common.GetDailyTaskKey(taskList[i]);

                    // The Contains check means keys that are absent are skipped, and no removal is
                    // tried on either list.
                    if (this.RecLogin.UserInfo.HasFinishDailyTasks.Contains(key))
                    {
                        this.RecLogin.UserInfo.HasFinishDailyTasks.Remove(key);
                        WebServerMonitor.Instance.LoginData.UserInfo.HasFinishDailyTasks.Remove(key);
                    }
                }
                WebServerMonitor.Instance.SaveLoginMsgPerFrame = true;
            }

            // The web socket opens only for a user id other than -1 when IsReqName returns true.
            if (Instance.UserId != -1 && Instance.IsReqName())
            {
                Core.Singleton<WebSocketClient>.Instance.Open();
            }

            Core.Singleton<ProxyFriend>.Instance.ReqUploadVip();
            Core.Singleton<ProxyFriend>.Instance.ReqUpLoadCaveRush();
            Dictionary<int, XiakeFashion> battleCards = new Dictionary<int, XiakeFashion>();
            // Keys are card ids, so a repeated id in BattleCards overwrites its earlier entry. The
            // indexer on Cards requires each battle card to exist there.
            foreach (int cardId in Instance.RecLogin.UserInfo.BattleCards)
                battleCards[cardId] = new XiakeFashion(GetCurrectFashionId(cardId, ItemType.Weapon), GetCurrectFashionId(cardId, ItemType.Skin), Instance.RecLogin.UserInfo.Cards[cardId]);
            Core.Singleton<ProxyFriend>.Instance.ReqUpLoadXiaKeIdle(battleCards);

            // The activity data is set up only once, and only when server control data is present.
            if (!Core.Singleton<HuoDongManager>.Instance.IsActDataInited && Instance.RecServerControl != null)
            {
                Core.Singleton<HuoDongManager>.Instance.InitActData();
            }

            // Any exception from the registration is swallowed, so the user-info upload after it
            // still runs.
            try
            {
                CallJavaManager.Instance.RegisterUserInfo(Instance.RecLogin.UserInfo.Uid.ToString(), Common.GetReallyDeviceId(), Common.GetShowNickName(Instance.NickName), Instance.ServerId);
            }
            catch (Exception) { }

            //上传侠客岛玩家信息（类型为进入游戏）
            CallJavaManager.Instance.DoSdkGetUserInfoByCP(CallJavaManager.UploadCharInfoType.enterServer);
        }
    }

    #endregion
    #region rec_user

    /// <summary>
    /// The rank reply replaces RecRank only on success.
    /// </summary>
    void OnRecRank(RecWebBase msg)
    {
        if (msg != null && msg.Result != (int)MyErrorCode.ERR_SUCCEED)
            return;
        RecRank = msg as RecRank;
    }

    /// <summary>
    /// Returns 0 when there is no login data or the id is not in the bag. Otherwise it returns the
    /// stored count cast to int.
    /// </summary>
    public int GetPackageItemNumber(int id)
    {
        if (RecLogin == null)
            return 0;

        if (RecLogin.UserInfo.Bag.ContainsKey(id))
        {
            return (int)RecLogin.UserInfo.Bag[id];
        }

        return 0;
    }

    public bool ReqingPVPInfoErrorTip
    {
        get
        {
            return _reqingPVPInfoErrorTip;
        }
        set
        {
            _reqingPVPInfoErrorTip = value;
        }
    }

    /// <summary>
    /// The tip flag is stored before the request is sent, so the reply handler knows whether to
    /// show error tips for this request.
    /// </summary>
    public void ReqPVPInfo(bool errorTip)
    {
        _reqingPVPInfoErrorTip = errorTip;

        ReqPVPInfo msg = new ReqPVPInfo();
        msg.DeviceId = Common.GetReallyDeviceId();
        msg.Channel = CallJavaManager.Instance.GetTDAppChannel();
        msg.HttpRequest();
    }
    /// <summary>
    /// On failure, a tip is shown only when the flag is set: one text for each of two known codes,
    /// or an unknown-error text that includes the code. Both the failure and the success paths
    /// reset the flag to true.
    /// </summary>
    void OnRecPVPInfo(RecWebBase msg)
    {
        if (msg != null && msg.Result != (int)MyErrorCode.ERR_SUCCEED)
        {
            if (msg.Result == (int)MyErrorCode.ERR_DEVICE_ID_INVALD)
            {
                if (_reqingPVPInfoErrorTip)
                {
                    HudTips.Instance.PlayTip("游戏已在另一设备登录");
                }

            }
            else if (msg.Result == (int)MyErrorCode.ERR_USER_NOT_FOUND)
            {
                if (_reqingPVPInfoErrorTip)
                {
                    HudTips.Instance.PlayTip("未找到该用户");
                }
            }
            else
            {
                if (_reqingPVPInfoErrorTip)
                {
                    HudTips.Instance.PlayTip("未知错误:" + msg.Result);
                }
            }
            _reqingPVPInfoErrorTip = true;
            return;
        }
        RecPVPInfo = msg as RecPVPInfo;

        BroadcastMsg.Instance.Broadcast(MSG_HUD.BATTLE_READY_PLAYERDATA.ToString());

        // For each of the three slots with a non-zero id, the card is requested with the server's
        // star when the user does not have it or holds it at star zero or below.
        if (RecPVPInfo.pvpinfo.card1.CardId != 0)
        {
            if ((RecLogin.UserInfo.Cards.ContainsKey(RecPVPInfo.pvpinfo.card1.CardId) == false) ||
                ((int)RecLogin.UserInfo.Cards[RecPVPInfo.pvpinfo.card1.CardId] <= 0))
            {
                ReqGetCard(RecPVPInfo.pvpinfo.card1.CardId, RecPVPInfo.pvpinfo.card1.CardStar, true);
            }
        }
        if (RecPVPInfo.pvpinfo.card2.CardId != 0)
        {
            if ((RecLogin.UserInfo.Cards.ContainsKey(RecPVPInfo.pvpinfo.card2.CardId) == false) ||
                ((int)RecLogin.UserInfo.Cards[RecPVPInfo.pvpinfo.card2.CardId] <= 0))
            {
                ReqGetCard(RecPVPInfo.pvpinfo.card2.CardId, RecPVPInfo.pvpinfo.card2.CardStar, true);
            }
        }
        if (RecPVPInfo.pvpinfo.card3.CardId != 0)
        {
            if ((RecLogin.UserInfo.Cards.ContainsKey(RecPVPInfo.pvpinfo.card3.CardId) == false) ||
                ((int)RecLogin.UserInfo.Cards[RecPVPInfo.pvpinfo.card3.CardId] <= 0))
            {
                ReqGetCard(RecPVPInfo.pvpinfo.card3.CardId, RecPVPInfo.pvpinfo.card3.CardStar, true);
            }
        }

        // In the second pass, each filled slot is compared with the server's star, and the
        // CardInfo is built with the local star. Example: server star 3 and local star 4 set the
        // flag and put 4 into the request. Slots with id 0 stay as default CardInfo objects.
        bool reqPvpChangeMember = false;
        CardInfo card1 = new CardInfo();
        CardInfo card2 = new CardInfo();
        CardInfo card3 = new CardInfo();
        if (RecPVPInfo.pvpinfo.card1.CardId != 0)
        {
            if ((int)RecLogin.UserInfo.Cards[RecPVPInfo.pvpinfo.card1.CardId] != RecPVPInfo.pvpinfo.card1.CardStar)
            {
                reqPvpChangeMember = true;
            }

            card1.CardId = RecPVPInfo.pvpinfo.card1.CardId;
            card1.CardStar = (int)RecLogin.UserInfo.Cards[RecPVPInfo.pvpinfo.card1.CardId];
        }

        if (RecPVPInfo.pvpinfo.card2.CardId != 0)
        {
            if ((int)RecLogin.UserInfo.Cards[RecPVPInfo.pvpinfo.card2.CardId] != RecPVPInfo.pvpinfo.card2.CardStar)
            {
                reqPvpChangeMember = true;
            }

            card2.CardId = RecPVPInfo.pvpinfo.card2.CardId;
            card2.CardStar = (int)RecLogin.UserInfo.Cards[RecPVPInfo.pvpinfo.card2.CardId];
        }

        if (RecPVPInfo.pvpinfo.card3.CardId != 0)
        {
            if ((int)RecLogin.UserInfo.Cards[RecPVPInfo.pvpinfo.card3.CardId] != RecPVPInfo.pvpinfo.card3.CardStar)
            {
                reqPvpChangeMember = true;
            }
            card3.CardId = RecPVPInfo.pvpinfo.card3.CardId;
            card3.CardStar = (int)RecLogin.UserInfo.Cards[RecPVPInfo.pvpinfo.card3.CardId];
        }

        if (reqPvpChangeMember)
        {
            ReqPvpChangeMember(card1, card2, card3);
        }
        _reqingPVPInfoErrorTip = true;
    }
    /// <summary>
    /// The MRT reply is stored, and the update is broadcast only on success.
    /// </summary>
    void OnRecMrt(RecWebBase msg)
    {
        if (msg != null && msg.Result != (int)MyErrorCode.ERR_SUCCEED)
            return;
        RecGetMrtData = msg as RecGetMrtData;

        BroadcastMsg.Instance.Broadcast(MSG_HUD.PVPMRT_UPDATA.ToString());
    }

    /// <summary>
    /// RecPVPAward is cleared first, so no earlier reply is visible while this request is pending.
    /// </summary>
    public void ReqPvpAward(int pvpAwardId)
    {
        RecPVPAward = null;

        ReqPVPAward msg = new ReqPVPAward();
        msg.PvpAwardId = pvpAwardId;
        msg.HttpRequest();


    }

    /// <summary>
    /// When the reward is approved, the award's flag is set to 1, the reward is granted, an
    /// analytics event is sent and the user save is uploaded. Otherwise a tip is shown. The button
    /// lock is released after either branch.
    /// </summary>
    void OnRecPVPAward(RecWebBase msg)
    {
        if (msg != null && msg.Result != (int)MyErrorCode.ERR_SUCCEED)
            return;
        RecPVPAward = msg as RecPVPAward;
        if (RecPVPAward.appr)
        {
            PVPAwardsData pvpAwardsData = DataManager.PVPAwardsData.GetObject(RecPVPAward.id);

            // The flag map is created when null so the add below has a target.
            if (Core.Singleton<ProxyUser>.Instance.RecPVPInfo.pvpinfo.flag == null)
            {
                Core.Singleton<ProxyUser>.Instance.RecPVPInfo.pvpinfo.flag = new Dictionary<int, int>();
            }

            // Removing first lets Add set the value to 1 without throwing on a duplicate key.
            if (Core.Singleton<ProxyUser>.Instance.RecPVPInfo.pvpinfo.flag.ContainsKey(pvpAwardsData.Id))
            {
                Core.Singleton<ProxyUser>.Instance.RecPVPInfo.pvpinfo.flag.Remove(pvpAwardsData.Id);
            }

            Core.Singleton<ProxyUser>.Instance.RecPVPInfo.pvpinfo.flag.Add(pvpAwardsData.Id, 1);

            BroadcastMsg.Instance.Broadcast(MSG_HUD.PVPAWARD_TYPE.ToString());

            //pvp每日每周奖励发放
            Pvp3VS3TriggerAward(pvpAwardsData.AwardID, null, SOURCE_OUTPUT_CONSUMPT_TYPE.决斗场_每日每周奖励);

            // [TD]
            string itemName1 = string.Empty;
            // itemName1 ends as the name of the last Equip item among ItemID1 to ItemID3, and
            // itemName2 as the last WuGong item. Example: equipment in ItemID1 and ItemID3 leaves
            // ItemID3's name in itemName1. Ids of 0 are skipped.
            string itemName2 = string.Empty;
            var awardData = DataManager.GetAwardInfo(pvpAwardsData.AwardID);
            NewItemData newData = null;
            if (awardData.ItemID1 != 0)
            {
                newData = DataManager.NewItemData.GetObject(awardData.ItemID1);
                if (newData.ItemType == (int)ItemType.Equip)
                {
                    itemName1 = newData.Name;
                }
                else if (newData.ItemType == (int)ItemType.WuGong)
                {
                    itemName2 = newData.Name;
                }
            }

            if (awardData.ItemID2 != 0)
            {
                newData = DataManager.NewItemData.GetObject(awardData.ItemID2);
                if (newData.ItemType == (int)ItemType.Equip)
                {
                    itemName1 = newData.Name;
                }
                else if (newData.ItemType == (int)ItemType.WuGong)
                {
                    itemName2 = newData.Name;
                }
            }

            if (awardData.ItemID3 != 0)
            {
                newData = DataManager.NewItemData.GetObject(awardData.ItemID3);
                if (newData.ItemType == (int)ItemType.Equip)
                {
                    itemName1 = newData.Name;
                }
                else if (newData.ItemType == (int)ItemType.WuGong)
                {
                    itemName2 = newData.Name;
                }

            }

            // AwardType 1 sends the daily event and 2 sends the weekly event, and any other type
            // sends none. The event text joins the count type's name with the required number of
            // matches.
            if (pvpAwardsData.AwardType == 1)
            {
                CollectInfoManager.TalkingDataEvent(TalkingDataEvent.JueDouChang_DailyAward, ((PvpAwardsNumChineseType)pvpAwardsData.PvpAwardsNumType) + "次数达到" + pvpAwardsData.Num + "场", itemName1, itemName2);
            }
            else if (pvpAwardsData.AwardType == 2)
            {
                CollectInfoManager.TalkingDataEvent(TalkingDataEvent.JueDouChang_WeekAward, ((PvpAwardsNumChineseType)pvpAwardsData.PvpAwardsNumType) + "次数达到" + pvpAwardsData.Num + "场", itemName1, itemName2);
            }

            Instance.ReqUploadUserSave();
        }
        else
        {
            HudTips.Instance.PlayTip("不可领取");
        }
        AwardItem.buttonhasdown = false;
    }

    /// <summary>
    /// Ranking entries listing any card id not found in CardData are removed before the update is
    /// broadcast.
    /// </summary>
    void OnRecIntegral(RecWebBase msg)
    {
        if (msg != null && msg.Result != (int)MyErrorCode.ERR_SUCCEED)
            return;
        RecGetIntegralData = msg as RecGetIntegralData;
        //如果卡牌ID不存在
        IntegralRankData integralRankData = null;
        if (RecGetIntegralData != null && RecGetIntegralData.ranklist != null)
        {
            List<IntegralRankData> tempList = new List<IntegralRankData>();
            for (int i = 0; i < RecGetIntegralData.ranklist.Count; i++)
            {
                integralRankData = RecGetIntegralData.ranklist[i];
                // chars is split on ';', and each part's id is the text before its first ':'.
                // int.Parse throws on a part whose id text is not a number.
                string[] str = integralRankData.chars.Split(';');
                if (str != null)
                {
                    for (int j = 0; j < str.Length; j++)
                    {
                        int id = int.Parse(str[j].Split(':')[0]);
                        CardData cardData = DataManager.CardData.GetObject(id);
                        if (cardData == null)
                        {
                            // One unknown card is enough to drop the entry, so the inner loop
                            // stops there.
                            tempList.Add(integralRankData);
                            break;
                        }
                    }
                }
            }
            // Entries are removed only after the scan, so the list is never changed while the
            // index loop above is walking it.
            for (int i = 0; i < tempList.Count; i++)
            {
                RecGetIntegralData.ranklist.Remove(tempList[i]);
            }
        }

        BroadcastMsg.Instance.Broadcast(MSG_HUD.INTEGRALRANK_UPDATA.ToString());
    }

    void OnRecUserIntegralData(RecWebBase msg)
    {
        // A failure always shows a tip. One specific code has its own text, and every other code
        // is shown as a number.
        if (msg != null && msg.Result != (int)MyErrorCode.ERR_SUCCEED)
        {
            if (msg.Result == -601001)
            {
                HudTips.Instance.PlayTip("游戏已在另一设备登录");
            }
            else
            {
                HudTips.Instance.PlayTip("未知错误:" + msg.Result);
            }
            return;
        }
        RecGetUserIntegralData = msg as RecGetUserIntegralData;

        // The reply is stored even when this guard returns, but nothing is broadcast in that case.
        if (RecGetUserIntegralData == null || RecGetUserIntegralData.info == null || RecGetUserIntegralData.info.Card1 == null)
            return;

        // Weapon and skin ids are filled from the user's current fashion before the broadcast, so
        // listeners receive them filled in.
        if (RecGetUserIntegralData.info.Card1.CardId != 0)
        {
            RecGetUserIntegralData.info.Card1.WeaponId = GetCurrectFashionId(RecGetUserIntegralData.info.Card1.CardId, ItemType.Weapon);
            RecGetUserIntegralData.info.Card1.SkinId = GetCurrectFashionId(RecGetUserIntegralData.info.Card1.CardId, ItemType.Skin);
        }
        if (RecGetUserIntegralData.info.Card2.CardId != 0)
        {
            RecGetUserIntegralData.info.Card2.WeaponId = GetCurrectFashionId(RecGetUserIntegralData.info.Card2.CardId, ItemType.Weapon);
            RecGetUserIntegralData.info.Card2.SkinId = GetCurrectFashionId(RecGetUserIntegralData.info.Card2.CardId, ItemType.Skin);
        }
        if (RecGetUserIntegralData.info.Card3.CardId != 0)
        {
            RecGetUserIntegralData.info.Card3.WeaponId = GetCurrectFashionId(RecGetUserIntegralData.info.Card3.CardId, ItemType.Weapon);
            RecGetUserIntegralData.info.Card3.SkinId = GetCurrectFashionId(RecGetUserIntegralData.info.Card3.CardId, ItemType.Skin);
        }

        BroadcastMsg.Instance.Broadcast(MSG_HUD.USERINTEGRALDATA_UPDATA.ToString());


        // This is the same two-pass card check as the PVP-info handler, but a star mismatch sends
        // the integral-rank change-member request instead.
        if (RecGetUserIntegralData.info.Card1.CardId != 0)
        {
            if ((RecLogin.UserInfo.Cards.ContainsKey(RecGetUserIntegralData.info.Card1.CardId) == false) ||
                ((int)RecLogin.UserInfo.Cards[RecGetUserIntegralData.info.Card1.CardId] <= 0))
            {
                ReqGetCard(RecGetUserIntegralData.info.Card1.CardId, RecGetUserIntegralData.info.Card1.CardStar, true);
            }
        }
        if (RecGetUserIntegralData.info.Card2.CardId != 0)
        {
            if ((RecLogin.UserInfo.Cards.ContainsKey(RecGetUserIntegralData.info.Card2.CardId) == false) ||
                ((int)RecLogin.UserInfo.Cards[RecGetUserIntegralData.info.Card2.CardId] <= 0))
            {
                ReqGetCard(RecGetUserIntegralData.info.Card2.CardId, RecGetUserIntegralData.info.Card2.CardStar, true);
            }
        }
        if (RecGetUserIntegralData.info.Card3.CardId != 0)
        {
            if ((RecLogin.UserInfo.Cards.ContainsKey(RecGetUserIntegralData.info.Card3.CardId) == false) ||
                ((int)RecLogin.UserInfo.Cards[RecGetUserIntegralData.info.Card3.CardId] <= 0))
            {
                ReqGetCard(RecGetUserIntegralData.info.Card3.CardId, RecGetUserIntegralData.info.Card3.CardStar, true);
            }
        }

        bool reqChangeMemberMethod = false;
        CardInfo card1 = new CardInfo();
        CardInfo card2 = new CardInfo();
        CardInfo card3 = new CardInfo();
        if (RecGetUserIntegralData.info.Card1.CardId != 0)
        {
            if ((int)RecLogin.UserInfo.Cards[RecGetUserIntegralData.info.Card1.CardId] != RecGetUserIntegralData.info.Card1.CardStar)
            {
                reqChangeMemberMethod = true;
            }

            card1.CardId = RecGetUserIntegralData.info.Card1.CardId;
            card1.CardStar = (int)RecLogin.UserInfo.Cards[RecGetUserIntegralData.info.Card1.CardId];
        }

        if (RecGetUserIntegralData.info.Card2.CardId != 0)
        {
            if ((int)RecLogin.UserInfo.Cards[RecGetUserIntegralData.info.Card2.CardId] != RecGetUserIntegralData.info.Card2.CardStar)
            {
                reqChangeMemberMethod = true;
            }

            card2.CardId = RecGetUserIntegralData.info.Card2.CardId;
            card2.CardStar = (int)RecLogin.UserInfo.Cards[RecGetUserIntegralData.info.Card2.CardId];
        }

        if (RecGetUserIntegralData.info.Card3.CardId != 0)
        {
            if ((int)RecLogin.UserInfo.Cards[RecGetUserIntegralData.info.Card3.CardId] != RecGetUserIntegralData.info.Card3.CardStar)
            {
                reqChangeMemberMethod = true;
            }
            card3.CardId = RecGetUserIntegralData.info.Card3.CardId;
            card3.CardStar = (int)RecLogin.UserInfo.Cards[RecGetUserIntegralData.info.Card3.CardId];
        }

        if (reqChangeMemberMethod)
        {
            ReqJiFenShaiChangeMember(card1, card2, card3);
        }

        //临时增加7天乐，保存最高积分
        if (RecGetUserIntegralData.info.point >= 1200)
        {
            Instance.UserStatistics.AddSevenDayStatistics(SevenDayCeleType.WuLinUpgradePoint, RecGetUserIntegralData.info.point, false, false);
        }
    }

    #endregion

}
