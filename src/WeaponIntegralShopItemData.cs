/*
 * Turns one WeaponStoreItemData row into a purchasable item: item ID and quantity, cost item and
 * price, and a purchase limit. Init returns false, stopping at that point, when the limit or cost
 * text has the wrong number of ';'-separated parts.
 */
using PG;
 using UnityEngine;

/// <summary>
/// 武器商店数据
/// </summary>
public class WeaponIntegralShopItemData
{
    //itemID
    public EncryptInt m_ItemID;
    //道具数量
    public EncryptInt m_NumberInGroup;
    //花费ID 
    public EncryptInt m_CostID;
    //商品价格
    public EncryptInt m_CostGroupPrice;
    //限购次数（该页面中,不会超过10次）
    public int m_LimitBuyCount;
    //此条目的配表ID
    public int m_ConfigKeyID;

    public bool Init(WeaponStoreItemData _groupData)
    {
        // A limit of "4" is fixed. "2;5" rolls 2 to 5 inclusive, because the upper bound passed to
        // Random.Range is exclusive.
        string[] limitCountStr = _groupData.LimitBuyCount.Split(';');
        m_ConfigKeyID = _groupData.KeyID;
        if (limitCountStr.Length == 1)
        {
            //固定数量
            int.TryParse(limitCountStr[0], out m_LimitBuyCount);
        }
        else if (limitCountStr.Length == 2)
        {
            //在一定区间内取得随机数量
            int minLayerNum = 1;
            int maxLayerNum = 1;
            int.TryParse(limitCountStr[0], out minLayerNum);
            int.TryParse(limitCountStr[1], out maxLayerNum);
            m_LimitBuyCount = Random.Range(minLayerNum, maxLayerNum + 1);
        }
        else
        {
            return false;
        }
        string rewardStr = _groupData.Rewards;
        string[] rewardStrArr = rewardStr.Split(';');
        // Rewards is either item or item;count, with count 1 when omitted. int.Parse throws on
        // non-numeric text.
        if (rewardStrArr.Length == 1)
        {
            m_NumberInGroup = 1;
        }
        else if (rewardStrArr.Length >= 2)
        {
            m_NumberInGroup = int.Parse(rewardStrArr[1]);
        }
        m_ItemID = int.Parse(rewardStrArr[0]);
        string costStr = _groupData.Cost;
        string[] costStrArr = costStr.Split(';');
        // Cost must be exactly two parts, cost item then price.
        if (costStrArr.Length != 2)
        {
            return false;
        }
        m_CostID = int.Parse(costStrArr[0]);
        m_CostGroupPrice = int.Parse(costStrArr[1]);
        return true;
    }

    public new string ToString()
    {
        return string.Format("m_ItemID:{0}\t m_NumberInGroup:{1}\t m_CostItemID:{2}\t m_CostGroupPrice:{4}\t  m_LimitBuyCount:{3}\t",
            m_ItemID, m_NumberInGroup, m_CostID, m_LimitBuyCount, m_CostGroupPrice);
    }
}
