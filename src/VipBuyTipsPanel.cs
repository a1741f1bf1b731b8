/*
 * Drives a popup that offers one more use of a limited daily action whose allowance depends on the
 * player's VIP level. Init stores the host HUD and options, and AddListener subscribes to purchase
 * broadcasts. SetData then reads the server counts and the per-VIP config, picks a free, gold,
 * real-money or buy-gold-first path, and calls UpdateUI to fill the labels. Invoke_ClickLeftBtn
 * sends the matching request. Success callbacks and broadcasts clear _buying and then close the
 * HUD or reload through SetData. ReleaseListener undoes AddListener with the same handlers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Broadcast;

public class VipBuyTipsPanel: MonoBehaviour
{
    /// <summary>
    /// Public widget references. Some are null-checked before use, while others such as VipFlagLbl,
    /// LeftBtnLbl and BuyGoldRoot are used directly and must be assigned.
    /// </summary>
    public UILabel NoEnoughDescriptLbl;
    public UILabel RemindBuyCountLbl;
    public UILabel RemindCountLbl;
    public UILabel VipFlagLbl;
    public GameObject NoFreeCost;
    public UILabel NoFreeCostLbl;
    public GameObject NoFreeCostRmb;
    public UILabel NoFreeCostRmbLbl;

    public GameObject BuyGoldRoot;
    public UILabel BuyGoldTips1;
    public UILabel BuyGoldTips2;

    public UILabel LeftBtnLbl;    
    public GameObject DoubleByFirst;    
    public GameObject LeftBtnRoot;    
    
    public GameObject RightBtn;
    public UILabel RightBtnLbl;
    public UILabel FreeCountBecomeVipLbl;
    public UILabel CostRmbToGetVipLbl;
    public GameObject RightBtnRoot;

    public UILabel OtherTipsLbl1;
    public UILabel OtherTipsLbl2;

    /// <summary>
    /// Selects which action this panel serves. It keys the server count lookup, the per-VIP config
    /// and the request sent on click.
    /// </summary>
    private VipRefreshType _vipRefreshType;

    private Int32 _curVipLv;
    private Int32 _nextVipLv;

    private Int32 _vipRefreshGoldCost;
    /// <summary>
    /// Per-VIP-level config for the current type, indexed by VIP level. SetData and the UI read the
    /// entry at _curVipLv, so that level must be present or the Dictionary indexer throws
    /// KeyNotFoundException.
    /// </summary>
    private Dictionary<Int32, VipRefreshData> _vipRefreshDatas;

    private Int32 _remindRefreshCount;              //剩余次数
    public Int32 RemindRefreshCount
    {
        get
        {
            return _remindRefreshCount;
        }
        set
        {
            _remindRefreshCount = value;
        }
    }

    private Int32 _freeRefreshCount;                //免费次数
    public Int32 FreeRefreshCount
    {
        get
        {
            return _freeRefreshCount;
        }
        set
        {
            _freeRefreshCount = value;
        }
    }

    /// <summary>
    /// Backs TotalAddCount, the daily allowance at the current VIP level taken from the config's
    /// AddCount. Allowance minus remaining gives the uses already consumed.
    /// </summary>
    private Int32 _totalRefreshCount;
    public Int32 TotalAddCount
    {
        get
        {
            return _totalRefreshCount;
        }
        set
        {
            _totalRefreshCount = value;
        }
    }

    /// <summary>
    /// True while the uses already consumed are fewer than the free allowance, so the next use
    /// costs nothing.
    /// </summary>
    private Boolean _isFreeRefresh;

    private Single _nextCostRmb;
    /// <summary>
    /// Set only on the gold path when gold is short and top-up is allowed. The left button then
    /// sells a gold gift bag instead of sending the action request.
    /// </summary>
    private Boolean _needBuyGold;
    /// <summary>
    /// Set when the current VIP level's config names a BuyId, making the use a real-money purchase
    /// described by _needBuyRmbBuyData.
    /// </summary>
    private Boolean _needBuyWithRmb;
    private BuyData _needBuyRmbBuyData;
    /// <summary>
    /// Gift bag chosen to top up gold, paired with _buyData. ExchangeSuccess consumes it and sets
    /// it to null after a successful purchase.
    /// </summary>
    private GiftBagData _buyGoldGiftBagData;
    private Boolean _isFirstBuy;
    private BuyData _buyData;
    /// <summary>
    /// Set when this panel starts a purchase and cleared by any success, failure or finish
    /// callback. OnBuySuccess uses it to tell this panel's own purchases apart from other exchange
    /// broadcasts.
    /// </summary>
    private Boolean _buying;

    /// <summary>
    /// Extra argument passed through SetData. For EliteBattleRefresh it must hold an integer
    /// string, because the click handler calls int.Parse on it.
    /// </summary>
    private String _param;
    private Callback _closeCallback;
    public Callback CloseCallback
    {
        get
        {
            return _closeCallback;
        }
        set
        {
            _closeCallback = value;
        }
    }

    private Callback _buyItemCallbackSuccess;
    private Callback _buyRmbSuccessCallback;

    private HudType _hudType;
    private Boolean _canBuyGold;
    private Boolean _haveCloseBtn;

    /// <summary>
    /// Must run before SetData. It stores the host HUD type that gets closed on success, whether a
    /// gold top-up may be offered, and whether the panel closes itself. It also clears purchase
    /// state left over from an earlier use.
    /// </summary>
    public void Init(HudType hudType, Boolean canBuyGold, Boolean haveCloseBtn)
    {
        _hudType = hudType;

        _needBuyGold = false;
        _needBuyWithRmb = false;
        _buying = false;

        _param = string.Empty;
        _canBuyGold = canBuyGold;
        _haveCloseBtn = haveCloseBtn;

        _buyGoldGiftBagData = null;
    }

    public void AddListener()
    {
        // Each message is tied to one handler method. ReleaseListener removes these same method
        // groups, so the two methods must stay in step.
        BroadcastMsg.Instance.AddListener(MSG_HUD.EXCHANGE_ITEM_SUCCESS.ToString(), OnBuySuccess);
        BroadcastMsg.Instance.AddListener(MSG_HUD.BUY_BY_RMB_SUCCESS.ToString(), OnBuyRmbSuccess);
    }

    public void ReleaseListener()
    {
        BroadcastMsg.Instance.ReleaseListener(MSG_HUD.EXCHANGE_ITEM_SUCCESS.ToString(), OnBuySuccess);
        BroadcastMsg.Instance.ReleaseListener(MSG_HUD.BUY_BY_RMB_SUCCESS.ToString(), OnBuyRmbSuccess);
    }

    public void SetData(VipRefreshType vipRefreshType, String param = "", Callback closeCallback = null, Callback buyItemCallbackSuccess = null, Callback buyRmbSuccessCallback = null)
    {
        _curVipLv = ProxyUser.Instance.RecLogin.UserInfo.VipLv;
        _vipRefreshType = vipRefreshType;

        //当前剩余刷新次数还是服务器取得
        RemindRefreshCount = 0;
        // Remaining uses come from the server's ResetCount table, keyed by the type's integer
        // value. A missing key leaves 0, which the click handler treats as exhausted.
        if (ProxyUser.Instance.RecLogin.UserInfo.ResetCount.ContainsKey((int)vipRefreshType))
        {
            RemindRefreshCount = (int)ProxyUser.Instance.RecLogin.UserInfo.ResetCount[(int)vipRefreshType];
        }

        _param = param;
        CloseCallback = closeCallback;
        _buyItemCallbackSuccess = buyItemCallbackSuccess;
        _buyRmbSuccessCallback = buyRmbSuccessCallback;

        _vipRefreshDatas = DataManager.GetVipRefreshData(vipRefreshType);

        _vipRefreshGoldCost = ProxyUser.Instance.GetVipRefreshGoldCost(_vipRefreshType);

        FreeRefreshCount = ProxyUser.Instance.GetFreeVipRefreshCount(_vipRefreshType);
        TotalAddCount = _vipRefreshDatas[_curVipLv].AddCount;

        // Used equals TotalAddCount minus RemindRefreshCount. Example: allowance 5, remaining 4
        // and free 2 give used 1 < 2, so the use is free. With remaining 3, used is 2 and the use
        // is paid.
        _isFreeRefresh = (TotalAddCount - RemindRefreshCount) < FreeRefreshCount;

        _needBuyGold = false;
        _needBuyWithRmb = false;

        _nextVipLv = ProxyVip.Instance.NextVipLv;
        // BuyId 0 means the use is paid in gold, and any other BuyId makes it a real-money
        // purchase. When gold is short but top-up is disallowed, both flags stay false and the
        // click still sends the gold request.
        if (_vipRefreshDatas[_curVipLv].BuyId == 0)
        {
            if (ProxyUser.Instance.RecLogin.UserInfo.Gold >= _vipRefreshGoldCost)
            {
                _needBuyGold = false;
            }
            else if (_canBuyGold)
            {
                _needBuyGold = true;
            }
        }
        else
        {
            _needBuyRmbBuyData = DataManager.GetBuyDataByID(_vipRefreshDatas[_curVipLv].BuyId);

            _needBuyWithRmb = true;
        }

        if (_needBuyGold)
        {
            IList<GiftBagData> giftBagDatas = DataManager.GetGiftBagData(GiftBagType.BuyGold);
            // The list is passed by ref so the server-side filter can replace or trim it before
            // the search.
            Common.ServerControlSomeGiftBags(ref giftBagDatas);
            // Picks the first bag with a valid buy record whose gold reward covers the cost. Each
            // valid bag is also stored along the way, so if none covers the cost, the last valid
            // bag is the one offered.
            for (int i = 0; i < giftBagDatas.Count; i++)
            {
                if (giftBagDatas[i].BuyId != 0)
                {
                    BuyData buyData = DataManager.GetBuyDataByID(giftBagDatas[i].BuyId);
                    if (buyData != null)
                    {
                        _buyGoldGiftBagData = giftBagDatas[i];
                        _buyData = buyData;
                        // The gold amount is the y component of the first reward parsed from the
                        // bag's Reward string, truncated to an int.
                        float gold = (int)(Common.GetRewardItemsByStr(giftBagDatas[i].Reward)[0].y);
                        if (gold >= _vipRefreshGoldCost)
                        {
                            _buyGoldGiftBagData = giftBagDatas[i];
                            _isFirstBuy = !ProxyUser.Instance.GetHasBuyGiftBagIds().Contains(_buyGoldGiftBagData.Id);
                            _buyData = buyData;
                            break;
                        }
                    }
                }
            }
        }

        UpdateUI();
    }

    public void UpdateUI()
    {
        if (NoEnoughDescriptLbl != null)
        {
            NoEnoughDescriptLbl.text = _vipRefreshDatas[_curVipLv].NoEnoughDescript.ToString();
        }

        if (RemindBuyCountLbl != null)
        {
            int remindRefreshCount = TotalAddCount - RemindRefreshCount;
            String remindStr = string.Empty;

            if (_isFreeRefresh)
            {
                remindStr = string.Format("剩余免费{0}次数：", _vipRefreshDatas[_curVipLv].OperateText);
            }
            else
            {
                remindStr = string.Format("剩余{0}次数：", _vipRefreshDatas[_curVipLv].OperateText);
            }
            RemindBuyCountLbl.text = remindStr;
        }

        if (RemindCountLbl != null)
        {
            // In free mode this shows the free uses left, which is the free allowance minus used.
            // Example: free 2, allowance 5 and remaining 4 show 1. Paid mode shows the server's
            // remaining count.
            if (_isFreeRefresh)
            {
                RemindCountLbl.text = (FreeRefreshCount - (TotalAddCount - RemindRefreshCount)).ToString();
            }
            else
            {
                RemindCountLbl.text = RemindRefreshCount.ToString();
            }
        }

        UpdateLeftTips();
        UpdateRightTips();     
        UpdateOtherTips();
    }

    public void UpdateLeftTips()
    {
        VipFlagLbl.text = ProxyVip.Instance.GetVipLvDescribe(_curVipLv, "特权");        

        if (_isFreeRefresh)
        {
            LeftBtnLbl.text = string.Format("免费{0}", _vipRefreshDatas[_curVipLv].OperateText);
        }
        else
        {
            LeftBtnLbl.text = "立即" + _vipRefreshDatas[_curVipLv].OperateText;
        }

        // Widgets are first reset to a default state. The branch below then switches on only what
        // its path needs, so nothing from an earlier SetData stays visible.
        VipFlagLbl.gameObject.SetActive(true);
        BuyGoldRoot.gameObject.SetActive(false);
        NoFreeCost.gameObject.SetActive(false);
        NoFreeCostRmb.gameObject.SetActive(false);

        if (DoubleByFirst != null)
        {
            DoubleByFirst.gameObject.SetActive(false);
        }

        if (_needBuyGold == false)
        {
            //左边按钮为“免费刷新”，或者付费元宝刷新或者付费元宝直接购买

            if (_needBuyWithRmb)
            {
                //付费元宝直接购买
                NoFreeCostRmbLbl.text = "花费" + Singleton<ProxyLocalPay>.Instance.GetPriceUI(_needBuyRmbBuyData);
                NoFreeCostRmb.gameObject.SetActive(true);
                NoFreeCost.gameObject.SetActive(false);                                
            }
            else
            {
                //付费元宝刷新
                NoFreeCostLbl.text = _vipRefreshGoldCost.ToString();
                // The gold cost shows only for a paid use that still has uses left. Free uses and
                // exhausted counts hide it.
                NoFreeCost.gameObject.SetActive((_isFreeRefresh == false) && (RemindRefreshCount > 0));
                NoFreeCostRmb.gameObject.SetActive(false);
            }


            if (_isFreeRefresh)
            {
                LeftBtnLbl.text = string.Format("免费{0}", _vipRefreshDatas[_curVipLv].OperateText);
            }
            else
            {
                LeftBtnLbl.text = "立即" + _vipRefreshDatas[_curVipLv].OperateText;
            }

            VipFlagLbl.gameObject.SetActive(false);
            BuyGoldRoot.gameObject.SetActive(false);

            if (DoubleByFirst != null)
            {
                DoubleByFirst.gameObject.SetActive(false);
            }
        }
        else
        {
            //左边按钮为立即购买，购买送元宝
            LeftBtnLbl.text = "立即购买";

            BuyGoldTips1.text = Singleton<ProxyLocalPay>.Instance.GetPriceUI(_buyData);
            // Shows the gold the chosen bag grants, read the same way as in SetData's search.
            BuyGoldTips2.text = ((int)Common.GetRewardItemsByStr(_buyGoldGiftBagData.Reward)[0].y).ToString();

            VipFlagLbl.gameObject.SetActive(false);
            BuyGoldRoot.gameObject.SetActive(true);
            NoFreeCost.gameObject.SetActive(false);
            NoFreeCostRmb.gameObject.SetActive(false);

            if (DoubleByFirst != null)
            {
                // The first-purchase double badge needs three things: a bag that offers doubling,
                // a bag never bought before, and a paid use.
                DoubleByFirst.SetActive(_buyGoldGiftBagData.DoubleByFirst && _isFirstBuy && (!_isFreeRefresh));
            }
        }
    }

    public void UpdateRightTips()
    {
        if (RightBtnRoot != null)
        {
            // When the right button group exists, it is always hidden and the left group is moved
            // to the fixed local position (70, 59, 0).
            RightBtnRoot.SetActive(false);

            if (LeftBtnRoot != null)
            {
                LeftBtnRoot.transform.localPosition = new Vector3(70f, 59f, 0f);
            }
        }
    }

    public void Invoke_ClickRightBtn()
    {
    }

    public void UpdateOtherTips()
    {
        // Returns early only when OtherTipsLbl1 is missing. OtherTipsLbl2 is then used directly
        // and must be assigned.
        if (OtherTipsLbl1 == null)
        {
            return;
        }

        // NGUI color markup: [RRGGBB] starts a color and [-] ends it. The label shows remaining
        // uses over the daily allowance, for example 3/5, and the second label shows the reset
        // hour.
        OtherTipsLbl1.text = string.Format("[634037]{0}次数 [-][A12828]{1}/{2}[-]",
            _vipRefreshDatas[_curVipLv].OperateText,
            RemindRefreshCount.ToString(),
            _vipRefreshDatas[_curVipLv].AddCount.ToString());

        OtherTipsLbl2.text = string.Format("[634037]TIPS:每日凌晨[-][A12828]{0}:00[-][634037]自动重置[-]",_vipRefreshDatas[_curVipLv].RefreshTime.ToString());
    }

    public void Invoke_ClickLeftBtn()
    {
        #region 次数不足后的处理

        // An exhausted count never sends a request. It either reports that the maximum is reached
        // or offers a VIP upgrade.
        if (RemindRefreshCount <= 0)
        {
            VipRefreshData nextMaxMergeRefreshData = ProxyVip.Instance.GetNextCanAddCountVipRefreshData(_vipRefreshType);
            if (nextMaxMergeRefreshData == null)
            {
                HudTips.Instance.PlayTip(string.Format("已达最大{0}次数", _vipRefreshDatas[_curVipLv].OperateText), 1f);
                return;
            }

            HudBuyTips2 hudBuyTips = HudManager.Instance.OpenHud(HudType.HudBuyTips2) as HudBuyTips2;

            // Extra uses gained by upgrading are the next level's allowance minus the current one.
            // Example: 8 - 5 = 3.
            int addCount = (int)(nextMaxMergeRefreshData.AddCount - _vipRefreshDatas[_curVipLv].AddCount);
            string tipsStr = string.Format("[634037]{0}次数不足，是否提升至[A12828]VIP{1}[-]，增加[A12828]{2}[-]次{3}次数。[-]",
                nextMaxMergeRefreshData.OperateText, nextMaxMergeRefreshData.VipLv, addCount, nextMaxMergeRefreshData.OperateText);

            hudBuyTips.SetData(tipsStr, "立即补充", () =>
            {
                ProxyVip.Instance.OpenVipRechargePanel(HudType.None);
            });

            return;
        }
        #endregion

        // Each type sends its own request with the gold cost, a lambda that logs the gold spent,
        // and the shared success and failure callbacks. A type not listed here sends nothing.
        if (_needBuyGold == false)
        {
            //左边按钮为“免费刷新”，或者付费元宝刷新，或者付费元宝直接购买
            if (_vipRefreshType == VipRefreshType.TiLiRefresh)
            {
                ProxyUser.Instance.ReqAddTiLi(() =>
                {
                    CollectInfoManager.OnSourcesOutputConsumpt(TalkingDataEvent.Gold_Use, SourceUseChineseType.体力购买.ToString(), _vipRefreshGoldCost);
                }, (int)Common.GetStaticData(StaticDataEnum.BUY_TI_LI_COUNT), false, _vipRefreshGoldCost, BuyItemCallbackSuccess, BuyItemCallbackFailed);
            }
            else if (_vipRefreshType == VipRefreshType.EliteBattleRefresh)
            {
                // _param is parsed into this request's integer argument. int.Parse throws
                // FormatException on an empty or non-numeric string.
                ProxyUser.Instance.ReqResetStageNum(() =>
                {
                    CollectInfoManager.OnSourcesOutputConsumpt(TalkingDataEvent.Gold_Use, SourceUseChineseType.精英副本重置.ToString(), _vipRefreshGoldCost);
                }, int.Parse(_param), _vipRefreshGoldCost, BuyItemCallbackSuccess, BuyItemCallbackFailed);
            }
            else if (_vipRefreshType == VipRefreshType.ShopItemRefresh)
            {
                ProxyUser.Instance.ReqResetSoldGiftBags(() =>
                {
                    CollectInfoManager.OnSourcesOutputConsumpt(TalkingDataEvent.Gold_Use, SourceUseChineseType.珍宝阁刷新.ToString(), _vipRefreshGoldCost);
                }, _vipRefreshGoldCost, new List<GiftBagType>() { GiftBagType.ShopItem }, BuyItemCallbackSuccess, BuyItemCallbackFailed);
            }
            else if (_vipRefreshType == VipRefreshType.ShuangXiuRefresh)
            {
                ProxyUser.Instance.ReqResetShuangXiuCnt(() =>
                {
                    CollectInfoManager.OnSourcesOutputConsumpt(TalkingDataEvent.Gold_Use, SourceUseChineseType.双修购买.ToString(), _vipRefreshGoldCost);
                }, _vipRefreshGoldCost, BuyItemCallbackSuccess, BuyItemCallbackFailed);
            }
            else if (_vipRefreshType == VipRefreshType.RealiveRefresh)
            {
                _buying = true;
                // Without a real-money buy record, the revive is bought by exchanging gold for one
                // item. Otherwise it goes through an in-app purchase whose finish callback clears
                // _buying.
                if (_needBuyRmbBuyData == null || _needBuyRmbBuyData.Id == 0)
                {
                    Dictionary<int, int> buyItemIdCountDic = new Dictionary<int, int>();
                    buyItemIdCountDic.Add(1, _vipRefreshGoldCost);      //消耗元宝

                    Dictionary<int, int> getItemIdCountDic = new Dictionary<int, int>();
                    getItemIdCountDic.Add(11, 1); //获得复活符

                    ProxyUser.Instance.ExChangeItemTip = "复活";
                    ProxyUser.Instance.ReqExchangeItem(SourceGetChineseType.NONE, SourceGetChineseType.NONE, SourceUseChineseType.复活购买, SourceUseChineseType.复活购买, buyItemIdCountDic, getItemIdCountDic, 1f, false, BuyItemCallbackSuccess, BuyItemCallbackFailed, true, true, false, null, null);
                }
                else
                {
                    List<Vector2> getItemIdCountList = new List<Vector2>();
                    getItemIdCountList.Add(new Vector2(11f, 1f));
                    PGIAPManager.sharedInstance.BuyItemTrigger(_needBuyRmbBuyData.Id, ProxyUser.Instance.BuyByRmbSuccess, ProxyUser.Instance.BuyByRmbFailed, BuyItemOverCallback);
                }
            }
            else if (_vipRefreshType == VipRefreshType.JiFenShaiChallengeCount)
            {
                ProxyUser.Instance.BuyJiFenShaiChallengeCount(() =>
                {
                    CollectInfoManager.OnSourcesOutputConsumpt(TalkingDataEvent.Gold_Use, SourceUseChineseType.武林大会挑战次数购买.ToString(), _vipRefreshGoldCost);
                }, _vipRefreshGoldCost, 1, BuyItemCallbackSuccess, BuyItemCallbackFailed);
                // This type closes the host HUD right after sending, without waiting for the
                // reply.
                HudManager.Instance.CloseHud(_hudType, false, null, false);
            }
            else if (_vipRefreshType == VipRefreshType.JiFenShopItemRefresh)
            {
                ProxyUser.Instance.ReqResetSoldGiftBags(() =>
                {
                    CollectInfoManager.OnSourcesOutputConsumpt(TalkingDataEvent.Gold_Use, SourceUseChineseType.武林大会刷新.ToString(), _vipRefreshGoldCost);
                }, _vipRefreshGoldCost, new List<GiftBagType>() { GiftBagType.IntegralShopItem }, BuyItemCallbackSuccess, BuyItemCallbackFailed);

                // The cost is re-read and the UI redrawn right after sending, before any reply
                // arrives.
                _vipRefreshGoldCost = ProxyUser.Instance.GetVipRefreshGoldCost(VipRefreshType.JiFenShopItemRefresh);
                UpdateUI();
            }
            else if (_vipRefreshType == VipRefreshType.EliteDailyCount)
            {
                ProxyUser.Instance.ReqEliteDailyCount(() =>
                {
                    CollectInfoManager.OnSourcesOutputConsumpt(TalkingDataEvent.Gold_Use, SourceUseChineseType.精英副本挑战次数购买.ToString(), _vipRefreshGoldCost);
                }, _vipRefreshGoldCost, BuyItemCallbackSuccess, BuyItemCallbackFailed);
            }
            else if (_vipRefreshType == VipRefreshType.ResetCaveRush)
            {
                CaveRushReqUtils.Instance.ReqCaveRushAddResetCount(()=>
                {
                    CollectInfoManager.OnSourcesOutputConsumpt(TalkingDataEvent.Gold_Use, SourceUseChineseType.剑冢次数购买.ToString(), _vipRefreshGoldCost);
                }, _vipRefreshGoldCost, 1, BuyItemCallbackSuccess, BuyItemCallbackFailed);
            }
        }
        else
        {
            //左边按钮为立即购买，购买送元宝
            ProxyUser.Instance.RmbDiscount = _buyGoldGiftBagData.Discount;
            // ProxyUser holds the discount and success callback for the pending real-money
            // purchase. ExchangeSuccess then records the gift bag once the payment succeeds.
            ProxyUser.Instance.RmbSuccessCallback = ExchangeSuccess;
            _buying = true;
            PGIAPManager.sharedInstance.BuyItemTrigger(_buyData.Id, ProxyUser.Instance.BuyByRmbSuccess, ProxyUser.Instance.BuyByRmbFailed, BuyItemOverCallback);
        }
    }

    private void ExchangeSuccess()
    {
        // The null guard, together with clearing the field at the end, makes a repeated success
        // callback record the bag only once.
        if (_buyGoldGiftBagData == null) return;

        // Daily-limited bags are also reported as sold through ReqRecordSoldGiftBags.
        if (_buyGoldGiftBagData.OnlyBuyOnceEveryDay)
        {
            ProxyUser.Instance.ReqRecordSoldGiftBags(_buyGoldGiftBagData.Id);
        }

        ProxyUser.Instance.SetHasBuyGiftBagId(_buyGoldGiftBagData.Id);
        BroadcastMsg.Instance.Broadcast<Int32>(MSG_HUD.UPDATE_NEWSHOPITEM_DISPLAY.ToString(), _buyGoldGiftBagData.Id);

        _buyGoldGiftBagData = null;
    }

    public void BuyItemCallbackSuccess()
    {
        _buying = false;

        HudTips.Instance.PlayTip(_vipRefreshDatas[_curVipLv].OperateText + "完成!", 1f);

        // ReqResetNum is sent with 1 for this type only while the remaining count was positive.
        if (RemindRefreshCount > 0)
        {
            ProxyUser.Instance.ReqResetNum(_vipRefreshType, 1);
        }

        // TiLiRefresh keeps the panel open and reloads its data instead, so the new counts and
        // costs show at once.
        if (_haveCloseBtn && _vipRefreshType != VipRefreshType.TiLiRefresh)
        {
            HudManager.Instance.CloseHud(_hudType, false, null, false);
        }


        if (_vipRefreshType == VipRefreshType.TiLiRefresh)
        {
            SetData(VipRefreshType.TiLiRefresh, _param, CloseCallback, _buyItemCallbackSuccess, _buyRmbSuccessCallback);
        }

        // The field is cleared before the call, so the caller's callback runs at most once even if
        // it triggers another success. The SetData call above passes the field along, so it
        // survives that reload.
        Callback cb = _buyItemCallbackSuccess;
        if (cb != null)
        {
            _buyItemCallbackSuccess = null;
            cb();
            cb = null;
        }

        if (_vipRefreshType == VipRefreshType.ShopItemRefresh)
        {
            CollectInfoManager.TalkingDataEvent(TalkingDataEvent.Shop_Refresh);
        }
        else if (_vipRefreshType == VipRefreshType.JiFenShopItemRefresh)
        {
            CollectInfoManager.TalkingDataEvent(TalkingDataEvent.Shop2_Refresh);
        }
        else if (_vipRefreshType == VipRefreshType.JiFenShaiChallengeCount)
        {
            ProxyUser.Instance.ReqUploadUserSave(null, null, false);

            CollectInfoManager.TalkingDataEvent(TalkingDataEvent.JinFenShai_Times);
        }
        else if (_vipRefreshType == VipRefreshType.ShuangXiuRefresh)
        {
            if (_vipRefreshGoldCost > 0)
            {
                CollectInfoManager.OnSourcesOutputConsumpt(TalkingDataEvent.Gold_Use, SourceUseChineseType.双修购买.ToString(), _vipRefreshGoldCost);
            }
        }
        else if (_vipRefreshType == VipRefreshType.TiLiRefresh)
        {
            ProxyUser.Instance.UserStatistics.AddStatistics(UserStatisticsType.BuyTiLi, 1);
            ProxyUser.Instance.UserStatistics.AddSevenDayStatistics(SevenDayCeleType.BuyTiLi, 1);
            Singleton<ProxyNewYear>.Instance.AddStaticLeiJi(NewYearCeleType.BuyTiLi, 1);

            if (_vipRefreshGoldCost > 0)
            {
                CollectInfoManager.OnSourcesOutputConsumpt(TalkingDataEvent.Gold_Use, SourceUseChineseType.体力购买.ToString(), _vipRefreshGoldCost);
            }
        }
        else if (_vipRefreshType == VipRefreshType.RealiveRefresh)
        {
            // Revive analytics needs the current single-fight level id. The event is skipped when
            // any link in that chain is null.
            FightModeSingleTest curFightModeSingle = FightManager.Instance.CurFightMode as FightModeSingleTest;
            if (curFightModeSingle != null && curFightModeSingle.LevelManager != null && curFightModeSingle.LevelManager.LevelData != null)
            {
                CollectInfoManager.TalkingDataEvent(TalkingDataEvent.Realive, curFightModeSingle.LevelManager.LevelData.Id.ToString());
            }
        }
    }

    /// <summary>
    /// The finish and failure callbacks only clear _buying, so a later broadcast isn't taken as
    /// this panel's purchase.
    /// </summary>
    public void BuyItemOverCallback(Boolean success)
    {
        _buying = false;
    }

    public void BuyItemCallbackFailed(Int32 errorResult)
    {
        _buying = false;
    }

    /// <summary>
    /// Runs for every EXCHANGE_ITEM_SUCCESS broadcast while listening. Only purchases started here
    /// close the HUD, revives excepted, and each broadcast reloads the data through SetData.
    /// </summary>
    public void OnBuySuccess()
    {
        if (_vipRefreshType == VipRefreshType.None)
        {
            return;
        }

        if (_buying == true && _vipRefreshType != VipRefreshType.RealiveRefresh)
        {
            HudManager.Instance.CloseHud(_hudType, false, null, false);
        }
        _buying = false;

        SetData(_vipRefreshType, _param, CloseCallback, _buyItemCallbackSuccess, _buyRmbSuccessCallback);
    }

    public void OnBuyRmbSuccess()
    {
        if (_vipRefreshType == VipRefreshType.None)
        {
            return;
        }

        // The real-money success callback is one-shot. It is cleared after running so later
        // broadcasts don't repeat it.
        if (_buyRmbSuccessCallback != null)
        {
            _buyRmbSuccessCallback();
            _buyRmbSuccessCallback = null;
        }
    }
}
