/*
 * Shows one shop gift bag as a UI cell and runs its purchase. SetData looks up the bag's BuyData
 * and decides whether the bag is paid through the in-app purchase path (a PayCode other than empty
 * or "0") or with in-game currency. It then parses the bag's reward string and calls UpdateUI,
 * which draws the first reward's icon, name and count, and the price area. Invoke_Click checks
 * ownership, sell-out state, balances and bag space, then sends either an in-app purchase or an
 * exchange request. Every request route passes ExchangeSuccess as its success callback, which
 * records the purchase, broadcasts messages with the bag id and logs analytics.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Broadcast;

public class NewShopItem : NewShopItemBase
{
    public GameObject DoubleByFirst;
    public GameObject DisCount;
    public UILabel DisCountValue;

    public UILabel NameLbl;

    public GameObject CardRoot;
    public UI2DSprite CardFrameLevel;
    public UI2DSprite IconSprite;
    public UI2DSprite CardLevelSprite;

    public UI2DSprite PicSprite;
    public GameObject SellOut;

    public GameObject RmbRoot;
    public UILabel RmbCostLbl;

    public UILabel m_OriRmbCostLbl;
    public GameObject m_OriCostRoot;

    public GameObject NoRmbRoot;
    public UI2DSprite NoRmbCostSprite;
    public UILabel NoRmbCostLbl;

    public UILabel SuiPianNumLbl;
    public GameObject CardSuiPianFlagObj;

    /// <summary>
    /// Price record found by the bag's BuyId in SetData. It supplies the pay code, currency costs,
    /// price and the id passed to the in-app purchase calls.
    /// </summary>
    private BuyData _buyData;
    private bool _isSellOut;
    /// <summary>
    /// True while the bag id is absent from the user's bought gift bag ids. It drives the first-buy
    /// double badge, the choice of first-buy rewards for BuyGold bags and the doubled flag sent
    /// with exchanges.
    /// </summary>
    private bool _isFirstBuy;
    /// <summary>
    /// True when the bag is bought with real money. UpdateUI and Invoke_Click use it to choose
    /// between the two price displays and the two purchase routes.
    /// </summary>
    private bool _rmbCost;

    /// <summary>
    /// Reward pairs parsed from the bag's Reward string, with the item id in x and the count in y.
    /// Only the first pair is drawn and used for analytics, while every pair is sent in an exchange
    /// request.
    /// </summary>
    private List<Vector2> _rewards;

    /// <summary>
    /// Effect shown only when the first reward's item quality is ORANGE.
    /// </summary>
    public GameObject XiYouFxRoot;

    #region 充值界面优化

    /// <summary>
    /// Card reward widgets filled by _UpdateRechargeItemExtraRewardsUI for month, week and supreme
    /// card bags; the root and the extra-rewards root are null-checked before use.
    /// </summary>
    public GameObject m_MonthCardRewardRoot;

    public UILabel m_BuyRewardGoldNumLbl;
    public UILabel m_BuyRewardTiLiNumLbl;
    public UILabel m_BuyRewardSilverNumLbl;

    public UILabel m_DailyGoldNumLbl;
    public UILabel m_RemainDayNumLbl;

    public UI2DSprite m_BuyReward3Sp;

    public GameObject m_BuyReward4Root;
    public UILabel m_BuyReward4Lb;
    public UI2DSprite m_BuyReward4Sp;

    public GameObject m_ExtraRewardsRoot;

    public GameObject m_FirstBuyLogo;
    public UILabel m_RewardsTipLbl;
    public UILabel m_ExtraGoldNumLbl;

    #endregion

    /// <summary>
    /// The panel calls this before each SetData. UpdateUI can return before it sets the effect, so
    /// this reset keeps a previous bag's effect from lingering on the cell.
    /// </summary>
    public override void Init()
    {
        base.Init();
        XiYouFxRoot.SetActive(false);
    }

    /// <summary>
    /// Caches the bag and its flags, derives _buyData, _rmbCost and _rewards, then redraws.
    /// </summary>
    public override void SetData(GiftBagData giftBagData, bool isSellOut, bool isFirstBuy)
    {
        base.SetData(giftBagData, isSellOut, isFirstBuy);

        _giftBagData = giftBagData;
        _isSellOut = isSellOut;
        _isFirstBuy = isFirstBuy;

        if (_giftBagData != null)
        {
            // Looks up the price record by BuyId; a miss is logged with the id as an error.
            _buyData = DataManager.GetBuyDataByID(_giftBagData.BuyId);
            if (_buyData == null)
            {
                Debug.LogError(_giftBagData.BuyId);
            }
        }

        // An empty PayCode or "0" means the bag is paid in game currency. Any other code sends it
        // through the in-app purchase path.
        if (string.IsNullOrEmpty(_buyData.PayCode) || _buyData.PayCode == "0")
        {
            _rmbCost = false;
        }
        else
        {
            _rmbCost = true;
        }

        // Splits the reward string using '|' and ';' as the two separators.
        _rewards = Common.GetRewardItemsByStr(_giftBagData.Reward, '|', ';');

        UpdateUI();
    }

    /// <summary>
    /// Recomputes the flags from ProxyUser: the bag is sold out when its id is in SoldGiftBags, and
    /// it is a first buy when its id is missing from the bought ids. SetData already ends with
    /// UpdateUI, so the cell is drawn twice.
    /// </summary>
    public override void OnUpdateUI(int id)
    {
        base.OnUpdateUI(id);
        SetData(_giftBagData, ProxyUser.Instance.RecLogin.UserInfo.SoldGiftBags.Contains(_giftBagData.Id), !ProxyUser.Instance.GetHasBuyGiftBagIds().Contains(_giftBagData.Id));
        UpdateUI();
    }

    /// <summary>
    /// Draws the cell in three steps: the badges, the first reward's picture or card, and the price
    /// area. It returns before the price area when there are no rewards or the first reward has no
    /// item data, which leaves the price widgets as they were.
    /// </summary>
    public void UpdateUI()
    {
        DoubleByFirst.SetActive(_giftBagData.DoubleByFirst && _isFirstBuy);
        SellOut.SetActive(_isSellOut);

        // Discount is a multiplier. A value of 1 or more hides the badge; 0.5 shows 5 followed by
        // the suffix.
        if (_giftBagData.Discount >= 1)
        {
            DisCount.SetActive(false);
        }
        else
        {
            DisCount.SetActive(true);
            DisCountValue.text = (_giftBagData.Discount * 10).ToString() + "折";
        }

        if (_rewards == null || _rewards.Count == 0)
        {
            return;
        }
        #region 显示奖励图标
        NewItemData data = DataManager.NewItemData.GetObject((int)_rewards[0].x);
        if (data == null)
        {
            return;
        }
        if (data.ItemQuality == (int)QUALITY_EMUM.ORANGE)
        {
            XiYouFxRoot.SetActive(true);
        }
        else
        {
            XiYouFxRoot.SetActive(false);
        }
        // Combine materials and FRAG items show the bag's own picture and name instead of a card
        // frame, with no count and no card flag.
        if (data.ItemType == (int)NewItemTypeEnum.SHENPO_COMBINE_MATERIAL ||
                data.ItemType == (int)NewItemTypeEnum.GODEVIL_COMBINE_MATERIAL ||
                data.ItemType == (int)NewItemTypeEnum.FRAG)
        {
            //非卡牌
            PicSprite.gameObject.SetActive(true);
            CardRoot.gameObject.SetActive(false);

            PicSprite.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures.ToString() + "/Shop/$Pic/" + _giftBagData.Pic);
            // When the server CardName switch is anything but None, the plain Name is used.
            // Otherwise NameNoIp is preferred if set, falling back to Name; the card branch below
            // follows the same rule.
            if (ProxyUser.Instance.RecServerControl.SwitchControl.CardName != (int)CardNameSwitchType.None)
            {

                NameLbl.text = _giftBagData.Name;
            }
            else
            {
                if (string.IsNullOrEmpty(_giftBagData.NameNoIp))
                {
                    NameLbl.text = _giftBagData.Name;
                }
                else
                {
                    NameLbl.text = _giftBagData.NameNoIp;
                }
            }
            PicSprite.MakePixelPerfect();
            SuiPianNumLbl.gameObject.SetActive(false);
            CardSuiPianFlagObj.SetActive(false);
        }
        else
        {
            PicSprite.gameObject.SetActive(false);
            CardRoot.gameObject.SetActive(true);
            // Other items get a quality frame and the item icon. CARD items use a 94 px icon plus
            // a level sprite when CardData has the id; all other items use a 76 px icon with the
            // level hidden.
            CardFrameLevel.sprite2D = Common.GetItemQualityKuang((QUALITY_EMUM)data.ItemQuality);
            IconSprite.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures.ToString() + "/$Goods/" + data.IconName);
            //卡牌
            if (data.ItemType == (int)NewItemTypeEnum.CARD)
            {
                IconSprite.width = 94;
                IconSprite.height = 94;
                CardData cardData = DataManager.CardData.GetObject(data.Id);
                if (cardData != null)
                {
                    CardLevelSprite.sprite2D= Common.LoadCardLevelSprite((CARD_LEVEL)cardData.Level, false);
                    CardLevelSprite.gameObject.SetActive(true);
                }
                else
                {
                    CardLevelSprite.gameObject.SetActive(false);
                }
            }
            else
            {
                IconSprite.width = 76;
                IconSprite.height = 76;
                CardLevelSprite.gameObject.SetActive(false);
            }

            if (ProxyUser.Instance.RecServerControl.SwitchControl.CardName != (int)CardNameSwitchType.None)
            {
                NameLbl.text = data.Name;
            }
            else
            {
                if (string.IsNullOrEmpty(data.NameNoIp))
                {
                    NameLbl.text = data.Name;
                }
                else
                {
                    NameLbl.text = data.NameNoIp;
                }
            }
            SuiPianNumLbl.gameObject.SetActive(true);
            // Shows the first reward's count, so a y of 5 gives "x5".
            SuiPianNumLbl.text = "x" + _rewards[0].y.ToString();

            // The card flag marks both whole cards and CARDFRAG rewards.
            if (data.ItemType == (int)NewItemTypeEnum.CARD || data.ItemType == (int)NewItemTypeEnum.CARDFRAG)
            {
                CardSuiPianFlagObj.SetActive(true);
            }
            else
            {
                CardSuiPianFlagObj.SetActive(false);
            }
        }
        #endregion

        // Real-money bags show the store price string, which is replaced by fixed text when the
        // user already has the supreme card. The charge discount and extra-reward overlays are
        // then applied on top.
        if (_rmbCost)
        {
            RmbRoot.gameObject.SetActive(true);
            NoRmbRoot.gameObject.SetActive(false);

            RmbCostLbl.text = ProxyLocalPay.Instance.GetPriceUI(_buyData);

            if (_giftBagData.GiftBagType == GiftBagType.SupremeCard && ProxyUser.Instance.RecLogin.UserInfo.HasSupremeCard)
            {
                RmbCostLbl.text = "已拥有";
            }

            _UpdateDiscountUI();
            _UpdateRechargeItemExtraRewardsUI();
        }
        else
        {
            RmbRoot.gameObject.SetActive(false);
            NoRmbRoot.gameObject.SetActive(true);

            // Gold-priced bags show GoldCost with the icon of item id 1. Otherwise the label shows
            // CostItemNum with the icon of CostItemId.
            if (_buyData.GoldCost > 0)
            {
                //花费
                NoRmbCostLbl.text = _buyData.GoldCost.ToString();
            }
            else
            {
                NoRmbCostLbl.text = _buyData.CostItemNum.ToString();
            }

            if (_buyData != null && _buyData.GoldCost > 0)
            {
                NoRmbCostSprite.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures.ToString() + "/$Goods/" + DataManager.NewItemData.GetObject(1).IconName);
            }
            else
            {
                NoRmbCostSprite.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures.ToString() + "/$Goods/" + DataManager.NewItemData.GetObject(_buyData.CostItemId).IconName);
            }
        }
    }

    /// <summary>
    /// Applies the server ChargeDiscount to the price label. A value of exactly 1 hides the
    /// original-price row and recentres the label. Otherwise the original and discounted prices are
    /// shown side by side, but only for ids that PGIAPManager reports as gold shop items; any other
    /// id keeps its layout unchanged.
    /// </summary>
    private void _UpdateDiscountUI()
    {
        float discount = ProxyUser.Instance.RecServerControl.SwitchControl.ChargeDiscount;

        if (discount == 1f)
        {
            //折扣未开启
            if (m_OriCostRoot != null)
            {
                m_OriCostRoot.SetActive(false);
            }
            RmbCostLbl.transform.localPosition = Vector3.zero;
        }
        else if (PGIAPManager.sharedInstance.IsBuyShopGoldItem(_buyData.Id))
        {
            //是金币商店
            m_OriCostRoot.SetActive(true);
            // Price is held in hundredths. A Price of 1000 shows 10 as the original, and with a
            // discount of 0.5 the new price is (int)(10 * 0.5 + 0.05) = 5. The 0.05 lifts float
            // results such as 4.9999 before truncation.
            m_OriRmbCostLbl.text = ProxyLocalPay.Instance.FormatPriceUI(_buyData.Price * 0.01f, "￥");
            RmbCostLbl.text = ProxyLocalPay.Instance.FormatPriceUI((int)(_buyData.Price * 0.01f * discount + 0.05f), "￥") + "元";
            // Fixed offsets put the original price left of centre and the new price right of
            // centre.
            m_OriRmbCostLbl.transform.localPosition = new Vector3(-30f, 0f, 0);
            RmbCostLbl.transform.localPosition = new Vector3(28f, 0f, 0f);
        }
    }

    /// <summary>
    /// Hides both extra-reward roots, then shows the one that matches the bag type: card rewards
    /// for month, week and supreme cards, or the gold badge for BuyGold. Any other type ends with
    /// both hidden.
    /// </summary>
    private void _UpdateRechargeItemExtraRewardsUI()
    {
        if (_giftBagData == null)
        {
            return;
        }

        if (m_MonthCardRewardRoot != null && m_MonthCardRewardRoot.activeSelf)
        {
            m_MonthCardRewardRoot.SetActive(false);
        }

        if (m_ExtraRewardsRoot != null && m_ExtraRewardsRoot.activeSelf)
        {
            m_ExtraRewardsRoot.SetActive(false);
        }

        if (_giftBagData.GiftBagType == GiftBagType.MonthCard || _giftBagData.GiftBagType == GiftBagType.WeekCard ||
            (_giftBagData.GiftBagType == GiftBagType.SupremeCard))
        {
            if (m_MonthCardRewardRoot != null)
            {
                // Starting value only. Each of the three card types below replaces it before the
                // task lookup.
                UserStatisticsType statisticType = UserStatisticsType.ZhaoMuNormalBegin;

                m_MonthCardRewardRoot.SetActive(true);
                int remainTime = 0;

                if (_giftBagData.GiftBagType == GiftBagType.MonthCard)
                {
                    statisticType = UserStatisticsType.MonthCard;
                    remainTime = ProxyUser.Instance.RecLogin.UserInfo.MonthCardRemindTime;
                }
                else if (_giftBagData.GiftBagType == GiftBagType.WeekCard)
                {
                    statisticType = UserStatisticsType.WeekCardReward;
                    remainTime = ProxyUser.Instance.RecLogin.UserInfo.WeekCardRemindTime;
                }
                else if (_giftBagData.GiftBagType == GiftBagType.SupremeCard)
                {
                    statisticType = UserStatisticsType.SupremeCardReward;
                    // The supreme card has no remaining time. Like 0, -1 hides the remaining-days
                    // label.
                    remainTime = -1;
                }
                m_RemainDayNumLbl.gameObject.SetActive(remainTime > 0);
                m_RemainDayNumLbl.text = string.Format("[634037]剩余[008058]{0}[-]天[-]", remainTime);
                // Card rewards come from the DailyTaskData row keyed by the statistic type. The
                // entry with key 1 in its reward dictionary is the daily amount (0 when absent),
                // and RewardNum1 to RewardNum3 fill the purchase reward labels.
                DailyTaskData taskData = DataManager.DailyTaskData.GetObject((int)statisticType);
                Dictionary<int, int> rewards = taskData.ConvertRewardsToDic();
                int num = 0;
                rewards.TryGetValue(1, out num);
                m_DailyGoldNumLbl.text = num.ToString();

                int num1 = 0;
                int num2 = 0;
                int num3 = 0;
                int num4 = 0;

                num1 = taskData.RewardNum1;
                num2 = taskData.RewardNum2;
                num3 = taskData.RewardNum3;

                m_BuyRewardGoldNumLbl.text = num1.ToString();
                m_BuyRewardTiLiNumLbl.text = num2.ToString();
                m_BuyRewardSilverNumLbl.text = Common.GetEasyNumStr(num3);

                // Reward 3's icon changes only when RewardId3 is nonzero; otherwise the prefab
                // sprite stays. Reward 4's whole row is hidden when RewardId4 is 0.
                if (taskData.RewardId3 != 0)
                {
                    NewItemData nid = DataManager.NewItemData.GetObject(taskData.RewardId3);
                    m_BuyReward3Sp.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures.ToString() + "/$Goods/" +
                        nid.IconName);
                }

                if (taskData.RewardId4 == 0)
                {
                    m_BuyReward4Root.SetActive(false);
                }
                else
                {
                    m_BuyReward4Root.SetActive(true);
                    m_BuyReward4Lb.text = Common.GetEasyNumStr(taskData.RewardNum4).ToString();

                    NewItemData nid = DataManager.NewItemData.GetObject(taskData.RewardId4);
                    m_BuyReward4Sp.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures.ToString() + "/$Goods/" +
                         nid.IconName);
                }
            }
        }
        else if (_giftBagData.GiftBagType == GiftBagType.BuyGold)
        {
            if (m_ExtraRewardsRoot != null)
            {
                string rewardInfo = "";
                int goldNum = 0;
                // A first purchase reads FirstBuyRewards and shows the first-buy logo, with the
                // tip moved right by 18. Later purchases read NormalBuyRewards with the logo
                // hidden. In both cases the first GOLD entry gives the badge number, or 0 when
                // there is none.
                if (_isFirstBuy)
                {
                    m_RewardsTipLbl.transform.localPosition = new Vector3(18f, 0f, 0f);
                    m_FirstBuyLogo.SetActive(true);
                    rewardInfo = _giftBagData.FirstBuyRewards;
                    List<NewItemStruct> nisLst = SplitUtils.Instance.ParseToNewItemStructLst(rewardInfo, '|', ';');

                    for (int i = 0, nisCnt = nisLst.Count; i < nisCnt; i++)
                    {
                        if (nisLst[i].id == (int)InGameItemType.GOLD)
                        {
                            goldNum = nisLst[i].num;
                            break;
                        }
                    }
                }
                else
                {
                    m_RewardsTipLbl.transform.localPosition = new Vector3(0f, 0f, 0f);
                    m_FirstBuyLogo.SetActive(false);
                    rewardInfo = _giftBagData.NormalBuyRewards;
                    List<NewItemStruct> nisLst = SplitUtils.Instance.ParseToNewItemStructLst(rewardInfo, '|', ';');

                    for (int i = 0, nisCnt = nisLst.Count; i < nisCnt; i++)
                    {
                        if (nisLst[i].id == (int)InGameItemType.GOLD)
                        {
                            goldNum = nisLst[i].num;
                            break;
                        }
                    }
                }
                
                //角标
                m_ExtraGoldNumLbl.text = goldNum.ToString();

                // The reset above left the root inactive, so it is shown exactly when goldNum is
                // positive.
                if (!m_ExtraRewardsRoot.activeSelf)
                {
                    m_ExtraRewardsRoot.SetActive(goldNum > 0);
                }
            }
        }
    }

    /// <summary>
    /// Guards come first: an owned supreme card shows a tip, and a sold-out bag does nothing.
    /// Real-money bags store the discount and ExchangeSuccess on ProxyUser, then start the in-app
    /// purchase with ProxyUser's success and failure handlers. Currency bags check gold, the cost
    /// item or metal, and bag space before sending a request.
    /// </summary>
    public void Invoke_Click()
    {

        if (_giftBagData.GiftBagType == GiftBagType.SupremeCard && ProxyUser.Instance.RecLogin.UserInfo.HasSupremeCard)
        {
            HudTips.Instance.PlayTip("已拥有至尊卡，无法重复购买");
            return;
        }

        if (_isSellOut)
        {
            return;
        }

        if (_rmbCost)
        {
            ProxyUser.Instance.RmbDiscount = _giftBagData.Discount;
            ProxyUser.Instance.RmbSuccessCallback = ExchangeSuccess;
            PGIAPManager.sharedInstance.BuyItemTrigger(_buyData.Id, ProxyUser.Instance.BuyByRmbSuccess, ProxyUser.Instance.BuyByRmbFailed);
        }
        else
        {
            int userGold = ProxyUser.Instance.RecLogin.UserInfo.Gold;
            // Too little gold opens the gold purchase window for the shortfall; for example, a
            // cost of 100 with 60 owned asks for 40.
            if (userGold < _buyData.GoldCost)
            {
                HudBuyGoldOrSilver hudBuy = HudManager.Instance.OpenHud(HudType.HudBuyGoldOrSilver) as HudBuyGoldOrSilver;
                hudBuy.SetData((int)InGameItemType.GOLD, _buyData.GoldCost - userGold, SystemType.ShopSystem, null, "", false);
                return;
            }

            // A cost item other than METAL must be in the bag with at least CostItemNum; METAL is
            // checked against the integral data below.
            if (_buyData.CostItemId != 0 && _buyData.CostItemId != (int)InGameItemType.METAL && _buyData.CostItemNum > 0)
            {
                if (!ProxyUser.Instance.RecLogin.UserInfo.Bag.ContainsKey(_buyData.CostItemId) ||
                    ProxyUser.Instance.RecLogin.UserInfo.Bag[_buyData.CostItemId] < _buyData.CostItemNum)
                {
                    NewItemData walletItem = DataManager.NewItemData.GetObject(_buyData.CostItemId);
                    HudTips.Instance.PlayTip(walletItem.Name+"数量不足");
                    return;
                }
            }

            //虚拟货币商品判断拒绝购买
            if (_buyData.CostItemId == (int)InGameItemType.METAL && _buyData.CostItemNum > 0)
            {
                if (ProxyUser.Instance.RecGetUserIntegralData.info.metal < _buyData.CostItemNum)
                {
                    NewItemData walletItem = DataManager.NewItemData.GetObject(_buyData.CostItemId);
                    HudTips.Instance.PlayTip(walletItem.Name + "数量不足");
                    return;
                }     
            }

            // A full bag, as reported by ProxyBag, ends the click without a request.
            if (Singleton<ProxyBag>.Instance.CheckBagFull())
            {
                return;
            }

            //开始交易
            if (_buyData.CostItemId == (int)InGameItemType.METAL)
            {
                ProxyUser.Instance.ReqBuyIntegralShopItem(_giftBagData, ExchangeSuccess);
            }
            else
            {
                // The exchange consumes GoldCost gold, even when it is 0, and grants every reward
                // pair. A reward id repeated in _rewards would make Dictionary.Add throw.
                var consumeItemsWithNums = new Dictionary<int, int>();

                consumeItemsWithNums.Add((int)InGameItemType.GOLD, _buyData.GoldCost);

                var getItemsWithNums = new Dictionary<int, int>();

                for (int i = 0; i < _rewards.Count; i++)
                {
                    getItemsWithNums.Add((int)_rewards[i].x, (int)_rewards[i].y);
                }

                ProxyUser.Instance.ExChangeItemTip = _giftBagData.Name;
                // Doubled rewards are requested only on a first purchase of a bag marked
                // DoubleByFirst.
                ProxyUser.Instance.ReqExchangeItem(
                    SourceGetChineseType.珍宝阁购买,
                    SourceGetChineseType.珍宝阁购买,
                    SourceUseChineseType.珍宝阁购买,
                    SourceUseChineseType.珍宝阁购买,
                    consumeItemsWithNums,
                    getItemsWithNums,
                    _giftBagData.Discount,
                    _isFirstBuy && _giftBagData.DoubleByFirst,
                    ExchangeSuccess);
            }
        }
    }

    /// <summary>
    /// Shared success callback for all purchase routes. It records once-per-day bags as sold,
    /// updates the label for a now-owned supreme card, and marks the bag bought. It then broadcasts
    /// the display-update and purchase-success messages with the bag id before logging analytics.
    /// </summary>
    void ExchangeSuccess()
    {

        if (_giftBagData == null)
        {
            return;
        }

        if (_giftBagData.OnlyBuyOnceEveryDay)
        {
            ProxyUser.Instance.ReqRecordSoldGiftBags(_giftBagData.Id);
        }

        if (_giftBagData.GiftBagType == GiftBagType.SupremeCard && ProxyUser.Instance.RecLogin.UserInfo.HasSupremeCard)
        {
            RmbCostLbl.text = "已拥有";
        }

        ProxyUser.Instance.SetHasBuyGiftBagId(_giftBagData.Id);
        BroadcastMsg.Instance.Broadcast<int>(MSG_HUD.UPDATE_NEWSHOPITEM_DISPLAY.ToString(), _giftBagData.Id);
        BroadcastMsg.Instance.Broadcast<int>(MSG_HUD.BUY_NEWSHOPITEM_SUCCESS.ToString(), _giftBagData.Id);

        if (_rewards == null || _rewards.Count == 0)
        {
            return;
        }

        #region 数据分析
        // Analytics use only the first reward. Silver bags log the bag name. Shop and integral
        // shop items log the item name and count when the id is nonzero, and integral purchases of
        // GOLD or SILVER also log an income event.
        if (_giftBagData.GiftBagType == GiftBagType.BuySilver)
        {
            //银币
            int itemId = (int)_rewards[0].x;
            int itemNum = (int)_rewards[0].y;
            CollectInfoManager.OnShopPurchase(TalkingDataEvent.Shop, _giftBagData.Name, itemNum);
        }
        else if (_giftBagData.GiftBagType == GiftBagType.ShopItem)
        {
            //其他物品
            int itemId = (int)_rewards[0].x;
            int itemNum = (int)_rewards[0].y;
            if (itemId != 0)
            {
                string itemName = DataManager.NewItemData.GetObject(itemId).Name;
                CollectInfoManager.OnShopPurchase(TalkingDataEvent.Shop, itemName, itemNum);
            }
        }
        else if (_giftBagData.GiftBagType == GiftBagType.IntegralShopItem)
        {
            //积分商店数据分析统计
            int itemId = (int)_rewards[0].x;
            int itemNum = (int)_rewards[0].y;
            if (itemId != 0)
            {
                string itemName = DataManager.NewItemData.GetObject(itemId).Name;
                CollectInfoManager.OnShopPurchase(TalkingDataEvent.IntegralShop, itemName, itemNum);

                if (itemId == (int)InGameItemType.GOLD)
                {
                    CollectInfoManager.OnSourcesOutputConsumpt(TalkingDataEvent.Gold_Get, SourceGetChineseType.积分商店.ToString(), itemNum);
                }
                else if (itemId == (int)InGameItemType.SILVER)
                {
                    CollectInfoManager.OnSourcesOutputConsumpt(TalkingDataEvent.Silver_Get, SourceGetChineseType.积分商店.ToString(), itemNum);
                }
            }
        }
        #endregion
    }
}
