/*
 * Connects the celebration shop to the shared ProxyShopBase machinery. ProxyNewYearShop points the
 * base class at the shop save info inside the two celebration save copies and caches store-item
 * rows by id. It fills each page's slots by drawing a random item from the slot's group, seeded
 * from the page and hole index. NewYearShopSaveInfo rebuilds its slot dictionary from saved bought
 * counts in the same way. NewYearShopItemData parses a store row's limit, reward and cost strings.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ProxyNewYearShop : ProxyShopBase<ProxyNewYearShop>
{
    public ProxyNewYearShop()
    {

    }

    /// <summary>
    /// 本地商店存盘数据，仅仅用于组织CoverSaveInfo与服务器存档数据
    /// </summary>
    public override ShopSaveInfoBase LocalShopSaveInfo
    {
        get
        {
            return ProxyUser.Instance.RecLogin.UserInfo.NewYearCelebrationSaveInfo.NewYearShopSaveInfo;
        }
    }

    public override ShopSaveInfoBase WebShopSaveInfo
    {
        get { return WebServerMonitor.Instance.LoginData.UserInfo.NewYearCelebrationSaveInfo.NewYearShopSaveInfo; }
    }

    public override bool CheckExchangeCondition(ShopItemDataBase _data)
    {
        // Every item passes the exchange condition.
        return true;
    }

    protected override void _CacheShopGroupData()
    {
        base._CacheShopGroupData();

        NewYearSevenDayStoreItem store;
        for (int i = 0, count = DataManager.NewYearSevenDayStoreItem.Count; i < count; i++)
        {
            store = DataManager.NewYearSevenDayStoreItem[i];
            // Rows that share an Id are grouped under one list.
            if (!m_RewardsDataCacheDic.ContainsKey(store.Id))
            {
                m_RewardsDataCacheDic.Add(store.Id, new List<object>());
            }

            m_RewardsDataCacheDic[store.Id].Add(store);
        }
        return;
    }


    public override void ResetAllShopItemsByPage(ShopPageType pageType, ShopSaveInfoBase saveInfo, int randSeed)
    {
        base.ResetAllShopItemsByPage(pageType, saveInfo, randSeed);
        NewYearSevenDayStore store = null;

        for (int i = 0, count = DataManager.NewYearSevenDayStore.Count; i < count; i++)
        {
            store = DataManager.NewYearSevenDayStore[i];
            if (store.PageType == (int)pageType)
            {
                // Each slot draws its item with a seed built from randSeed, the row's page type
                // and its hole index.
                NewYearShopItemData data = GetRandShopItemByGroupID<NewYearShopItemData>(store.GroupId, GetShopItemRandSeed(randSeed, store.PageType, store.HoleIndex)) as NewYearShopItemData;

                NewYearShopItemSaveInfo shopItemSaveInfo = CreateDefaultShopItemSaveInfo<NewYearShopItemSaveInfo>(store.Id, pageType, store.HoleIndex, data) as NewYearShopItemSaveInfo;
                // A hole index already present on this page is logged and skipped, so the first
                // row for that index is kept.
                if (saveInfo.m_ShopItemsDic[pageType].ContainsKey(store.HoleIndex))
                {
                    Debug.LogError("HoleIndex重复，请修改配表");
                    continue;
                }

                saveInfo.m_ShopItemsDic[pageType].Add(store.HoleIndex, shopItemSaveInfo);

                if (!saveInfo.m_HasBoughtCountDic.ContainsKey(pageType))
                {
                    saveInfo.m_HasBoughtCountDic.Add(pageType, new List<int>());
                }

                // Appends one bought count of 0 for each slot added, in row order.
                saveInfo.m_HasBoughtCountDic[pageType].Add(0);
            }
        }

        return;
    }
}

public class NewYearShopSaveInfo : ShopSaveInfoBase
{
    public NewYearShopSaveInfo()
    {

    }

    protected override void CreateShopItemsDic()
    {
        base.CreateShopItemsDic();

        int pageIndex = 0;

        // Pages come from the keys of m_HasBoughtCountDic, so only pages with saved counts are
        // rebuilt.
        foreach (var item in m_HasBoughtCountDic)
        {
            m_ShopItemsDic.Add(item.Key, new Dictionary<int, ShopItemSaveInfoBase>());
            NewYearSevenDayStore store = null;
            for (int i = 0, count = DataManager.NewYearSevenDayStore.Count; i < count; i++)
            {
                store = DataManager.NewYearSevenDayStore[i];
                if (store.PageType == (int)item.Key)
                {
                    NewYearShopItemData data = ProxyShopBase<ProxyNewYearShop>.Instance.GetRandShopItemByGroupID<NewYearShopItemData>(store.GroupId, ProxyShopBase<ProxyNewYearShop>.Instance.GetShopItemRandSeed(m_RandSeed, store.PageType, store.HoleIndex)) as NewYearShopItemData;
                    NewYearShopItemSaveInfo shopItemSaveInfo = ProxyShopBase<ProxyNewYearShop>.Instance.CreateDefaultShopItemSaveInfo<NewYearShopItemSaveInfo>(store.Id, item.Key, store.HoleIndex, data) as NewYearShopItemSaveInfo;

                    // Hole indexes are 1-based, and only one 0 is appended per row. This covers
                    // lists that are short by one: a count of 2 with hole 3 grows to 3 and reads
                    // index 2.
                    if (item.Value.Count < store.HoleIndex)
                    {
                        item.Value.Add(0);
                    }

                    shopItemSaveInfo.m_HasBoughtCount = item.Value[store.HoleIndex - 1];

                    if (m_ShopItemsDic[item.Key].ContainsKey(store.HoleIndex))
                    {
                        Debug.LogError("HoleIndex重复，请修改配表");
                        continue;
                    }

                    m_ShopItemsDic[item.Key].Add(store.HoleIndex, shopItemSaveInfo);
                }
            }

            ++pageIndex;
        }
    }


}

public class NewYearShopItemData : ShopItemDataBase
{
    public NewYearShopItemData()
    {

    }


    public override bool Init(object Data)
    {
        NewYearSevenDayStoreItem store = Data as NewYearSevenDayStoreItem;

        // LimitBuyCount is either "n" or "min;max". A range draws inclusively, so "2;4" gives 2, 3
        // or 4. Any other number of parts makes Init return false, and text that fails TryParse
        // becomes 0.
        string[] strs = store.LimitBuyCount.Split(';');
        m_ConfigKeyID = store.KeyID;
        if (strs.Length == 1)
        {
            int.TryParse(strs[0], out m_LimitBuyCount);
        }
        else if (strs.Length == 2)
        {
            int min = 1, max = 1;
            int.TryParse(strs[0], out min);
            int.TryParse(strs[1], out max);
            m_LimitBuyCount = UnityEngine.Random.Range(min, max + 1);
        }
        else
        {
            return false;
        }

        string Exchange = store.Rewards;
        // Rewards is "itemId" or "itemId;count"; a lone id means a count of 1.
        string[] strExchange = Exchange.Split(';');

        if (strExchange.Length == 1)
        {
            m_NumberInGroup = 1;
        }
        else if (strExchange.Length >= 2)
        {
            m_NumberInGroup = int.Parse(strExchange[1]);
        }
        m_ItemID = int.Parse(strExchange[0]);


        string Cost = store.Cost;
        string[] strCost = Cost.Split(';');
        // Cost must have exactly two parts, "costId;price"; any other shape makes Init return
        // false.
        if (strCost.Length != 2)
        {
            return false;
        }

        m_CostID = int.Parse(strCost[0]);
        m_CostGroupPrice = int.Parse(strCost[1]);

        return true;
    }


}

public class NewYearShopItemSaveInfo : ShopItemSaveInfoBase
{
    public NewYearShopItemSaveInfo()
    {

    }


}
