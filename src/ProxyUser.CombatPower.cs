/*
 * Extends the user proxy with line-up sorting, integral-shop purchases, season-match opponent
 * handling, stat and combat-power calculation, stage-clear bookkeeping and battle-card change
 * requests. Request methods store the pending item, level or card in instance fields and then send
 * an HTTP request. The matching On… reply handlers read those fields back, so each request kind
 * expects one outstanding call at a time. Most stat helpers return a Vector3 holding attack,
 * defence and health in x, y and z. They either ask ProxyAttr to total one attribute module or
 * read the static data tables directly.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using System.Linq;

public partial class ProxyUser : ProxyBase
{
    /// <summary>
    /// 排列出出战的侠客  该数据没有保存，只是当前界面显示用
    /// </summary>
    /// <returns></returns>
    public Dictionary<int, CardInfo> SortLevelCardInfos()
    {
        // Gathers the three current line-up cards in slot order and passes them, along with their
        // ids, to SortCardInfos, which decides the returned mapping.
        List<CardInfo> tArray = new List<CardInfo>();
        tArray.Add(GetCardInfo(RecLogin.UserInfo.CurCard1));
        tArray.Add(GetCardInfo(RecLogin.UserInfo.CurCard2));
        tArray.Add(GetCardInfo(RecLogin.UserInfo.CurCard3));
        return ProxyUser.Instance.SortCardInfos(tArray, RecLogin.UserInfo.CurCard1, RecLogin.UserInfo.CurCard2, RecLogin.UserInfo.CurCard3);
    }

    #region 积分商店
    /// <summary>
    /// 购买积分商店道具请求
    /// </summary>
    /// <param name="giftBagData">积分商店道具数据</param>
    /// <param name="successCallback">请求成功回调</param>
    public void ReqBuyIntegralShopItem(GiftBagData giftBagData, Callback successCallback = null)
    {
        ReqBuyIntegralShopItem tItem = new ReqBuyIntegralShopItem();
        tItem.ShopItemId = giftBagData.Id;
        // The metal cost sent to the server is the CostItemNum of the BuyData row named by the
        // item's BuyId, not a value stored on the item itself.
        tItem.CostMetal = Ex.GetObject(DataManager.BuyData, giftBagData.BuyId).CostItemNum;
        // Remembered so OnBuyIntegralShopItem can read the bought item's reward, discount and
        // flags when the reply arrives; the handler clears it at the end.
        _reqingBuyIntegralShopItem = giftBagData;
        tItem.HttpRequest();
        tItem.ReqSuccessCallback = successCallback;
    }
    /// <summary>
    /// 购买积分商店道具回调
    /// </summary>
    /// <param name="msg"></param>
    void OnBuyIntegralShopItem(RecWebBase msg)
    {
        // A non-zero Result means the server refused the request, so the handler stops without
        // changing any local state.
        if (msg != null && msg.Result != 0)
            return;
        var temRec = msg as RecBuyIntegralShopItem;
        // When appr is set, the item id is recorded as bought in the integral data and the shop UI
        // is told; rewards below are granted whether or not appr is set.
        if (temRec.appr)
        {
            if (DataManager.ShopData == null)
                return;
            //购买商品成功 增加flag
            if (Instance.RecGetUserIntegralData != null)
            {
                if (Instance.RecGetUserIntegralData.info.flag == null)
                {
                    Instance.RecGetUserIntegralData.info.flag = new Dictionary<int, int>();
                }
                // The old entry is removed before Add because Dictionary.Add throws on an existing
                // key; the id always ends up mapped to 1.
                if (Instance.RecGetUserIntegralData.info.flag.ContainsKey(int.Parse(temRec.id)))
                {
                    Instance.RecGetUserIntegralData.info.flag.Remove(int.Parse(temRec.id));
                }
                Instance.RecGetUserIntegralData.info.flag.Add(int.Parse(temRec.id), 1);
            }
            Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.INTEGRAL_SHOP_BUY_ITEM.ToString());
        }
        // The cost dictionary stays empty, so the exchange below only grants rewards and charges
        // nothing locally.
        Dictionary<int, int> costItemsDic = new Dictionary<int, int>();
        Dictionary<int, int> rewardsDic = new Dictionary<int, int>();
        //step1 获取奖励数据
        List<Vector2> rewards = Common.GetRewardItemsByStr(_reqingBuyIntegralShopItem.Reward, '|', ';');
        for (int i = 0; i < rewards.Count; i++)
        {
            rewardsDic.Add((int)rewards[i].x, (int)rewards[i].y);
        }
        // Computed before SetHasBuyGiftBagId marks the id, so the first purchase of an item sees
        // true and every later one sees false.
        bool isFirst = !Instance.GetHasBuyGiftBagIds().Contains(_reqingBuyIntegralShopItem.Id);
        Instance.ExChangeItemTip = "积分商店";
        // The last argument is true only on a first purchase of an item whose DoubleByFirst flag
        // is set.
        Instance.ReqExchangeItem(SourceGetChineseType.积分商店, SourceGetChineseType.积分商店, SourceUseChineseType.NONE, SourceUseChineseType.NONE, costItemsDic, rewardsDic, _reqingBuyIntegralShopItem.Discount, isFirst && _reqingBuyIntegralShopItem.DoubleByFirst);
        //记录购买
        if (_reqingBuyIntegralShopItem.OnlyBuyOnceEveryDay)
            Instance.ReqRecordSoldGiftBags(_reqingBuyIntegralShopItem.Id);
        Instance.SetHasBuyGiftBagId(_reqingBuyIntegralShopItem.Id);

        Broadcast.BroadcastMsg.Instance.Broadcast<int>(MSG_HUD.UPDATE_NEWSHOPITEM_DISPLAY.ToString(), _reqingBuyIntegralShopItem.Id);
        // Saves the user after rewards and purchase flags have been updated, and before the
        // pending item is cleared.
        Instance.ReqUploadUserSave();
        _reqingBuyIntegralShopItem = null;
    }
    #endregion

    #region 季节赛

    void OnJiFenShaiGetOpponent(RecWebBase msg)
    {
        if (msg != null && msg.Result != 0)
            return;
        // Replaces the stored opponent reply that the refresh handler edits, then tells the UI to
        // redraw it.
        RecJiFenShaiGetOpponent = msg as RecJiFenShaiGetOpponent;
        Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.JIFENSHAI_GET_OPPONENT.ToString());
    }

    /// <summary>
    /// 刷新对手
    /// </summary>
    /// <param name="msg"></param>
    void OnJiFenShaiRefreshOpponent(RecWebBase msg)
    {
        if (msg != null && msg.Result != 0)
            return;
        RecJiFenShaiRefreshOpponent temRec = msg as RecJiFenShaiRefreshOpponent;
        // Only the Adversary list is swapped into the stored opponent data; the rest of the
        // earlier reply is kept.
        RecJiFenShaiGetOpponent.Adversary = temRec.Adversary;
        //扣除刷新所需铜钱
        int refreshCount = Instance.GetJiFenShaiRefreshCount();
        Dictionary<int, int> costDic = new Dictionary<int, int>();
        // The price grows linearly with today's refresh count: with a static cost of 1000 and two
        // refreshes already made, this refresh costs 1000 * 3 = 3000 silver.
        int needCost = ((int)Common.GetStaticData(StaticDataEnum.JIFENSHAI_REFRESH_OPPENENT_COST)) * (refreshCount + 1);
        costDic.Add((int)ItemType.Silver, needCost);
        Instance.ExChangeItemTip = "积分赛_刷新挑战队手";
        this.ReqExchangeItem(SourceGetChineseType.NONE, SourceGetChineseType.NONE, SourceUseChineseType.武林大会刷新, SourceUseChineseType.武林大会刷新, costDic, new Dictionary<int, int>());
        HudTips.Instance.PlayTip("刷新成功");
        refreshCount++;
        // Count and timestamp are saved together; GetJiFenShaiRefreshCount compares the timestamp
        // to decide on a daily reset.
        PlayerPrefsUtil.SetInt(PlayerPrefsEnum.JFS_HC.ToString(), refreshCount);
        PlayerPrefsUtil.SetString(PlayerPrefsEnum.JFS_HT.ToString(), ServerTime.Instance.GetTime(true).ToString("yyyy-MM-dd HH:mm:ss"));

        Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.JIFENSHAI_GET_OPPONENT.ToString());

        CollectInfoManager.TalkingDataEvent(TalkingDataEvent.JinFenShai_Refresh, needCost.ToString());
    }

    public int GetJiFenShaiRefreshCount()
    {
        // When no time has been stored yet, Common.LongLongTime is used as the default, which
        // IsAnotherDay is then asked to judge.
        string refreshTime = PlayerPrefsUtil.GetString(PlayerPrefsEnum.JFS_HT.ToString(), Common.LongLongTime);
        if (Common.IsAnotherDay(refreshTime))
        {
            // When the day has changed, the count is set back to 0 and today's server time is
            // written, so the next read returns 0 until the next refresh.
            PlayerPrefsUtil.SetInt(PlayerPrefsEnum.JFS_HC.ToString(), 0);
            PlayerPrefsUtil.SetString(PlayerPrefsEnum.JFS_HT.ToString(), ServerTime.Instance.GetTime(true).ToString("yyyy-MM-dd HH:mm:ss"));
        }
        return PlayerPrefsUtil.GetInt(PlayerPrefsEnum.JFS_HC.ToString(), 0);
    }

    void OnStartPvp(RecWebBase msg)
    {
        if (msg != null && msg.Result != 0)
            return;
        RecStartPvp temRec = msg as RecStartPvp;
        // The start message is broadcast only when the reply carries PvP server data whose
        // OpResult is 0.
        if (temRec.PvpServer != null && temRec.PvpServer.OpResult == 0)
        {
            Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.ON_START_PVP.ToString());
        }
    }
    #endregion

    #region 计算战斗力 和 六围值

    /// <summary>
    /// 按等级和装备  武功 来计算六维值
    /// </summary>
    /// <param name="userId"> 玩家Id，为0只计算系统计算的最大系统值</param>
    /// <param name="userLv"> 玩家等级。当userId不是当前玩家时使用该值</param>
    /// <param name="defaultFightingCapacity">默认的战斗力，用于玩家还未登陆成功的情况下的设置值</param>
    /// <returns></returns>
    public Vector3 CalculateMeasurements(int userId, int userLv = 1, int defaultFightingCapacity = 0)
    {
        // x, y and z hold attack, defence and health; both vectors start at zero and only
        // measureValue is returned.
        Vector3 measureValue = Vector3.zero;//玩家的攻击力、防御力、生命以及战斗力
        Vector3 resultMeasureValue = Vector3.zero;//玩家的攻击力、防御力、生命
        //如果userId = 0 直接显示0;
        if (userId == 0)
            return measureValue;

        // For the logged-in user, ProxyAttr computes the full totals. For any other user, only the
        // base values of the given level's UserLevelData row are used, so gear and skills are not
        // counted.
        if (userId == Instance.UserId)
            measureValue = Singleton<ProxyAttr>.Instance.CalculateMeasurements(userId);
        else
        {
            UserLevelData userLvd = Ex.GetObject(DataManager.UserLevelData, userLv);
            measureValue = new Vector3(userLvd.BaseAttack, userLvd.BaseDefence, userLvd.BaseHealth);
        }
        return measureValue;
    }

    /// <summary>
    /// 所有装备的总战斗力值,主要不带具体装备的加成，如装备强化、培养等等
    /// </summary>
    /// <returns></returns>
    public Vector3 CalculateAllEquipsValue()
    {
        Vector3 measureValue = Vector3.zero;
        // ProxyAttr totals the equipment attribute module and ParseToMeasurements turns that
        // attribute dictionary into the x/y/z vector.
        Dictionary<AttrType, float> tDic = Singleton<ProxyAttr>.Instance.CalMainModAttr(AttrMainModType.Equip);
        measureValue = Singleton<ProxyAttr>.Instance.ParseToMeasurements(tDic);
        return measureValue;
    }
    /// <summary>
    /// 单个装备的属性值
    /// </summary>
    /// <param name="equipId"></param>
    /// <param name="equipLv"></param>
    /// <returns></returns>
    public Vector3 CalculateEquipValue(int equipId, int equipLv)
    {
        Vector3 measureValue = Vector3.zero;
        EquipData equip = Ex.GetObject(DataManager.EquipData, equipId);
        EquipUpgradeData equipU = Ex.GetObject(DataManager.EquipUpgradeData, equipLv);

        // Each stat is the flat base plus the per-level rate times the upgrade row's value,
        // rounded to the nearest int; for example, 10 + 1.5 * 8 = 22 attack.
        measureValue.x += Mathf.RoundToInt(equip.AttackAdd + equip.LevelAttackAddRate * equipU.AttackAdd);
        measureValue.y += Mathf.RoundToInt(equip.DefenceAdd + equip.LevelDefenceAddRate * equipU.DefenceAdd);
        measureValue.z += Mathf.RoundToInt(equip.HealthAdd + equip.LevelHealthAddRate * equipU.HealthAdd);

        return measureValue;
    }

    /// <summary>
    /// 所有武功的总战斗力值
    /// </summary>
    /// <returns></returns>
    public Vector3 CalculateAllWuGongsValue()
    {
        Vector3 measureValue = Vector3.zero;
        // Without login data there is nothing to total, so a zero vector is returned.
        if (RecLogin == null)
            return measureValue;
        Dictionary<AttrType, float> tDic = Singleton<ProxyAttr>.Instance.CalMainModAttr(AttrMainModType.WuGong);
        measureValue = Singleton<ProxyAttr>.Instance.ParseToMeasurements(tDic);
        return measureValue;
    }

    /// <summary>
    /// 所有情缘角色属性
    /// </summary>
    /// <returns></returns>
    public Vector3 CalculateAllLoverValue()
    {
        Vector3 measureValue = Vector3.zero;
        if (RecLogin == null)
            return measureValue;
        Dictionary<AttrType, float> tDic = Singleton<ProxyAttr>.Instance.CalMainModAttr(AttrMainModType.Liking);
        measureValue = Singleton<ProxyAttr>.Instance.ParseToMeasurements(tDic);
        return measureValue;
    }

    public Vector3 CalcuteLoverValue(int lover)
    {
        Vector3 temp = Vector3.zero;
        // Looks up the liking-level row from the lover's current Liking value truncated to int; it
        // is read before the active check but only used when the lover is active.
        LikingLvData tLikeData = DataManager.GetLikingLvData((int)RecLogin.UserInfo.BeautyInfo[lover].Liking);

        if (tLikeData != null && RecLogin.UserInfo.BeautyInfo[lover].IsActive)
        {
            temp.x += tLikeData.AttackAdd;
            temp.y += tLikeData.DefenceAdd;
            temp.z += tLikeData.HealthAdd;
        }
        return temp;
    }

    /// <summary>
    /// 单个卡牌属性对当前总属性的贡献量
    /// </summary>
    /// <param name="cardData"></param>
    /// <returns></returns>
    public Vector3 CalculateSingleCardValue(CardData cardData)
    {
        Vector3 measureValue = Vector3.zero;
        if (RecLogin == null)
            return measureValue;
        // The overload that takes a card id returns an object, and only its main attribute
        // dictionary is converted, which gives one card's share of the total.
        Dictionary<AttrType, float> tDic = Singleton<ProxyAttr>.Instance.CalMainModAttr(AttrMainModType.XiaKe, cardData.Id).m_MainAttrDic;
        measureValue = Singleton<ProxyAttr>.Instance.ParseToMeasurements(tDic);
        return measureValue;
    }
    /// <summary>
    /// 所有卡牌的总属性值
    /// </summary>
    /// <returns></returns>
    public Vector3 CalculateAllCardsValue()
    {
         // Unlike the other module totals, there is no RecLogin check here.
         Dictionary<AttrType, float> tDic = Singleton<ProxyAttr>.Instance.CalMainModAttr(AttrMainModType.XiaKe);
        return Singleton<ProxyAttr>.Instance.ParseToMeasurements(tDic);
    }
    /// <summary>
    /// 单个武功的属性值
    /// </summary>
    /// <param name="wuGongId"></param>
    /// <param name="wuGongLv"></param>
    /// <returns></returns>
    public Vector3 CalculateWuGongValue(int wuGongId, int wuGongLv)
    {
        Vector3 measureValue = Vector3.zero;
        // Level 0 means not learned, so zero is returned before any table lookup.
        if (wuGongLv == 0)
            return measureValue;
        WuGongData wugong = Ex.GetObject(DataManager.WuGongData, wuGongId);
        WuGongUpgradeData wuGongU = Ex.GetObject(DataManager.WuGongUpgradeData, wuGongLv);

        // Only the level-scaled part is counted here, with no flat base, each stat rounded to the
        // nearest int.
        measureValue.x += Mathf.RoundToInt(wugong.LevelAttackAddRate * wuGongU.AttackAdd);
        measureValue.y += Mathf.RoundToInt(wugong.LevelDefenceAddRate * wuGongU.DefenceAdd);
        measureValue.z += Mathf.RoundToInt(wugong.LevelHealthAddRate * wuGongU.HealthAdd);
        return measureValue;
    }

    /// <summary>
    /// 侠缘数值 包含侠客本体数值 战甲及武器（培养加成） 侠缘数值
    /// </summary>
    /// <returns></returns>
    public Vector3 CalculateXiaYuansValue()
    {
        Vector3 measureValue = Vector3.zero;
        Vector3 xiaYuanHeCheng = Vector3.zero;
        Vector3 xiaYuanAdd = Vector3.zero;
        // Percentage bonuses are added to 1 for each stat, so with no active bands the multiplier
        // stays at 1 and adds nothing.
        Vector3 xiaYuanMulitply = Vector3.one;//常态情况下 乘3个1

        //侠客本体 + 战甲加成
        measureValue += CalculateAllCardsValue();
        measureValue += CalculateFashionsValue();

        //遍历 得到增益百分比
        foreach (CharacterBandData cbd in DataManager.CharacterBundData)
        {
            // A band counts only when its collection is finished and its id is in the user's
            // claimed list; all others are skipped.
            if (cbd.IsCollectFinish() && RecLogin.UserInfo.HasGetXiaYuanIDList.Contains(cbd.ID))
            {
                for (int bandIndex = 0; bandIndex < cbd.BandAttributeList.Count; bandIndex++)
                {
                    // ValueModel 2 entries are flat additions; ValueModel 1 entries add a fraction
                    // to the multiplier. Other models and stat types are ignored.
                    if (cbd.BandAttributeList[bandIndex].ValueModel == 2)
                    {
                        switch (cbd.BandAttributeList[bandIndex].ValueType)
                        {
                            case BANDATTRIBUTE_TYPE.ATTACK:
                                xiaYuanAdd.x += cbd.BandAttributeList[bandIndex].AddValue;
                                break;
                            case BANDATTRIBUTE_TYPE.DEFENCE:
                                xiaYuanAdd.y += cbd.BandAttributeList[bandIndex].AddValue;
                                break;
                            case BANDATTRIBUTE_TYPE.HEALTH:
                                xiaYuanAdd.z += cbd.BandAttributeList[bandIndex].AddValue;
                                break;
                        }
                    }
                    else if (cbd.BandAttributeList[bandIndex].ValueModel == 1)
                    {
                        switch (cbd.BandAttributeList[bandIndex].ValueType)
                        {
                            case BANDATTRIBUTE_TYPE.ATTACK:
                                xiaYuanMulitply.x += cbd.BandAttributeList[bandIndex].AddValue;
                                break;
                            case BANDATTRIBUTE_TYPE.DEFENCE:
                                xiaYuanMulitply.y += cbd.BandAttributeList[bandIndex].AddValue;
                                break;
                            case BANDATTRIBUTE_TYPE.HEALTH:
                                xiaYuanMulitply.z += cbd.BandAttributeList[bandIndex].AddValue;
                                break;
                        }
                    }
                }
            }
        }
        //计算百分比加成数值
        xiaYuanHeCheng.x = (int)(measureValue.x * xiaYuanMulitply.x - measureValue.x);
        xiaYuanHeCheng.y = (int)(measureValue.y * xiaYuanMulitply.y - measureValue.y);
        xiaYuanHeCheng.z = (int)(measureValue.z * xiaYuanMulitply.z - measureValue.z);
        //合成结果
        xiaYuanAdd += xiaYuanHeCheng;

        // The returned vector contains only the band bonus, not the card and fashion base it was
        // computed from.
        return xiaYuanAdd;
    }
    /// <summary>
    /// 当前换装加成的属性
    /// </summary>
    /// <returns></returns>
    public Vector3 CalculateFashionsValue()
    {
        Vector3 measureValue = Vector3.zero;
        foreach (KeyValuePair<int, EncryptInt> temCardPair in Instance.RecLogin.UserInfo.Cards)
        {
            // The EncryptInt count is cast to int, and only cards with a positive count add their
            // fashion bonus.
            if ((int)temCardPair.Value > 0)
                measureValue += CalculateThisCardFashionValue(temCardPair.Key);
        }

        return measureValue;
    }
    public Vector3 CalculateFashionValue(FashionData fashionData)
    {
        // A missing fashion row contributes nothing instead of throwing.
        if (fashionData == null)
            return Vector3.zero;
        return new Vector3(fashionData.AddAttack, fashionData.AddDefence, fashionData.AddHealth);

    }
    /// <summary>
    /// 计算卡牌属性加成
    /// </summary>
    /// <param name="characterId"></param>
    /// <returns></returns>
    public Vector3 CalculateThisCardFashionValue(int characterId)
    {
        Vector3 measureValue = Vector3.zero;
        // Gets the weapon fashion ids for this character, then scans the whole weapon table, so
        // each table row is added at most once however often its id appears in the list.
        List<int> tList = FashionUtil.GetThisCardFashions(characterId, ItemType.Weapon);
        List<WeaponData> tWeapons = new List<WeaponData>();
        foreach (WeaponData wd in DataManager.WeaponData.Objects)
        {
            if (tList.Contains(wd.Id))
            {
                tWeapons.Add(wd);
            }
        }
        if (tWeapons != null && tWeapons.Count > 0)
        {
            for (int index = 0; index < tWeapons.Count; index++)
            {
                measureValue += new Vector3(tWeapons[index].AddAttack, tWeapons[index].AddDefence, tWeapons[index].AddHealth);
            }
        }
        // The same scan is repeated for skins, and their bonuses are added to the weapon total.
        tList = FashionUtil.GetThisCardFashions(characterId, ItemType.Skin);
        List<SkinData> tSkins = new List<SkinData>();
        foreach (SkinData sd in DataManager.SkinData.Objects)
        {
            if (tList.Contains(sd.Id))
            {
                tSkins.Add(sd);
            }
        }
        if (tSkins != null && tSkins.Count > 0)
        {
            for (int index = 0; index < tSkins.Count; index++)
            {
                measureValue += new Vector3(tSkins[index].AddAttack, tSkins[index].AddDefence, tSkins[index].AddHealth);
            }
        }
        return measureValue;
    }
    /// <summary>
    /// 计算当前角色宝衣属性加成
    /// </summary>
    /// <param name="characterId"></param>
    /// <returns></returns>
    public Vector3 CalculateThisCardBaoYiValue(int characterId)
    {
        Vector3 measureValue = Vector3.zero;
        CardData temCardData = Ex.GetObject(DataManager.CardData, characterId);
        // The bonus applies only when the card row exists and the card is in the user's unlocked
        // list.
        if (temCardData != null && Instance.RecLogin.UserInfo.UnlockedBaoYiCards.Contains(characterId))
        {
            int[] BaoYi = temCardData.BaoYiAttributionArr;
            // The array must hold exactly three values, read as attack, defence and health; any
            // other length gives zero.
            if (BaoYi != null && BaoYi.Length == 3)
            {
                measureValue.x = BaoYi[0];
                measureValue.y = BaoYi[1];
                measureValue.z = BaoYi[2];
            }
        }
        return measureValue;
    }
    /// <summary>
    /// 计算当前角色进阶属性加成
    /// </summary>
    /// <param name="characterId"></param>
    /// <returns></returns>
    public Vector3 CalculateThisCardStepAddValue(int characterId)
    {
        Vector3 measureValue = Vector3.zero;
        CardData temCardData = Ex.GetObject(DataManager.CardData, characterId);
        // A card with no step entry, or a step of 0, gets no bonus.
        if (Instance.RecLogin.UserInfo.CardsStepInfo.ContainsKey(temCardData.Id))
        {
            if ((int)Instance.RecLogin.UserInfo.CardsStepInfo[temCardData.Id] > 0)
            {
                // The step level n reads index n - 1 of each array, so step 2 uses element 1. The
                // shared _tempIntArray and _tempInt fields hold intermediate values.
                _tempIntArray = temCardData.StepAttackValueArr;
                // If a later array is null, the method returns with only the stats filled so far,
                // so attack can be set while defence and health stay 0.
                if (_tempIntArray == null)
                    return measureValue;
                _tempInt = _tempIntArray[(int)Instance.RecLogin.UserInfo.CardsStepInfo[temCardData.Id] - 1];
                measureValue.x = _tempInt;

                _tempIntArray = temCardData.StepDefenceValueArr;
                if (_tempIntArray == null)
                    return measureValue;
                _tempInt = _tempIntArray[(int)Instance.RecLogin.UserInfo.CardsStepInfo[temCardData.Id] - 1];
                measureValue.y = _tempInt;

                _tempIntArray = temCardData.StepHealthValueArr;
                if (_tempIntArray == null)
                    return measureValue;
                _tempInt = _tempIntArray[(int)Instance.RecLogin.UserInfo.CardsStepInfo[temCardData.Id] - 1];
                measureValue.z = _tempInt;
            }
        }
        return measureValue;
    }
    /// <summary>
    /// 所有正在使用的魂石总属性值
    /// </summary>
    /// <returns></returns>
    public Vector3 CalculateUsedHunShisValue()
    {
        Vector3 measureValue = Vector3.zero;
        Dictionary<AttrType, float> tDic = Singleton<ProxyAttr>.Instance.CalMainModAttr(AttrMainModType.HunShi);
        measureValue = Singleton<ProxyAttr>.Instance.ParseToMeasurements(tDic);
        return measureValue;
    }
    /// <summary>
    /// 单个魂石属性值对总属性值的贡献量
    /// </summary>
    /// <param name="hunShiInfo"></param>
    /// <returns></returns>
    public Vector3 CalculateThisUsedHunShiValue(HunShiInfo hunShiInfo)
    {
        Vector3 measureValue = Vector3.zero;
        // The HunShiData row is chosen from the whole HunShiInfo, and its flat bonuses are
        // returned without scaling.
        HunShiData tHsd = DataManager.GetHunShiDataByHunShiInfo(hunShiInfo);
        measureValue.x = tHsd.AddAttack;
        measureValue.y = tHsd.AddDefence;
        measureValue.z = tHsd.AddHealth;
        return measureValue;
    }

    public Vector3 CalNextUpgradeValue(int equipId, int equipLv)
    {
        Vector3 equipValue = Vector3.zero;
        // At or above the maximum equipment level, the gain is zero.
        if (equipLv < DataManager.GetMaxEquipLevel())
        {
            // The flat base cancels out, so only the difference between the rounded level parts is
            // kept. For example, with rate 1.5 and upgrade AttackAdd going from 8 to 10, the gain
            // is 15 - 12 = 3.
            equipValue.x = Mathf.RoundToInt(Ex.GetObject(DataManager.EquipData, equipId).LevelAttackAddRate * Ex.GetObject(DataManager.EquipUpgradeData, equipLv + 1).AttackAdd) - Mathf.RoundToInt(Ex.GetObject(DataManager.EquipData, equipId).LevelAttackAddRate * Ex.GetObject(DataManager.EquipUpgradeData, equipLv).AttackAdd);
            equipValue.y = Mathf.RoundToInt(Ex.GetObject(DataManager.EquipData, equipId).LevelDefenceAddRate * Ex.GetObject(DataManager.EquipUpgradeData, equipLv + 1).DefenceAdd) - Mathf.RoundToInt(Ex.GetObject(DataManager.EquipData, equipId).LevelDefenceAddRate * Ex.GetObject(DataManager.EquipUpgradeData, equipLv).DefenceAdd);
            equipValue.z = Mathf.RoundToInt(Ex.GetObject(DataManager.EquipData, equipId).LevelHealthAddRate * Ex.GetObject(DataManager.EquipUpgradeData, equipLv + 1).HealthAdd) - Mathf.RoundToInt(Ex.GetObject(DataManager.EquipData, equipId).LevelHealthAddRate * Ex.GetObject(DataManager.EquipUpgradeData, equipLv).HealthAdd);
        }
        return equipValue;
    }

    #endregion

    #region 升级
    /// <summary>
    /// 根据升级的条件得到下一级需要的等级Id
    /// </summary>
    /// <returns></returns>
    public int GetNextLevelId(LevelSystemType type)
    {
        if (RecLogin == null)
            return 0;

        // Keeps only the levels of the requested system, in the table's enumeration order; the
        // next level is the entry that follows the highest cleared one in this list.
        List<NewLevelData> tData = new List<NewLevelData>();
        foreach (NewLevelData tD in DataManager.NewLevelData)
        {
            if (tD.LevelSystemType == type)
                tData.Add(tD);
        }
        int tId = GetMaxLevelId(type);
        // -1 means no level of this system has been cleared yet. Adventure starts at 1, hard
        // starts at 131 and elite starts at its first table entry; any other type falls through to
        // the search below.
        if (tId == -1)
        {
            if (type == LevelSystemType.AdventureLevel)
                return 1;
            else if (type == LevelSystemType.AdventureLevel_Hard)
                return 131;
            else if (type == LevelSystemType.EliteLevel)
            {
                foreach (NewLevelData tD in tData)
                {
                    if (tD.LevelSystemType == type)
                        return tD.Id;
                }
            }
        }

        // When the highest cleared id matches an entry before the last, the next entry's id is
        // returned. If the last index is reached, the highest cleared id is returned unchanged; an
        // empty list returns 0.
        for (int i = 0; i < tData.Count; i++)
        {
            if (i < tData.Count - 1)
            {
                if (tId == tData[i].Id)
                    return tData[i + 1].Id;
            }
            else
                return tId;
        }
        return 0;
    }

    public int GetMaxLevelId(LevelSystemType type, bool minIs1 = false)
    {
        // Without login data, 1 is returned regardless of minIs1.
        if (RecLogin == null)
            return 1;

        int temId = -1;
        // Scans every cleared stage, skips ids with no level row or a different system, and keeps
        // the largest id.
        foreach (KeyValuePair<int, StageProgress> stageP in RecLogin.UserInfo.StageDic)
        {
            NewLevelData temLevelData = Ex.GetObject(DataManager.NewLevelData, stageP.Key);
            if (temLevelData == null || type != temLevelData.LevelSystemType)
                continue;
            if (temId < stageP.Key)
                temId = stageP.Key;
        }
        // With minIs1, a player who has cleared nothing is treated as at level id 1 instead of -1.
        if (temId == -1 && minIs1)
            temId = 1;

        return temId;
    }
    /// <summary>
    /// 判断能否解锁功能系统
    /// </summary>
    /// <param name="systemType"></param>
    /// <returns></returns>
    public bool CanUnlockSystem(SystemType systemType)
    {
        SystemData systemData = DataManager.GetSystemData(systemType);

        // Unlocks when the highest cleared adventure id reaches UnlockLevel; with UnlockLevel 20,
        // clearing level 20 is enough.
        if (systemData.UnlockLevel <= GetMaxLevelId(LevelSystemType.AdventureLevel, true))
            return true;

        return false;
    }

    //逐章解锁：当解锁章节数>=当前章节数+1时，开启新功能（可理解为：比当前章节多解锁一章）
    public bool UnlockBeyongOneLevel(SystemType systemType)
    {
        SystemData systemData = DataManager.GetSystemData(systemType);
        if (systemData == null)
        {
            Debug.LogError("systemData == null  " + systemType);
            return false;
        }

        // Needs one more level than CanUnlockSystem: with UnlockLevel 20, the highest cleared
        // adventure id must be at least 21.
        if (systemData.UnlockLevel + 1 <= GetMaxLevelId(LevelSystemType.AdventureLevel, true))
            return true;

        return false;
    }

    public void ReqPassLevel(int levelId, List<LevelStarConditionType> conditions, Dictionary<int, int> rewardRewards, Callback calback, int count = 1, int costGold = 0, bool isMopping = false, bool isCaveRushLevelPass = false)
    {
        // These fields hold the pending clear for OnReqPassLevel, so a second call before the
        // reply overwrites them.
        _reqLevelPassLevelId = levelId;
        _reqingPassLevelAddCount = count;
        _reqingMopping = isMopping;
        _reqStageInfo = new StageProgress();
        _isCaveRushLevelPass = isCaveRushLevelPass;
        _rewardsDic = rewardRewards;
        if (Instance.RecLogin.UserInfo.StageDic.ContainsKey(_reqLevelPassLevelId))
        {
            // The new pass count is the stored count plus this request's count, cast to short; for
            // example, 3 earlier passes plus a 5-times sweep gives 8.
            _reqStageInfo.PassCount = (short)(Instance.RecLogin.UserInfo.StageDic[_reqLevelPassLevelId].PassCount + _reqingPassLevelAddCount);
            // 星的话，以服务器为准
            _reqStageInfo.LevelStarType = Instance.RecLogin.UserInfo.StageDic[_reqLevelPassLevelId].LevelStarType;
        }
        else
        {
            _reqStageInfo.PassCount = (short)_reqingPassLevelAddCount;
        }

        for (int i = 0; i < conditions.Count; i++)
        {
            // Each met condition is converted to a star flag and ORed into the stored star bits,
            // so stars already earned are kept.
            _reqStageInfo.LevelStarType |= (LEVEL_STAR_TYPE)(short)Singleton<ProxySaveInfoConvert>.Instance.ConvertStarCondToStarType(conditions[i]);
        }

        ReqPassLevel tItem = new ReqPassLevel();
        tItem.Items = rewardRewards;
        tItem.LevelId = levelId;
        tItem.StarConditionType = conditions;
        tItem.ReqSuccessCallback = calback;
        tItem.Count = count;
        tItem.CostGold = costGold;
        tItem.isCaveRushLevelPass = _isCaveRushLevelPass;
        tItem.HttpRequest();
    }

    public void OnReqPassLevel(RecWebBase msg)
    {
        if (msg != null && msg.Result != 0)
            return;

        // Cave-rush rewards are added to the cave-rush package from the reward dictionary saved by
        // ReqPassLevel.
        if (this._isCaveRushLevelPass)
            CaveRushReqUtils.Instance.AddToPackageByItemsDic(this._rewardsDic, Instance.RecLogin.UserInfo.CaveRushInfo);  // 闪电奖励

        NewLevelData temLevelData = Ex.GetObject(DataManager.NewLevelData, _reqLevelPassLevelId);
        // A first clear adds the stage record and sends first-completion events; ChapterId is
        // recorded as just passed when the level is adventure LevelIndex 9.
        if (!Instance.RecLogin.UserInfo.StageDic.ContainsKey(_reqLevelPassLevelId))
        {
            Instance.RecLogin.UserInfo.StageDic.Add(_reqLevelPassLevelId, _reqStageInfo);
            CollectInfoManager.TalkingDataEvent(TalkingDataEvent.Level_FirstComp, temLevelData.Id.ToString(), ((LevelSystemChineseType)temLevelData.LevelSystemType).ToString());

            if (temLevelData.LevelSystemType == LevelSystemType.AdventureLevel)
                PGCollectClient.Instance.FirstPassLevel(Instance.RecLogin.UserInfo, temLevelData.ChapterId, temLevelData.Id, _reqStageInfo.StarCount);

            if (temLevelData.LevelIndex == 9 && temLevelData.LevelSystemType == LevelSystemType.AdventureLevel)
            {
                GameRunningData.Instance.JustPassChapterId = temLevelData.ChapterId;
            }
        }
        else if (Instance.RecLogin.UserInfo.StageDic[_reqLevelPassLevelId].StarCount <= _reqStageInfo.StarCount)
        {
            Instance.RecLogin.UserInfo.StageDic[_reqLevelPassLevelId] = _reqStageInfo;
        }

        //武功挑战类
        if (temLevelData.LevelSystemType == LevelSystemType.EliteLevel)
        {
            // Elite attempts drop by the number of clears and are clamped at 0.
            Instance.RecLogin.UserInfo.EliteCount -= _reqingPassLevelAddCount;
            if (Instance.RecLogin.UserInfo.EliteCount < 0)
                Instance.RecLogin.UserInfo.EliteCount = 0;
            Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.REFRESH_ELITE_COUNT_SUCCESS.ToString());
        }
        // 通过章节任务
        int chapterCount = DataManager.GetMaxLevelId(temLevelData.LevelSystemType) / 10 + 1;  // 一章10关
        for (int i = 1; i < chapterCount + 1; i++)
        {
            // A non-zero result feeds the chapter-pass statistics, for adventure and hard levels
            // only.
            int chapter = PassLevelCountByChapter(temLevelData.LevelSystemType, i, true);
            if (chapter != 0)
            {
                if (temLevelData.LevelSystemType == LevelSystemType.AdventureLevel)
                    this.UserStatistics.AddStatistics(UserStatisticsType.PassChapter, chapter, i, TaskAchieveType.PassChapter, true);
                else if (temLevelData.LevelSystemType == LevelSystemType.AdventureLevel_Hard)//外传
                    this.UserStatistics.AddStatistics(UserStatisticsType.PassWaiZhuanChapter, chapter, i, TaskAchieveType.PassChapter, true);
            }
        }

        if (temLevelData.LevelSystemType == LevelSystemType.AdventureLevel)
        {
            TaskManager.Instance.UserStatisticsFight(SystemType.Level_FuBen, _reqingPassLevelAddCount);
        }

        Broadcast.BroadcastMsg.Instance.Broadcast<int>(MSG_HUD.REQ_PASS_LEVEL_SUCCESS.ToString(), _reqLevelPassLevelId);

        // One completion event is sent per clear, so a 5-times sweep sends five events.
        for (int i = 0; i < _reqingPassLevelAddCount; i++)
            CollectInfoManager.TalkingDataEvent(TalkingDataEvent.Level_Complete, temLevelData.Id.ToString(), ((LevelSystemChineseType)temLevelData.LevelSystemType).ToString(), _reqingMopping.ToString());

        if (temLevelData.LevelSystemType == LevelSystemType.AdventureLevel)
        {
            // 统计
            this.UserStatistics.AddStatistics(UserStatisticsType.AdventureLevelFight, _reqingPassLevelAddCount);

            // 7日活动
            Instance.UserStatistics.AddSevenDayStatistics(SevenDayCeleType.MaoXianPass, temLevelData.Id);

            Singleton<ProxyNewYear>.Instance.AddMaoXianCount(_reqingPassLevelAddCount);
        }
        else if (temLevelData.LevelSystemType == LevelSystemType.EliteLevel)
        {
            this.UserStatistics.AddStatistics(UserStatisticsType.EliteFight, _reqingPassLevelAddCount);

            // 7日活动
            Instance.UserStatistics.AddSevenDayStatistics(SevenDayCeleType.XiaKeDaoPass, temLevelData.Id);

            Singleton<ProxyNewYear>.Instance.AddXiaKeDaoPassCount(_reqingPassLevelAddCount);
        }
        else if (temLevelData.LevelSystemType == LevelSystemType.ResourcesLevel)
        {
            List<Vector2> rewards = Common.GetRewardItemsByStr(temLevelData.RewardItems, '|', ';');
            // Resource levels are classified by the first reward item: Exp or Silver picks the
            // statistic, and the reward string must yield at least one item.
            if (rewards[0].x == (int)ItemType.Exp)
            {
                this.UserStatistics.AddStatistics(UserStatisticsType.ResourceExpFight, _reqingPassLevelAddCount);
            }
            else if (rewards[0].x == (int)ItemType.Silver)
            {
                this.UserStatistics.AddStatistics(UserStatisticsType.ResourceSilverFight, _reqingPassLevelAddCount);
            }

            Instance.UserStatistics.AddSevenDayStatistics(SevenDayCeleType.ShiLianCount, _reqingPassLevelAddCount, true);
            Instance.UserStatistics.AddStatistics(UserStatisticsType.ShiLianCount, _reqingPassLevelAddCount);
        }
        else if (temLevelData.LevelSystemType == LevelSystemType.AdventureLevel_Hard)
        {
            Instance.UserStatistics.AddSevenDayStatistics(SevenDayCeleType.WaiZhuanPass, temLevelData.Id);
            Singleton<ProxyNewYear>.Instance.AddStaticLeiJi(NewYearCeleType.WaiZhuanPassCount, _reqingPassLevelAddCount);
        }
    }

    void OnReqResourceLevelInfo(RecWebBase msg)
    {
        if (msg != null && msg.Result != 0)
            return;
        // Replaces the stored resource-level data with the reply and tells the UI to refresh.
        RecResourceLevelInfo = msg as RecResourceLevelInfo;
        Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.UPDATE_RESOURCE_LEVEL_DATA.ToString());
    }




    /// <summary>
    /// 通关试炼 通知服务器更新试炼信息
    /// </summary>
    /// <param name="msg"></param>
    void OnPassResource(RecWebBase msg)
    {
        if (msg != null && msg.Result != 0)
            return;
        // After a successful resource clear, fresh resource-level info is requested instead of
        // being updated locally.
        ReqResourceLevelInfo tItem = new ReqResourceLevelInfo();
        tItem.HttpRequest();
    }
    #endregion



    /// <summary>
    /// 请求更换出战角色
    /// </summary>
    /// <param name="goToBattle"></param>
    /// <param name="characterId"></param>
    public void ReqGoToBattle(bool goToBattle, int characterId)
    {
        ReqChangeBattleCards tItem = new ReqChangeBattleCards();
        tItem.CardId = characterId;
        tItem.IsEquip = goToBattle;
        // The requested direction and card id are stored in fields before sending, overwriting any
        // earlier pending change.
        _reqingGoToBattle = tItem.IsEquip;
        _reqingGoToBattleCharacter = tItem.CardId;
        tItem.HttpRequest();
    }
}
