/*
 * Shop page bound to the New Year shop proxy.
 */
using UnityEngine;
public class NewYearShopPanel : ShopPagePanelBase
{
    public override IProxyShop IProxyShop
    {
        get
        {
            return ProxyShopBase<ProxyNewYearShop>.Instance;
        }
    }
}
