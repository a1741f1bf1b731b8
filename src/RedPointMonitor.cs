using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Static entry points for every red-dot check. Each method only reads state and returns true when
/// the player has something to act on; none of them changes the menus.
/// </summary>
public static class RedPointMonitor
{
    /// <summary>
    /// A scratch flag shared by several methods. It is reset before each use, so nested or
    /// concurrent calls must not rely on its value across calls.
    /// </summary>
    private static bool _tempBool;
    /// <summary>
    /// A cached reference to the login record. Most checks call _refreshUserSave first, because
    /// ProxyUser.Instance.RecLogin may be replaced after a re-login and this field would then point
    /// at an old record.
    /// </summary>
    private static RecLogin _userSave;
    private static PVPInfo _pvpInfo;
    /// <summary>
    /// Captures the login record the first time any member is touched. Methods that skip
    /// _refreshUserSave read whatever record was cached last.
    /// </summary>
    static RedPointMonitor()
    {
        _userSave = ProxyUser.Instance.RecLogin;
    }

    #region 卡牌系

    /// <summary>
    /// Companion bonds are checked first and decide on their own. Every card in the table is then
    /// scanned, owned or not, so a card the player only holds fragments of can still light the dot.
    /// </summary>
    public static bool CardRedPoint()
    {
        //先判断侠缘
        if (CheckXiaYuanRedPoint()) return true;

        //再遍历所有卡牌
        foreach (CardData cardData in DataManager.CardData)
        {
            if (CardUpgradeStarRedPoint(cardData.Id)) return true;
            if (ZhuLin(cardData.Id)) return true;
        }
        return false;
    }

    #endregion

    #region 武功系
    /// <summary>
    /// 武功红点
    /// </summary>
    /// <returns></returns>
    public static bool WuGongRedPoint()
    {
        // An empty slot with an unequipped skill available is enough, so the per-skill scans below
        // are skipped.
        if (WuGongEquipRedPoint()) return true;

        //遍历已有武功
        foreach (KeyValuePair<int, EncryptInt> wugongkv in _userSave.UserInfo.WuGong)
        {
            // Owned skills qualify if either a level-up or a step-up is affordable.
            if (WuGongUpgradeLevelRedPoint(wugongkv.Key) || WuGongUpgradeStepRedPoint(wugongkv.Key)) return true;
        }

        //遍历没获得的武功
        foreach (KeyValuePair<int, List<WuGongData>> wugongkv in DataManager.WuGongDataDict)
        {
            // The dictionary groups skills by family. Only the first entry of each list is tested,
            // as the entry point for a skill the player has not yet unlocked.
            List<WuGongData> WuGongLst = wugongkv.Value;
            if (WuGongLst != null && WuGongLst.Count > 0)
            {
                _tempBool = false;
                foreach (KeyValuePair<int, EncryptInt> wugongkv2 in _userSave.UserInfo.WuGong)
                {
                    // Ids in the same family share the value of id / 100. For example, 30105 and
                    // 30199 both give 301. A family counts as owned only if some member has a
                    // level above zero.
                    if (WuGongLst[0].Id / 100 == wugongkv2.Key / 100 && (int)wugongkv2.Value > 0)
                    {
                        _tempBool = true;
                        break;
                    }
                }

                // For an unowned family, only step-up affordability from its first entry is
                // checked, which lets the player unlock it.
                if (!_tempBool && WuGongUpgradeStepRedPoint(WuGongLst[0].Id)) return true;
            }
        }
        return false;
    }
    #endregion

    #region 装备系
    /// <summary>
    /// 装备红点
    /// </summary>
    /// <returns></returns>
    public static bool EquipRedPoint()
    {
        //遍历已有装备
        foreach (KeyValuePair<int, EncryptInt> equipkv in _userSave.UserInfo.Equip)
        {
            if (EquipUpgradeLevelRedPoint(equipkv.Key) || EquipUpgradeStepRedPoint(equipkv.Key)) return true;
        }
        return false;
    }
    #endregion

    #region 英雄榜
    /// <summary>
    /// 英雄榜红点
    /// </summary>
    /// <returns></returns>
    public static bool PvpRedPoint()
    {
        if (PvpReceiveDailyAward() || PvpReceiveWeeklyAward()) return true;
        return false;
    }
    #endregion

    #region 3v3
    /// <summary>
    /// 3v3红点
    /// </summary>
    /// <returns></returns>
    public static bool Rank3v3RedPoint()
    {
        if (Rank3v3LeftNumRedPoint() || Rank3v3StoreRedPoint()) return true;
        return false;
    }
    #endregion

    #region 美人系
    /// <summary>
    /// 美人主红点
    /// </summary>
    /// <returns></returns>
    public static bool BeautyRedPoint()
    {
        // BeautyInfo can be null before the feature has data, so every loop below is guarded by
        // this check.
        if (_userSave.UserInfo.BeautyInfo == null)
            return false;


        foreach (var kv in _userSave.UserInfo.BeautyInfo)
        {
            IList<HappinessData> happinessDataList = DataManager.HappinessData;
            for (int i = 0; i < happinessDataList.Count; i++)
            {
                // Happiness rewards are matched to companions by LoveId. Each pair found is then
                // checked for an unclaimed reward the player can now claim.
                if (happinessDataList[i].LoveId == kv.Key && BeautyHappinessRedPoint(kv.Key, happinessDataList[i].Id)) return true;
            }
        }
        // Free meal stamina is counted only after all happiness rewards have been checked.
        if (BeautyTiLiTagRedPoint()) return true;
        return false;
    }
    #endregion

    #region 资源系
    /// <summary>
    /// Returns true by default. It returns false only when the table row for the player's exact VIP
    /// level is a stamina refresh and the player is VIP 0, or the stamina buy counter is present
    /// and equals 0. If no row matches the VIP level, the result is true.
    /// </summary>
    public static bool VIPTiLi()
    {
        _refreshUserSave();
        IList<VipRefreshData> vipRefreshDataLst = DataManager.VipRefreshData;
        for (int i = 0; i < vipRefreshDataLst.Count; i++)
        {
            if (vipRefreshDataLst[i].VipRefreshType == VipRefreshType.TiLiRefresh)
            {
                if (vipRefreshDataLst[i].VipLv == _userSave.UserInfo.VipLv)
                {
                    if (_userSave.UserInfo.VipLv <= 0
                        || (_userSave.UserInfo.ResetCount.ContainsKey((int)VipResetType.VipBuyTiLiType) && (int)_userSave.UserInfo.ResetCount[(int)VipResetType.VipBuyTiLiType] == 0)
                        )
                    {
                        return false;
                    }
                }
            }
        }
        return true;
    }
    #endregion

    #region 摇钱树系
    /// <summary>
    /// 摇钱树红点
    /// </summary>
    /// <returns></returns>
    public static bool CheckYaoQianShuRedPoint()
    {
        // A free shake counts only after the cooldown has elapsed.
        if ((int)Singleton<ShakeTreeDataManager>.Instance.TreeInfo.FreeCount > 0 && Singleton<ShakeTreeDataManager>.Instance.WaitTime <= 0)
            return true;
        int level = (int)Singleton<ShakeTreeDataManager>.Instance.TreeInfo.Level;
        // Starts at 1, so the first level-reward row is never considered. A reward counts only
        // when its ID is strictly below the tree level and the player has not claimed it.
        for (int i = 1; i < DataManager.ShakeLevelRewardData.Count; i++)
        {
            int _id = DataManager.ShakeLevelRewardData[i].ID;
            if (_id < level && !ProxyUser.Instance.RecLogin.UserInfo.ShakeTreeInfo.LevelRewardsId.Contains(_id))
                return true;
        }
        int shakeCount = (int)Singleton<ShakeTreeDataManager>.Instance.TreeInfo.ShakeCount;
        for (int i = 0; i < DataManager.ShakeTimeRewardData.Count; i++)
        {
            // Shake-count rewards become claimable once the total shake count reaches the row's
            // threshold, unless already claimed.
            if (shakeCount >= DataManager.ShakeTimeRewardData[i].ShakeNumber
                && !Singleton<ShakeTreeDataManager>.Instance.TreeInfo.TimeRewardsId.Contains(DataManager.ShakeTimeRewardData[i].ID))
                return true;
        }
        return false;
    }
    #endregion

    #region 金币美人体力总系统
    /// <summary>
    /// 金币美人体力总系统红点
    /// </summary>
    /// <returns></returns>
    public static bool ResourceStage()
    {
        // Only the EXP and Silver resource stages feed this aggregate.
        if (ResourceExperience() ||
            ResourceCoin())
            return true;
        return false;
    }
    #endregion

