/*
 * Config for one shop item: the item and its amount per group, the cost item and its price per
 * group, the purchase limit and a config key. Init accepts any group data and returns true.
 */
using UnityEngine;

public class ShopItemDataBase
{
    public EncryptInt m_ItemID;
    public EncryptInt m_NumberInGroup;
    public EncryptInt m_CostID;
    public EncryptInt m_CostGroupPrice;
    public int m_LimitBuyCount;
    public int m_ConfigKeyID;

    public virtual bool Init(object _groupData)
    {
        return true;
    }

    public string ToString()
    {
        // The format indices are out of order so that {4} shows the price and {3} the limit.
        return string.Format("m_ItemID:{0}\t m_NumberInGroup:{1}\t m_CostItemID:{2}\t m_CostGroupPrice:{4}\t  m_LimitBuyCount:{3}\t",
                             m_ItemID, m_NumberInGroup, m_CostID, m_LimitBuyCount, m_CostGroupPrice);
    }
}
