/*
 * Handles server replies for the integral shop, integral rank and DuanWei awards, team changes in
 * three modes, equipment and WuGong level and step upgrades, WuGong equipping and the
 * attack/defence/health refresh, applying each result to the cached RecLogin.UserInfo and other
 * reply objects and then broadcasting a HUD message. Most Req methods save what they asked for in
 * proxy fields before calling HttpRequest, and the matching On handler reads those fields back
 * when the reply arrives. The reply itself is mostly used only for its Result. Every handler
 * treats a non-zero Result as failure, but a null msg passes that check and is handled as success.
 * The equipment and WuGong upgrade paths each use a pair of in-flight flags to block overlapping
 * requests, and each successful upgrade ends by calling ReqAttackDefenceHealth.
 */
using PG;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using UnityEngine;

public partial class ProxyUser : ProxyBase
{
    /// <summary>
    /// The reply object is stored on the proxy before appr is read. When appr is set, the method
    /// clears the local purchase flags and deducts the reset price from gems, so the shop view
    /// matches the server without a refetch.
    /// </summary>
    void OnRecResetIntegralShop(RecWebBase msg)
    {
        if (msg != null && msg.Result != 0)
        {
            return;
        }

        RecResetIntegralShop = msg as RecResetIntegralShop;
        if (RecResetIntegralShop.appr == true)
        {
            if (DataManager.JiFengShopData == null)
                return;

            // The price comes from the first shop config row only. If the player cannot afford it,
            // the method returns before touching anything, so the flags and the gem count stay as
            // they were.
            if (!Util.CanBuy((int)RESOURCE_TYPE.GEM, DataManager.JiFengShopData[0].ResetPrice))
                return;

            // Replacing flag with an empty dictionary drops every purchase record at once. The
            // integral data may not be loaded yet, hence the null check.
            if(ProxyUser.Instance.RecGetUserIntegralData !=null )
                ProxyUser.Instance.RecGetUserIntegralData.info.flag = new Dictionary<int, int>();

            // Gems are deducted only on the client here, with the same price that was checked just
            // above.
            GameStaticData.Instance.GemSize -= DataManager.JiFengShopData[0].ResetPrice;

            Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.RESET_INTEGRALSHOP.ToString());
        }
    }

    void OnRecIntegralZhanBao(RecWebBase msg)
    {
        if (msg != null && msg.Result != 0)
        {
            return;
        }
        
        // The report is kept on the proxy so the HUD can read it once the update message arrives.
        RecIntegralZhanBao = msg as RecIntegralZhanBao;
        Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.INTEGRALZHANBAO_UPDATA.ToString());
    }

    void OnRecIntegralRankAward(RecWebBase msg) 
    {
        if (msg != null && msg.Result != 0)
        {
            return;
        }

        RecIntegralRankAward = msg as RecIntegralRankAward;

        // A code of 1 means a rank award is due. Util maps the rank to an award id, the items are
        // granted without a tip panel, and the save is uploaded.
        if (RecIntegralRankAward.code == 1)
        {
            int awardID = Util.ReturnIntegralRankAwardID(RecIntegralRankAward.rank);
            Pvp3VS3TriggerAward(awardID, null, SOURCE_OUTPUT_CONSUMPT_TYPE.积分赛_排行奖励);
            Instance.ReqUploadUserSave(null, null);

        }
        // This runs whether or not a rank award was granted, so every successful rank reply is
        // followed by a DuanWei award request.
        ReqIntegralDuanWeiAward reqIntegralDuanWeiAward = new ReqIntegralDuanWeiAward();
        reqIntegralDuanWeiAward.HttpRequest();

    }

    void OnRecIntegralDuanWeiAward(RecWebBase msg)
    {
        if (msg != null && msg.Result != 0)
        {
            return;
        }
        RecIntegralDuanWeiAward = msg as RecIntegralDuanWeiAward;

        // The point value selects the INTEGRAL ParagraphData row, and that row supplies the icon,
        // award name, quality and award id.
        if (RecIntegralDuanWeiAward.appr)
        {
            ParagraphData targetData =
                DataManager.GetParagraphData(PARAGRAPH_TYPE.INTEGRAL,
                    RecIntegralDuanWeiAward.point);

            // Enum ToString yields member names, so for a LevelStar of 3 the second path is
            // "Textures/DuanWei/$INTEGRAL/Text/3". The first path ends in the row's IconName
            // instead.
            string itemIconPath = ResourceType.Textures.ToString()
                + "/DuanWei/$" + PARAGRAPH_TYPE.INTEGRAL.ToString()
                + "/" + targetData.IconName;

            string iconSubName = ResourceType.Textures.ToString()
                + "/DuanWei/$" + PARAGRAPH_TYPE.INTEGRAL.ToString()
                 + "/Text/" + targetData.LevelStar;

            AwardTipStruct awardTipStruct =
                new AwardTipStruct(itemIconPath,
                    iconSubName, "当前段位",
                    targetData.AwardName, "段位越高奖励越好，排名前100名有额外奖励",
                    (int)targetData.ItemQuality);

            
                // Unlike the rank award, this grant passes a tip struct, so the HUD shows the
                // current DuanWei panel with the items.
                Pvp3VS3TriggerAward(targetData.AwardID, awardTipStruct,
                    SOURCE_OUTPUT_CONSUMPT_TYPE.积分赛_段位奖励);

            ProxyUser.Instance.ReqUploadUserSave(null, null);
        }
    }

    /// <summary>
    /// The three cards are cached in ReqPvpCardInfos because OnPvpChangeMember copies them into the
    /// PvP info on success. A second call before the reply replaces the cache, so the handler
    /// applies whichever selection was sent last. All three cards must be non-null because their
    /// CardId is read.
    /// </summary>
    public void ReqPvpChangeMember(CardInfo card1,CardInfo card2,CardInfo card3)
    {
        ReqPvpCardInfos = new List<CardInfo>();
        ReqPvpCardInfos.Add(card1);
        ReqPvpCardInfos.Add(card2);
        ReqPvpCardInfos.Add(card3);
        ReqPvpChangeMember tReq = new ReqPvpChangeMember();
        tReq.Card1 = card1.CardId;
        tReq.Card1Star = card1.CardStar;
        tReq.Card2 = card2.CardId;
        tReq.Card2Star = card2.CardStar;
        tReq.Card3 = card3.CardId;
        tReq.Card3Star = card3.CardStar;
        tReq.HttpRequest();
    }
    public void OnPvpChangeMember(RecWebBase msg)
    {
        if (msg != null && msg.Result != 0)
        {
            return;
        }
        // List positions 0, 1 and 2 correspond to card1, card2 and card3 as they were passed to
        // ReqPvpChangeMember.
        RecPVPInfo.pvpinfo.card1 = ReqPvpCardInfos[0];
        RecPVPInfo.pvpinfo.card2 = ReqPvpCardInfos[1];
        RecPVPInfo.pvpinfo.card3 = ReqPvpCardInfos[2];
        Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.CHANGE_MEMBER_SUCCESS.ToString());
    }

    /// <summary>
    /// Only card ids are sent, with no stars. Without waiting for the reply, the method then syncs
    /// BattleCards locally through ReqGoToBattle calls.
    /// </summary>
    public void ReqSingleChangeMember(CardInfo card1, CardInfo card2, CardInfo card3)
    {
        ReqSingleCardInfos = new List<CardInfo>();
        ReqSingleCardInfos.Add(card1);
        ReqSingleCardInfos.Add(card2);
        ReqSingleCardInfos.Add(card3);
        ReqSingleChangeMember tReq = new ReqSingleChangeMember();
        tReq.CurCard1 = card1.CardId;
        tReq.CurCard2 = card2.CardId;
        tReq.CurCard3 = card3.CardId;
        tReq.HttpRequest();
        List<int> resultCardIds = new List<int>();
        List<int> oldCardIndexs = new List<int>();
        // This collects each non-zero BattleCards entry that is none of the three new ids,
        // together with its index. Example: with BattleCards [5,7,0] and new ids 5,9,0, only index
        // 1 (id 7) is collected.
        for (int i = 0; i < RecLogin.UserInfo.BattleCards.Count; i++)
        {
            //id>0 不在上阵表
            if (RecLogin.UserInfo.BattleCards[i] != 0 
                && tReq.CurCard1 != RecLogin.UserInfo.BattleCards[i]
                && tReq.CurCard2 != RecLogin.UserInfo.BattleCards[i] 
                && tReq.CurCard3 != RecLogin.UserInfo.BattleCards[i] )
            {
                oldCardIndexs.Add(i);
                resultCardIds.Add(RecLogin.UserInfo.BattleCards[i]);
            }
        }
        // All removals are sent before any additions. Continuing the example, ReqGoToBattle(false,
        // 7) runs first.
        for (int j = 0; j < resultCardIds.Count; j++)
        {
            ReqGoToBattle(false, resultCardIds[j]);
        }

        // A freed index 0, 1 or 2 is filled with the new card for that slot, if that card is
        // non-zero. In the example, index 1 gets ReqGoToBattle(true, 9). Indexes above 2 are only
        // freed.
        for (int j = 0; j < oldCardIndexs.Count; j++)
        {
            if (oldCardIndexs[j] == 0 && tReq.CurCard1 != 0)
            {
                ReqGoToBattle(true, tReq.CurCard1);
            }
            else if (oldCardIndexs[j] == 1 && tReq.CurCard2 != 0)
            {
                ReqGoToBattle(true, tReq.CurCard2);
            }
            else if (oldCardIndexs[j] == 2 && tReq.CurCard3 != 0)
            {
                ReqGoToBattle(true, tReq.CurCard3);
            }
        }
    }
    public void OnSingleGameChangeMember(RecWebBase msg)
    {
        // This is the only change-member handler here that broadcasts a failure message.
        if (msg != null && msg.Result != 0)
        {
            Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.CHANGE_MEMBER_FAILED.ToString());
            return;
        }
        // Only the ids are written back, taken from the cards cached by ReqSingleChangeMember.
        RecLogin.UserInfo.CurCard1 = ReqSingleCardInfos[0].CardId;
        RecLogin.UserInfo.CurCard2 = ReqSingleCardInfos[1].CardId;
        RecLogin.UserInfo.CurCard3 = ReqSingleCardInfos[2].CardId;
        Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.CHANGE_MEMBER_SUCCESS.ToString());
    }

    /// <summary>
    /// This works like the PvP variant, but the cache is ReqJiFenShaiCardInfos and the handler
    /// writes into RecGetUserIntegralData.info.
    /// </summary>
    public void ReqJiFenShaiChangeMember(CardInfo card1, CardInfo card2, CardInfo card3)
    {
        ReqJiFenShaiCardInfos = new List<CardInfo>();
        ReqJiFenShaiCardInfos.Add(card1);
        ReqJiFenShaiCardInfos.Add(card2);
        ReqJiFenShaiCardInfos.Add(card3);
        ReqJiFenShaiChangeMember tReq = new ReqJiFenShaiChangeMember();
        tReq.Card1 = card1.CardId;
        tReq.Card1Star = card1.CardStar;
        tReq.Card2 = card2.CardId;
        tReq.Card2Star = card2.CardStar;
        tReq.Card3 = card3.CardId;
        tReq.Card3Star = card3.CardStar;
        tReq.HttpRequest();
    }
    public void OnJiFenShaiChangeMember(RecWebBase msg)
    {
        if (msg != null && msg.Result != 0)
        {
            return;
        }
        // The whole CardInfo objects are stored, so star values carry over along with the ids.
        RecGetUserIntegralData.info.Card1 = ReqJiFenShaiCardInfos[0];
        RecGetUserIntegralData.info.Card2 = ReqJiFenShaiCardInfos[1];
        RecGetUserIntegralData.info.Card3 = ReqJiFenShaiCardInfos[2];
        Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.CHANGE_MEMBER_SUCCESS.ToString());
    }



    /// <summary>
    /// Turns an award row into granted items. Up to three item slots are read and any slot with a
    /// count of 0 is skipped. The items are keyed by id in addItems, so two slots with the same
    /// item id would make Dictionary.Add throw.
    /// </summary>
    public void Pvp3VS3TriggerAward(int awardId, AwardTipStruct awardtip, SOURCE_OUTPUT_CONSUMPT_TYPE tip)
    {

        List<NewItemStruct> items = new List<NewItemStruct>();
        AwardData award = DataManager.GetAwardInfo(awardId);
        if (award.ItemNum1 != 0)
        {
            items.Add(new NewItemStruct(award.ItemID1, award.ItemNum1));
        }
        if (award.ItemNum2 != 0)
        {
            items.Add(new NewItemStruct(award.ItemID2, award.ItemNum2));
        }
        if (award.ItemNum3 != 0)
        {
            items.Add(new NewItemStruct(award.ItemID3, award.ItemNum3));
        }

        Dictionary<int, int> addItems = new Dictionary<int, int>();
        for (int i = 0; i < items.Count; i++)
        {
            addItems.Add((int)items[i].id, (int)items[i].num);
        }

        // The source label is stored on the proxy before ReqAddItems runs.
        Instance.ExChangeItemTip = tip.ToString();
        // The callback reports the amount under key 1 as a Gold_Get event and the amount under key
        // 2 as a Silver_Get event.
        ReqAddItems(ref addItems, () =>
        {

            if (addItems.ContainsKey(1))
            {

                SourceGetChineseType isWhose;
                // Only the 生死论剑 tip gets its own label. Every other tip, including both integral
                // award types, is reported as 英雄大会.
                if (tip == SOURCE_OUTPUT_CONSUMPT_TYPE.生死论剑)
                    isWhose = SourceGetChineseType.生死论剑;
                else if (tip == SOURCE_OUTPUT_CONSUMPT_TYPE.积分赛_段位奖励)
                    isWhose = SourceGetChineseType.英雄大会;
                else
                    isWhose = SourceGetChineseType.英雄大会;//只有这三隐式种途径

                CollectInfoManager.OnSourcesOutputConsumpt(TalkingDataEvent.Gold_Get,
                    isWhose.ToString(), addItems[1]);
            }

            if (addItems.ContainsKey(2))
            {


                SourceGetChineseType isWhose;
                if (tip == SOURCE_OUTPUT_CONSUMPT_TYPE.生死论剑)
                    isWhose = SourceGetChineseType.生死论剑;
                else if (tip == SOURCE_OUTPUT_CONSUMPT_TYPE.积分赛_段位奖励)
                    isWhose = SourceGetChineseType.英雄大会;
                else
                    isWhose = SourceGetChineseType.英雄大会;//只有这三隐式种途径

                CollectInfoManager.OnSourcesOutputConsumpt(TalkingDataEvent.Silver_Get,
                    isWhose.ToString(), addItems[2]);
            }
        }, null);

        // The list is rebuilt from addItems after ReqAddItems returns. ReqAddItems took the
        // dictionary by ref, so the HUD shows what the dictionary holds at that point.
        items = new List<NewItemStruct>();

        foreach (KeyValuePair<int, int> item in addItems)
        {
            NewItemStruct tArgs = new NewItemStruct(item.Key, item.Value);
            items.Add(tArgs);
        }

        // awardtip may be null, as it is for rank awards.
        Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.HUD_Awards.ToString(),
            items, awardtip);

    }

    #region 请求强化装备

    //装备升级
    public void ReqEquipUpgradeLevel(Callback _collectCallback, int equipId)
    {
        // A pending equipment level or step request blocks both kinds of request, and each handler
        // clears its flag first. Equip maps an equip id to its level, and the target level is the
        // current level plus 1: level 29 becomes 30.
        if (_reqingEquipStep || _reqingEquipUpgradeLevel)
        {
            return;
        }
        if (!RecLogin.UserInfo.Equip.ContainsKey(equipId))
        {
            PGDebug.LogError("没有找到对应的装备");
            return;
        }
        ReqEquipUpgradeLevel req = new ReqEquipUpgradeLevel();
        req.EquipId = equipId;
        _reqEquipUpgradeId = req.EquipId;
        _reqEquipUpgradeLevel = RecLogin.UserInfo.Equip[req.EquipId] + 1;
        _reqingEquipUpgradeLevel = true;

        // The caller's callback travels on the request object, and the state the handler needs is
        // kept in the _reqEquipUpgrade fields.
        req.ReqSuccessCallback = _collectCallback;

        req.HttpRequest();
    }
    public void OnEquipUpgradeLevel(RecWebBase msg)
    {
        // The flag is cleared before the Result check, so a failed reply still unblocks new
        // requests.
        _reqingEquipUpgradeLevel = false;
        if (msg != null && msg.Result != 0)
        {
            return;
        }
        if (RecLogin.UserInfo.Equip.ContainsKey(_reqEquipUpgradeId))
        {
            // The level stored at request time is written back, not a value from the reply.
            RecLogin.UserInfo.Equip[_reqEquipUpgradeId] = _reqEquipUpgradeLevel;
        }
        else
        {
            PGDebug.LogError("没有找到对应的装备");
        }
        Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.EQUIP_UPGRADE_LEVEL_SUCCESS.ToString(), _reqEquipUpgradeId);
        ReqAttackDefenceHealth(false, true);
        UserStatistics.AddStatistics(UserStatisticsType.EquipUpgrade, 1, 0);
        EquipData dataEquip = Ex.GetObject<EquipData>(DataManager.EquipData, _reqEquipUpgradeId);
        if (dataEquip != null)
        {
            CollectInfoManager.TalkingDataEvent(TalkingDataEvent.Weapon_Upgrade, ((EquipChineseType)dataEquip.EquipType).ToString() + "_" + _reqEquipUpgradeLevel.ToString());
        }

        // The counts are nested, so one equip counts toward every threshold it reaches. For levels
        // 30, 55 and 60 the totals are 3, 2 and 1. The totals are passed as absolute values, not
        // increments.
        int equipCountLv30 = 0;
        int equipCountLv60 = 0;
        int equipCountLv50 = 0;
        foreach (var item in RecLogin.UserInfo.Equip)
        {
            if (item.Value >= 30)
            {
                equipCountLv30++;
                if (item.Value >= 50)
                {
                    equipCountLv50++;
                    if (item.Value >= 60)
                    {
                        equipCountLv60++;
                    }
                }
            }
        }
        Instance.UserStatistics.AddSevenDayStatistics(SevenDayCeleType.Get30EquipCount,equipCountLv30,false,false);
        Instance.UserStatistics.AddSevenDayStatistics(SevenDayCeleType.Get60LevelEquipCount, equipCountLv60, false, false);
        Instance.UserStatistics.AddSevenDayStatistics(SevenDayCeleType.UpGradeEquip50LevelCount, equipCountLv50, false, false);
    }

    #endregion;

    #region 请求进阶装备

    //装备升阶
    public void ReqEquipStep(Callback _collectCallback, int equipId)
    {
        // A step upgrade replaces the equip id itself with the next id (1003 becomes 1004), and
        // the level carries over in OnEquipStep.
        if (_reqingEquipStep || _reqingEquipUpgradeLevel)
        {
            return;
        }
        if (!RecLogin.UserInfo.Equip.ContainsKey(equipId))
        {
            PGDebug.LogError("没有找到对应的装备");
            return;
        }
        ReqEquipUpgradeStep req = new ReqEquipUpgradeStep();
        req.EquipId = equipId;

        _reqEquipStepOldId = req.EquipId;
        _reqEquipStepId = req.EquipId + 1;

        _reqingEquipStep = true;

        req.ReqSuccessCallback = _collectCallback;


        req.HttpRequest();
    }
    public void OnEquipStep(RecWebBase msg)
    {
        // The flag is cleared before the Result check, for the same reason as in
        // OnEquipUpgradeLevel.
        _reqingEquipStep = false;
        if (msg != null && msg.Result != 0)
        {
            return;
        }
        // The old id's level moves to the new id, with 1 as the default if the old id is missing.
        // Example: 1003 at level 40 is removed and 1004 is added at 40. If the new id is already
        // present, its level is kept.
        int equipStepLevel = 1;
        if (RecLogin.UserInfo.Equip.ContainsKey(_reqEquipStepOldId))
        {
            equipStepLevel = RecLogin.UserInfo.Equip[_reqEquipStepOldId];
            RecLogin.UserInfo.Equip.Remove(_reqEquipStepOldId);
        }
        if (!RecLogin.UserInfo.Equip.ContainsKey(_reqEquipStepId))
        {
            RecLogin.UserInfo.Equip.Add(_reqEquipStepId, equipStepLevel);
        }
        Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.EQUIP_UPGRADE_STEP_SUCCESS.ToString());
        ReqAttackDefenceHealth(false, true);
        UserStatistics.AddStatistics(UserStatisticsType.EquipStep, 1, 0);
        Instance.UserStatistics.AddSevenDayStatistics(SevenDayCeleType.JinJieEquipCount, 1, isAdd: true);
        // This counts every owned equip whose config quality is at least QUALITY_BLUE and reports
        // the total.
        int equipJinJieCount = 0;
        foreach (var item in RecLogin.UserInfo.Equip)
        {
            if ((int)DataManager.EquipData.GetObject(item.Key).Quality >= (int)QUALITY_EMUM.QUALITY_BLUE)
            {
                equipJinJieCount++;
            }
        }
        Instance.UserStatistics.AddSevenDayStatistics(SevenDayCeleType.JinJieBuleEquipCount, equipJinJieCount);

        // Analytics uses the new id's type and quality.
        EquipData dataEquip = Ex.GetObject<EquipData>(DataManager.EquipData, _reqEquipStepId);
        if (dataEquip != null)
        {
            CollectInfoManager.TalkingDataEvent(TalkingDataEvent.Weapon_Upstar, ((EquipChineseType)dataEquip.EquipType).ToString() + "_" + ((QUALITY_CHINESE_EMUM)dataEquip.Quality).ToString());
        }
    }
    #endregion;

    #region 请求强化武学

    //升级武学
    public void ReqWuGongUpgradeLevel(Callback _collectCallback, int wuGongId, bool isOneKey)
    {
        // A pending WuGong level or step request blocks both kinds of request. A one-key upgrade
        // targets the config's UpgradeLvLimit for this id. Otherwise the target is the current
        // level plus 1.
        if (_reqingWuGongStep || _reqingWuGongUpgradeLevel)
        {
            return;
        }
        if (!RecLogin.UserInfo.WuGong.ContainsKey(wuGongId))
        {
            PGDebug.LogError("没有找到对应的武学");
            return;
        }
        ReqWuGongUpgradeLevel req = new ReqWuGongUpgradeLevel();
        req.WuGongId = wuGongId;
        req.IsOneKey = isOneKey;
        _reqingWuGongUpgradeLveelOneKey = isOneKey;
        _reqWuGongUpgradeId = req.WuGongId;
        _reqWuGongUpgradeOldId = wuGongId;
        if (isOneKey)
        {
            WuGongData wugongData = Ex.GetObject<WuGongData>(DataManager.WuGongData, wuGongId);
            _reqWuGongUpgradeLevel = wugongData.UpgradeLvLimit;
        }
        else
        {
            _reqWuGongUpgradeLevel = RecLogin.UserInfo.WuGong[req.WuGongId] + 1;
        }
        _reqingWuGongUpgradeLevel = true;

        req.ReqSuccessCallback = _collectCallback;
        req.HttpRequest();
    }
    public void OnWuGongUpgradeLevel(RecWebBase msg)
    {
        _reqingWuGongUpgradeLevel = false;
        if (msg != null && msg.Result != 0)
        {
            return;
        }
        int levelAdd = 0;
        if (RecLogin.UserInfo.WuGong.ContainsKey(_reqWuGongUpgradeId))
        {
            // levelAdd feeds the statistics. Example: current level 12 and a one-key limit of 20
            // give levelAdd 8, and the level becomes 20.
            levelAdd = _reqWuGongUpgradeLevel - RecLogin.UserInfo.WuGong[_reqWuGongUpgradeId];
            RecLogin.UserInfo.WuGong[_reqWuGongUpgradeId] = _reqWuGongUpgradeLevel;
            // A one-key upgrade records the id divided by 100 in WuGongOneKeyMax (30105 gives
            // 301), without duplicates.
            if (_reqingWuGongUpgradeLveelOneKey && !ProxyUser.Instance.RecLogin.UserInfo.WuGongOneKeyMax.Contains(_reqWuGongUpgradeId / 100))
            {
                ProxyUser.Instance.RecLogin.UserInfo.WuGongOneKeyMax.Add(_reqWuGongUpgradeId / 100);
            }
            WuGongData wugongDataT = Ex.GetObject<WuGongData>(DataManager.WuGongData, _reqWuGongUpgradeId);
            if (wugongDataT != null)
            {
                CollectInfoManager.TalkingDataEvent(TalkingDataEvent.WuGong_Upgrade, wugongDataT.Name + "_" + _reqWuGongUpgradeLevel.ToString());
            }
        }
        else
        {
            PGDebug.LogError("没有找到对应的武学");
        }
        // The one-key flag is broadcast so listeners can tell the two upgrade modes apart.
        Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.WUGONG_UPGRADE_LEVEL_SUCCESS.ToString(), _reqingWuGongUpgradeLveelOneKey);
        ReqAttackDefenceHealth(false, true);
        UserStatistics.AddStatistics(UserStatisticsType.WuXueUpgrade, levelAdd, 0);
        Instance.UserStatistics.AddSevenDayStatistics(SevenDayCeleType.WuGongUpgradLevel, RecLogin.UserInfo.WuGong[_reqWuGongUpgradeId],false,true);
    }
    #endregion;

    #region 请求进阶武学

    //请求进阶武学
    public void ReqWuGongStep(Callback _collectCallback, int wuGongId, bool isOneKey, bool costMoney = true)
    {
        // The loop redirects the request to an owned id in the same hundred block that is higher
        // than the given id, and the first such entry in enumeration wins. Example: given 30100
        // while 30103 is owned, the request is for 30103 and the expected new id is 30104. Both
        // branches set the new id to the old id plus 1.
        if (_reqingWuGongStep || _reqingWuGongUpgradeLevel)
        {
            return;
        }

        foreach (KeyValuePair<int, EncryptInt> item in Instance.RecLogin.UserInfo.WuGong)
        {
            if (item.Key / 100 * 100 == wuGongId / 100 * 100 && wuGongId < item.Key)
            {
                wuGongId = item.Key;
                break;
            }
        }

        ReqWuGongUpgradeStep req = new ReqWuGongUpgradeStep();
        req.WuGongId = wuGongId;
        req.IsOneKey = isOneKey;
        req.CostMoney = costMoney;
        _reqingWuGongStepOneKey = isOneKey;
        _reqWuGongStepOldId = req.WuGongId;
        if (isOneKey)
        {
            _reqWuGongStepId = req.WuGongId + 1;
        }
        else
        {
            _reqWuGongStepId = req.WuGongId + 1;
        }

        _reqingWuGongStep = true;
        req.ReqSuccessCallback = _collectCallback;
        req.HttpRequest();
    }
    public void OnWuGongStep(RecWebBase msg)
    {
        // The flag is cleared before the Result check, so failures unblock too.
        _reqingWuGongStep = false;
        if (msg != null && msg.Result != 0)
        {
            return;
        }
        // The level carries from the old id to the new id, with 1 as the default. The assignment
        // after the Add forces that level even when the new id already existed.
        int wugongStepLevel = 1;
        if (RecLogin.UserInfo.WuGong.ContainsKey(_reqWuGongStepOldId))
        {
            wugongStepLevel = RecLogin.UserInfo.WuGong[_reqWuGongStepOldId];
            RecLogin.UserInfo.WuGong.Remove(_reqWuGongStepOldId);
        }

        if (!RecLogin.UserInfo.WuGong.ContainsKey(_reqWuGongStepId))
        {
            RecLogin.UserInfo.WuGong.Add(_reqWuGongStepId, wugongStepLevel);
        }
        RecLogin.UserInfo.WuGong[_reqWuGongStepId] = wugongStepLevel;
        // The first equipped WuGong in the same hundred block is swapped to the new id, so the
        // equipped slot follows the step.
        for (int i = 0; i < RecLogin.UserInfo.EquipedWuGong.Count; i++)
        {
            if (RecLogin.UserInfo.EquipedWuGong[i] / 100 * 100 == _reqWuGongStepId / 100 * 100)
            {
                RecLogin.UserInfo.EquipedWuGong[i] = _reqWuGongStepId;
                break;
            }
        }
        bool isAddStatic = false;
        Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.WUGONG_UPGRADE_STEP_SUCCESS.ToString(), _reqingWuGongStepOneKey);
        ReqAttackDefenceHealth(false, true);
        WuGongData tModified = Ex.GetObject<WuGongData>(DataManager.WuGongData, _reqWuGongStepId);
        // Step 1 is handled as gaining the WuGong: it is equipped automatically if it is not
        // already equipped and fewer than both the maximum and the owned count are equipped. The
        // get message is broadcast, and the statistics are recounted below instead of incremented.
        if (tModified.Step == 1)
        {
            if (Instance.RecLogin.UserInfo.WuGong.Count != 0
                && Instance.RecLogin.UserInfo.EquipedWuGong.Count < Common.WuGongEquipMaxCount
                && Instance.RecLogin.UserInfo.EquipedWuGong.Count < Instance.RecLogin.UserInfo.WuGong.Count
                && !Instance.RecLogin.UserInfo.EquipedWuGong.Contains(_reqWuGongStepId))
            {
                ReqWuGongChange(_reqWuGongStepId, true);
            }
            isAddStatic = true;
            Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.GET_WUGONG_SUCCESS.ToString(), tModified.Id);
            // While _handleWuGongEnterQueue is set, the WuGong is queued in ShowUnlockWuGongDatas
            // without duplicates. Otherwise the get panel opens now and the entry leaves the
            // queue. The flag is reset at the end of every successful step, so it applies to one
            // reply only.
            if (_handleWuGongEnterQueue)
            {
                if (ShowUnlockWuGongDatas.Contains(tModified) == false)
                    ShowUnlockWuGongDatas.Add(tModified);
            }
            else
            {
                HudGetWuGong script = HudManager.Instance.OpenHud(HudType.HudGetWuGong, false) as HudGetWuGong;
                if (script != null)
                {
                    script.SetData(tModified, null);
                }
                if (ShowUnlockWuGongDatas.Contains(tModified))
                    ShowUnlockWuGongDatas.Remove(tModified);
            }
            CollectInfoManager.TalkingDataEvent(TalkingDataEvent.WuGong_Get, tModified.Name);
            TaskManager.Instance.AddWuGongQualityStatistics();
        }
        else
        {
            CollectInfoManager.TalkingDataEvent(TalkingDataEvent.WuGong_Upstar, tModified.Name + "_" + ((QUALITY_CHINESE_EMUM)(tModified.Quality)).ToString());
        }
        if (!isAddStatic)
        {
            Instance.UserStatistics.AddStatistics(UserStatisticsType.WuXueStep, 1, 0);
            UserStatistics.AddSevenDayStatistics(SevenDayCeleType.WuGongJinJieCount, 1, isAdd: true);
        }
        else
        {
            // This recounts owned WuGong at step 2 or higher, and the total owned, as absolute
            // values.
            int jieCount = 0;
            foreach (var item in RecLogin.UserInfo.WuGong)
            {
                if (DataManager.WuGongData.GetObject(item.Key).Step >= 2)
                {
                    jieCount++;
                }
            }
            Instance.UserStatistics.AddSevenDayStatistics(SevenDayCeleType.Get2JieWuGong, jieCount);
            Instance.UserStatistics.AddSevenDayStatistics(SevenDayCeleType.GetWuGongCount, RecLogin.UserInfo.WuGong.Count);

            TaskManager.Instance.AddWuGongQualityStatistics();
        }
        _handleWuGongEnterQueue = false;
    }
    #endregion;

    #region 更换武学

    //更换武学
    public void ReqWuGongChange(int wuGongId, bool use)
    {
        // Only one pending change is tracked, so a second call before the reply overwrites the id
        // and equip flag that OnWuGongChange will use.
        ReqChangeWuGong req = new ReqChangeWuGong();
        req.WuGongId = wuGongId;
        req.IsEquip = use;
        _reqChangingWuGongId = req.WuGongId;
        _reqChangingWuGongIsEquip = req.IsEquip;
        req.HttpRequest();
    }
    public void OnWuGongChange(RecWebBase msg)
    {
        if (msg != null && msg.Result != 0)
        {
            return;
        }
        // Equipping adds the id only if it is absent, and unequipping removes it only if it is
        // present, so repeated replies do not duplicate or fail.
        if (_reqChangingWuGongIsEquip)
        {
            if (!RecLogin.UserInfo.EquipedWuGong.Contains(_reqChangingWuGongId))
            {
                RecLogin.UserInfo.EquipedWuGong.Add(_reqChangingWuGongId);
            }
        }
        else
        {
            if (RecLogin.UserInfo.EquipedWuGong.Contains(_reqChangingWuGongId))
            {
                RecLogin.UserInfo.EquipedWuGong.Remove(_reqChangingWuGongId);
            }
        }
        Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.WUXUE_CHANGCE_WUXUE_EQUIP.ToString());
    }
    #endregion;

    #region 请求攻守血
    //请求攻守血
    public ReqAttackDefenceHealth ReqAttackDefenceHealth(bool netWork = false, bool httpRequest = true)
    {
        // The totals from ProxyAttr are turned into an x, y, z vector for the combat power
        // formula. The vector and the dictionary are kept in fields for the handler.
        ReqAttackDefenceHealth req = new ReqAttackDefenceHealth();
        Dictionary<AttrType, float> attrDic = Singleton<ProxyAttr>.Instance.CalculateTotalAttr(UserId, TotalAttrType.Normal);
        Vector3 measurements = Singleton<ProxyAttr>.Instance.ParseToMeasurements(attrDic);
        req.AttrDic = attrDic;
        req.CombatPower = (int)Common.CalculateFightingCapacity((int)measurements.x, (int)measurements.y, (int)measurements.z);
        req.Lv = RecLogin.UserInfo.Lv;
        req.ForceReq = true;
        _reqMeasurements = measurements;
        tAttrDic = attrDic;
        req.MustWebServer = netWork;
        // With httpRequest false, nothing is sent and the returned request can be sent by the
        // caller.
        if (httpRequest)
        {
            req.HttpRequest();
        }
        // Calling the handler with null skips its failure check, so the local power update always
        // runs right away, whether or not a request was sent.
        OnAttackDefenceHealth(null);
        return req;
    }
    //请求攻守血返回
    public void OnAttackDefenceHealth(RecWebBase msg)
    {
        if (msg != null && msg.Result != 0)
        {
            // Result -104001 shows the CP blacklist tip. Any other failure returns silently.
            if (msg.Result == -104001)
            {

                HudTips.Instance.PlayTip(TextCommon.BlackListTips[BlackListType.CP], 1.0f, 0);
            }
            return;
        }

        // CP comes from the stored attack, defence and health, and CPBefore from the measurements
        // saved at request time. When they differ, both values are broadcast with CP first.
        Vector3 measurements = new Vector3(RecLogin.UserInfo.Attack, RecLogin.UserInfo.Defence, RecLogin.UserInfo.Health);
        int CP = (int)Common.CalculateFightingCapacity((int)measurements.x, (int)measurements.y, (int)measurements.z);
        int CPBefore = (int)Common.CalculateFightingCapacity((int)_reqMeasurements.x, (int)_reqMeasurements.y, (int)_reqMeasurements.z);
        this.RecLogin.UserInfo.AttrDic = tAttrDic;
        if (CP != CPBefore)
        {
            Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.UPDATE_FIGHT_CAPACITY.ToString(), CP, CPBefore);
        }
    }
    #endregion

    /// <summary>
    /// The list is exchange-sorted by ascending CardId in place, so the caller's list is reordered.
    /// Null entries are never swapped. Slots are then assigned by matching ids, not by position,
    /// and zero-id cards are skipped. Example: ids 30, 10, 0 with card1Id 30 and card2Id 10 give
    /// {2: card 10, 1: card 30}.
    /// </summary>
    Dictionary<int, CardInfo> SortCardInfos(List<CardInfo> cardInfos, int card1Id, int card2Id, int card3Id)
    {
        Dictionary<int, CardInfo> Rescards = new Dictionary<int, CardInfo>();
        CardInfo temp = null;
        for (int i = 0; i < cardInfos.Count; i++)
        {
            for (int j = i; j < cardInfos.Count; j++)
            {
                if (cardInfos[i] != null && cardInfos[j] != null && cardInfos[i].CardId > cardInfos[j].CardId)
                {
                    temp = cardInfos[i];
                    cardInfos[i] = cardInfos[j];
                    cardInfos[j] = temp;
                }
            }
        }
        for (int k = 0; k < cardInfos.Count; k++)
        {
            // 空位(CardId为0)不占阵容位置
            if (cardInfos[k] != null && cardInfos[k].CardId == 0)
            {
                continue;
            }
            if (cardInfos[k] != null && cardInfos[k].CardId == card1Id)
            {
                Rescards.Add(1, cardInfos[k]);
            }
            else if (cardInfos[k] != null && cardInfos[k].CardId == card2Id)
            {
                Rescards.Add(2, cardInfos[k]);
            }
            else if (cardInfos[k] != null && cardInfos[k].CardId == card3Id)
            {
                Rescards.Add(3, cardInfos[k]);
            }
        }
        return Rescards;


    }

    public void SortUserInfoCards()
    {
        // A missing card dictionary is replaced with an empty one, so the method also works before
        // any cards are loaded.
        if (RecLogin.UserInfo.Cards == null)
        {
            RecLogin.UserInfo.Cards = new Dictionary<int, EncryptInt>();
        }
        List<int> FormQualitys = new List<int>();
        List<int> ToReplace = new List<int>();
        foreach (var item in RecLogin.UserInfo.Cards)
        {
            FormQualitys.Add(item.Key);
            ToReplace.Add(item.Value);
        }
        //把ToReplace的value和FormQuality的key对应起来
        //是为了取得value，知道什么位置需要交换
        int tempKey = 0;
        int tempValue = 0;
        // Comparing every i against every j, and swapping when Level[i] < Level[j], leaves the ids
        // in ascending config Level. The values are swapped in step, so each count stays with its
        // id.
        for (int i = 0; i < FormQualitys.Count; i++)
        {
            for (int j = 0; j < FormQualitys.Count; j++)
            {
                if (DataManager.CardData.GetObject(FormQualitys[i]).Level < DataManager.CardData.GetObject(FormQualitys[j]).Level)
                {
                    tempKey = FormQualitys[i];
                    FormQualitys[i] = FormQualitys[j];
                    FormQualitys[j] = tempKey;
                    tempValue = ToReplace[i];
                    ToReplace[i] = ToReplace[j];
                    ToReplace[j] = tempValue;
                }
            }
        }

        // The dictionary is cleared and refilled in the sorted order, keeping the same keys and
        // values.
        RecLogin.UserInfo.Cards.Clear();
        for (int i = 0; i < FormQualitys.Count; i++)
        {
            RecLogin.UserInfo.Cards.Add(FormQualitys[i], ToReplace[i]);
        }
    }

    public Dictionary<int, CardInfo> SortPvpCardInfos()
    {
        List<CardInfo> cardInfos = new List<CardInfo>();
        cardInfos.Add(RecPVPInfo.pvpinfo.card1);
        cardInfos.Add(RecPVPInfo.pvpinfo.card2);
        cardInfos.Add(RecPVPInfo.pvpinfo.card3);
        // Card1 to Card3 must be non-null because their CardId is read. Each card keeps its own
        // slot number.
        return SortCardInfos(cardInfos, RecPVPInfo.pvpinfo.card1.CardId, RecPVPInfo.pvpinfo.card2.CardId, RecPVPInfo.pvpinfo.card3.CardId);

    }

    public Dictionary<int, CardInfo> SortJiFenShaiCardInfos()
    {
        List<CardInfo> cardInfos = new List<CardInfo>();
        cardInfos.Add(RecGetUserIntegralData.info.Card1);
        cardInfos.Add(RecGetUserIntegralData.info.Card2);
        cardInfos.Add(RecGetUserIntegralData.info.Card3);
        // This works like SortPvpCardInfos, but reads the three cards from the integral data.
        return SortCardInfos(cardInfos, RecGetUserIntegralData.info.Card1.CardId, RecGetUserIntegralData.info.Card2.CardId, RecGetUserIntegralData.info.Card3.CardId);
    }
}
