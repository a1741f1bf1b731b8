/*
 * Base configuration for a lottery HUD variant: it keeps the owning HudNewLottery and offers
 * virtual hooks that do nothing unless a subclass overrides them.
 */
using UnityEngine;

public class LotteryCfgBase
{
    protected HudNewLottery _manager;

    public LotteryCfgBase(HudNewLottery manager)
    {
        _manager = manager;

    }
    /// <summary>
    /// This getter-only auto-property has no initializer, so the base class returns the enum's
    /// default value unless a subclass overrides it.
    /// </summary>
    public virtual LotteryType LotteryType
    {
        get;
    }

    public virtual void UpdateRankBtn()
    {
    }
    public virtual void UpdateTitle()
    {
    }

    public virtual void updateHeroToken()
    {
    }
    public virtual void updateAccNum()
    {
    }
    //虚函数，避免由于新版本下发的nouse,导致客户端不升级时候的问题
    public virtual ItemType GetItemTypeByHudType()
    {
        return ItemType.None;
    }

    // 虚函数：快捷购买道具直接购买
    public virtual void Invoke_BuyGoldForSelf(HudFastBuyPanel _manager)
    {
    }

    // 虚函数：快捷购买道具跳转界面购买
    public virtual void Invoke_BuyGold(HudFastBuyPanel hud, int _itemId, int _defaultBuyCount = 1, Callback _callBack = null)
    {
    }
}
