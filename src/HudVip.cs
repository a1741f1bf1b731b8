/*
 * Vip shop with a recharge page and a gift-bag page. SetData picks the page and refreshes the
 * header, and while the listener is registered a VIP_REFRESH_VIP_EXP broadcast refreshes the
 * header again. The header shows the level text and the progress of the current VIP exp toward the
 * requirement of the next level.
 */
using UnityEngine;
using Broadcast;

/// <summary>
/// Vip商店：充值页和Vip礼包页，顶部显示当前Vip等级与升级进度
/// </summary>
public class HudVip : HudBase
{
    public HudVipShopType m_ShopType = HudVipShopType.None;

    public GameObject m_RechargeRoot;   // 充值页
    public GameObject m_GiftBagRoot;    // Vip礼包页
    public NewShopPanel m_RechargePanel; // 充值页的充值档位

    public UILabel m_CurVipLbl;         // 当前Vip
    public UILabel m_VipExpProgressLbl; // Vip进度
    public UISlider m_VipExpSlider;     // Vip进度条

    public override void AddListener()
    {
        base.AddListener();
        // AddListener and ReleaseListener must pass the same message and handler so the
        // registration can be removed.
        BroadcastMsg.Instance.AddListener<int, int>(MSG_HUD.VIP_REFRESH_VIP_EXP.ToString(), RefreshVipInfo);
    }

    public override void ReleaseListener()
    {
        base.ReleaseListener();
        BroadcastMsg.Instance.ReleaseListener<int, int>(MSG_HUD.VIP_REFRESH_VIP_EXP.ToString(), RefreshVipInfo);
    }

    /// <summary>
    /// 切到指定的页
    /// </summary>
    public void SetData(HudVipShopType shopType)
    {
        m_ShopType = shopType;
        m_RechargeRoot.SetActive(shopType == HudVipShopType.Recharge);
        m_GiftBagRoot.SetActive(shopType == HudVipShopType.GiftBag);
        if (shopType == HudVipShopType.Recharge)
        {
            // The recharge tiers are set up again each time the recharge page is selected.
            m_RechargePanel.Init(HudShopType.ChongZhi);
        }
        UpdateVipInfo();
    }

    private void RefreshVipInfo(int oldVipExp, int newVipExp)
    {
        UpdateVipInfo();
    }

    public void UpdateVipInfo()
    {
        UserInfo userInfo = ProxyUser.Instance.RecLogin.UserInfo;
        m_CurVipLbl.text = ProxyVip.Instance.GetVipLvDescribe2(userInfo.VipLv, string.Empty);

        // 满级时目标等级就是当前等级
        VipData vipData = DataManager.VipData[ProxyVip.Instance.NextVipLv];
        m_VipExpProgressLbl.text = string.Format("{0}/{1}", userInfo.VipExp, vipData.Exp);
        // A target of 0 exp gives a full bar; otherwise, for example, 300 of 1000 gives 0.3.
        m_VipExpSlider.value = vipData.Exp > 0 ? userInfo.VipExp * 1.0f / vipData.Exp : 1f;
    }
}
