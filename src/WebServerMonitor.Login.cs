/*
 * Turns a login reply into the player's working save data and then hands it on. OnLogin picks a
 * save (the local cache when its Uid matches, otherwise the server-held copy on bound Tencent
 * channels), sets defaults for new players or runs version correction for existing ones, and fills
 * in any sub-records that are null. It then prunes duplicate martial arts and cards, reconciles
 * accumulated-charge activities, saves, broadcasts and asks the activity managers to refresh.
 * LoginData is the shared state that every step mutates in place, so a later step sees the edits
 * of earlier ones. _HandleVipConvert sends a one-time chain of reward mails, and each mail's
 * success callback triggers the next.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using PG;
using System.Web;

/// <summary>
/// 统一处理Web服务器来的协议
/// </summary>
public partial class WebServerMonitor : MonoBehaviour
{
    /// <summary>
    /// 修改登录返回数据，添加伙伴修正数据
    /// </summary>
    private void OnLogin(ReqWebBase msg)
    {
        // The message must be a ReqLogin; for any other type the as-cast yields null and the next
        // line throws.
        ReqLogin msg_login = msg as ReqLogin;
        UserId = msg_login.UserId;
        _reqLoginmsgR = msg_login;
        // Cached reply for this request, cast to RecLogin; its Uid decides whether it belongs to
        // this user.
        RecLogin localData = GetRecWebLocalData(msg_login) as RecLogin;
        if (localData.UserInfo.Uid == UserId.ToString())
        {
            LoginData = localData;
        }
        else
        {
            // On a Tencent channel with binding, the save comes from the server copy held by
            // ProxyUser instead of the local cache.
            if (ConfigManager.Instance.IsTencentChannel && ConfigManager.Instance.IsBindingChannels)
            {
                if (ProxyUser.Instance.RecUserLogin == null)
                {
                    // Returning here skips all normalization, saving and broadcasting for this
                    // login.
                    Debug.LogError("没有登陆拉取到存档");
                    LoginData = localData;
                    return;
                }
                else
                {
                    // UserSave holds URL-encoded JSON, so it is decoded before Newtonsoft
                    // deserializes it into a RecLogin.
                    LoginData = JsonConvert.DeserializeObject<RecLogin>(HttpUtility.UrlDecode(ProxyUser.Instance.RecUserLogin.UserSave));
                }
            }
        }

        //兼容老版本，分开存储关卡和技能信息，在后续登录中将存储到LoginData的StageDic中
        Singleton<ProxySaveInfoConvert>.Instance.HandleStageSaveInfo();

        // Marks a player treated as new on this login; it is passed to _HandleVipConvert near the
        // end.
        bool fromhdnew = false;
        // An empty or null StageDic counts as a new user only when the guide is on and neither all
        // systems nor all levels are unlocked.
        if (LoginData.UserInfo.StageDic == null || LoginData.UserInfo.StageDic.Count < 1)
        {
            //new user
            if (ConfigManager.Instance.GuideOpen && !ConfigManager.Instance.SystemAllOpen && !ConfigManager.Instance.UnlockAllLevel)
            {
                _isFirstLogin = true;
                fromhdnew = true;
            }
        }

        // _isFirstLogin is a field, so a true value set before this call also enters the block; it
        // is cleared partway through.
        if (_isFirstLogin)
        {
            //新增玩家信息的初始化

            LoginData.UserInfo.EliteCount = (int)Common.GetStaticData(StaticDataEnum.ELITE_DAILY_LIMIT);

            if (!ConfigManager.Instance.IsBindingChannels)
            {
                LoginData.UserInfo.Name = MemoryTools.bianma(DataManager.RandomPlayerName());
            }

            //基础属性初始化
            LoginData.UserInfo.AttrDic = new Dictionary<AttrType, float>();
            // AttrDic was just recreated, so any saved values are replaced by the base values for
            // the player's current Lv.
            LoginData.UserInfo.AttrDic.Add(AttrType.Attack, Ex.GetObject(DataManager.UserLevelData, LoginData.UserInfo.Lv).BaseAttack);
            LoginData.UserInfo.AttrDic.Add(AttrType.Defence, Ex.GetObject(DataManager.UserLevelData, LoginData.UserInfo.Lv).BaseDefence);
            LoginData.UserInfo.AttrDic.Add(AttrType.Health, Ex.GetObject(DataManager.UserLevelData, LoginData.UserInfo.Lv).BaseHealth);

            //初始的体力值
            LoginData.UserInfo.TiLi = GetTiLiMaxValue();
            //每日奇侠美人重置
            if (LoginData.UserInfo.BeautyReceivedTiLi == null)
            {
                LoginData.UserInfo.BeautyReceivedTiLi = new List<int>();
            }
            if (LoginData.UserInfo.BeautyInfo == null)
            {
                // Four companions, keyed 1 to 4, start inactive with zero liking, zero happiness
                // and no rewards.
                LoginData.UserInfo.BeautyInfo = new Dictionary<int, BeautyInfo>()
                {
                    { 1,new BeautyInfo(){IsActive=false,Liking=0,Happiness=0,ReceivedRewards=new List<int>(){}}},
                    { 2,new BeautyInfo(){IsActive=false,Liking=0,Happiness=0,ReceivedRewards=new List<int>(){}}},
                    { 3,new BeautyInfo(){IsActive=false,Liking=0,Happiness=0,ReceivedRewards=new List<int>(){}}},
                    { 4,new BeautyInfo(){IsActive=false,Liking=0,Happiness=0,ReceivedRewards=new List<int>(){}}},
                };
            }

            //vip相关刷新次数重置
            if (LoginData.UserInfo.ResetCount == null)
            {
                LoginData.UserInfo.ResetCount = new Dictionary<int, EncryptInt>();

                // Every VipRefreshType except None gets an entry keyed by its int value, with the
                // AddCount from the row under key 0 of its table. A table without key 0 makes the
                // indexer throw KeyNotFoundException.
                foreach (VipRefreshType _type in Enum.GetValues(typeof(VipRefreshType)))
                {
                    // None (no refresh type) has no rows.
                    if (_type == VipRefreshType.None)
                        continue;
                    Dictionary<int, VipRefreshData> vipRefreshDic = DataManager.GetVipRefreshData(_type);
                    LoginData.UserInfo.ResetCount.Add((int)_type, vipRefreshDic[0].AddCount);
                }
            }

            if (LoginData.UserInfo.WuGongOneKeyMax == null)
            {
                LoginData.UserInfo.WuGongOneKeyMax = new List<int>();
            }

            if (LoginData.UserInfo.EquipedWuGong == null)
            {
                LoginData.UserInfo.EquipedWuGong = new List<int>();
            }
            if (LoginData.UserInfo.DrawedGifts == null)
            {
                LoginData.UserInfo.DrawedGifts = new Dictionary<int, List<int>>();
            }
            if (LoginData.UserInfo.SoldGiftBags == null)
            {
                LoginData.UserInfo.SoldGiftBags = new List<int>();
            }

            //双修卷初始化
            if (LoginData.UserInfo.ShuangXiuCnt == 0)
            {
                // Only a zero count is topped up to the daily amount; a nonzero saved count is
                // left as it is.
                LoginData.UserInfo.ShuangXiuCnt = (int)Common.GetStaticData(StaticDataEnum.MAJOR_COUNT_EVERY_DAY);
            }

            _setTiLiNotMaxTime(0);
            _setShuangXiuCntNotMaxTime(0);
            _setInitStageFlag();

            // Records the current standard date-time string under the LoveT tag.
            _setNetWorkPlayerTags(PlayerPrefsEnum.LoveT.ToString(), Common.GetStandardCurDateTimeStr(true));
            _isFirstLogin = false;
            _setInitResetNum();
            _initWeekLoginRewardTime();
            _initWeekNoLoopLoginRewardTime();
            _setDdilyTaksRefreshTime();
            _setShakeTreeRefreshTime();
            _setLotteryPoolRefreshTime();


            // FBGame is written only after server time has synced and only when the tag is missing
            // or empty, so the first recorded time is never overwritten. The flag check further
            // down reads this tag.
            if (ServerTime.Instance.syncTimeFlag)
            {
                if (!LoginData.UserInfo.NetWorkPlayerTags.ContainsKey(PlayerPrefsEnum.FBGame.ToString()) || string.IsNullOrEmpty(LoginData.UserInfo.NetWorkPlayerTags[PlayerPrefsEnum.FBGame.ToString()]))
                {
                    _setNetWorkPlayerTags(PlayerPrefsEnum.FBGame.ToString(), ServerTime.Instance.GetTime(true).ToString("yyyy-MM-dd HH:mm:ss"));
                }
            }
        }
        else
        {
            // Existing players skip the defaults above and go through server version correction
            // instead.
            VersionCorrectScript.Instance.ServerLoginVersionCorrect(LoginData);
        }

        // The client version is written on every login, for new and existing players alike.
        _setNetWorkPlayerTags(PlayerPrefsEnum.Version.ToString(), ConfigManager.Instance.Version);
        Singleton<ProxyVersionCheck>.Instance.UpdateMaxLoginCode(LoginData);

        // A save without key 9 gets the AddCount from the ResetCaveRush table row for the player's
        // current VipLv; if that table has no row for the VipLv, the indexer throws.
        if (!LoginData.UserInfo.ResetCount.ContainsKey(9))
        {
            Dictionary<int, VipRefreshData> vipRefreshDic = DataManager.GetVipRefreshData(VipRefreshType.ResetCaveRush);
            VipRefreshData nextRefreshData = vipRefreshDic[LoginData.UserInfo.VipLv];
            LoginData.UserInfo.ResetCount.Add(9, nextRefreshData.AddCount);
        }

        //添加奇侠4
        if (LoginData.UserInfo.BeautyInfo != null && !LoginData.UserInfo.BeautyInfo.ContainsKey(4))
        {
            // This only runs when BeautyInfo exists, so a null BeautyInfo stays null for existing
            // players.
            LoginData.UserInfo.BeautyInfo.Add(4, new BeautyInfo() { IsActive = false, Liking = 0, Happiness = 0, ReceivedRewards = new List<int>() });
        }

        if (LoginData.UserInfo.XiangQianInfo == null)
        {
            LoginData.UserInfo.XiangQianInfo = new XiangQianInfo();
        }

        if (LoginData.UserInfo.FundActivityInfoDic == null)
        {
            LoginData.UserInfo.FundActivityInfoDic = new Dictionary<int, FundActivitySaveInfo>();
        }
        if (LoginData.UserInfo.ExchangeActivityInfoDic == null)
        {
            LoginData.UserInfo.ExchangeActivityInfoDic = new Dictionary<int, Dictionary<int, int>>();
        }
        if (LoginData.UserInfo.MultiLoginInfo == null)
        {
            LoginData.UserInfo.MultiLoginInfo = new MultiDayLoginSaveInfo();
        }
        if (LoginData.UserInfo.ContinueChargeInfoDic == null)
        {
            LoginData.UserInfo.ContinueChargeInfoDic = new Dictionary<int, ContinueChargeSaveInfo>();
        }

        // A new CaveRushInfo gets its four collections created empty, so later code can add to
        // them without null checks.
        if (LoginData.UserInfo.CaveRushInfo == null)
        {
            LoginData.UserInfo.CaveRushInfo = new CaveRushInfo();
            LoginData.UserInfo.CaveRushInfo.BattleList = new List<CaveRushXiaKeSaveInfo>();
            LoginData.UserInfo.CaveRushInfo.ExploreDataList = new List<CaveRushExploreSaveInfo>();
            LoginData.UserInfo.CaveRushInfo.PackageDic = new Dictionary<int, int>();
            LoginData.UserInfo.CaveRushInfo.HasShownFakePlayerIDList = new List<int>();
        }


        if (LoginData.UserInfo.HasBoughtVipGiftBagIDList == null)
        {
            LoginData.UserInfo.HasBoughtVipGiftBagIDList = new List<int>();
        }


        if (LoginData.UserInfo.HasGetXiaYuanIDList == null)
        {
            LoginData.UserInfo.HasGetXiaYuanIDList = new List<int>();
        }

        if (LoginData.UserInfo.ShakeTreeInfo == null)
        {
            // New shake-tree state starts at level 1 with 3 free shakes and a fixed early time
            // string as the last free time.
            LoginData.UserInfo.ShakeTreeInfo = new ShakeTreeSaveInfo();
            LoginData.UserInfo.ShakeTreeInfo.LevelRewardsId = new List<int>();
            LoginData.UserInfo.ShakeTreeInfo.TimeRewardsId = new List<int>();
            LoginData.UserInfo.ShakeTreeInfo.Exp = 0;
            LoginData.UserInfo.ShakeTreeInfo.Level = 1;
            LoginData.UserInfo.ShakeTreeInfo.FreeCount = 3;
            LoginData.UserInfo.ShakeTreeInfo.ZhaoCaiTieCount = 0;
            LoginData.UserInfo.ShakeTreeInfo.LastFreeTime = "1970-01-01 00:00:00";
        }

        // A ShakeTreeInfo that was loaded without LastFreeTime gets the same default string.
        if(LoginData.UserInfo.ShakeTreeInfo.LastFreeTime == null)
        {
            LoginData.UserInfo.ShakeTreeInfo.LastFreeTime = "1970-01-01 00:00:00";
        }

        if(LoginData.UserInfo.LotteryPoolSaveInfos == null)
        {
            LoginData.UserInfo.LotteryPoolSaveInfos = new LotteryPoolSaveInfo();
            // The general pool starts with two entries in its single-draw first list and one in
            // its ten-draw list. The weapon pool below starts with one in each list.
            LoginData.UserInfo.LotteryPoolSaveInfos.SingleFirstDrawLst = new List<int>() { 1, 1 };
            LoginData.UserInfo.LotteryPoolSaveInfos.TenFirstDrawLst = new List<int>() { 1};
            LoginData.UserInfo.LotteryPoolSaveInfos.poolDatas = new List<LotteryPoolSaveData>();
            LoginData.UserInfo.LotteryPoolSaveInfos.PoolId = -1;
            LoginData.UserInfo.LotteryPoolSaveInfos.IsNeedRandom = true;
            LoginData.UserInfo.LotteryPoolSaveInfos.ActitvityId = -1;
            LoginData.UserInfo.LotteryPoolSaveInfos.AccumulateNumber = 0;
            LoginData.UserInfo.LotteryPoolSaveInfos.AccumulateNumberSpecial = 0;

            LoginData.UserInfo.LotteryPoolSaveInfos.FreeCount = 1;
            LoginData.UserInfo.LotteryPoolSaveInfos.FreeCountSpecial = 1;
            LoginData.UserInfo.LotteryPoolSaveInfos.LastFreeTime = "1970-01-01 00:00:00";
            LoginData.UserInfo.LotteryPoolSaveInfos.LastSpecialFreeTime = "1970-01-01 00:00:00";
            LoginData.UserInfo.LotteryPoolSaveInfos.DicountCount = 1;
        }

        if(LoginData.UserInfo.LotteryPoolWeaponSaveInfos == null)
        {
            LoginData.UserInfo.LotteryPoolWeaponSaveInfos = new LotteryPoolSaveInfo();
            LoginData.UserInfo.LotteryPoolWeaponSaveInfos.SingleFirstDrawLst = new List<int>() {1};
            LoginData.UserInfo.LotteryPoolWeaponSaveInfos.TenFirstDrawLst = new List<int>() {1};
            LoginData.UserInfo.LotteryPoolWeaponSaveInfos.poolDatas = new List<LotteryPoolSaveData>();
            LoginData.UserInfo.LotteryPoolWeaponSaveInfos.PoolId = -1;
            LoginData.UserInfo.LotteryPoolWeaponSaveInfos.IsNeedRandom = true;
            LoginData.UserInfo.LotteryPoolWeaponSaveInfos.ActitvityId = -1;
            LoginData.UserInfo.LotteryPoolWeaponSaveInfos.AccumulateNumber = 0;
            LoginData.UserInfo.LotteryPoolWeaponSaveInfos.AccumulateNumberSpecial = 0;

            LoginData.UserInfo.LotteryPoolWeaponSaveInfos.FreeCount = 1;
            LoginData.UserInfo.LotteryPoolWeaponSaveInfos.FreeCountSpecial = 1;
            LoginData.UserInfo.LotteryPoolWeaponSaveInfos.LastFreeTime = "1970-01-01 00:00:00";
            LoginData.UserInfo.LotteryPoolWeaponSaveInfos.LastSpecialFreeTime = "1970-01-01 00:00:00";
            LoginData.UserInfo.LotteryPoolWeaponSaveInfos.DicountCount = 1;
        }

        if(LoginData.UserInfo.LotteryPoolSpecialSaveInfos == null)
        {
            // The special pool is built by RestLotterySpecialPoolSava, which leaves both
            // first-draw lists empty.
            RestLotterySpecialPoolSava();
        }


        if (LoginData.UserInfo.m_FirstChargeSaveInfo == null)
        {
            LoginData.UserInfo.m_FirstChargeSaveInfo = new FirstChargeSaveInfo();
            LoginData.UserInfo.m_FirstChargeSaveInfo.m_HasBuyFirstChargeIDList = new List<int>();
            LoginData.UserInfo.m_FirstChargeSaveInfo.m_HasGetFirstChargeIDList = new List<int>();
        }

        if(LoginData.UserInfo.SingleChargeInfo == null)
        {
            LoginData.UserInfo.SingleChargeInfo = new SingleChargeSaveInfo();
            LoginData.UserInfo.SingleChargeInfo.ChargeItemsInfoDic = new Dictionary<int, SingleChargeItemSaveInfo>();
        }

        


        if (LoginData.UserInfo.CardsStepInfo == null)
        {
            LoginData.UserInfo.CardsStepInfo = new Dictionary<int, EncryptInt>();
        }

        // This is always true after the line above. Every card in CardData gets a step entry
        // starting at 0, and existing entries keep their values.
        if (LoginData.UserInfo.CardsStepInfo != null)
        {
            foreach (var card in DataManager.CardData)
            {
                if (!LoginData.UserInfo.CardsStepInfo.ContainsKey(card.Id))
                {
                    LoginData.UserInfo.CardsStepInfo.Add(card.Id, 0);
                }
            }
        }

        if(LoginData.UserInfo.HuoDongLotteryInfo == null)
        {
            LoginData.UserInfo.HuoDongLotteryInfo = new HuoDongLotteryInfo();
        }

        // If the record, its ShopSaveInfo or the shop items dictionary is null, the whole
        // RoyalDuelSaveInfo is replaced and every other field in it is discarded.
        if (LoginData.UserInfo.RoyalDuelSaveInfo == null || LoginData.UserInfo.RoyalDuelSaveInfo.ShopSaveInfo == null || LoginData.UserInfo.RoyalDuelSaveInfo.ShopSaveInfo.m_ShopItemsDic == null)
        {
            LoginData.UserInfo.RoyalDuelSaveInfo = new RoyalDuelSaveInfo();
        }

        if (LoginData.UserInfo.TreasureSaveInfo == null)
        {
            LoginData.UserInfo.TreasureSaveInfo = new TreasureBag();
        }


        // These converters run after the null-filling above, so the containers they read already
        // exist.
        Singleton<ProxySaveInfoConvert>.Instance.HandleLoginSaveInfoConvert();

        _HandleHunShiSaveInfo();

        _HandleRoyalDuelShopSaveInfo();

        _HandleTreasureBoxSaveInfo();


        _HandleCaveRushVersion();

        HandleFashionCorrect();

        _HandleFirstChargeVersion();

        //==============================================================
        // 检查拥有的武功
        //==============================================================
        List<int> tempIdLst = new List<int>();
        // Martial-art ids are grouped by id / 100 * 100, and within a group every id lower than
        // another is collected. For example, 1203 and 1205 both give 1200, so 1203 is collected,
        // while 1305 on its own stays. Removal happens in a second pass, so WuGong is not changed
        // while it is being enumerated.
        List<int> tmpIntList = new List<int>();
        foreach (var wugong in LoginData.UserInfo.WuGong)
        {
            tempIdLst.Add(wugong.Key);
        }

        foreach (var wugong in LoginData.UserInfo.WuGong)
        {
            for (int i = 0; i < tempIdLst.Count; i++)
            {
                if (tempIdLst[i] / 100 * 100 == wugong.Key / 100 * 100)
                {
                    if (tempIdLst[i] > wugong.Key)
                    {
                        if (!tmpIntList.Contains(wugong.Key))
                        {
                            tmpIntList.Add(wugong.Key);
                        }
                    }
                }
            }
        }

        for (int i = 0; i < tmpIntList.Count; i++)
        {
            LoginData.UserInfo.WuGong.Remove(tmpIntList[i]);
            // A removed martial art is also taken out of the equipped list so nothing stays
            // equipped that is no longer owned.
            if (LoginData.UserInfo.EquipedWuGong.Contains(tmpIntList[i]))
            {
                LoginData.UserInfo.EquipedWuGong.Remove(tmpIntList[i]);
            }
        }

        // Zero means an empty slot. A later slot that repeats an earlier nonzero card is cleared,
        // so (5, 5, 5) becomes (5, 0, 0) after these three checks.
        if (LoginData.UserInfo.CurCard1 != 0 && LoginData.UserInfo.CurCard1 == LoginData.UserInfo.CurCard2)
        {
            LoginData.UserInfo.CurCard2 = 0;
        }
        if (LoginData.UserInfo.CurCard1 != 0 && LoginData.UserInfo.CurCard1 == LoginData.UserInfo.CurCard3)
        {
            LoginData.UserInfo.CurCard3 = 0;
        }
        if (LoginData.UserInfo.CurCard2 != 0 && LoginData.UserInfo.CurCard2 == LoginData.UserInfo.CurCard3)
        {
            LoginData.UserInfo.CurCard3 = 0;
        }



        // Collects each BattleCards value that appears more than once or that is in none of the
        // three CurCard slots. The slot check depends only on i, so repeating it for each j
        // changes nothing.
        List<int> tempCardCardList = new List<int>();

        if (LoginData.UserInfo.BattleCards != null)
        {
            for (int i = 0; i < LoginData.UserInfo.BattleCards.Count; ++i)
            {
                for (int j = 0; j < LoginData.UserInfo.BattleCards.Count; ++j)
                {
                    if (i != j)
                    {
                        if (LoginData.UserInfo.BattleCards[i] == LoginData.UserInfo.BattleCards[j])
                        {
                            if (!tempCardCardList.Contains(LoginData.UserInfo.BattleCards[i]))
                            {
                                tempCardCardList.Add(LoginData.UserInfo.BattleCards[i]);
                            }
                        }
                    }

                    if (LoginData.UserInfo.CurCard1 != LoginData.UserInfo.BattleCards[i] && LoginData.UserInfo.CurCard2 != LoginData.UserInfo.BattleCards[i] && LoginData.UserInfo.CurCard3 != LoginData.UserInfo.BattleCards[i])
                    {
                        if (!tempCardCardList.Contains(LoginData.UserInfo.BattleCards[i]))
                        {
                            tempCardCardList.Add(LoginData.UserInfo.BattleCards[i]);
                        }
                    }
                }
            }

            for (int i = 0; i < tempCardCardList.Count; ++i)
            {
                if (LoginData.UserInfo.BattleCards.Contains(tempCardCardList[i]))
                {
                    // List.Remove deletes only the first match, so [7, 7] with CurCard1 = 7 ends
                    // up as [7].
                    LoginData.UserInfo.BattleCards.Remove(tempCardCardList[i]);
                }
            }
        }


        // Rebuilt on every login from the activities found new below.
        ProxyUser.Instance.NeedClearChongZhiActIndexList.Clear();

        // Activity ids stored as a semicolon-separated string under HDMoneyId; this list is
        // rewritten at the end of the block.
        List<int> tmplist = Util.GetIntLstFromString(PlayerPrefsUtil.GetString(PlayerPrefsEnum.HDMoneyId.ToString(), string.Empty, false, LoginData), ';');
        List<int> t_TodayChongZhiActIdList = new List<int>();
        if (ProxyUser.Instance.RecServerControl != null && ProxyUser.Instance.RecServerControl.AccumulateChargeList != null)
        {
            AccumulateChargeActitivy t_CurAccumulateChargeInfo = null;
            System.Text.StringBuilder tmpstr = new System.Text.StringBuilder();
            for (int i = 0; i < ProxyUser.Instance.RecServerControl.AccumulateChargeList.Count; i++)
            {
                t_CurAccumulateChargeInfo = ProxyUser.Instance.RecServerControl.AccumulateChargeList[i];
                // Only activities with a nonzero id and at least one award go into the new
                // HDMoneyId string.
                if (t_CurAccumulateChargeInfo.ActivityInfo.Id != 0 && t_CurAccumulateChargeInfo.Awards.Count != 0)
                {
                    tmpstr.Append(t_CurAccumulateChargeInfo.ActivityInfo.Id.ToString() + ";");
                }
                // An id missing from the stored list counts as new. Its CliID is queued for
                // clearing, and daily-task entries that start with the ChongZhiTeHui quest number
                // and an underscore and end with that CliID are removed. The loop runs backwards
                // so RemoveAt does not skip entries.
                if (t_CurAccumulateChargeInfo.ActivityInfo.Id != 0 && !tmplist.Contains(t_CurAccumulateChargeInfo.ActivityInfo.Id))
                {
                    ProxyUser.Instance.NeedClearChongZhiActIndexList.Add(t_CurAccumulateChargeInfo.ActivityInfo.CliID);
                    if (LoginData.UserInfo.HasFinishDailyTasks != null)
                    {
                        for (int j = LoginData.UserInfo.HasFinishDailyTasks.Count - 1; j >= 0; --j)
                        {
                            if (LoginData.UserInfo.HasFinishDailyTasks[j].StartsWith((int)DailyTaskQuestType.Huodong_ChongZhiTeHui + "_") &&
                                LoginData.UserInfo.HasFinishDailyTasks[j].EndsWith(t_CurAccumulateChargeInfo.ActivityInfo.CliID.ToString()))
                            {
                                LoginData.UserInfo.HasFinishDailyTasks.RemoveAt(j);
                            }
                        }
                    }
                }
            }
            // For example, a stored "101;102;" and server activities 101 and 103, both with
            // awards, mark 103 as new and store "101;103;". Without server control data the stored
            // string is left unchanged.
            _setNetWorkPlayerTags(PlayerPrefsEnum.HDMoneyId.ToString(), tmpstr.ToString());
        }


        // Once the flag is true it stays true and the manager is not asked again.
        if (LoginData.UserInfo.HasClearedXinShouChongZhiInfo)
        {
            //新手的已经被清楚过了，不需要再查询
            ProxyUser.Instance.NeedClearHuoDongXinShouChongZhiMoney = false;
        }
        else
        {
            // The manager decides from the current flag and the FBGame time tag set for new
            // players above, and the result is also copied into ProxyUser.
            LoginData.UserInfo.HasClearedXinShouChongZhiInfo = Singleton<HuoDongXinShouChongZhiManager>.Instance.CheckNeedClearXinShouChongZhiData(LoginData.UserInfo.HasClearedXinShouChongZhiInfo, PlayerPrefsUtil.GetString(PlayerPrefsEnum.FBGame.ToString(), string.Empty, false, LoginData));
            ProxyUser.Instance.NeedClearHuoDongXinShouChongZhiMoney = LoginData.UserInfo.HasClearedXinShouChongZhiInfo;
        }

        // 内购没有guid，用登录返回的用户ID
        LoginData.UserInfo.Uid = msg_login.UserId.ToString();
        // The Uid is always replaced by the login reply's id, so int.Parse gets a string produced
        // from an integer.
        ProxyUser.Instance.UserId = int.Parse(LoginData.UserInfo.Uid);
        PlayerPrefsUtil.SetInt(PlayerPrefsEnum.UserId.ToString(), ProxyUser.Instance.UserId, true);
        PlayerPrefsUtil.SetString(PlayerPrefsEnum.UserName.ToString(), LoginData.UserInfo.Name, true);


        // This log runs before ServerId is reloaded below, so it shows the value ProxyUser held
        // before this line.
        PG.PGDebug.LogError(LoginData.UserInfo.NameShow + "\t\t" + ProxyUser.Instance.ServerId + "\t\t" + ProxyUser.Instance.UserId);

        CallJavaManager.Instance.User_Login(ProxyUser.Instance.UserId.ToString(), LoginData.UserInfo.NameShow);

        // The server id and name come from stored preferences, with the configured default server
        // as the fallback id.
        ProxyUser.Instance.ServerId = PlayerPrefsUtil.GetInt(PlayerPrefsEnum.ServerId.ToString(), ConfigManager.Instance.DefaultServer, true, LoginData);
        ProxyUser.Instance.ServerName = PlayerPrefsUtil.GetString(PlayerPrefsEnum.SName.ToString(), string.Empty, true, LoginData);


        // Runs before _save, so direct edits such as zeroing VipExp are saved; the mail callbacks
        // run later.
        _HandleVipConvert(fromhdnew);

        _save(msg_login.UserId, msg_login.WebMsgType, LoginData);

        // Persisting comes before the broadcast so listeners get data that is already saved; the
        // activity requests follow once listeners hold LoginData.
        HandleServerTime(true);
        Singleton<ProxyRoyalDuel>.Instance.CreateEventSaveDic(LoginData.UserInfo.RoyalDuelSaveInfo);
        //出广播之前保存数据 不保存登录信息 给下层
        _broadcast(msg_login, LoginData);
        Singleton<HuoDongFundManager>.Instance.ReqUpdateFundSaveInfo();
        Singleton<HuoDongExchangeManager>.Instance.ReqUpdateExchangeActivitySaveInfo();
        Singleton<HuoDongMultiLoginManager>.Instance.ReqUpdateMultiDayLoginInfo();
        Singleton<HuoDongLotteryManager>.Instance.ReqUpdateLotterySaveInfo();
        Singleton<HuoDongContinueChargeManager>.Instance.ReqResetContinueCharge();
        Singleton<HuoDongSingleChargeManager>.Instance.ReqUpdateSingleChargeSaveInfo();
        Singleton<HuoDongFesDropManager>.Instance.ReqUpdateSaveInfo();
        Singleton<HuoDongBigLiBaoManager>.Instance.ReqUpdateBigLiBaoSaveInfo();
        
        Singleton<HuoDongZhaoMuManager>.Instance.ReqUpdateZhaoMuSaveInfo();
        Singleton<ProxyNewYear>.Instance.ReqUpdateSevenDaySaveInfo();



        // The second argument is true only when the player has a nonzero ServerId.
        PGCollectClient.Instance.PlayerLogin(LoginData.UserInfo, (!(ProxyUser.Instance.ServerId == 0)));
    }

    /// <summary>
    /// Replaces the special pool record outright, wiping draws, counters and the chosen pool.
    /// Unlike the general and weapon pools, both first-draw lists start empty.
    /// </summary>
    public void RestLotterySpecialPoolSava()
    {
        //错误的十连和单连 和保底值
        //注意神将变活动变成神剑或者神剑改成神将要进行初始化
        LoginData.UserInfo.LotteryPoolSpecialSaveInfos = new LotteryPoolSaveInfo();
        LoginData.UserInfo.LotteryPoolSpecialSaveInfos.SingleFirstDrawLst = new List<int>() {};
        LoginData.UserInfo.LotteryPoolSpecialSaveInfos.TenFirstDrawLst = new List<int>() {};
        LoginData.UserInfo.LotteryPoolSpecialSaveInfos.poolDatas = new List<LotteryPoolSaveData>();
        LoginData.UserInfo.LotteryPoolSpecialSaveInfos.PoolId = -1;
        LoginData.UserInfo.LotteryPoolSpecialSaveInfos.IsNeedRandom = true;
        LoginData.UserInfo.LotteryPoolSpecialSaveInfos.ActitvityId = -1;
        LoginData.UserInfo.LotteryPoolSpecialSaveInfos.AccumulateNumber = 0;
        LoginData.UserInfo.LotteryPoolSpecialSaveInfos.AccumulateNumberSpecial = 0;

        LoginData.UserInfo.LotteryPoolSpecialSaveInfos.FreeCount = 1;
        LoginData.UserInfo.LotteryPoolSpecialSaveInfos.FreeCountSpecial = 1;
        LoginData.UserInfo.LotteryPoolSpecialSaveInfos.LastFreeTime = "1970-01-01 00:00:00";
        LoginData.UserInfo.LotteryPoolSpecialSaveInfos.LastSpecialFreeTime = "1970-01-01 00:00:00";
        LoginData.UserInfo.LotteryPoolSpecialSaveInfos.DicountCount = 1;
    }

 
    /// <summary>
    /// One-time conversion that mails level, VIP and recharge rewards in sequence. A nonzero
    /// VipExpConvertFlag skips it entirely.
    /// </summary>
    private void _HandleVipConvert(bool _isNewUser)
    {
        int needCovertVip = PlayerPrefsUtil.GetInt(PlayerPrefsEnum.VipExpConvertFlag.ToString(), 0, false, LoginData);
        if (needCovertVip != 0)
        {
            return;
        }
        //出等级奖励
        _reqAddMailList.Clear();
        string sendName = "运营组官方";
        string titleAddLevelReward = "忠实玩家更新福利馈赠";
        string contentAddLevelReward = "大侠您好，我们游戏迎来全新版本——《大侠救救我》，带来全新画面体验、创新剧情、改版绝学特效等精彩内容。为了回馈游戏等级30级以上的忠实用户，我们特意为您准备了一份福利，请您查收！祝您游戏愉快！";
        int targetLv = 0;
        int userLv = LoginData.UserInfo.Lv;
        // Picks the largest key not above the player's level. With keys 30, 50 and 70, level 55
        // gives 50, and level 20 leaves 0, which only mails when a key 0 exists. The break relies
        // on the keys being enumerated in ascending order.
        foreach (var kv in _levelRewardsDic)
        {
            if (userLv < kv.Key)
            {
                break;
            }
            if (userLv >= kv.Key)
            {
                targetLv = kv.Key;
            }
        }
        Dictionary<int, int> tmpLevelDic;
        if (_levelRewardsDic.TryGetValue(targetLv, out tmpLevelDic))
        {
            ReqAddMail levelReqAddMail = new ReqAddMail();
            levelReqAddMail.SenderName = sendName;
            levelReqAddMail.Title = titleAddLevelReward;
            levelReqAddMail.Content = contentAddLevelReward;
            levelReqAddMail.AddItems = tmpLevelDic;
            levelReqAddMail.ReqSuccessCallback = null;
            _reqAddMailList.Add(levelReqAddMail);
        }

        //出vip奖励
        string titleAddVipReward = "VIP全新改版福利馈赠";
        string contentAddVipReward = "大侠您好，我们游戏迎来全新版本——《大侠救救我》，VIP系统全面升级，更多优惠，更多福利权限！\n现根据您在老版本的VIP等级为您补足VIP点数并赠送一份福利，请您查收！祝您游戏愉快！";
        VipType targetVipType = VipType.NoneVip;
        VipType userVipType = LoginData.UserInfo.VipType;
        // Same selection as above over VipType, starting from NoneVip.
        foreach (var kv in _vipTypeRewardsDic)
        {
            if (userVipType < kv.Key)
            {
                break;
            }
            if (userVipType >= kv.Key)
            {
                targetVipType = kv.Key;
            }
        }
        Dictionary<int, int> tmpVipDic;
        if (_vipTypeRewardsDic.TryGetValue(targetVipType, out tmpVipDic))
        {
            ReqAddMail vipReqAddMail = new ReqAddMail();
            vipReqAddMail.SenderName = sendName;
            vipReqAddMail.Title = titleAddVipReward;
            vipReqAddMail.Content = contentAddVipReward;
            vipReqAddMail.AddItems = tmpVipDic;
            vipReqAddMail.ReqSuccessCallback = null;
            _reqAddMailList.Add(vipReqAddMail);
        }


        //出充值回馈
        PG.PGDebug.LogError("充值金额: " + LoginData.UserInfo.Consumption);
        int tmp_recharge = LoginData.UserInfo.Consumption;
        // Consumption is divided by 100 and truncated; the 0.001 lets a product that float
        // rounding leaves just under a whole number still truncate to it. For example, 1999 gives
        // 19.991 and then 19, so VIP exp is 380 and gold is 190.
        int tmp_amount = (int)(tmp_recharge * 0.01f + 0.001f);
        int tmp_vipexp = tmp_amount * 20;

        PG.PGDebug.LogError("转换金额: " + tmp_amount);

        if (tmp_vipexp > 0)
        {
            int tmp_gold = tmp_amount * 10;

            ReqAddMail reqaddmail1 = new ReqAddMail();
            reqaddmail1.SenderName = sendName;
            reqaddmail1.Title = "老版本充值用户回馈大礼";
            reqaddmail1.Content = "大侠您好，我们游戏迎来全新版本——《大侠救救我》！为了回馈您一直以来的热爱与支持，我们决定赠予您一份大礼。\n现根据您以往的充值记录，您将得到累计充值金额*10倍的金砖和累计充值金额*20倍的VIP点数。请您查收！祝您游戏愉快！";
            reqaddmail1.AddItems = new Dictionary<int, int>();
            // Item id 18 receives the VIP exp, id 1 the gold amount, and id 848 a count of 1.
            reqaddmail1.AddItems.Add(18, tmp_vipexp);
            reqaddmail1.AddItems.Add(1, tmp_gold);
            reqaddmail1.AddItems.Add(848, 1);
            _reqAddMailList.Add(reqaddmail1);
            // This is the last mail in the list, so the chaining loop leaves its callback alone.
            // VipExpConvertFlag is set only when this callback runs, so the whole conversion
            // repeats on a later login until then.
            reqaddmail1.ReqSuccessCallback = () =>
            {
                Common.ResetAllVipRefreshData(LoginData, false);
                if (ProxyUser.Instance.RecLogin != null)
                {
                    Common.ResetAllVipRefreshData(ProxyUser.Instance.RecLogin, false);
                }
                PlayerPrefsUtil.SetInt(PlayerPrefsEnum.VipExpConvertFlag.ToString(), 1, false);
            };
        }
        else
        {
            // With no recharge there is no mail to wait for, so VipExp is zeroed and the flag is
            // set at once.
            LoginData.UserInfo.VipExp = 0;
            Common.ResetAllVipRefreshData(LoginData, false);
            PlayerPrefsUtil.SetInt(PlayerPrefsEnum.VipExpConvertFlag.ToString(), 1, false);
        }

        // Each mail without a callback gets one that sends the next mail; nextI is declared inside
        // the loop, so each closure keeps its own index. For [level, vip, recharge] the order is
        // level, then vip, then recharge, and the last mail gets no chained callback.
        for (int i = 0, count = _reqAddMailList.Count; i < count; ++i)
        {
            ReqAddMail reqAddMail = _reqAddMailList[i];
            if (reqAddMail.ReqSuccessCallback == null)
            {
                int nextI = i + 1;
                if (0 <= nextI && nextI < count)
                {
                    reqAddMail.ReqSuccessCallback = () =>
                    {
                        _reqAddMailList[nextI].HttpRequest();
                    };
                }
            }
        }

        // Sending the first mail starts the chain. An empty list means nothing to send, so the
        // flag is set directly.
        if (_reqAddMailList != null && _reqAddMailList.Count > 0)
        {
            _reqAddMailList[0].HttpRequest();
        }
        else
        {
            PlayerPrefsUtil.SetInt(PlayerPrefsEnum.VipExpConvertFlag.ToString(), 1, false);
        }
        // WponLot is cleared whenever the conversion gets past the flag check.
        PlayerPrefsUtil.SetString(PlayerPrefsEnum.WponLot.ToString(), string.Empty, false);

    }
}
