/*
 * A serializable price made of gold, gem and money amounts, all set by its constructor.
 */
using System;

[Serializable]
public class PriceItem
{
    public int GoldSize;
    public int GemSize;
    public float Money;

    public PriceItem(int goldSize, int gemSize, float moneySize)
    {
        GoldSize = goldSize;
        GemSize = gemSize;
        Money = moneySize;
    }
}
