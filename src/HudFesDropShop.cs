/*
 * Festival-drop points shop. On Init it sets up the page panel and shows the player's current
 * count of the contribution item. While it is registered, each SHOP_UPDATE broadcast refreshes
 * that count.
 */
using Broadcast;
using UnityEngine;
using System.Collections.Generic;

public class HudFesDropShop : HudBase
{
    [SerializeField]
    public List<MainButton> _tabBtns;
    public FesDropIntegralShopPagePanel m_PagePanel;
    public UILabel JiFengLbl;

    public override void AddListener()
    {
        base.AddListener();
        // SimpleShopItem broadcasts this after a purchase, which keeps the shown count current.
        // ReleaseListener removes the same delegate.
        BroadcastMsg.Instance.AddListener(MSG_HUD.SHOP_UPDATE.ToString(),_UpdateJiFen);
    }

    public override void ReleaseListener()
    {
        base.ReleaseListener();
        BroadcastMsg.Instance.ReleaseListener(MSG_HUD.SHOP_UPDATE.ToString(),_UpdateJiFen);
    }

    public override void Init1()
    {
        base.Init1();
    }

    public override void Init()
    {
        base.Init();
        SetData();
        UpdateUI();
    }

    public void SetData()
    {
        m_PagePanel.Init();
    }

    public void UpdateUI()
    {
        _UpdateJiFen();
    }

    void _UpdateJiFen()
    {
        int a = Common.GetItemNumber((int)ItemType.FesDropContributionValue);
        JiFengLbl.text = a.ToString();
    }
}
