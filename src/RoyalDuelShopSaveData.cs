/*
 * Holds the saved royal duel shop state. Bought counts per page, claimed item IDs and the shop
 * seed are persisted, while m_ShopItemsDic, the items shown in each slot, is NonSerialized. After
 * loading, OnDeserialized regenerates every slot through ProxyRoyalDuelShop from the saved seed,
 * which reproduces the same items, and copies the saved bought counts onto them.
 * RoyalDuelShopItemData parses one shop group table row into item, amount, cost, requirement and
 * buy limit.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Runtime.Serialization;
using System;

public class RoyalDuelShopSaveInfo
{
    [NonSerialized]
    public Dictionary<RoyalDuelShopPageType, Dictionary<int, RoyalDuelShopItemSaveInfo>> m_ShopItemsDic;
    public Dictionary<RoyalDuelShopPageType, List<int>> m_HasBoughtCountDic;
    public List<int> m_HasGotTaskIDLst; 

    /// <summary>
    /// -1 marks a save that has no seed yet.
    /// </summary>
    public int m_RandSeed = -1;

    /// <summary>
    /// Every page from Gold to Skill starts with an empty slot dictionary and an empty bought-count
    /// list.
    /// </summary>
    public RoyalDuelShopSaveInfo()
    {
        m_HasGotTaskIDLst = new List<int>();
        m_ShopItemsDic = new Dictionary<RoyalDuelShopPageType, Dictionary<int, RoyalDuelShopItemSaveInfo>>();
        m_HasBoughtCountDic = new Dictionary<RoyalDuelShopPageType, List<int>>();

        for (int i = (int)RoyalDuelShopPageType.Gold; i <= (int)RoyalDuelShopPageType.Skill; i++)
        {
            m_ShopItemsDic.Add((RoyalDuelShopPageType)i, new Dictionary<int, RoyalDuelShopItemSaveInfo>());
            m_HasBoughtCountDic.Add((RoyalDuelShopPageType)i, new List<int>());
        }
    }

    [OnDeserialized]
    private void OnDeserialized(StreamingContext context)
    {
        // The seed is settled first because the slot rebuild below depends on it.
        if (m_RandSeed == -1)
        {
            m_RandSeed = UnityEngine.Random.Range(0, Int32.MaxValue);
        }
        if (m_ShopItemsDic == null)
        {
            m_ShopItemsDic = new Dictionary<RoyalDuelShopPageType, Dictionary<int, RoyalDuelShopItemSaveInfo>>();
        }
        else
        {
            m_ShopItemsDic.Clear();
        }

        if (m_HasBoughtCountDic == null)
        {
            m_HasBoughtCountDic = new Dictionary<RoyalDuelShopPageType, List<int>>();
            for (int i = (int)RoyalDuelShopPageType.Gold; i <= (int)RoyalDuelShopPageType.Skill; i++)
            {
                m_HasBoughtCountDic.Add((RoyalDuelShopPageType)i, new List<int>());
            }
        }

        // Only pages present in the bought-count dictionary are rebuilt. ProxyRoyalDuelShop must
        // already have cached its group data, or every slot gets null item data.
        foreach (var v in m_HasBoughtCountDic)
        {
            m_ShopItemsDic.Add(v.Key, new Dictionary<int, RoyalDuelShopItemSaveInfo>());
            RoyalDuelShopData data = null;
            for (int i = 0, C = DataManager.RoyalDuelShopData.Count; i < C; i++)
            {
                data = DataManager.RoyalDuelShopData[i];
                if (data.PageType == (int)v.Key)
                {
                    RoyalDuelShopItemData itemData = ProxyRoyalDuelShop.Instance.GetRandShopItemByGroupID(data.GroupId, ProxyRoyalDuelShop.Instance.GetShopItemRandSeed(m_RandSeed, data.PageType, data.HoleIndex));
                    RoyalDuelShopItemSaveInfo saveItemInfo = ProxyRoyalDuelShop.Instance.CreateDefaultShopItemSaveInfo(data.Id, v.Key, data.HoleIndex, itemData);

                    // At most one zero is appended per row, so the read at HoleIndex - 1 stays in
                    // range when a page's rows come with slots 1, 2, 3 in order. A saved list [2]
                    // with slot 2 becomes [2, 0], and that slot starts with 0 bought.
                    if (v.Value.Count < data.HoleIndex)
                    {
                        v.Value.Add(0);
                    }

                    saveItemInfo.m_HasBoughtCount = v.Value[data.HoleIndex - 1];

                    if (m_ShopItemsDic[v.Key].ContainsKey(data.HoleIndex))
                    {
                        Debug.LogError("HoleIndex重复，请修改配表");
                        continue;
                    }

                    m_ShopItemsDic[v.Key].Add(data.HoleIndex, saveItemInfo);
                }
            }
        }
    }
}

/// <summary>
/// 英雄试练商店的商品数据，用配表修改
/// </summary>
public class RoyalDuelShopItemData
{
    public EncryptInt m_ItemID;
    public EncryptInt m_NumberInGroup;//组内的商品数量

    public EncryptInt m_CostID;
    public EncryptInt m_CostGroupPrice;

    public int m_ContinueDay;
    public int m_PassLayer;
    public int m_LimitBuyCount;
    public int m_ConfigKeyID;


    /// <summary>
    /// 通过group_data进行初始化
    /// </summary>
    public bool Init(RoyalDuelShopItemGroupData _groupData)
    {
        // The buy limit is either a fixed count or "min;max" rolled inclusively, so "2;4" gives 2,
        // 3 or 4. A part that fails to parse becomes 0, and any other shape returns false before
        // rewards are read.
        string[] buyArr = _groupData.LimitBuyCount.Split(';');

        m_ConfigKeyID = _groupData.KeyID;
        m_ContinueDay = _groupData.ContinueDay;
        m_PassLayer = _groupData.PassLayer;

        if (buyArr.Length == 1)
        {
            int.TryParse(buyArr[0], out m_LimitBuyCount);
        }
        else if (buyArr.Length == 2)
        {
            int min = 1;
            int max = 1;
            int.TryParse(buyArr[0], out min);
            int.TryParse(buyArr[1], out max);

            m_LimitBuyCount = UnityEngine.Random.Range(min, max + 1);
        }
        else
        {
            return false;
        }

        // Rewards are either "item" with an amount of 1, or "item;amount" with any later parts
        // ignored; int.Parse throws on non-numeric text.
        string rewardStr = _groupData.Rewards;
        string[] rewardArr = rewardStr.Split(';');

        if (rewardArr.Length == 1)
        {
            m_NumberInGroup = 1;
        }
        else if (rewardArr.Length >= 2)
        {
            m_NumberInGroup = int.Parse(rewardArr[1]);
        }

        m_ItemID = int.Parse(rewardArr[0]);

        string costStr = _groupData.Cost;
        string[] costArr = costStr.Split(';');
        // Cost must be exactly "id;price".
        if (costArr.Length != 2)
        {
            return false;
        }

        m_CostID = int.Parse(costArr[0]);
        m_CostGroupPrice = int.Parse(costArr[1]);
        return true;
    }

    /// <summary>
    /// to string方便打印
    /// </summary>
    public new string ToString()
    {
        // Declared with new, so it hides object.ToString instead of overriding it, and only calls
        // made through this type reach it.
        return string.Format("m_ItemID:{0}\t m_NumberInGroup:{1}\t m_CostItemID:{2}\t m_CostGroupPrice:{6} m_ContinueDay:{3}\t m_PassLayer:{4}\t  m_LimitBuyCount:{5}\t", m_ItemID, m_NumberInGroup, m_CostID, m_ContinueDay, m_PassLayer, m_LimitBuyCount, m_CostGroupPrice);
    }
}

/// <summary>
/// One shop slot. ID is the shop table row Id, which CheckHasGetTskReward looks up in
/// m_HasGotTaskIDLst, and m_ShopItemData is null when the group roll found nothing.
/// </summary>
public class RoyalDuelShopItemSaveInfo
{
    public int ID;
    public RoyalDuelShopPageType m_ShopPageType;
    public int m_HoleIndex;
    public int m_HasBoughtCount;
    public RoyalDuelShopItemData m_ShopItemData;
}
