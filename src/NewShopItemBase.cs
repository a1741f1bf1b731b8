/*
 * Base for shop cells: keeps the gift bag handed to SetData behind a read-only property and offers
 * empty Init and OnUpdateUI hooks for subclasses.
 */
using UnityEngine;
using Broadcast;

public class NewShopItemBase : MonoBehaviour
{
    protected GiftBagData _giftBagData;

    public GiftBagData GiftBagData
    {
        get 
        {
            return _giftBagData;
        }
    }

	public virtual void Init()
    {
        
    }

    public virtual void SetData(GiftBagData giftBagData,bool isSellOut,bool isFirstBuy)
    {
        _giftBagData = giftBagData;
    }

    public virtual void OnUpdateUI(int id)
    {
        
    }
}
