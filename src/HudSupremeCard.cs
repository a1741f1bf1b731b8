/*
 * Shows a purchase panel for one fixed gift bag: Init loads it, and Invoke_Buy starts the in-app
 * payment using its discount and buy id.
 */
using UnityEngine;
using PG;

public class HudSupremeCard : HudBase
{
    GiftBagData _giftBagData = null;

    public override void Init()
    {
        base.Init();

        _giftBagData = DataManager.GiftBagData.GetObject(111);
    }

    public void Invoke_Buy()
    {
        // The discount and success callback are stored on ProxyUser before the purchase starts,
        // which requires Init to have run.
        ProxyUser.Instance.RmbDiscount = _giftBagData.Discount;
        BuyData buyData = DataManager.BuyData.GetObject(_giftBagData.BuyId);
        ProxyUser.Instance.RmbSuccessCallback = Invoke_Close;
        PGIAPManager.sharedInstance.BuyItemTrigger(buyData.Id,
            new EventResultWithPayStateInfo(ProxyUser.Instance.BuyByRmbSuccess),
            new EventResultWithPayStateInfo(ProxyUser.Instance.BuyByRmbFailed));
    }

    public void Invoke_Detail()
    {
        ProxyVip.Instance.OpenVipRechargePanel();
        PGDebug.LogError("打开至尊卡购买面板");
        Invoke_Close();
    }
}
