/*
 * Drives the item shop tab. Init shows the panel, loads the DaoJu shop list and sets the VIP
 * refresh tip for shop item refreshes. AddListener and ReleaseListener are meant as a pair: they
 * subscribe and unsubscribe the same four broadcast handlers and the tip panel's own listeners.
 * The handlers then reroll or redraw the list, refresh the tip, or record purchase statistics.
 */
using Newtonsoft.Json.Linq;
using UnityEngine;
using Broadcast;

public class DaoJvPanel : MonoBehaviour
{
    public NewShopPanel NewShopPanel;
    public VipBuyTipsPanel VipBuyTipsPanel;
    public void Init()
    {
        gameObject.SetActive(true);
        NewShopPanel.Init(HudShopType.DaoJu);
        VipBuyTipsPanel.Init(HudType.HudShop, false, false);
        VipBuyTipsPanel.SetData(VipRefreshType.ShopItemRefresh, string.Empty);
    }
    public void AddListener()
    {
        VipBuyTipsPanel.AddListener();
        // The same method groups are passed to ReleaseListener, so the broadcast system can match
        // and remove them.
        BroadcastMsg.Instance.AddListener(MSG_HUD.RESET_SOLD_GIFT_BAGS_SUCCESS.ToString(), OnSoldGiftBagsSuccess);
        BroadcastMsg.Instance.AddListener(MSG_HUD.EXCHANGE_ITEM_SUCCESS.ToString(), OnBuyVIPSuccess);
        BroadcastMsg.Instance.AddListener<VipRefreshType>(MSG_HUD.VIP_REFRESH_REDUCE_COUNT.ToString(), OnRefreshReduceCount);
        BroadcastMsg.Instance.AddListener<int>(MSG_HUD.BUY_NEWSHOPITEM_SUCCESS.ToString(), OnBuyNewShopItem);
    }
    public void ReleaseListener()
    {
        VipBuyTipsPanel.ReleaseListener();
        BroadcastMsg.Instance.ReleaseListener(MSG_HUD.RESET_SOLD_GIFT_BAGS_SUCCESS.ToString(), OnSoldGiftBagsSuccess);
        BroadcastMsg.Instance.ReleaseListener(MSG_HUD.EXCHANGE_ITEM_SUCCESS.ToString(), OnBuyVIPSuccess);
        BroadcastMsg.Instance.ReleaseListener<VipRefreshType>(MSG_HUD.VIP_REFRESH_REDUCE_COUNT.ToString(), OnRefreshReduceCount);
        BroadcastMsg.Instance.ReleaseListener<int>(MSG_HUD.BUY_NEWSHOPITEM_SUCCESS.ToString(), OnBuyNewShopItem);
    }
    public void UpdateUI()
    {
        NewShopPanel.UpdateUI();
    }
    public void Close()
    {
        gameObject.SetActive(false);
    }
    private void OnSoldGiftBagsSuccess()
    {
        AudioManager.PlaySound(AudioManager.RefreshItemPath, 0.1f);
        // The list is rerolled only when NewShopPanel allows it, but it is redrawn either way.
        if (NewShopPanel.CanRandom)
        {
            NewShopPanel.RandomData();
        }
        UpdateUI();
    }
    private void OnRefreshReduceCount(VipRefreshType type)
    {
        // This message is also sent for other refresh types, and those are ignored here.
        if (type == VipRefreshType.ShopItemRefresh)
        {
            VipBuyTipsPanel.SetData(VipRefreshType.ShopItemRefresh, string.Empty);
        }
    }
    private void OnBuyVIPSuccess()
    {
        VipBuyTipsPanel.SetData(VipRefreshType.ShopItemRefresh, string.Empty);
    }
    private void OnBuyNewShopItem(int giftBagId)
    {
        // Purchases that arrive while this tab is hidden are not counted by this handler.
        if (!gameObject.activeSelf)
        {
            return;
        }
        // Each purchase adds one to the item-shop total and one to the seven-day shop count.
        ProxyUser.Instance.UserStatistics.AddStatistics(UserStatisticsType.ItemShopBuy, 1);
		ProxyUser.Instance.UserStatistics.AddSevenDayStatistics(SevenDayCeleType.ShopCount, 1, true, false);
    }
}
