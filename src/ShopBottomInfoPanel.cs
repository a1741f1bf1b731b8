/*
 * Fills the shop's bottom strip with the daily refresh-hour hint and the player's integral
 * currency. For the integral shop it can also send the shop-reset request.
 */
using UnityEngine;
using PG;
using System;
using Broadcast;

public class ShopBottomInfoPanel : MonoBehaviour
{
    public UILabel points;
    public UILabel refreshtip;
    public UILabel coinnum;

    private SHOP_TYPE m_shoptype;

    public void Init(HudBase manager, SHOP_TYPE type)
    {
        m_shoptype = type;
        UpdateUI();
    }

    public void UpdateUI()
    {
        if (DataManager.ShopData == null)
        {
            return;
        }

        if (m_shoptype.Equals(SHOP_TYPE.INTEGRAL_SHOP))
        {
			// The hour comes from the first shop config entry; for Hour 5 the text reads 5:00
			// inside the colour tags.
			refreshtip.text =string.Format("[634037]每日凌晨[-][A12828]{0}:00[-][634037]自动刷新[-]",DataManager.JiFengShopData [0].Hour);
            if (ProxyUser.Instance.RecGetUserIntegralData != null)
            {
			    // Both labels show the same metal value from the integral record.
			    coinnum.text =coinnum.text =ProxyUser.Instance.RecGetUserIntegralData.info.metal.ToString();;
                points.text = ProxyUser.Instance.RecGetUserIntegralData.info.metal.ToString();
            }
        }
    }

    public void ResetShopItem()
    {
        if (m_shoptype.Equals(SHOP_TYPE.INTEGRAL_SHOP))
        {
			ReqResetIntegralShop req = new ReqResetIntegralShop ();
			req.HttpRequest ();
        }
    }
}
