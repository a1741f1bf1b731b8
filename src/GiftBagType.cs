/// <summary>
/// Gift bag kinds run from 0 to 18 with no member at 8, so values follow the explicit numbers
/// rather than the declaration position.
/// </summary>
public enum GiftBagType
{
    None = 0,
    NormalGiftBag = 1,
    SuperGiftBag = 2,
    Resurgence = 3,
    WuGongMaxLv = 4,
    WuGongMaxStep = 5,
    BuyGold = 6,
    BuySilver = 7,
    ShopItem = 9,
    BuySilverVIP = 10,
    BuyGoldVIP = 11,
    IntegralShopItem = 12,
    BuyDiamondVIP = 13,
    MonthCard = 14,
	WeaponLottery=15,
    VipGift = 16,       // VIP礼包
    WeekCard = 17,          // 期限卡
    SupremeCard = 18,          // 无限卡

}
