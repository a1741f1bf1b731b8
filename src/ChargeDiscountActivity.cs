/// <summary>
/// A plain holder for one float discount value, with no logic.
/// </summary>
public class ChargeDiscountActivity
{
    public float Discount;
}
