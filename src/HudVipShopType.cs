/*
 * Selects a VIP shop view, recharge or gift bag, with None = 0 meaning unset.
 */
using System.Runtime.CompilerServices;
public enum HudVipShopType
{
	None = 0,
	Recharge,
	GiftBag
}
