/*
 * Runs the integral shop screen. Init sets up three panels and then draws: the bottom info panel,
 * the VIP refresh-tips panel and the new shop panel. AddListener and ReleaseListener subscribe and
 * unsubscribe the same set of broadcast messages, so the two must stay paired, including the two
 * messages registered only for INTEGRAL_SHOP. The handlers send each update to the panel it
 * concerns. Integral data changes redraw the bottom panel, VIP events reload the refresh-tips
 * data, and gift-bag messages redraw one item or reroll the shop.
 */
using UnityEngine;
using PG;
using Broadcast;

public class HudIntegralShop : HudBase
{
    /// <summary>
    /// Selects the shop variant. Init passes it to the bottom panel, and the listener methods read
    /// it to decide whether the shop-specific messages are handled.
    /// </summary>
    public SHOP_TYPE m_type;

    public ShopBottomInfoPanel m_bottompanel;
    public ShopItemPanel m_shoppanel;
    public VipBuyTipsPanel VipBuyTipsPanel;
    public NewShopPanel NewShopPanel;
    public override void Init()
    {
        base.Init();

        // The panels are initialised before UpdateUI because UpdateUI calls into NewShopPanel.
        m_bottompanel.Init(this, m_type);
        VipBuyTipsPanel.Init(HudType.HudShop, false, false);
        VipBuyTipsPanel.SetData(VipRefreshType.JiFenShopItemRefresh);
        NewShopPanel.Init(HudShopType.JiFen);
        UpdateUI();
    }

    public override void End()
    {

        base.End();
    }


    public override void AddListener()
    {
        base.AddListener();

        // ReleaseListener tests the same field, so changing m_type between the two calls would
        // leave these two handlers registered.
        if (m_type.Equals(SHOP_TYPE.INTEGRAL_SHOP))
        {
			BroadcastMsg.Instance.AddListener(MSG_HUD.RESET_INTEGRALSHOP.ToString(),ResetIntegralShop);
			BroadcastMsg.Instance.AddListener(MSG_HUD.INTEGRAL_SHOP_BUY_ITEM.ToString(),OnBuyItemResponse);
        }

        VipBuyTipsPanel.AddListener();
        BroadcastMsg.Instance.AddListener(MSG_HUD.EXCHANGE_ITEM_SUCCESS.ToString(), OnBuyVIPSuccess);
        BroadcastMsg.Instance.AddListener<VipRefreshType>(MSG_HUD.VIP_REFRESH_REDUCE_COUNT.ToString(), OnRefreshReduceCount);//VIP刷新次数减少

		BroadcastMsg.Instance.AddListener(MSG_HUD.USERINTEGRALDATA_UPDATA.ToString (),OnUserIntegralDataUpdate);
        // Two different messages both end in UpdateItemDisplay, which redraws a single gift bag by
        // its id.
        BroadcastMsg.Instance.AddListener<int>(MSG_HUD.UPDATE_NEWSHOPITEM_DISPLAY.ToString(), UpdateItemDisplay);
        BroadcastMsg.Instance.AddListener<int>(MSG_HUD.RECORD_SOLD_GIFT_BAGS_SUCCESS.ToString(), UpdateItemDisplay);
        BroadcastMsg.Instance.AddListener(MSG_HUD.RESET_SOLD_GIFT_BAGS_SUCCESS.ToString(), OnSoldGiftBagsSuccess);

	}

    public override void ReleaseListener()
    {
        base.ReleaseListener();


        if (m_type.Equals(SHOP_TYPE.INTEGRAL_SHOP))
        {
			BroadcastMsg.Instance.ReleaseListener(MSG_HUD.RESET_INTEGRALSHOP.ToString(),ResetIntegralShop);
			BroadcastMsg.Instance.ReleaseListener(MSG_HUD.INTEGRAL_SHOP_BUY_ITEM.ToString(),OnBuyItemResponse);
        }

        VipBuyTipsPanel.ReleaseListener();
        BroadcastMsg.Instance.ReleaseListener(MSG_HUD.EXCHANGE_ITEM_SUCCESS.ToString(), OnBuyVIPSuccess);
        BroadcastMsg.Instance.ReleaseListener<VipRefreshType>(MSG_HUD.VIP_REFRESH_REDUCE_COUNT.ToString(), OnRefreshReduceCount);//VIP刷新次数减少

        BroadcastMsg.Instance.ReleaseListener(MSG_HUD.USERINTEGRALDATA_UPDATA.ToString(), OnUserIntegralDataUpdate);
        BroadcastMsg.Instance.ReleaseListener<int>(MSG_HUD.UPDATE_NEWSHOPITEM_DISPLAY.ToString(), UpdateItemDisplay);
        BroadcastMsg.Instance.ReleaseListener<int>(MSG_HUD.RECORD_SOLD_GIFT_BAGS_SUCCESS.ToString(), UpdateItemDisplay);
        BroadcastMsg.Instance.ReleaseListener(MSG_HUD.RESET_SOLD_GIFT_BAGS_SUCCESS.ToString(), OnSoldGiftBagsSuccess);

    }

    public void UpdateUI()
    {
        // For the integral shop nothing is drawn until its shop configuration has loaded; other
        // shop types always redraw.
        if (m_type.Equals(SHOP_TYPE.INTEGRAL_SHOP))
        {
            if (DataManager.JiFengShopData == null)
            {
                return;
            }
        }
        NewShopPanel.UpdateUI();
    }

	void ResetIntegralShop()
	{
	}

	void OnBuyItemResponse()
	{
		m_bottompanel.UpdateUI ();
	}

	public void CloseHud()
	{

	}

    void OnRefreshReduceCount(VipRefreshType type)
    {
        // Only a drop in this shop's refresh type reloads the tips panel; drops for other refresh
        // types are ignored.
        if (type == VipRefreshType.JiFenShopItemRefresh)
        {
            VipBuyTipsPanel.SetData(VipRefreshType.JiFenShopItemRefresh);
        }
    }

    void OnBuyVIPSuccess()
    {
        VipBuyTipsPanel.SetData(VipRefreshType.JiFenShopItemRefresh);
    }

	void OnUserIntegralDataUpdate()
	{
		m_bottompanel.UpdateUI ();
    }

    void UpdateItemDisplay(int giftBagId)
    {
        NewShopPanel.UpdateItemDisplay(giftBagId);
    }

    void OnSoldGiftBagsSuccess()
    {
        // Reset-count entry 7 supplies the remaining refresh count, and a missing key is shown as
        // zero.
        if (ProxyUser.Instance.RecLogin.UserInfo.ResetCount.ContainsKey(7))
        {
            VipBuyTipsPanel.RemindRefreshCount = (int)ProxyUser.Instance.RecLogin.UserInfo.ResetCount[7];
        }
        else
        {
            VipBuyTipsPanel.RemindRefreshCount = 0;
        }
        // The shop is rerolled only when the panel allows it, and UpdateUI runs afterward so the
        // display shows the new data.
        if (NewShopPanel.CanRandom)
        {
            NewShopPanel.RandomData();
        }
        UpdateUI();
        VipBuyTipsPanel.UpdateUI();
        AudioManager.PlaySound(AudioManager.RefreshItemPath, 0.1f);
    }
}
