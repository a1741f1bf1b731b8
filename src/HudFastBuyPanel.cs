/*
 * Shows a quantity picker that buys an item with a cost item, or that buys extra VIP refresh
 * counts, and it carries out the purchase. Init resets the shared state and pops the panel in. A
 * caller then configures it with SetData, SetData_GroupBuy or SetData2, which fill the unit price,
 * limit, step size and callbacks and redraw the labels. The plus and minus handlers change
 * _buyGroupCount, clamp it to _limitBuyCount and redraw the count and the cost. Invoke_Buy checks
 * the count, the limit and the balance. It then either sends an exchange request, whose success
 * runs the callbacks and closes the panel, or hands refresh-count purchases to BuyRefreshCount.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using PG;

public class HudFastBuyPanel : HudBase
{
    public Transform PanelRoot;
    public UILabel CurBuyNumLbl;        // 当前购买个数的
    public UILabel CostNumLbl;          // 消耗Label
    public UILabel MultiMinusLbl;
    public UILabel MultiAddLbl;
    public UILabel m_TitleTextLbl;

    public UILabel m_OKBtnLbl;          // OK按钮的递进文字
    public GameObject ItemRoot;

    public UI2DSprite m_CostTypeIcon;//消耗方式type
    public UIEventTrigger m_EventTrigger;
    public UILabel m_LeftBuyCountLbl2;          // expbuy用这个
    public UILabel m_BuyTitleLbl2;
    public UILabel LimitsCountLbl;//每天最大购买数量显示

    /// <summary>
    /// Set true only by SetData2. In that mode the cost comes from GetRefreshCost, the multi-add
    /// button jumps straight to the limit, and Invoke_Buy routes to BuyRefreshCount.
    /// </summary>
    private bool m_IsBuyRefreshCount = false;// 是否是次数相关购买
    private string m_TitleStr2 = string.Empty;
    private int m_AlreadyRefreshCount = 0;
    /// <summary>
    /// The cost shown and charged is this times _unitPrice, and the amount granted is this times
    /// _itemNumberInGroup.
    /// </summary>
    private int _buyGroupCount = 1;         // 购买倍数          
    /// <summary>
    /// -1 means no limit; the add handlers and Invoke_Buy skip clamping when it is -1. In refresh
    /// mode it holds the VIP maximum minus the counts already used.
    /// </summary>
    private int _limitBuyCount;        // 可以购买的总个数
    private VipRefreshType m_VipRefreshType;    // vip次数刷新属性
    private Dictionary<int, VipRefreshData> _vipRefreshDatas;
    /// <summary>
    /// Items granted per group. It is reset to 1 on Init and only SetData_GroupBuy changes it.
    /// </summary>
    private int _itemNumberInGroup;
    /// <summary>
    /// Step used by the multi plus and minus buttons; it defaults to 10.
    /// </summary>
    private int _multiNum;
    private int _unitPrice;
    private int _leftBuyCount = 0;
    private string _titleName;
    private NewItemData _data;
    private NewItemData _costItemData;
    private NewItem _item;
    private int _itemID;
    private Callback _callback;
    private Action<int> _buySuccessCallback;
    /// <summary>
    /// When SetData_GroupBuy receives it, it replaces Invoke_Buy on the OK button. It is given only
    /// the chosen count, so the caller decides whether and when to buy.
    /// </summary>
    private Action<int> _okCallback;
    private SystemType _systemType;

    private int _costItemID; //消耗道具ID
    private AlignMentType _alignMentType;

    private string _okBtnStr;

    private bool _attachPop = true; // 第一次购买是否附带弹出获取道具弹框

    /// <summary>
    /// Snapshot of _buyGroupCount taken when the exchange request is sent, then handed to
    /// _buySuccessCallback on success.
    /// </summary>
    private int _actureCount = 0; // 购买成功返回回去的数量
    SourceGetChineseType _sourceGet = SourceGetChineseType.快速购买;
    SourceUseChineseType _sourceUse = SourceUseChineseType.快速购买;

    public override void Init()
    {
        base.Init();

        gameObject.SetActive(true);

        // Starts at zero scale and tweens to full size in 0.2s with an overshoot ease.
        PanelRoot.localScale = Vector3.zero;
        PanelRoot.DOScale(Vector3.one, 0.2f).SetEase(Ease.OutBack);

        // Defaults are reset on every open, so the SetData methods must be called after Init or
        // their values are overwritten.
        _InitDefaultData();
        InitDefaultUI();
    }

    private void _InitDefaultData()
    {
        // -1 marks an unlimited purchase until a setter supplies a limit.
        _limitBuyCount = -1;
        m_IsBuyRefreshCount = false;
        _systemType = SystemType.None;
        _multiNum = 10;
        // Cost item 1 is the one Invoke_Buy compares against the user's Gold, so the default
        // purchase is priced in Gold.
        _costItemID = 1;
        _itemNumberInGroup = 1;
        _callback = null;
        _buySuccessCallback = null;

        _costItemData = Ex.GetObject(DataManager.NewItemData, 1);
    }

    private void InitDefaultUI()
    {
        // These two labels are null-checked because only the refresh-count layout uses them.
        if (m_LeftBuyCountLbl2 != null)
            m_LeftBuyCountLbl2.text = string.Empty;
        if (m_BuyTitleLbl2 != null)
            m_BuyTitleLbl2.text = string.Empty;
        // Stays hidden until _CommonSetDataWithIcon shows it, so SetData2 purchases show no item
        // icon.
        ItemRoot.SetActive(false);
    }

    /// <summary>
    /// 通用设置
    /// </summary>
    private void _CommonSetDataWithIcon()
    {
        ItemRoot.SetActive(true);
        // The icon item is created once and reused by later setups of the same panel instance.
        if (_item == null)
        {
            _item = Instantiate(PrefabLoader.Instance.NewItemPrefab);
            _item.transform.parent = ItemRoot.transform;
            _item.transform.localScale = Vector3.one;
            _item.transform.localPosition = Vector3.zero;
        }
        // This resets the OK text and overwrites any earlier SetOKStr value, so a custom label
        // must be set after the SetData call.
        _okBtnStr = "确定";

        ResetBuyEvent();
    }

    private void ResetBuyEvent()
    {
        // The list is cleared first so that repeated setups do not stack handlers and one click
        // starts only one purchase.
        m_EventTrigger.onClick.Clear();
        m_EventTrigger.onClick.Add(new EventDelegate(Invoke_Buy));
    }

    public void SetOKStr(string okStr)
    {
        // Only stores the text; the label shows it the next time UpdateUI runs.
        _okBtnStr = okStr;
    }

    /// <summary>
    /// Plain purchase at the item's configured price. _itemNumberInGroup is left as is, which is 1
    /// after Init. codeCallback becomes the success callback that receives the bought count.
    /// </summary>
    public void SetData(int itemId, SourceGetChineseType sourceGet, SourceUseChineseType sourceUse,
        int multiNum = 10, string titleName = "", Callback callback = null, 
        int defaultBuyCount = 1, SystemType sysType = SystemType.None, int costItemID = 1, 
        int limitBuyCount = -1, bool attackPop = true, AlignMentType alignMentType = AlignMentType.None, Action<int> codeCallback = null)
    {
        _itemID = itemId;
        _sourceGet = sourceGet;
        _sourceUse = sourceUse;
        _multiNum = multiNum;
        _titleName = titleName;
        _callback = callback;
        _buySuccessCallback = codeCallback;

        _buyGroupCount = defaultBuyCount;
        _systemType = sysType;
        _data = DataManager.GetItemInfo(itemId);
        _unitPrice = _data.Price;
        _costItemData = Ex.GetObject(DataManager.NewItemData, costItemID);
        _costItemID = costItemID;
        _limitBuyCount = limitBuyCount;
        _attachPop = attackPop;
        _alignMentType = alignMentType;

        _CommonSetDataWithIcon();

        UpdateUI();
    }

    /// <summary>
    /// costUnitPrice == 0时候代表原价 > 0时候代表价格有变动
    /// </summary>
    /// <param name="itemID"></param>
    /// <param name="buyItemNumberInGroup"></param>
    /// <param name="multiNum"></param>
    /// <param name="costItemID"></param>
    /// <param name="costUnitPrice"></param>
    /// <param name="titleName"></param>
    /// <param name="callback"></param>
    public void SetData_GroupBuy(int itemID, SourceGetChineseType sourceGet, SourceUseChineseType sourceUse,
        int buyItemNumberInGroup = 1, int multiNum = 10,
        int costItemID = 1, int costUnitPrice = 0, int limitBuyCount = -1,
        SystemType sysType = SystemType.None, Action<int> callback = null, string titleName = "",
        int defaultBuyCount = 1, Action<int> okCallback = null)
    {
        _itemID = itemID;
        _sourceGet = sourceGet;
        _sourceUse = sourceUse;
        _multiNum = multiNum;
        _titleName = titleName;
        _attachPop = true;
        _buySuccessCallback = callback;

        _buyGroupCount = defaultBuyCount;
        _systemType = sysType;

        _data = DataManager.GetItemInfo(itemID);
        _costItemData = Ex.GetObject(DataManager.NewItemData, costItemID);
        _costItemID = costItemID;
        _limitBuyCount = limitBuyCount;
        _itemNumberInGroup = buyItemNumberInGroup;

        // A costUnitPrice of 0 keeps the item's own price. Any other value overrides it; for
        // example, a price of 1 with 5 groups costs 5 of the cost item.
        if (costUnitPrice == 0)
        {
            _unitPrice = _data.Price;
        }
        else
        {
            _unitPrice = costUnitPrice;
        }

        _CommonSetDataWithIcon();

        // Assigned after _CommonSetDataWithIcon because that call rebinds OK to Invoke_Buy; the
        // binding below then replaces it.
        _okCallback = okCallback;
        if (okCallback != null)
        {
            m_EventTrigger.onClick.Clear();
            m_EventTrigger.onClick.Add(new EventDelegate(_ClickOkBtnCallback));
        }

        UpdateUI();
    }

    private void _ClickOkBtnCallback()
    { 
        // Passes only the count; no limit or balance check happens on this path.
        if(_okCallback != null)
        {
            _okCallback(_buyGroupCount);
        }
    }

    /// <summary>
    /// 通用的ui刷新
    /// </summary>
    private void UpdateUI()
    {
        _item.m_alignment = AlignMentType.RoyalShopItem;
        _item.Init(_itemID, _itemNumberInGroup, false, true, false);
        // The aspect is freed before MakePixelPerfect so the native sprite size applies. It is
        // then locked to the width, so setting width to 60 (and 70 for the background) scales the
        // height to match.
        _item.m_icon.keepAspectRatio = UIWidget.AspectRatioSource.Free;
        _item.m_icon.MakePixelPerfect();
        _item.m_icon.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnWidth;
        _item.m_icon.width = 60;
        _item.m_spritebg.MakePixelPerfect();
        _item.m_spritebg.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnWidth;
        _item.m_spritebg.width = 70;

        if(_alignMentType == AlignMentType.HudNewLottery)
        {
            _item.m_numLabel.enabled = false;
        }

        CommonUpdateUI();

        // The title is built from the item name only when the caller gave none. The CardName
        // switch decides whether NameNoIp is used when it is present.
        if (string.IsNullOrEmpty(_titleName))
        {
            if (ProxyUser.Instance.RecServerControl.SwitchControl.CardName == (int)CardNameSwitchType.None)
            {
                if (string.IsNullOrEmpty(_data.NameNoIp))
                    _titleName = _data.Name;
                else
                    _titleName = _data.NameNoIp;
            }
            else
            {
                _titleName = _data.Name;
            }
            m_TitleTextLbl.text = string.Format("购买{0}", _titleName);
        }
        else
        {
            m_TitleTextLbl.text = _titleName;
        }

        // _titleName is recomputed to the item name even when the caller supplied a title. This
        // value later goes into ExChangeItemTip, so the caller's custom title is only displayed.
        if (ProxyUser.Instance.RecServerControl.SwitchControl.CardName == (int)CardNameSwitchType.None)
        {
            if (string.IsNullOrEmpty(_data.NameNoIp))
                _titleName = _data.Name;
            else
                _titleName = _data.NameNoIp;
        }
        else
        {
            _titleName = _data.Name;
        }

        if (m_OKBtnLbl != null)
            m_OKBtnLbl.text = _okBtnStr;


        // EXP-type items show a fixed daily-limit notice; every other item hides that label.
        if (Ex.GetObject(DataManager.NewItemData, _itemID).ItemType == (int)ItemType.EXP )
        {
            LimitsCountLbl.gameObject.SetActive(true);
            LimitsCountLbl.text = "[634037]每天只能购买100000个神兵币[-]";
        }
        else
        {
            LimitsCountLbl.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 通用UI刷新
    /// </summary>
    private void CommonUpdateUI()
    {
        // The cost icon comes from the cost item's IconName, so a wrong cost item ID changes both
        // the icon and the balance check.
        m_CostTypeIcon.sprite2D =
             Common.GetSpriteFromResources(ResourceType.Textures.ToString() + "/$Goods/" + _costItemData.IconName, false);

        CurBuyNumLbl.text = _buyGroupCount.ToString();

        // For example, 3 groups at a unit price of 20 shows 60.
        CostNumLbl.text = (_buyGroupCount * _unitPrice).ToString();

        // Refresh mode overwrites that product with GetRefreshCost, which takes the counts already
        // used, the chosen count and the VIP level.
        if (m_IsBuyRefreshCount)
            CostNumLbl.text = 
                ProxyUser.Instance.GetRefreshCost(m_VipRefreshType
                , m_AlreadyRefreshCount
                , _buyGroupCount, ProxyUser.Instance.RecLogin.UserInfo.VipLv).ToString();


        MultiMinusLbl.text = string.Format("-{0}", _multiNum);
        // In refresh mode the add button reads as a maximum, because Invoke_AddItemMulti jumps to
        // the limit there.
        if (!m_IsBuyRefreshCount)
            MultiAddLbl.text = string.Format("+{0}", _multiNum);
        else MultiAddLbl.text = "最大";
    }

    /// <summary>
    /// Sets up a purchase of extra refresh counts with no item icon, and redraws through UpdateUI2
    /// instead of UpdateUI.
    /// </summary>
    public void SetData2(VipRefreshType vipRefreshType, string titleStr, SourceGetChineseType sourceGet, SourceUseChineseType sourceUse, int defaultBuyCount = 1)
    {
        m_IsBuyRefreshCount = true;
        m_VipRefreshType = vipRefreshType;
        m_TitleStr2 = titleStr;
        _sourceGet = sourceGet;
        _sourceUse = sourceUse;
        _vipRefreshDatas = DataManager.GetVipRefreshData(vipRefreshType);
        int curVipLv = ProxyUser.Instance.RecLogin.UserInfo.VipLv;
        // The VIP table is indexed by the current VIP level. For example, with AddCount 5 and 2
        // already used the limit is 3, and a defaultBuyCount of 4 is cut to 3.
        int maxLimitCount = _vipRefreshDatas[curVipLv].AddCount;
        int alreadyRefreshCount = ProxyUser.GetAlreadyRefreshCount(vipRefreshType);

        _limitBuyCount = maxLimitCount - alreadyRefreshCount;
        m_AlreadyRefreshCount = alreadyRefreshCount;

        _buyGroupCount = defaultBuyCount;
        if (_buyGroupCount > _limitBuyCount)
            _buyGroupCount = _limitBuyCount;

        UpdateUI2();

        // Binds OK to Invoke_Buy, which sends this mode to BuyRefreshCount.
        ResetBuyEvent();
    }

    public void UpdateUI2()
    {
        m_LeftBuyCountLbl2.text = string.Format("[634037]剩余:[-][cd280d]{0}次", _limitBuyCount.ToString());
        m_TitleTextLbl.text = m_TitleStr2;
        // Only ResetCaveRush sets a buy title and hides the limits label; other types leave both
        // as they were.
        if(m_VipRefreshType == VipRefreshType.ResetCaveRush)
        {
            m_BuyTitleLbl2.text = "购买剑冢次数";
            LimitsCountLbl.gameObject.SetActive(false);
        }

        CommonUpdateUI();
    }

    public void Invoke_AddItemOnce()
    {
        _buyGroupCount++;

        // With no limit (-1) the count grows freely. At the limit it stays put and a tip plays.
        if (_limitBuyCount != -1 && _buyGroupCount > _limitBuyCount)
        {
            _buyGroupCount = _limitBuyCount;
            HudTips.Instance.PlayTip("已达最大次数");
        }

        CommonUpdateUI();
    }

    public void Invoke_MinusItemOnce()
    {
        // Floors at 0. Refresh mode also keeps the count at or below the remaining limit.
        _buyGroupCount = Mathf.Max(_buyGroupCount - 1, 0);

        if (m_IsBuyRefreshCount && _buyGroupCount > _limitBuyCount)
        {
            _buyGroupCount = _limitBuyCount;
        }

        CommonUpdateUI();
    }

    public void Invoke_AddItemMulti()
    {
        if (!m_IsBuyRefreshCount)
        {
            // For example, 3 plus 10 with a limit of 8 gives 13, which is cut back to 8 with a
            // tip.
            _buyGroupCount += _multiNum;
        }
        else
        {
            // Refresh mode jumps straight to the remaining limit and plays no tip.
            _buyGroupCount = _limitBuyCount;
        }

        if (_limitBuyCount != -1 && _buyGroupCount > _limitBuyCount)
        {
            _buyGroupCount = _limitBuyCount;
            if (!m_IsBuyRefreshCount)
            {
                HudTips.Instance.PlayTip("已达最大次数");
            }
        }

        CommonUpdateUI();
    }

    public void Invoke_MinusItemMulti()
    {
        // For example, 7 minus 10 floors at 0 rather than going negative.
        _buyGroupCount = Mathf.Max(_buyGroupCount - _multiNum, 0);

        if (m_IsBuyRefreshCount && _buyGroupCount > _limitBuyCount)
        {
            _buyGroupCount = _limitBuyCount;
        }

        CommonUpdateUI();
    }

    public void Invoke_Buy()
    {
        // A count of zero is refused with a tip.
        if (_buyGroupCount < 1)
        {
            HudTips.Instance.PlayTip("一手交钱一手交货");
            return;
        }

        // An over-limit count is snapped down and redrawn but not bought, so the user must press
        // OK again.
        if (_limitBuyCount != -1 && _buyGroupCount > _limitBuyCount)
        {
            _buyGroupCount = _limitBuyCount;
            if (!m_IsBuyRefreshCount)
            {
                HudTips.Instance.PlayTip("已达最大次数");
            }

            CommonUpdateUI();
            return;
        }

        if (m_IsBuyRefreshCount)
        {
            BuyRefreshCount();

            return;
        }

        // For example, 5 groups at 20 each gives a cost of 100.
        int goldCost = _buyGroupCount * _unitPrice;
        // When cost item 1 exceeds Gold, HudBuyGoldOrSilver opens for just the shortfall, with
        // Invoke_Buy as its callback so the purchase can be retried.
        if(_costItemID == 1 && goldCost > ProxyUser.Instance.RecLogin.UserInfo.Gold)
        {
            HudBuyGoldOrSilver tempPanel = HudManager.Instance.OpenHud(HudType.HudBuyGoldOrSilver, false, null, true) as HudBuyGoldOrSilver;
            {
                tempPanel.SetData(1, goldCost - ProxyUser.Instance.RecLogin.UserInfo.Gold, _systemType, Invoke_Buy);
            }
            return;
        }

        // Every cost item, including item 1 once Gold suffices, is then checked against the amount
        // held.
        int terCount = Common.GetItemNumber(_costItemID);
        if(terCount < goldCost)
        {
            string nameStr = string.Empty;
            // One specific cost item ID gets a longer shortage message; every other item gets the
            // short form.
            if(_costItemID == 7006)
            {
                nameStr = string.Format("{0}不足，可通过神兵抽奖获取!", Ex.GetObject(DataManager.NewItemData, _costItemID).Name);
            }
            else
            {
                nameStr = string.Format("{0}不足", Ex.GetObject(DataManager.NewItemData, _costItemID).Name);
            }
            HudTips.Instance.PlayTip(nameStr);
            return;
        }

        // One cost entry and one result entry are sent. The result amount is groups times items
        // per group; for example, 3 groups of 5 grants 15.
        Dictionary<int, int> groupCosts = new Dictionary<int, int>();
        Dictionary<int, int> groupResults = new Dictionary<int, int>();
        groupCosts.Add(_costItemID, goldCost);
        groupResults.Add(_data.Id, _buyGroupCount * _itemNumberInGroup);
        
        _actureCount = _buyGroupCount;
        ProxyUser.Instance.ExChangeItemTip = "购买" + _titleName;
        // SuccessCallback runs only when the exchange succeeds; nothing here handles a failure.
        ProxyUser.Instance.ReqExchangeItem(_sourceGet, _sourceGet, _sourceUse, _sourceUse, groupCosts, groupResults, 1f, false, new Callback(SuccessCallback),null, _attachPop);
        PGDebug.LogError("购买刷新修改");
    }

    private void BuyRefreshCount()
    {
        // The refresh cost is always checked against Gold, whatever _costItemID holds.
        int costGold =
            ProxyUser.Instance.GetRefreshCost(m_VipRefreshType, m_AlreadyRefreshCount, _buyGroupCount,
                ProxyUser.Instance.RecLogin.UserInfo.VipLv);
        // A shortfall opens the top-up panel for the difference and retries through Invoke_Buy.
        if (costGold > ProxyUser.Instance.RecLogin.UserInfo.Gold)
        {
            HudBuyGoldOrSilver buyPanel = HudManager.Instance.OpenHud(HudType.HudBuyGoldOrSilver, false, null, true) as HudBuyGoldOrSilver;
            {
                buyPanel.SetData(1, costGold - ProxyUser.Instance.RecLogin.UserInfo.Gold, _systemType, Invoke_Buy);
            }

            return;
        }

        // Only ResetCaveRush sends a request; other refresh types stop after the balance check.
        switch (m_VipRefreshType)
        {
            case VipRefreshType.ResetCaveRush:
                {
                    if (_limitBuyCount >= _buyGroupCount)
                    {
                        // Sends the cost and count. The first lambda records the Gold use for
                        // analytics, and the success path goes to BuyItemCallbackSuccess.
                        CaveRushReqUtils.Instance.ReqCaveRushAddResetCount(() =>
                        {
                            CollectInfoManager.OnSourcesOutputConsumpt(TalkingDataEvent.Gold_Use, SourceUseChineseType.剑冢次数购买.ToString(), costGold);

                        }, costGold, _buyGroupCount, BuyItemCallbackSuccess, BuyItemCallbackFailed);
                    }
                    break;
                }
        }
    }

    private void BuyItemCallbackSuccess()
    {
        // The tip text comes from the VIP table row for the user's current level.
        HudTips.Instance.PlayTip(_vipRefreshDatas[ProxyUser.Instance.RecLogin.UserInfo.VipLv].OperateText + "完成!");
        
        // Passes the bought count on for the refresh type before the panel closes.
        ProxyUser.Instance.ReqResetNum(m_VipRefreshType, _buyGroupCount);

        HudManager.Instance.CloseHud(HudType.HudFastBuyPanel);

        // FAST_BUY_SUCCESS lets other panels react to the completed purchase.
        Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.FAST_BUY_SUCCESS.ToString());

    }

    public void BuyItemCallbackFailed(int errorResult)
    {
    }

    /// <summary>
    /// Runs after a successful exchange. It plays a sound, calls the plain callback and then the
    /// count callback, logs analytics for CaveRush or XiangQian purchases, and closes the panel.
    /// </summary>
    public void SuccessCallback()
    {
        AudioManager.PlaySound(AudioManager.GetItemPath, 0.1f);
        if (_callback != null)
        {
            _callback();
        }

        if(_buySuccessCallback != null)
        {
            // Uses the snapshot taken at request time, not the live counter.
            _buySuccessCallback(_actureCount);
        }
        if(_systemType == SystemType.CaveRush)
        {
            CollectInfoManager.TalkingDataEvent(TalkingDataEvent.CaveRushMopCoin_Buy, (_buyGroupCount).ToString(), string.Empty, string.Empty);
        }
        else if(_systemType == SystemType.XiangQian)
        {
            CollectInfoManager.TalkingDataEvent(TalkingDataEvent.BuyHunShi, _data.Name, string.Empty, string.Empty);
        }


        Invoke_Close();
    }

    public override void Invoke_Close()
    {
        base.Invoke_Close();
    }
}
