/*
 * Turns a server ExchangeItem into the lighter ExchangeItemData used for display, turning its cost
 * and gain strings into lists of NewItemStruct. Create sends each string to
 * ParseStrToNewItemStructList. That method splits the string on ';' into entries and passes each
 * entry to ParseStrToNewItemStruct, which splits it on ':' into an id and a count.
 */
using System.Collections.Generic;

/// <summary>
/// 兑换项数据
/// 比ExchangeItem简化的不少
/// </summary>
public class ExchangeItemData
{
    /// <summary>
    /// 需要的VIP等级
    /// </summary>
    public int m_NeedVipLv = 0;
    /// <summary>
    /// 兑换项Id(暂时没有用)
    /// </summary>
    public int m_ID = 1;

    /// <summary>
    /// 折扣率(打折字说明)
    /// </summary>
    public string m_OfferRate = string.Empty;
    /// <summary>
    /// 消耗的物品列表
    /// </summary>
    public List<NewItemStruct> m_CostItemList = new List<NewItemStruct>();
    /// <summary>
    /// 获得的物品列表
    /// </summary>
    public List<NewItemStruct> m_GainItemList = new List<NewItemStruct>();

    /// <summary>
    /// 根据ExchangeItem创建主要内部供UI显示的ExchangeItemData
    /// </summary>
    public static ExchangeItemData Create(ExchangeItem item)
    {
        // The id, offer text and VIP level are copied as they are. Both item strings use ';'
        // between entries and ':' inside each, so "12:1;138:1" becomes (12,1) and (138,1).
        return new ExchangeItemData()
        {
            m_ID = item.ID,
            m_OfferRate = item.OfferRate,
            m_CostItemList = ParseStrToNewItemStructList(item.CostItem, ';', ':'),
            m_GainItemList = ParseStrToNewItemStructList(item.GainItem, ';', ':'),
            m_NeedVipLv = item.VipType,
        };
    }

    public static List<NewItemStruct> ParseStrToNewItemStructList(string strInfo, char splitChar1 = ';', char splitChar2 = ':')
    {
        List<NewItemStruct> itemList = new List<NewItemStruct>();
        string[] strItemInfoArray = strInfo.Split(splitChar1);
        for (int i = 0, cnt = strItemInfoArray.Length; i < cnt; i++)
        {
            // An entry that fails to parse comes back null and is dropped. An empty string splits
            // into one empty entry, so it yields an empty list.
            NewItemStruct itemStruct = ParseStrToNewItemStruct(strItemInfoArray[i], splitChar2);//':'
            if (itemStruct != null)
            {
                itemList.Add(itemStruct);
            }
        }
        return itemList;
    }

    public static NewItemStruct ParseStrToNewItemStruct(string strInfo, char splitChar = ':')
    {
        int itemId = 0;
        int itemCnt = 0;
        string[] itemInfos = strInfo.Split(splitChar);//':'
        // An entry needs exactly one separator, so "12" and "12:1:3" are rejected. Signed values
        // such as "-701:1" are accepted, because int.TryParse takes a leading minus.
        if (itemInfos.Length != 2)
        {
            return null;
        }
        if (int.TryParse(itemInfos[0], out itemId) && int.TryParse(itemInfos[1], out itemCnt))
        {
            return new NewItemStruct(itemId, itemCnt);
        }
        return null;
    }
}