    #region 活动红点
    /// <summary>
    /// 活动(普通类型)红点
    /// 包含了活动背包
    /// </summary>
    /// <returns></returns>
    public static bool HuoDongRedPoint()
    {
        List<ActStyleData> normalTypeList = null;
        bool hasNormalAct = false;
        // Only activities of the Normal style are scanned here. Red-packet availability is added
        // on top, so it can light this dot even with no normal activity.
        if (HuoDongManager.Instance.dynamicActStyleDic.TryGetValue(HuoDongStyle.Normal, out normalTypeList))
        {
            for (int i = 0, length = normalTypeList.Count; i < length; i++)
            {
                if (normalTypeList[i].Act.CheckRedPoint())
                {
                    hasNormalAct = true;
                    break;
                }
            }
        }
        // The check order means HongBao is evaluated even if an activity already matched.
        return HongBao() || hasNormalAct;
    }
    /// <summary>
    /// 活动(节日类型)红点
    /// 包含了活动背包
    /// </summary>
    /// <returns></returns>
    public static bool HuoDongFestivalRedPoint()
    {
        List<ActStyleData> festivalTypeList = null;
        bool hasFestivalAct = false;
        if (HuoDongManager.Instance.dynamicActStyleDic.TryGetValue(HuoDongStyle.Festival, out festivalTypeList))
        {
            for (int i = 0, length = festivalTypeList.Count; i < length; i++)
            {
                if (festivalTypeList[i].Act.CheckRedPoint())
                {
                    hasFestivalAct = true;
                    break;
                }
            }
        }
        return hasFestivalAct;
    }
    /// <summary>
    /// 基金系统红点提示
    /// </summary>
    /// <returns></returns>
    public static bool FundActivity()
    {
        // Server control data or its fund list may be absent before the server responds; treat
        // that as no dot.
        if (ProxyUser.Instance.RecServerControl == null || ProxyUser.Instance.RecServerControl.FundActivityList == null)
            return false;
        for (int i = 0, length = ProxyUser.Instance.RecServerControl.FundActivityList.Count; i < length; i++)
        {
            if (FundActivityTab(ProxyUser.Instance.RecServerControl.FundActivityList[i].ActivityInfo.Id))
                return true;
        }
        return false;
    }
    #endregion

    #region 任务红点
    /// <summary>
    /// 每日任务、新手任务红点
    /// </summary>
    /// <returns></returns>
    public static bool TaskRedPoint()
    {
        return DailyTask(DailyTaskType.MeiRiTask) || DailyTask(DailyTaskType.XinShouTask);
    }
    #endregion

    #region 战斗系

    #region 排行榜
    /// <summary>
    /// 排行榜红点
    /// </summary>
    /// <returns></returns>
    public static bool PaiHangBangRedPoint()
    {
        // Locked systems never show a dot.
        if (!SystemUtil.IsUnlockSystem(SystemType.PaiHangBangSystem))
            return false;
        // Likes are stored locally as a delimited list of ids. A missing or unparsable value means
        // no likes yet, which shows the dot.
        string dataStr = PlayerPrefsUtil.GetString(PlayerPrefsEnum.DianZanList.ToString());
        int[] data = Util.GetIntArrayFromString(dataStr);
        //没点赞,显示小红点提示
        if (data == null)
            return true;
        //点赞次数满,虽然点击时显示类似判断,但已改为可以上拉刷新,所以不应该用小红点特别提醒
        if (data.Length >= Common.DianZanCiShu)
            return false;
        // The dot stays on until the local like count reaches Common.DianZanCiShu.
        return true;
    }
    /// <summary>
    /// 首冲红点
    /// </summary>
    /// <returns></returns>
    public static bool CheckFirstChargeRedPoint()
    {
        // Paid first-charge packages with no matching claim leave more bought ids than claimed
        // ids. Comparing the counts alone assumes every claimed id was also bought.
        if (!FirstChargeManager.Instance.CheckOpen())
            return false;
        FirstChargeSaveInfo saveInfo = ProxyUser.Instance.RecLogin.UserInfo.m_FirstChargeSaveInfo;
        if (saveInfo.m_HasBuyFirstChargeIDList.Count > saveInfo.m_HasGetFirstChargeIDList.Count)
        {
            return true;
        }
        return false;
    }
    #endregion

    #region 侠缘
    public static bool CheckXiaYuanRedPoint()
    {
        // Collects every bond whose collection is complete and compares it with the claimed list.
        // A count mismatch in either direction lights the dot, and so does a finished bond missing
        // from the claimed list.
        List<int> lst = new List<int>();
        foreach (var item in DataManager.CharacterBundData)
        {
            if (item.IsCollectFinish())
            {
                lst.Add(item.ID);
            }
        }
        if (lst.Count != ProxyUser.Instance.RecLogin.UserInfo.HasGetXiaYuanIDList.Count)
            return true;
        foreach (var itemId in lst)
        {
            if (!ProxyUser.Instance.RecLogin.UserInfo.HasGetXiaYuanIDList.Contains(itemId))
            {
                return true;
            }
        }
        return false;
    }
    #endregion

    #region 分享

    public static bool ShareRedPoint()
    {
        // The dot shows until the invite reward has been recorded locally with a positive value.
        return PlayerPrefsUtil.GetInt(PlayerPrefsEnum.InviteAwards.ToString()) <= 0;
    }

    #endregion 
    #endregion

    #region 武功
    /// <summary>
    /// 武功装配红点
    /// </summary>
    /// <returns></returns>
    public static bool WuGongEquipRedPoint()
    {
        // No dot when all slots are full, or when free slots remain but the equipped count already
        // covers every owned skill. The leftover case is equipped count above the maximum, which
        // also returns true.
        _refreshUserSave();

        //没有武功或者没有空位或者u没武功
        if (_userSave.UserInfo.EquipedWuGong.Count == Common.WuGongEquipMaxCount
            || (_userSave.UserInfo.EquipedWuGong.Count < Common.WuGongEquipMaxCount && _userSave.UserInfo.EquipedWuGong.Count >= _userSave.UserInfo.WuGong.Count)
            ) return false;
        return true;
    }
    /// <summary>
    /// 武功提升等级红点
    /// </summary>
    /// <param name="WuGongId"></param>
    /// <returns></returns>
    public static bool WuGongUpgradeLevelRedPoint(int WuGongId)
    {
        _refreshUserSave();
        if (!_userSave.UserInfo.WuGong.ContainsKey(WuGongId))
            return false;
        // Owned entries with level 0 are placeholders and never qualify.
        int wugonglevel = (int)_userSave.UserInfo.WuGong[WuGongId];
        if (wugonglevel <= 0)
            return false;
        //下一级武功升级表
        int nextlevel = wugonglevel + 1;
        // The cost is read from the current level's row, while the existence of the next row
        // decides whether a level-up is possible at all.
        WuGongUpgradeData wugongUpgradeData = DataManager.WuGongUpgradeData.GetObject(wugonglevel);
        WuGongUpgradeData nextwugongUpgradeData = DataManager.WuGongUpgradeData.GetObject(nextlevel);
        WuGongData wData = DataManager.WuGongData.GetObject(WuGongId);
        if (nextwugongUpgradeData == null)
            return false;
        //银币足够
        if (_userSave.UserInfo.Silver >= wugongUpgradeData.NeedSilverNumber
            //等级上限
            && wugonglevel < wData.UpgradeLvLimit
            )
            return true;
        return false;
    }
    /// <summary>
    /// 武功提升阶数红点
    /// </summary>
    /// <param name="WuGongId"></param>
    /// <returns></returns>
    public static bool WuGongUpgradeStepRedPoint(int WuGongId)
    {
        _refreshUserSave();
        WuGongData wData = DataManager.WuGongData.GetObject(WuGongId);
        if (wData == null)
            return false;
        //找出下一阶的数据
        WuGongData newWData = DataManager.GetNextStepWuGongData(wData);
        // Item 2 is a bag item, while UpgradeStepItemNumber1 is compared against silver.
        if (newWData != null && newWData != wData
            && _userSave.UserInfo.Bag.ContainsKey(newWData.UpgradeStepItemId2)
            && (int)_userSave.UserInfo.Bag[newWData.UpgradeStepItemId2] >= newWData.UpgradeStepItemNumber2
            && _userSave.UserInfo.Silver >= newWData.UpgradeStepItemNumber1
            )
            return true;
        return false;
    }
    /// <summary>
    /// 面板上武功升级和进阶两个按钮的红点,因为出现问题,所以另外写一个方法
    /// </summary>
    /// <param name="WuGongId"></param>
    /// <returns></returns>
    public static bool WuGongUpgradeLvAndStepRedPoint(int WuGongId)
    {
        if (WuGongUpgradeLevelRedPoint(WuGongId))
            return true;
        if (WuGongUpgradeStepRedPoint(WuGongId))
            return true;
        return false;
    }
    #endregion

