/// <summary>
/// A purchase in progress: the BuyData row paid for, whether it is a replenished (re-delivered)
/// order and whether it is still being processed.
/// </summary>
public class PayStateInfo
{
    public BuyData PayItem;
    public bool IsReplenish;
    public bool IsProcess;

    public PayStateInfo(BuyData payItem)
    {
        PayItem = payItem;
        IsProcess = true;
    }
}
