/*
 * Shows a discounted bulk-purchase offer and carries it out. SetData must run first: it looks up
 * the item, works out the total cost and fills the labels. BuyItem then checks the held amount of
 * item 1 against that cost and asks ProxyUser to exchange it for an item chosen by lottery type,
 * passing the stored callback along. ClosePanel only hides the object.
 */
using UnityEngine;
using System.Collections.Generic;

public class BuyDiscountItemPanel : MonoBehaviour {
    public UILabel JinZhuanLbl;
    public UILabel DiscountLbl;
    public UILabel TitleLbl;
    public UILabel DescLbl;

    public PanelEffect Effect;

    private int expend;
    private float discount;

    private Callback callBack;

    private NewItemStruct itemStruct;
    private NewItemData itemData;

    private LotteryType _lotteryType;

    private int _num;

    public void SetData(int _itemId, float _discount, int num, Callback _callBack = null, LotteryType _LotteryType = LotteryType.Normal)
    {
        this.discount = _discount;
        callBack = _callBack;
        _num = num;
        _lotteryType = _LotteryType;
        itemData = DataManager.GetItemInfo(_itemId);
        // Total cost is price × discount × count rounded to the nearest whole number, e.g. price
        // 100, discount 0.5, count 10 gives 500.
        expend = Mathf.RoundToInt(itemData.Price * discount * _num);
        updateUI();
    }

    void updateUI()
    {
        JinZhuanLbl.text = expend.ToString();
        // The discount is shown in tenths with the fraction truncated, so 0.5 becomes 5折.
        DiscountLbl.text = string.Format("{0}折", (int)(discount*10));
        TitleLbl.text = "6折购买" + itemData.Name;
        DescLbl.text = "购买" + _num.ToString() + "个" + itemData.Name;
    }

    public void BuyItem()
    {
        // When the held amount of item 1 is below the cost, a tip is shown and no request is sent;
        // an equal amount is enough.
        if (expend > Common.GetItemNumber(1))
        {
            HudTips.Instance.PlayTip("您的金砖不够!!", 1, 0, false);
            return;
        }
        Dictionary<int, int> removeItems = new Dictionary<int, int>();
        Dictionary<int, int> newItems = new Dictionary<int, int>();
        removeItems.Add(1, expend);
        // The reward item id depends on the lottery type, and any type other than Normal or
        // Special takes the last branch.
        if (_lotteryType == LotteryType.Normal)
        {
            newItems.Add(23, _num);
        }
        else if (_lotteryType == LotteryType.Special)
        {
            newItems.Add(19, _num);
        }
        else
        {
            newItems.Add(14, _num);
        }
        ProxyUser.Instance.ExChangeItemTip = "购买英雄令";
        if (_lotteryType == LotteryType.Normal)
        {
            // Every branch passes the same 1f, false and callback arguments; only the usage source
            // type differs.
            ProxyUser.Instance.ReqExchangeItem(SourceGetChineseType.十连抽购买, SourceGetChineseType.十连抽购买, SourceUseChineseType.十连抽, SourceUseChineseType.十连抽, removeItems, newItems, 1f, false, callBack);
        }
        else if (_lotteryType == LotteryType.Special)
        {
            ProxyUser.Instance.ReqExchangeItem(SourceGetChineseType.十连抽购买, SourceGetChineseType.十连抽购买, SourceUseChineseType.十连抽天命召唤, SourceUseChineseType.十连抽天命召唤, removeItems, newItems, 1f, false, callBack);
        }
        else
        {
            ProxyUser.Instance.ReqExchangeItem(SourceGetChineseType.十连抽购买, SourceGetChineseType.十连抽购买, SourceUseChineseType.十连抽天命召唤, SourceUseChineseType.十连抽天命召唤, removeItems, newItems, 1f, false, callBack);
        }
    }

    public void ClosePanel()
    {
        this.gameObject.SetActive(false);
    }
}
