/*
 * Shows a pop-up that offers a gift bag when the player lacks an item, priced either in real money
 * or in gold bricks. SetData finds the item, picks a matching gift bag and its BuyData, and then
 * calls UpdateUI to fill the labels. Invoke_Get, Invoke_YaoQianShu and Invoke_Shop all read that
 * private state, so SetData must run first. Invoke_Get either starts an in-app purchase or sends
 * an exchange request, and both routes hand over ExchangeSuccess as the success callback, which
 * records the bag and runs the caller's callback. The panel also closes itself when the
 * EXCHANGE_ITEM_SUCCESS broadcast arrives.
 */
using DG.Tweening;
using PG;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HudBuyGoldOrSilver : HudBase
{
    public Transform PanelRoot;
    public UILabel DescriptLbl;
    public UILabel SwapLbl;

    public UI2DSprite GetItemSprite;
    public UILabel GetItemNumLbl;
    public UILabel GetMoreLbl;

    public GameObject DoubleByFirst;

    private int _itemId;
    private int _needNum;
    private NewItemData _itemData;
    private string _itemNum;
    private GiftBagData _giftBagData;
    private BuyData _buyData;
    private bool _rmbCost = false;
    private List<Vector2> _rewards;
    private bool _isFirstBuy;
    private SystemType _sysType = SystemType.None;
    private Action m_OnBuySuccessCallback;
    private string _defineStr = string.Empty;//不为空的话 使用此提示文字

    public GameObject YaoQianShuObj;
    public List<GameObject> OtherObjs;

    public override void Init()
    {
        base.Init();

        // Starts at zero scale and grows to full size over 0.2 s with an overshooting ease, so the
        // panel pops in.
        PanelRoot.localScale = Vector3.zero;
        PanelRoot.DOScale(Vector3.one, 0.2f).SetEase(Ease.OutBack);
    }

    public override void AddListener()
    {
        base.AddListener();
        // The same method reference is removed in ReleaseListener, so the two calls must stay
        // paired.
        Broadcast.BroadcastMsg.Instance.AddListener(MSG_HUD.EXCHANGE_ITEM_SUCCESS.ToString(), OnBuySuccess);
    }

    public override void ReleaseListener()
    {
        base.ReleaseListener();
        Broadcast.BroadcastMsg.Instance.ReleaseListener(MSG_HUD.EXCHANGE_ITEM_SUCCESS.ToString(), OnBuySuccess);
    }

    /// <summary>
    /// 更新数据
    /// </summary>
    /// <param name="systype">银钱数或金砖数属于哪个系统</param>
    public void SetData(int itemId, int needNum, SystemType systype = SystemType.None, System.Action onBuySuccessCallback = null, string defineStr = "", bool withColorTag = false)
    {
        _itemId = itemId;
        _needNum = needNum;
        _sysType = systype;
        _defineStr = defineStr;

        m_OnBuySuccessCallback = onBuySuccessCallback;

        _itemData = Ex.GetObject(DataManager.NewItemData, itemId);
        // An unknown item id returns before _giftBagData is reset, so fields from an earlier call
        // are kept and the labels are not refreshed.
        if (_itemData == null)
        {
            return;
        }

        _giftBagData = null;
        GiftBagType type = GiftBagType.None;

        // Item type 2 looks for BuySilver bags and type 1 for BuyGold bags. Any other type leaves
        // None, so only bags typed None can match.
        if (_itemData.ItemType == 2)
        {
            type = GiftBagType.BuySilver;
        }
        else if (_itemData.ItemType == 1)
        {
            type = GiftBagType.BuyGold;
        }

        bool findedGiftItem = false;//优先是否有礼包

        IList<GiftBagData> gifTmpDatas = DataManager.GiftBagData;
        // The list is passed by ref, so the scan below uses whatever list that call leaves in the
        // variable.
        Common.ServerControlSomeGiftBags(ref gifTmpDatas);

        // Each bag of the wanted type whose rewards hold the item becomes the current bag, and the
        // scan stops at the first one that gives at least needNum. For example, with needNum 500,
        // a bag giving 300 is taken and the scan goes on, then a bag giving 1000 is taken and the
        // scan ends. If no bag gives enough, the last bag that holds the item is kept.
        foreach (var item in gifTmpDatas)
        {
            if (findedGiftItem)
            {
                break;
            }

            if (item.GiftBagType == type)
            {
                _rewards = Common.GetRewardItemsByStr(item.Reward);
                for (int i = 0; i < _rewards.Count; i++)
                {
                    if ((int)_rewards[i].x == _itemId)
                    {
                        _giftBagData = item;

                        if (_rewards[i].y >= needNum)
                        {
                            findedGiftItem = true;
                            break;
                        }
                    }
                }
            }
        }

        // No bag of this type holds the item, so there is nothing to offer and the UI stays as it
        // was.
        if (_giftBagData == null)
        {
            return;
        }

        // The purchase counts as the first one while this bag's id is missing from the bought set.
        // This flag drives the double marker and the doubling request.
        _isFirstBuy = (!ProxyUser.Instance.GetHasBuyGiftBagIds().Contains(_giftBagData.Id));
        _buyData = DataManager.GetBuyDataByID(_giftBagData.BuyId);
        // A PayCode of "0" or an empty PayCode means the price is in gold bricks. Any other code
        // means a real-money purchase.
        if (_buyData.PayCode == "0" || string.IsNullOrEmpty(_buyData.PayCode))
        {
            _rmbCost = false;
        }
        else
        {
            _rmbCost = true;
        }

        // With withColorTag false the description uses the standard red text colour; otherwise it
        // is white.
        if (!withColorTag)
        {
            DescriptLbl.color = Common.GetStandardColor(ColorUseType.RED_TEXT);
        }
        else
        {
            DescriptLbl.color = Color.white;
        }
        UpdateUI();
    }

    public void UpdateUI()
    {
        // Returns until SetData has found an item, a bag and its buy data.
        if (_itemData == null || _giftBagData == null || _buyData == null)
        {
            return;
        }
        if (!string.IsNullOrEmpty(_defineStr))
        {
            DescriptLbl.text = _defineStr;
        }
        else
        {
            DescriptLbl.text = string.Format("当前所需{0}不足", _itemData.Name);
        }
        // Real-money bags show the localized price text; gold-brick bags show GoldCost followed by
        // the exchange wording.
        if (_rmbCost)
        {
            SwapLbl.text = Singleton<ProxyLocalPay>.Instance.GetPriceUI(_buyData);
        }
        else
        {
            SwapLbl.text = _buyData.GoldCost + "金砖兑换";
        }
        GetItemSprite.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures + "/$Goods/" + _itemData.IconName, false);
        // Shows the amount of the first reward entry only.
        GetItemNumLbl.text = _rewards[0].y.ToString();
        GetMoreLbl.text = "购买更多" + _itemData.Name;

        // Item type 2 shows YaoQianShuObj and hides every object in OtherObjs; all other types do
        // the reverse.
        for (int i = 0; i < OtherObjs.Count; i++)
        {
            OtherObjs[i].SetActive(_itemData.ItemType != 2);
        }
        YaoQianShuObj.SetActive(_itemData.ItemType == 2);
        DoubleByFirst.SetActive((_giftBagData.DoubleByFirst && _isFirstBuy));
    }

    public void Invoke_Get()
    {
        //正在打开或关闭，之前如果点击按钮，打开购银两，购金砖，购买金砖会关闭所有hud在打开，导致挨着的两个hud交错
        if (HudManager.Instance.OpeningHuds.ContainsKey(HudType) || HudManager.Instance.ClosingHuds.ContainsKey(HudType))
        {
            return;
        }

        // The discount and the success callback are stored on ProxyUser before the purchase
        // starts, because the result handlers passed below are ProxyUser methods.
        if (_rmbCost)
        {
            ProxyUser.Instance.RmbDiscount = _giftBagData.Discount;
            ProxyUser.Instance.RmbSuccessCallback = ExchangeSuccess;
            PGIAPManager.sharedInstance.BuyItemTrigger(_buyData.Id, new EventResultWithPayStateInfo(ProxyUser.Instance.BuyByRmbSuccess), new EventResultWithPayStateInfo(ProxyUser.Instance.BuyByRmbFailed));
        }
        else if (!_rmbCost)
        {
            // When the bag is not bought with real money, the gold-brick exchange is handled only
            // for item type 2.
            if (_itemData.ItemType == 2)
            {
                int haveGold = ProxyUser.Instance.RecLogin.UserInfo.Gold;
                // Too few bricks turns this panel into an offer for item 1, the id used as the
                // cost key below, sized to the shortfall. For example, a cost of 200 with 150 held
                // calls SetData(1, 50), and the caller's callback is kept.
                if (haveGold < _buyData.GoldCost)
                {
                    SetData(1, _buyData.GoldCost - haveGold, SystemType.None, m_OnBuySuccessCallback, string.Empty);
                    return;
                }

                Dictionary<int, int> costItems = new Dictionary<int, int>();
                costItems.Add(1, _buyData.GoldCost);

                Dictionary<int, int> rewards = new Dictionary<int, int>();
                // Dictionary.Add throws if the same item id appears twice in the rewards.
                for (int i = 0; i < _rewards.Count; i++)
                {
                    rewards.Add((int)_rewards[i].x, (int)_rewards[i].y);
                }

                ProxyUser.Instance.ExChangeItemTip = "金砖兑换银币弹窗";
                // Doubling is requested only when this is the first buy and the bag allows
                // doubling.
                ProxyUser.Instance.ReqExchangeItem(SourceGetChineseType.NONE, SourceGetChineseType.珍宝阁购买, SourceUseChineseType.珍宝阁购买, SourceUseChineseType.NONE, costItems, rewards, _giftBagData.Discount, (_isFirstBuy && _giftBagData.DoubleByFirst), new Callback(ExchangeSuccess));
            }
        }
    }

    private void ExchangeSuccess()
    {
        if (_giftBagData == null)
        {
            return;
        }
        // Bags limited to once per day are also reported so the daily sale can be recorded.
        if (_giftBagData.OnlyBuyOnceEveryDay)
        {
            ProxyUser.Instance.ReqRecordSoldGiftBags(_giftBagData.Id);
        }

        ProxyUser.Instance.SetHasBuyGiftBagId(_giftBagData.Id);
        // Sends the bag id so shop item displays can refresh.
        Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.UPDATE_NEWSHOPITEM_DISPLAY.ToString(), _giftBagData.Id);

        if (m_OnBuySuccessCallback != null)
        {
            m_OnBuySuccessCallback();
        }
    }

    /// <summary>
    /// Opens the buy-silver panel, closes this hud, and then also closes the hud mapped from
    /// _sysType unless that hud sits at the Nest level.
    /// </summary>
    public void Invoke_YaoQianShu()
    {
        HudMain.Instance.NestCommonPanel.Invoke_OpenBuySilver();
        HudManager.Instance.CloseHud(HudType);

        HudBase hud = null;
        HudType hudType = HudType.None;
        // A caller with no system (None) leaves hudType at None: no hud to close.
        Common.SystemToHudsDict.TryGetValue(_sysType, out hudType);
        hud = HudManager.Instance.GetHud(hudType);
        if (hud != null)
        {
            if (hud.HudLevelType != HudLevelType.Nest)
            {
                HudManager.Instance.CloseHud(hudType);
            }
        }
    }

    public void Invoke_Shop()
    {
        // Item type 2 opens the shop; every other type opens the VIP recharge panel. After that,
        // the same closing steps as Invoke_YaoQianShu follow.
        if (_itemData != null && _itemData.ItemType == 2)
        {
            HudShop shopArmor = HudManager.Instance.OpenHud(HudType.HudShop) as HudShop;
        }
        else
        {
            ProxyVip.Instance.OpenVipRechargePanel();
        }

        HudManager.Instance.CloseHud(HudType);

        HudBase hud = null;
        HudType hudType = HudType.None;
        Common.SystemToHudsDict.TryGetValue(_sysType, out hudType);
        hud = HudManager.Instance.GetHud(hudType);
        if (hud != null)
        {
            if (hud.HudLevelType != HudLevelType.Nest)
            {
                HudManager.Instance.CloseHud(hudType);
            }
        }
    }

    public void OnBuySuccess() 
    {
        //解决HudShop跳转到这个面板 点击购买关闭后钱又没增加的问题
        HudManager.Instance.CloseHud(HudType);
    }

}
