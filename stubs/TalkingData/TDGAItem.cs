// Stand-in for the TalkingData game analytics SDK: item purchase/use records, written to the log.
public static class TDGAItem
{
	public static void OnPurchase(string item, int itemNumber, double priceInVirtualCurrency)
	{
		TalkingDataGA.Log("Item.OnPurchase " + item + " " + itemNumber + " " + priceInVirtualCurrency);
	}

	public static void OnUse(string item, int itemNumber)
	{
		TalkingDataGA.Log("Item.OnUse " + item + " " + itemNumber);
	}
}
