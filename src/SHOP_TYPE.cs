/// <summary>
/// Shop kinds with explicit ids from None 0 to GIFT_SHOP 4.
/// </summary>
public enum SHOP_TYPE
{
	None			= 0,
	INTEGRAL_SHOP		= 1,
	PROPERTY_SHOP		= 2,
	VIP_SHOP		    = 3,
	GIFT_SHOP       = 4,
}