    #region 卡牌
    /// <summary>
    /// 卡牌提升星级红点
    /// </summary>
    /// <param name="CardId"></param>
    /// <returns></returns>
    public static bool CardUpgradeStarRedPoint(int CardId)
    {
        // Card id 0 is used as an empty value and never lights a dot.
        if (CardId == 0)
            return false;
        _refreshUserSave();

        CardData card_data = DataManager.CardData.GetObject(CardId);
        // Element i holds the fragments needed to go from star i to star i+1. For example, with
        // {10,20,30} a one-star card needs 20 fragments.
        int[] CardFragmentNumArr = card_data.CardFragmentNumArr;//升星消耗概率

        string CardStepCost = card_data.CardStepCost;//突破消耗材料
        string[] CardStepCostArray = Util.GetStringArrayFromString(CardStepCost, '|');//突破消耗材料

        int nowCardLv = 0;//当前卡牌等级
        if (_userSave.UserInfo.Cards.ContainsKey(CardId))
        {
            nowCardLv = (int)_userSave.UserInfo.Cards[CardId];
        }

        // -1 means no step record, which blocks the breakthrough branch below.
        int nowStep = -1;//当前卡牌突破次数
        if (_userSave.UserInfo.CardsStepInfo.ContainsKey(CardId))
        {
            nowStep = (int)_userSave.UserInfo.CardsStepInfo[CardId];
        }
        // Displayed stars are the stored level plus CardStarShowAdd. Below 5 displayed stars the
        // fragment path applies; at exactly 5 the breakthrough path applies. Fragments are stored
        // in the bag under the card's own id.
        if (nowCardLv + card_data.CardStarShowAdd < 5 && CardFragmentNumArr.Length >= nowCardLv + 1)
        {
            int needNum = CardFragmentNumArr[nowCardLv];
            if (_userSave.UserInfo.Bag.ContainsKey(CardId) && (int)_userSave.UserInfo.Bag[CardId] >= needNum)
            {
                return true;
            }
        }
        //检查是否有足够的材料突破
        else if (nowCardLv + card_data.CardStarShowAdd == 5
            && nowStep >= 0 && nowStep < CardStepCostArray.Length)
        {
            // Breakthrough is possible only if every material in this step's list is present in
            // the bag in the required amount. The flag is set on the first shortfall.
            var mat = Common.GetCardStepMaterial(CardId, nowStep);
            bool shortfall = false;
            foreach (var kvp in mat)
            {
                if (_userSave.UserInfo.Bag.ContainsKey(kvp.Key) && (int)_userSave.UserInfo.Bag[kvp.Key] >= kvp.Value)
                {
                    continue;
                }
                shortfall = true;
                break;
            }
            if (shortfall == false)
            {
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// 卡牌升阶红点
    /// </summary>
    /// <param name="CardId"></param>
    /// <returns></returns>
    public static bool CardStepRedPoint(int CardId)
    {
        if (CardId == 0)
            return false;
        _refreshUserSave();

        if (!_userSave.UserInfo.Cards.ContainsKey(CardId))
            return false;
        if (!_userSave.UserInfo.CardsStepInfo.ContainsKey(CardId))
        {
            // This lookup writes into the save data: it inserts step 0 for an owned card that has
            // no step record.
            _userSave.UserInfo.CardsStepInfo.Add(CardId, 0);
        }
        CardData cardData = DataManager.CardData.GetObject(CardId);
        int curStepTime = (int)_userSave.UserInfo.CardsStepInfo[CardId];

        // No dot once the card has reached its last step.
        if (cardData.IsCardStepMax(curStepTime))
        {
            return false;
        }
        bool canUp = true;
        // A null material list leaves canUp true, so a step with no listed cost shows as
        // available.
        var stepMat = Common.GetCardStepMaterial(cardData.Id, curStepTime);
        if (stepMat != null)
        {
            foreach (var kvp in stepMat)
            {
                if (Common.GetItemNumber(kvp.Key) < kvp.Value)
                {
                    canUp = false;
                    break;
                }
            }
        }
        return canUp;
    }
    #endregion

    #region 装备
    /// <summary>
    /// 装备提升等级红点
    /// </summary>
    /// <param name="EquipId"></param>
    /// <returns></returns>
    public static bool EquipUpgradeLevelRedPoint(int EquipId)
    {
        _refreshUserSave();
        if (_userSave.UserInfo.Equip.ContainsKey(EquipId))
        {
            //装备等级
            int equiplevel = (int)_userSave.UserInfo.Equip[EquipId];
            //下一级装备升级表
            int nextequiplevel = equiplevel + 1;
            // Equipment is capped by player level: the current level must stay below twice the
            // hero level. For example, at hero level 30, equipment up to level 59 can still be
            // upgraded.
            EquipUpgradeData nextEquipUpgradeData = DataManager.EquipUpgradeData.GetObject(nextequiplevel);
            if (nextEquipUpgradeData == null)
                return false;

            //银币足够,等级上限足够
            if (_userSave.UserInfo.Silver >= nextEquipUpgradeData.NeedSilverNumber
                //英雄的等级*2>装备当前等级
               && _userSave.UserInfo.Lv * 2 > equiplevel)
                return true;
        }
        return false;
    }
    /// <summary>
    /// 装备提升阶数红点
    /// </summary>
    /// <param name="EquipId"></param>
    /// <returns></returns>
    public static bool EquipUpgradeStepRedPoint(int EquipId)
    {
        _refreshUserSave();
        //装备阶数
        int equipstep = EquipId + 1;

        EquipData equipUpgradeData = DataManager.EquipData.GetObject(EquipId);
        EquipData nextEquipUpgradeData = DataManager.EquipData.GetObject(equipstep);
        if (nextEquipUpgradeData != null
            && _userSave.UserInfo.Bag.ContainsKey(equipUpgradeData.UpgradeStepItemId)
            && (int)_userSave.UserInfo.Bag[equipUpgradeData.UpgradeStepItemId] >= equipUpgradeData.UpgradeStepItemNumber
            && _userSave.UserInfo.Silver >= equipUpgradeData.StepGoldCost
            )
            return true;
        return false;
    }
    /// <summary>
    /// 面板上装备升级和进阶两个按钮的红点,因为出现问题,所以另外写一个方法
    /// </summary>
    /// <returns></returns>
    public static bool EquipUpgradeLvAndStepRedPoint(int EquipId)
    {
        if (EquipUpgradeLevelRedPoint(EquipId))
            return true;
        if (EquipUpgradeStepRedPoint(EquipId))
            return true;
        return false;
    }
    #endregion

    #region 英雄榜
    /// <summary>
    /// 回顾之前的排名页面,每日奖励领取红点
    /// </summary>
    /// <returns></returns>
    public static bool PvpReceiveDailyAward()
    {
        // The refresh keeps the last PVP info when the proxy holds none, so an old snapshot may be
        // used.
        _refreshPvpInfo();
        IList<PVPAwardsData> PVPAwardsDataList = DataManager.PVPAwardsData;
        for (int i = 0; i < PVPAwardsDataList.Count; i++)
        {
            //每日排名
            if (PVPAwardsDataList[i].AwardType == 1)
            {
                if (_pvpInfo != null && _pvpInfo.dc >= PVPAwardsDataList[i].Num)
                {
                    if (!_pvpInfo.flag.ContainsKey(PVPAwardsDataList[i].Id)
                        || _pvpInfo.flag[PVPAwardsDataList[i].Id] == 0)
                    {
                        return true;
                    }
                }
            }
        }
        return false;
    }
    /// <summary>
    /// 回顾之前的排名页面,每周奖励领取红点
    /// </summary>
    /// <returns></returns>
    public static bool PvpReceiveWeeklyAward()
    {
        _refreshPvpInfo();
        IList<PVPAwardsData> PVPAwardsDataList = DataManager.PVPAwardsData;
        for (int i = 0; i < PVPAwardsDataList.Count; i++)
        {
            if (PVPAwardsDataList[i].AwardType == 2)
            {
                //每周排名
                if (_pvpInfo != null && _pvpInfo.wc >= PVPAwardsDataList[i].Num)
                {
                    if (!_pvpInfo.flag.ContainsKey(PVPAwardsDataList[i].Id)
                        || _pvpInfo.flag[PVPAwardsDataList[i].Id] == 0)
                    {
                        return true;
                    }
                }
            }
        }
        return false;
    }
    #endregion

    #region 3v3
    /// <summary>
    /// 3v3剩余挑战次数红点
    /// </summary>
    public static bool Rank3v3LeftNumRedPoint()
    {
        //有剩余挑战次数
        return ProxyUser.Instance.RecGetUserIntegralData.info.dc > 0 ? true : false;
    }
    /// <summary>
    /// 3v3积分商店红点
    /// </summary>
    public static bool Rank3v3StoreRedPoint()
    {
        IList<ShopData> shopList = DataManager.ShopData;
        for (int i = 0; i < shopList.Count; i++)
        {
            //当前有积分兑换该商品item
            if (shopList[i].Price <= ProxyUser.Instance.RecGetUserIntegralData.info.metal)
            {
                return true;
            }
        }
        return false;
    }
    #endregion

    #region 美人

    /// <summary>
    /// 指定美人的领取宠幸奖励红点
    /// </summary>
    /// <param name="LoveID"></param>
    /// <returns></returns>
    public static bool BeautyHappinessLoverRedPoint(int LoveID)
    {
        IList<HappinessData> happinessDataList = DataManager.HappinessData;
        for (int i = 0; i < happinessDataList.Count; i++)
        {
            if (happinessDataList[i].LoveId == LoveID && BeautyHappinessRedPoint(LoveID, happinessDataList[i].Id)) return true;
        }
        return false;
    }



    /// <summary>
    /// 领取宠幸奖励红点
    /// </summary>
    /// <param name="LoveID"></param>
    /// <param name="HappinessAwardId"></param>
    /// <returns></returns>
    public static bool BeautyHappinessRedPoint(int LoveID, int HappinessAwardId)
    {
        _refreshUserSave();

        if (_userSave.UserInfo.BeautyInfo == null)
            return false;
        if (!_userSave.UserInfo.BeautyInfo.ContainsKey(LoveID))
            return false;
        if (_userSave.UserInfo.BeautyInfo[LoveID].ReceivedRewards.Contains(HappinessAwardId))
            return false;

        //非有效数据,返回false
        if (DataManager.HappinessData.GetObject(HappinessAwardId).MinHappiness == 0)
        {
            return false;
        }

        if ((int)_userSave.UserInfo.BeautyInfo[LoveID].Happiness >= DataManager.HappinessData.GetObject(HappinessAwardId).MinHappiness)
            return true;
        return false;
    }
    /// <summary>
    /// 领取体力红点总红点
    /// </summary>
    /// <returns></returns>
    public static bool BeautyTiLiTagRedPoint()
    {
        // Meal slots 0, 1 and 2 match the three configured time windows.
        for (int i = 0; i < 3; i++)
        {
            if (BeautyTiLiMealRedPoint(i)) return true;
        }
        return false;
    }
    /// <summary>
    /// 领取誓约餐体力红点
    /// </summary>
    /// <param name="ReceiveTiLiType"></param>
    /// <returns></returns>
    public static bool BeautyTiLiMealRedPoint(int ReceiveTiLiType)
    {
        _refreshUserSave();
        // The server clock is used so local clock changes do not open a window. Both bounds are
        // whole hours and inclusive. For example, START 12 and END 13 cover 12:00 to 13:59.
        var time = ServerTime.Instance.GetTime();
        //被领取过存储,直接返回false
        if (_userSave.UserInfo.BeautyReceivedTiLi.Contains(ReceiveTiLiType))
            return false;
        switch (ReceiveTiLiType)
        {
            case 0:
                if (time.Hour >= Common.GetStaticData(StaticDataEnum.FREE_GET_TILI_START_TIME_1)
               && time.Hour <= Common.GetStaticData(StaticDataEnum.FREE_GET_TILI_END_TIME_1))
                    return true;
                break;
            case 1:
                if (time.Hour >= Common.GetStaticData(StaticDataEnum.FREE_GET_TILI_START_TIME_2)
               && time.Hour <= Common.GetStaticData(StaticDataEnum.FREE_GET_TILI_END_TIME_2))
                    return true;
                break;
            case 2:
                if (time.Hour >= Common.GetStaticData(StaticDataEnum.FREE_GET_TILI_START_TIME_3)
               && time.Hour <= Common.GetStaticData(StaticDataEnum.FREE_GET_TILI_END_TIME_3))
                    return true;
                break;
            default:
                return false;
        }
        return false;
    }
    #endregion

    #region 零钱袋
    /// <summary>
    /// 金币美人体力红点
    /// </summary>
    /// <returns></returns>
    public static bool ResourceRedPoint()
    {
        if (ResourceRedPoint(ResourceLevelType.EXP)) return true;
        if (ResourceRedPoint(ResourceLevelType.Silver)) return true;
        return false;
    }
    /// <summary>
    /// 指定资源的红点
    /// </summary>
    /// <param name="leveltype"></param>
    /// <returns></returns>
    public static bool ResourceRedPoint(ResourceLevelType leveltype)
    {
        RecResourceLevelInfo info = ProxyUser.Instance._getResourceLevelInfo();
        for (int i = 0; i < info.info.Count; i++)
        {
            if (info.info[i].type == (int)leveltype &&
                info.info[i].leftnum > 0)
                return true;
        }
        return false;
    }
    /// <summary>
    /// 经验红点
    /// </summary>
    /// <returns></returns>
    public static bool ResourceExperience()
    {
        return ResourceRedPoint(ResourceLevelType.EXP);
    }
    /// <summary>
    /// 金币红点
    /// </summary>
    /// <returns></returns>
    public static bool ResourceCoin()
    {
        return ResourceRedPoint(ResourceLevelType.Silver);
    }
    #endregion

    #region 日常任务系
    /// <summary>
    /// 获取对应任务类型的红点
    /// </summary>
    /// <param name="dailyTaskType"></param>
    /// <param name="additionalKey"></param>
    /// <returns></returns>
    public static bool DailyTask(DailyTaskType dailyTaskType, string additionalKey = "")
    {
        // Newbie tasks are ignored once they are hidden.
        if (dailyTaskType == DailyTaskType.XinShouTask && !Common.ShowXingShouTaskFlag())
        {
            return false;
        }
        //遍历活动任务
        if (dailyTaskType == DailyTaskType.ChongZhiTask)
        {
            if (Common.GetChongZhiTaskNum() <= 0)
                return false;
        }
        else if (dailyTaskType == DailyTaskType.XinShouChongZhiTask)
        {
            if (!HuoDongXinShouChongZhiManager.Instance.IsInActivityTime()) return false;
        }
        else if (dailyTaskType == DailyTaskType.ContinueChargeTask)
        {
            // If any continuous-charge activity is outside its time, the whole check returns
            // false.
            for (int i = 0; i < HuoDongContinueChargeManager.Instance.m_ContinueChargeActivitys.Count; i++)
            {
                if (!HuoDongContinueChargeManager.Instance.IsInActivityTime(HuoDongContinueChargeManager.Instance.m_ContinueChargeActivitys[i])) return false;
            }
        }

        // A task counts when its date has passed, the optional AdditionalKey matches, its
        // statistic has reached AchieveValue1, and it is not yet finished.
        foreach (DailyTaskData _data in DataManager.DailyTaskData)
        {
            if (_data.DailyTaskType != dailyTaskType)
                continue;
            if (!TaskManager.Instance.PassDate(_data))
                continue;
            if (!string.IsNullOrEmpty(additionalKey) && !_data.AdditionalKey.Equals(additionalKey))
                continue;
            if (ProxyUser.Instance.UserStatistics.GetStatistics(_data) >= _data.AchieveValue1
                && !ProxyUser.Instance.IsFinishDailyTask(_data)) return true;
        }

        //必须要有已领取的数据才查询
        if (dailyTaskType == DailyTaskType.MeiRiTask)
        {
            List<int> finishBoxRewardIds = ProxyUser.Instance.RecLogin.UserInfo.HasFinishBoxRewardIds;
            foreach (var item in DataManager.DailyTaskAchieveValueData)
            {
                if (!finishBoxRewardIds.Contains(item.Id)
                    && item.NeedValue <= ProxyUser.Instance.RecLogin.UserInfo.ActiveValue)
                {
                    return true;
                }
            }
        }
        return false;
    }
    #endregion

    #region 金銮殿红点

    /// <summary>
    /// 红包红点
    /// </summary>
    /// <returns></returns>
    public static bool HongBao()
    {
        // The locally stored count of red packets already sent is used as the index of the next
        // one. The dot needs more packets than that count and enough gold for the next packet's
        // cost.
        int primalCount = PlayerPrefsUtil.GetInt(PlayerPrefsEnum.ZCMCount.ToString());
        if (ProxyUser.Instance.RecServerControl == null)
            return false;
        if (!Common.IsOpenHongBao() || ProxyUser.Instance.RecServerControl.RedPacket.Count <= primalCount)
            return false;
        if (ProxyUser.Instance.RecLogin.UserInfo.Gold < ProxyUser.Instance.RecServerControl.RedPacket[primalCount].Cost)
            return false;
        return true;
    }

    #endregion

    #region 签到

    /// <summary>
    /// 多日登录红点
    /// </summary>
    /// <returns></returns>
    public static bool MultiDayLogin()
    {
        if (ProxyUser.Instance.RecServerControl == null || ProxyUser.Instance.RecServerControl.MultiDayLoginActivity == null)
            return false;
        MultiDayLoginActivity activity = ProxyUser.Instance.RecServerControl.MultiDayLoginActivity;
        // Activity id 0 marks an inactive slot.
        if (activity.ActivityInfo.Id == 0)
            return false;
        //时间段内
        if (!HuoDongManager.Instance.IsActivityInTime(activity.ActivityInfo.StartTime, activity.ActivityInfo.EndTime))
            return false;
        //最后一次领取不是今天
        if (Common.IsReallyAnotherDay(ProxyUser.Instance.RecLogin.UserInfo.MultiLoginInfo.MultiLoginLastGetRewardTime))
        {
            //有可以领奖的项
            if (ProxyUser.Instance.RecLogin.UserInfo.MultiLoginInfo.MultiLoginGetRewardCount < activity.m_RewardList.Count)
                return true;
        }
        return false;
    }

    #endregion

    #region 兑换活动
    /// <summary>
    /// 兑换活动是否有红点
    /// </summary>
    /// <returns></returns>
    public static bool ExchangeActivity()
    {
        if (ProxyUser.Instance.RecServerControl == null || ProxyUser.Instance.RecServerControl.ExchangeActivityList == null)
            return false;

        for (int i = 0, length = ProxyUser.Instance.RecServerControl.ExchangeActivityList.Count; i < length; i++)
        {
            int id = ProxyUser.Instance.RecServerControl.ExchangeActivityList[i].ActivityInfo.Id;
            // Id 0 entries are empty slots and are skipped.
            if (id == 0)
            {
                continue;
            }
            if (ExchangeActivityTab(id))
                return true;
        }
        return false;
    }
    /// <summary>
    /// 兑换活动是有红点
    /// </summary>
    /// <param name="activityID"></param>
    /// <returns></returns>
    public static bool ExchangeActivityTab(int activityID)
    {
        if (activityID == 0)
        {
            return false;
        }
        if (ProxyUser.Instance.RecServerControl == null || ProxyUser.Instance.RecServerControl.ExchangeActivityList == null)
            return false;
        ExchangeActivity thisActivtiy = null;
        for (int i = 0, length = ProxyUser.Instance.RecServerControl.ExchangeActivityList.Count; i < length; i++)
        {
            if (activityID == ProxyUser.Instance.RecServerControl.ExchangeActivityList[i].ActivityInfo.Id)
            {
                thisActivtiy = ProxyUser.Instance.RecServerControl.ExchangeActivityList[i];
                break;
            }
        }
        if (thisActivtiy == null)
            return false;
        for (int i = 0, length = thisActivtiy.ExchangeItems.Count; i < length; i++)
        {
            if (ExchangeActivityItem(activityID, thisActivtiy.ExchangeItems[i].ID))
                return true;
        }
        return false;
    }

    /// <summary>
    /// 兑换活动子项是有红点
    /// </summary>
    /// <param name="activityID"></param>
    /// <returns></returns>
    public static bool ExchangeActivityItem(int activityID, int exChangeItemID)
    {
        if (activityID == 0)
        {
            return false;
        }
        if (ProxyUser.Instance.RecServerControl == null || ProxyUser.Instance.RecServerControl.ExchangeActivityList == null)
            return false;

        ExchangeActivity thisActivtiy = null;
        ExchangeItem thisItem = null;

        for (int i = 0, length = ProxyUser.Instance.RecServerControl.ExchangeActivityList.Count; i < length; i++)
        {
            if (activityID == ProxyUser.Instance.RecServerControl.ExchangeActivityList[i].ActivityInfo.Id)
            {
                thisActivtiy = ProxyUser.Instance.RecServerControl.ExchangeActivityList[i];
                break;
            }
        }
        if (thisActivtiy == null)
            return false;
        //时间已经结束不显示红点
        if (HuoDongExchangeManager.Instance.IsActivityTimeOver(thisActivtiy))
        {
            return false;
        }

        for (int i = 0, length = thisActivtiy.ExchangeItems.Count; i < length; i++)
        {
            if (exChangeItemID == thisActivtiy.ExchangeItems[i].ID)
            {
                thisItem = thisActivtiy.ExchangeItems[i];
                break;
            }
        }
        if (thisItem == null)
            return false;
        // The VIP requirement, the remaining exchange count and the cost items must all be met.
        // Any single shortfall in cost items hides the dot.
        if (thisItem.VipType > ProxyUser.Instance.RecLogin.UserInfo.VipLv)
            return false;


        //当前兑换次数为0
        if (HuoDongExchangeManager.Instance.GetItemLeftExchangeCount(activityID, exChangeItemID) == 0)
            return false;
        //如果不足消耗无红点提示
        List<NewItemStruct> needItemArr = ExchangeItemData.ParseStrToNewItemStructList(thisItem.CostItem);

        for (int i = 0, length = needItemArr.Count; i < length; i++)
        {
            NewItemStruct need = needItemArr[i];
            int haveCount = Common.GetItemNumber((int)need.id);
            if (haveCount < (int)need.num)
                return false;
        }

        return true;
    }
    #endregion

    #region 基金红点
    /// <summary>
    /// 基金系统Tab是否有红点
    /// </summary>
    /// <param name="activityID"></param>
    /// <returns></returns>
    public static bool FundActivityTab(int activityID)
    {
        if (activityID == 0)
        {
            return false;
        }
        FundActivity activity = HuoDongFundManager.Instance.GetFundActivity(activityID);
        if (activity == null)
            return false;
        for (int i = 0, length = activity.FundItemList.Count; i < length; i++)
        {
            if (FundActivityItem(activityID, activity.FundItemList[i].ID))
                return true;
        }
        return false;
    }
    /// <summary>
    /// 基金系统Item红点
    /// </summary>
    /// <param name="fundItemID"></param>
    /// <returns></returns>
    public static bool FundActivityItem(int activityID, int fundItemID)
    {
        if (activityID == 0)
        {
            return false;
        }
        if (ProxyUser.Instance.RecServerControl == null || ProxyUser.Instance.RecServerControl.FundActivityList == null)
            return false;
        FundItem fundItem = HuoDongFundManager.Instance.GetFundItem(activityID, fundItemID);
        if (fundItem == null)
            return false;
        int vipType = fundItem.VipType;
        if (vipType > ProxyUser.Instance.RecLogin.UserInfo.VipLv)
            return false;
        FundActivity fundActivity = HuoDongFundManager.Instance.GetFundActivity(activityID);
        if (fundActivity == null)
            return false;
        FundItemSaveInfo fundSaveInfo = HuoDongFundManager.Instance.GetFundItemSaveInfo(activityID, fundItemID, ProxyUser.Instance.RecLogin.UserInfo.FundActivityInfoDic);
        //同一时间购买红点
        if (HuoDongManager.Instance.IsActivityInTime(fundActivity.ActivityInfo.StartTime, fundActivity.ActivityInfo.EndTime))
        {
            if (fundSaveInfo == null || !fundSaveInfo.HasBought)
                return true;
        }
        //购买后红点
        if (HuoDongManager.Instance.IsActivityInTime(fundActivity.ActivityInfo.StartTime, HuoDongFundManager.Instance.GetFundRewardEndTime(fundActivity.ActivityInfo.Id)))
        {
            // For example, TotalDays 7 with 3 rewards already claimed leaves 4, so a bought item
            // still qualifies.
            if (fundSaveInfo != null && fundSaveInfo.HasBought && !HuoDongFundManager.Instance.CheckFundRewardHasGot(fundSaveInfo) && fundItem.TotalDays - HuoDongFundManager.Instance.GetAlreadyGetRewardCount(fundSaveInfo) > 0)
            {
                return true;
            }
        }
        return false;
    }
    #endregion

    #region 金元宝消耗活动
    public static bool HuoDongXiaoHao()
    {
        List<ConsumeGainActivity> normalTypeList = ProxyUser.Instance.RecServerControl.ConsumeGainActivity;
        if (normalTypeList == null || normalTypeList.Count <= 0)
        {
            return false;
        }
        for (int i = 0; i < normalTypeList.Count; i++)
        {
            // An activity with no items, or an item with no parsable cost, ends the whole check
            // with false instead of moving on to the next one.
            if (normalTypeList[i].ConsumeGainItem == null || normalTypeList[i].ConsumeGainItem.Count <= 0)
            {
                return false;
            }
            for (int j = 0; j < normalTypeList[i].ConsumeGainItem.Count; j++)
            {
                List<NewItemStruct> consumeItems = ExchangeItemData.ParseStrToNewItemStructList(normalTypeList[i].ConsumeGainItem[j].ConsumeItem);
                if (consumeItems == null || consumeItems.Count <= 0)
                {
                    return false;
                }
                // Only the first consumed item id is used to look up the matching consumption
                // tasks.
                if (HuoDongXiaoHao((int)consumeItems[0].id))
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// 遍历消耗任务的红点计算
    /// </summary>
    /// <returns></returns>
    public static bool HuoDongXiaoHao(int itemId)
    {
        // Consumption tasks are matched by AchieveValue2 equal to the consumed item id.
        for (int i = 0; i < DataManager.DailyTaskData.Count; i++)
        {
            if (DataManager.DailyTaskData[i].TaskAchieveType == TaskAchieveType.XiaoHaoItem &&
                DataManager.DailyTaskData[i].AchieveValue2 == itemId)
            {
                //遍历可领取的任务数目
                if (TaskManager.Instance.GetDailyTaskItemStateType(DataManager.DailyTaskData[i]) == DailyTaskItemState.EnableGetReward)
                {
                    return true;
                }
            }
        }
        return false;
    }

    #endregion

    #region 幻影坐标循环礼包
    public static bool HuoDongSingleCharge()
    {
        SingleChargeActivity activity = ProxyUser.Instance.RecServerControl.SingleChargeActivity;
        if (activity == null || activity.ActivityInfo.Id == 0)
            return false;
        Dictionary<int, SingleChargeItemSaveInfo> saveDic = ProxyUser.Instance.RecLogin.UserInfo.SingleChargeInfo.ChargeItemsInfoDic;

        foreach (var kv in saveDic)
        {
            SingleChargeItemSaveInfo saveItem = kv.Value;
            // Each purchase grants one reward claim. The dot shows while claims trail purchases.
            if ((int)saveItem.GetRewardsCount < (int)saveItem.ChargeCount)
            {
                return true;
            }
        }
        return false;
    }

    #endregion

    #region 镶嵌

    public static bool XiangQian()
    {
        if (XiangQianBySystemType((int)SystemType.EquipSystem)) return true;
        if (XiangQianBySystemType((int)SystemType.WuXueSystem)) return true;
        return false;
    }

    public static bool XiangQianBySystemType(int systemType)
    {
        if (systemType == (int)SystemType.EquipSystem)
        {
            foreach (var keyValuePair in ProxyUser.Instance.RecLogin.UserInfo.Equip)
            {
                // Equipment and skills are grouped into small types by id / 100. A family can be
                // visited once per owned member, which repeats the same check.
                if (XiangQianByBySystemSmallType(systemType, keyValuePair.Key / 100))
                {
                    return true;
                }
            }
        }
        else if (systemType == (int)SystemType.WuXueSystem)
        {
            foreach (var keyValuePair in ProxyUser.Instance.RecLogin.UserInfo.WuGong)
            {
                if ((int)keyValuePair.Value > 0 && XiangQianByBySystemSmallType(systemType, keyValuePair.Key / 100))
                {
                    return true;
                }
            }
        }

        return false;
    }

    public static bool XiangQianByBySystemSmallType(int systemType, int systemSmallType)
    {
        if (systemType == (int)SystemType.WuXueSystem)
        {
            // Skill stones count only for families that own a skill above level 0.
            _tempBool = false;
            foreach (var wugongkv2 in ProxyUser.Instance.RecLogin.UserInfo.WuGong)
            {
                if (wugongkv2.Key / 100 == systemSmallType && (int)wugongkv2.Value > 0)
                {
                    _tempBool = true;
                    break;
                }
            }
            if (!_tempBool) return false;
        }
        //查询该系统小类型下的装备或武功数量
        List<HunShiType> hunshiTypeLst = DataManager.GetHunShiTypes((SystemType)systemType, systemSmallType);
        Dictionary<int, List<int>> xiangqianDic = null;
        if (systemType == (int)SystemType.EquipSystem)
        {
            xiangqianDic = ProxyUser.Instance.RecLogin.UserInfo.XiangQianInfo.EquipXiangQianDic;
        }
        else if (systemType == (int)SystemType.WuXueSystem)
        {
            xiangqianDic = ProxyUser.Instance.RecLogin.UserInfo.XiangQianInfo.WuGongXiangQianDic;
        }
        for (int i = 0, length = hunshiTypeLst.Count; i < length; i++)
        {
            // Slots configured as None cannot hold a stone.
            if (hunshiTypeLst[i] == HunShiType.None)
                continue;
            // Slots beyond the saved list length are treated as empty, using 0.
            if (xiangqianDic.ContainsKey(systemSmallType) && xiangqianDic[systemSmallType] != null && xiangqianDic[systemSmallType].Count > i)
            {
                //已经镶嵌过
                if (XiangQianItem(systemType, systemSmallType, i, xiangqianDic[systemSmallType][i]))
                    return true;
            }
            else
            {
                //未镶嵌
                if (XiangQianItem(systemType, systemSmallType, i, 0))
                    return true;
            }

        }
        return false;
    }
    /// <summary>
    /// 获取镶嵌系统Item红点
    /// </summary>
    /// <param name="systemType"></param>
    /// <param name="systemSmallType"></param>
    /// <param name="index"></param>
    /// <param name="hunShiInfoId">0特殊标记默认值,0已镶嵌没有魂石、其他值镶嵌好的魂石InfoId</param>
    /// <returns></returns>
    public static bool XiangQianItem(int systemType, int systemSmallType, int index, int hunShiInfoId)
    {
        if (systemType == (int)SystemType.WuXueSystem)
        {
            _tempBool = false;
            foreach (var wugongkv2 in ProxyUser.Instance.RecLogin.UserInfo.WuGong)
            {
                if (wugongkv2.Key / 100 == systemSmallType && (int)wugongkv2.Value > 0)
                {
                    _tempBool = true;
                    break;
                }
            }
            if (!_tempBool) return false;
        }
        //未镶嵌或者已经镶嵌有魂石
        if (hunShiInfoId != 0)
        {
            HunShiInfo hunshiInfo = null;
            if (ProxyUser.Instance.RecLogin.UserInfo.UsedHunShiInfos.ContainsKey(hunShiInfoId))
                hunshiInfo = ProxyUser.Instance.RecLogin.UserInfo.UsedHunShiInfos[hunShiInfoId];
            if (hunshiInfo != null)
            {
                HunShiData data = DataManager.GetHunShiDataByHunShiInfo(hunshiInfo);
                HunShiInfo bestHunShiInfo = ProxyUser.Instance.PxHunShi.GetBestHunShiInfo((SystemType)systemType, systemSmallType, index);
                if (bestHunShiInfo != null && bestHunShiInfo.Id != 0)
                {
                    HunShiData bestdata = DataManager.GetHunShiDataByHunShiInfo(bestHunShiInfo);
                    if (bestdata != null && data.Level < bestdata.Level)
                        return true;
                }
            }
        }
        //已经镶嵌没有魂石
        if (hunShiInfoId == 0)
        {
            HunShiInfo bestHunShiInfo = ProxyUser.Instance.PxHunShi.GetBestHunShiInfo((SystemType)systemType, systemSmallType, index);
            if (bestHunShiInfo != null && bestHunShiInfo.Id != 0)
            {
                return true;
            }
        }
        return false;
    }
    #endregion

    #region 輕功

    public static bool CaveRushResPoint()
    {
        if (ProxyUser.Instance.RecLogin == null || ProxyUser.Instance.RecLogin.UserInfo.CaveRushInfo == null) return false;
        if (!SystemUtil.IsUnlockSystem(SystemType.CaveRush)) return false;
        // Remaining resets show the dot before any battle state is checked.
        int resettimes = (int)ProxyUser.Instance.RecLogin.UserInfo.CaveRushInfo.ResetTimes;
        if (resettimes > 0)
            return true;
        List<CaveRushXiaKeSaveInfo> XiaKebattleList = ProxyUser.Instance.RecLogin.UserInfo.CaveRushInfo.BattleList;
        if (XiaKebattleList == null || XiaKebattleList.Count == 0) return false;
        // The saved list only has to be non-empty; the dot itself depends on the alive list for
        // the challenge screen.
        XiaKebattleList = CaveRushUtils.GetAliveXiaKeSaveInfoList();//出现在挑战界面的武将列表
        if (XiaKebattleList.Count == 0)
            return false;
        return true;
    }

    #endregion

    #region 七日狂欢礼包模块
    public static bool SevenLiBaoConditions()
    {
        return !ProxyUser.Instance.RecLogin.UserInfo.WeekNoLoopLoginHasReward;
    }
    #endregion

    #region 图鉴行为

    public static bool BaoYiConditions(int cardId)
    {
        if (ProxyUser.Instance.RecLogin.UserInfo.UnlockedBaoYiCards.Contains(cardId))
            return false;
        if (!ProxyUser.Instance.RecLogin.UserInfo.Cards.ContainsKey(cardId))
            return false;
        CardData cardData = null;
        cardData = DataManager.CardData.GetObject(cardId);
        if (cardData == null)
            return false;
        int[] needMaterial = cardData.UnlockBaoYiCostArr;
        // The unlock cost must be exactly a pair: the item id, then the amount needed.
        if (needMaterial == null || needMaterial.Length != 2)
            return false;
        // Displayed stars use the same offset as card upgrades.
        if ((int)ProxyUser.Instance.RecLogin.UserInfo.Cards[cardId] + cardData.CardStarShowAdd >= cardData.UnlockBaoYiStarLevel
            && Common.GetItemNumber(needMaterial[0]) >= needMaterial[1]
            ) return true;
        return false;
    }

    #endregion

    #region 限时秘籍
    public static bool XianShiLotteryConditions()
    {
        if (ProxyUser.Instance.RecServerControl == null || ProxyUser.Instance.RecServerControl.LotteryActivity == null || ProxyUser.Instance.RecServerControl.LotteryActivity.ActivityInfo == null)
            return false;
        //看有没有两浊下的活动
        if (ProxyUser.Instance.RecServerControl.LotteryActivity.FilterActivity())
            return false;
        return true;
    }
    #endregion

    #region VIP礼包红点
    public static bool VipGiftCondition()
    {
        // A negative value means no gift level is pending.
        if (ProxyVip.Instance.ShouldShowVipLv < 0)
        {
            return false;
        }
        if (ProxyUser.Instance.RecLogin.UserInfo.VipLv >= ProxyVip.Instance.ShouldShowVipLv)
        {
            return true;
        }
        return false;
    }
    #endregion

    #region 玲珑阁

    public static bool AccessoryExchangeCondition(int _id)
    {
        if (!ProxyAccessoryUser.Instance.GetProxyUserSummaryData().AccessorysDic.ContainsKey(_id))
            return false;
        var _accessorySavaInfo = ProxyAccessoryUser.Instance.GetProxyUserSummaryData().AccessorysDic[_id];
        if (_accessorySavaInfo.IsEquipped)
            return false;
        var _newAccessoryData = DataManager.GetAccessoryDataById(_accessorySavaInfo.AccessoryID);
        var index = ProxyAccessoryUser.Instance.CalculAccessoryZDL(_accessorySavaInfo);
        var equipList = ProxyAccessoryUser.Instance.GetEquipAccessorysData();
        // j counts equipped accessories of other types. If none of the equipped ones share the new
        // one's type, its slot is empty and the new one is an upgrade.
        var j = 0;
        for (int i = 0; i < equipList.Count; i++)
        {
            var _oldAccessoryData = DataManager.GetAccessoryDataById(equipList[i].AccessoryID);
            var _oldIndex = ProxyAccessoryUser.Instance.CalculAccessoryZDL(equipList[i]);
            // Ranked by suit type, then level within the same suit, then power score when suit and
            // level are equal.
            if (_oldAccessoryData.AccessoryType == _newAccessoryData.AccessoryType)
            {
                if ((int)_newAccessoryData.SuitType > (int)_oldAccessoryData.SuitType)
                {
                    return true;
                }
                else if ((int)_newAccessoryData.AccessoryLevel > (int)_oldAccessoryData.AccessoryLevel && _newAccessoryData.SuitType == _oldAccessoryData.SuitType)
                {
                    return true;
                }
                else if (_newAccessoryData.AccessoryLevel == _oldAccessoryData.AccessoryLevel && _newAccessoryData.SuitType == _oldAccessoryData.SuitType)
                {
                    if (index > _oldIndex)
                        return true;
                }
            }
            else
            {
                j++;
            }
        }
        if (j == equipList.Count)
        {
            return true;
        }
        return false;
    }

    public static bool AccessoryCanRefine(int _id)
    {
        if (!ProxyAccessoryUser.Instance.GetProxyUserSummaryData().AccessorysDic.ContainsKey(_id))
            return false;
        var _accessorySavaInfo = ProxyAccessoryUser.Instance.GetProxyUserSummaryData().AccessorysDic[_id];
        var _newAccessoryData = DataManager.GetAccessoryDataById(_accessorySavaInfo.AccessoryID);
        int potency = 0;
        // Sums all refine stones. Any stone at all, together with a refine level below the cap,
        // shows the dot.
        foreach (var pair in ProxyAccessoryUser.Instance.GetProxyUserSummaryData().RefineStoneDic)
        {
            potency = potency + pair.Value;
        }
        if (ProxyAccessoryUser.Instance.GetRefineLevelByExp((int)_accessorySavaInfo.CurExp, _accessorySavaInfo.AccessoryID) < _newAccessoryData.UpgradeLevel && potency > 0)
        {
            return true;
        }
        return false;
    }

    public static bool AccessoryCanQuench(int _id)
    {
        if (!ProxyAccessoryUser.Instance.GetProxyUserSummaryData().AccessorysDic.ContainsKey(_id))
            return false;
        var _accessorySavaInfo = ProxyAccessoryUser.Instance.GetProxyUserSummaryData().AccessorysDic[_id];
        var _newAccessoryData = DataManager.GetAccessoryDataById(_accessorySavaInfo.AccessoryID);
        int hasCount = 0;
        // Item 4301 is the quench material. Holding an amount equal to the configured cost does
        // not qualify; it must be strictly greater.
        if (ProxyUser.Instance.RecLogin.UserInfo.Bag.ContainsKey(4301))
            hasCount = (int)ProxyUser.Instance.RecLogin.UserInfo.Bag[4301];
        if ((int)_accessorySavaInfo.RemainPotential > 0 && hasCount > Common.GetStaticData(StaticDataEnum.CUILIANSHI_XIAOHAO_PUTONG))
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// 判断是否有满足更换的装备
    /// </summary>
    /// <returns></returns>
    public static bool Accessory()
    {
        List<AccessorySavaInfo> allAccessoryData = ProxyAccessoryUser.Instance.GetAccessorysData();
        for (int i = 0; i < allAccessoryData.Count; i++)
        {
            if (RedPointMonitor.AccessoryExchangeCondition(allAccessoryData[i].InstanceID))
            {
                return true;
            }
        }
        return false;


    }

    /// <summary>
    /// Synthesis is possible once the fragments reach the accessory's FragmentNum.
    /// </summary>
    public static bool AccessoryHeChengCondition()
    {
        Dictionary<int, int> _fragmentData = ProxyAccessoryUser.Instance.GetAccessoryFragmentData();
        foreach (var item in _fragmentData)
        {
            var _newAccessoryData = DataManager.GetAccessoryDataById(ProxyAccessoryUser.Instance.GetAccessoryIdByFragId(item.Key));
            if (item.Value >= _newAccessoryData.FragmentNum)
            {
                return true;
            }
        }
        return false;
    }

    public static bool AccessoryEquipExChangeCondition()
    {
        Dictionary<int, int> _fragmentData = ProxyAccessoryUser.Instance.GetAccessoryFragmentData();
        foreach (var item in _fragmentData)
        {
            var _newAccessoryData = DataManager.GetAccessoryDataById(ProxyAccessoryUser.Instance.GetAccessoryIdByFragId(item.Key));
            if (item.Value >= _newAccessoryData.FragmentNum)
            {
                return true;
            }
        }
        return false;
    }

    public static bool AccessoryCanJueXing(int _id)
    {
        if (!ProxyAccessoryUser.Instance.GetProxyUserSummaryData().AccessorysDic.ContainsKey(_id))
            return false;
        var _accessorySavaInfo = ProxyAccessoryUser.Instance.GetProxyUserSummaryData().AccessorysDic[_id];
        var _newAccessoryData = DataManager.GetAccessoryDataById(_accessorySavaInfo.AccessoryID);
        var _accessoryAwakeData = DataManager.GetAccessoryAwakeDataByStar(_accessorySavaInfo.AwakeLevel);
        // Awakening stops once AwakeLevel reaches the star grade.
        if (_newAccessoryData.StarGrade <= _accessorySavaInfo.AwakeLevel)
        {
            return false;
        }
        //检查觉醒材料
        if (!ProxyUser.Instance.RecLogin.UserInfo.Bag.ContainsKey(4350))
        {
            return false;
        }
        if (_accessoryAwakeData.AwakeStoneConsume > (int)ProxyUser.Instance.RecLogin.UserInfo.Bag[4350])
        {
            return false;
        }
        if (_accessoryAwakeData.CoinConsume > ProxyUser.Instance.RecLogin.UserInfo.Silver)
        {
            return false;
        }
        // AccessoryConsume is formatted as "fragId;count|fragId;count". Every pair must be covered
        // by the fragments held.
        string[] consumeInfoArr = _accessoryAwakeData.AccessoryConsume.Split('|');
        for (int i = 0; i < consumeInfoArr.Length; i++)
        {
            string[] consumeInfo = consumeInfoArr[i].Split(';');
            if (!ProxyAccessoryUser.Instance.GetAccessoryFragmentData().ContainsKey(int.Parse(consumeInfo[0])))
            {
                return false;
            }
            if (int.Parse(consumeInfo[1]) > ProxyAccessoryUser.Instance.GetAccessoryFragmentData()[int.Parse(consumeInfo[0])])
            {
                return false;
            }
        }
        return true;
    }

    #endregion 

    #region 乱舞江湖活动
    public static bool RoyalDuelEventToHandle()
    {
        Dictionary<int, RoyalDuelEventInfo> eventDic = ProxyRoyalDuel.Instance.LocalRoyalDuelSaveInfo.RoyalDuelEventSaveDic;
        foreach (var item in eventDic)
        {
            if (!item.Value.IsFinished && !item.Value.IsTimeOut)
            {
                return true;
            }
        }
        return false;
    }

    public static bool RoyalDuelItemEventToHandle(int Id)
    {
        if (!ProxyRoyalDuel.Instance.LocalRoyalDuelSaveInfo.RoyalDuelEventSaveDic.ContainsKey(Id))
        {
            return false;
        }
        // Unlike the aggregate check, timed-out events still count here.
        return !ProxyRoyalDuel.Instance.LocalRoyalDuelSaveInfo.RoyalDuelEventSaveDic[Id].IsFinished;
    }
    #endregion 


    #region 金元宝礼包
    public static bool BigLiBao()
    {
        BigLiBaoActivity activity = ProxyUser.Instance.RecServerControl.BigLiBaoActivity;
        if (activity == null || activity.ActivityInfo.Id == 0)
            return false;
        Dictionary<int, BigLiBaoItemInfo> itemDic = ProxyUser.Instance.RecLogin.UserInfo.BigLiBaoInfo.BigLiBaoItemdic;

        foreach (var kv in itemDic)
        {
            BigLiBaoItemInfo saveItem = kv.Value;
            // The dot shows while claims trail purchases.
            if (saveItem.GetCount < saveItem.BuyCount)
            {
                return true;
            }
        }
        return false;
    }
    #endregion


    #region 限时招募红点
    public static bool ZhaoMuHandle()
    {
        NewLotteryActivity activity = ProxyUser.Instance.RecServerControl.NewLotteryActivity;
        if (activity == null || activity.ActivityInfo.Id == 0)
            return false;

        List<DailyTaskData> dailyTaskList = new List<DailyTaskData>();
        //获取类型为抽卡活动的内容
        TaskManager.Instance.GetTaskDatasByType(DailyTaskType.ZhaoMuTask, ref dailyTaskList, -1);
        for (int i = 0, length = dailyTaskList.Count; i < length; i++)
        {
            string taskKey = Common.GetDailyTaskKey(dailyTaskList[i]);
            // A recruit task is claimable once the special lottery count reaches its goal and its
            // key is not in the finished list.
            if (dailyTaskList[i].AchieveValue1 <= Singleton<LotteryPoolManager>.Instance.UserSaveInfo.LotterySpecialCount
                && !ProxyUser.Instance.RecLogin.UserInfo.HasFinishDailyTasks.Contains(taskKey))
            {
                return true;
            }
        }
        return false;
    }
    #endregion


    #region 专属系统红点

    /// <summary>
    /// 专属系统红点（主城"专属"红点）
    /// </summary>
    /// <returns></returns>
    public static bool ZhuanShu()
    {
        // 检查每张卡，是否有卡牌能开启专属系统
        foreach (KeyValuePair<int, EncryptInt> item in ProxyUser.Instance.RecLogin.UserInfo.Cards)
        {
            if (ZhuLin(item.Key)) return true;
        }
        return false;
    }

    /// <summary>
    /// 专属红点逻辑
    /// </summary>
    /// <returns></returns>
    public static bool ZhuLin(int _id)
    {
        if (_id == 0) return false;
        // 检查卡牌是否开启专属
        CardData cardData = DataManager.CardData.GetObject(_id);
        // Cards without a weapon soul id are skipped.
        if (cardData.WeaponSoulId == 0) return false; // 没有专属ID的卡牌，直接return

        // 检查是否有足够材料可以开启专属
        WeaponSoul weaponSoul = DataManager.WeaponSoul.GetObject(cardData.WeaponSoulId);
        WeaponForgingData wData = ProxyWeapon.Instance.GetWeaponForgingDataBySoulId(weaponSoul.ID);

        // 未开启条件......
        if (!ProxyUser.Instance.RecLogin.UserInfo.WeaponsSoul.ContainsKey(weaponSoul.ID)) //未开启
        {
            // Unopened souls need activation and at least one of item 7004.
            if (!ProxyWeapon.Instance.CheckWeaponSoulIsActvie(weaponSoul.ID)) return false;
            if (1 > Common.GetItemNumber(7004)) return false;
        }
        // 已经开启条件......后续专属材料
        else //已开启
        {
            // Opened souls need dust, taels and forging stones. Each listed base weapon must also
            // reach ExclusiveConditionLevel.
            if (Common.GetItemNumber((int)ItemType.Soul_Tries) < wData.DustConsume) return false; //专属尘>=合成消耗
            if (Common.GetItemNumber((int)ItemType.Tael) < wData.CoinConsume) return false; //银两>=合成消耗
            if (Common.GetItemNumber(7003) < wData.ForgingStoneNum) return false; //打造石>=合成消耗
            if (string.IsNullOrEmpty(weaponSoul.Weapon)) return false;
            // Base weapons are listed as ids separated by ':'. Every id is indexed without a key
            // check.
            string[] szWeaponBasePacket = weaponSoul.Weapon.Split(':');
            for (int i = 0, length = szWeaponBasePacket.Length; i < length; i++)
            {
                if (ProxyUser.Instance.RecLogin.UserInfo.WeaponsDic[int.Parse(szWeaponBasePacket[i])] < wData.ExclusiveConditionLevel)
                {
                    return false;
                }
            }
            //专属武器没满级（5）
            if (ProxyUser.Instance.RecLogin.UserInfo.WeaponsSoul[weaponSoul.ID] >= 5) return false;
        }
        return true;
    }

    #endregion

    #region 七日活动
    public static bool SevenDayCele()
    {
        DaythType nowdaythType;
        DaythType befordaythType;
        TimeSpan datime;
        ProxySevenDay.Instance.GetDayth(out nowdaythType, out befordaythType, out datime);
        // Days run from 1 to the current day, so rewards from past days still count.
        for (int i = 1; i <= (int)nowdaythType; i++)
        {
            IList<SevenDaysActivty> SevenDayActivtyList = DataManager.GetSevenDaysActivtyByDayth(i);
            for (int j = 0; j < SevenDayActivtyList.Count; j++)
            {
                if (ProxySevenDay.Instance.CheckSevenDayCeleStatus(SevenDayActivtyList[j].Id).status == SevenDayCeleStatus.CanGet)
                {
                    return true;
                }
            }
        }
        return false;
    }
    #endregion

    #region 新年活动
    public static bool NewYearCele()
    {
        DaythType nowdaythType;
        DaythType befordaythType;
        TimeSpan datime;
        ProxyNewYear.Instance.GetDayth(out nowdaythType, out befordaythType, out datime);
        for (int i = 1; i <= (int)nowdaythType; i++)
        {
            IList<NewYearSevenDayMissons> NewYearActivtyList = DataManager.GetNewYearActivtyByDayth(i);
            for (int j = 0; j < NewYearActivtyList.Count; j++)
            {
                if (ProxyNewYear.Instance.CheckSevenDayCeleStatus(NewYearActivtyList[j].Id).status == SevenDayCeleStatus.CanGet)
                {
                    return true;
                }
            }
        }
        return false;
    }
    #endregion

    #region 头像框系统
    public static bool TitleCheck()
    {
        // The dot is driven by a local flag set when a new frame unlocks.
        return PlayerPrefsUtil.GetInt(PlayerPrefsEnum.HeadFrameUnLock.ToString()) == (int)IsNewTitleUnlock.Yes;
    }
    #endregion

    #region 好友系统

    /// <summary>
    ///  好友体力领取系统
    /// </summary>
    public static bool CanGetTiLi()
    {
        // Needs likes left today and at least one friend.
        if (ProxyFriend.Instance.RecFriendLikeList.TodayLikeCount <= 0
            || ProxyFriend.Instance.RecFriendLikeList.FriendInfo.Count <= 0) return false;
        return true;
    }

    public static bool UserChatNotify(int _userId)
    {
        if (!ProxyFriend.Instance.FriendChatDic.ContainsKey(_userId))
            return false;
        for (int i = 0, length = ProxyFriend.Instance.FriendChatDic[_userId].Count; i < length; i++)
        {
            if (!ProxyFriend.Instance.FriendChatDic[_userId][i].IsRead)
            {
                return true;
            }
        }
        return false;
    }

    public static bool CheckFriend()
    {
        foreach (var item in ProxyFriend.Instance.FriendChatDic)
        {
            for (int i = 0, length = ProxyFriend.Instance.FriendChatDic[item.Key].Count; i < length; i++)
            {
                if (!ProxyFriend.Instance.FriendChatDic[item.Key][i].IsRead)
                {
                    return true;
                }
            }
        }
        return false;
    }

    public static bool CheckChat()
    {
        foreach (var item in ProxyFriend.Instance.WorldChatMsgList)
        {
            if (item.ChatItemType == ChatItemType.System || item.ChatItemType == ChatItemType.GongGao)
            {
                // System and notice messages are read through SystemChatStruct. Other message
                // types are skipped.
                var SystemChatData = item as SystemChatStruct;
                if (!SystemChatData.IsRead)
                {
                    return true;
                }
            }
        }
        return false;
    }

    public static bool CheckFriendApply()
    {
        if (ProxyFriend.Instance.RecFriendApplyList.FriendList.Count >= 1)
            return true;
        return false;
    }
    #endregion

    #region 底层判断函数
    /// <summary>
    /// Keys 1, 2 and 5 are gold, silver and experience. Every other key is a bag item id that must
    /// be present in the required amount. Without a cached save the result is false.
    /// </summary>
    private static bool _itemsEnough(Dictionary<int, int> Items)
    {
        if (_userSave != null)
        {
            foreach (KeyValuePair<int, int> v in Items)
            {
                switch (v.Key)
                {
                    case (int)IdSpecialType.人民币:
                        if (_userSave.UserInfo.Gold < v.Value)
                        {
                            return false;
                        }
                        break;
                    case (int)IdSpecialType.银两:
                        if (_userSave.UserInfo.Silver < v.Value)
                        {
                            return false;
                        }
                        break;
                    case (int)IdSpecialType.经验:
                        if (_userSave.UserInfo.Exp < v.Value)
                        {
                            return false;
                        }
                        break;
                    default:
                        if (!_userSave.UserInfo.Bag.ContainsKey(v.Key)
                            || (int)_userSave.UserInfo.Bag[v.Key] < v.Value)
                        {
                            return false;
                        }
                        break;
                }
            }
            return true;
        }
        return false;
    }
    /// <summary>
    /// 更新玩家保存信息
    /// </summary>
    private static void _refreshUserSave()
    {
        _userSave = ProxyUser.Instance.RecLogin;
    }
    /// <summary>
    /// 跟新竞技场保存信息
    /// </summary>
    private static void _refreshPvpInfo()
    {
        // A null proxy leaves the previous snapshot in place.
        if (ProxyUser.Instance.RecPVPInfo != null)
        {
            _pvpInfo = ProxyUser.Instance.RecPVPInfo.pvpinfo;
        }
    }
    #endregion

}
