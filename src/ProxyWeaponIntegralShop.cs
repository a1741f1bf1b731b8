/*
 * Builds and rerolls the random stock of a paged weapon shop. Init groups every
 * WeaponStoreItemData row into m_RewardsDataCacheDic by its Id, and GetRandShopItemByGroupID later
 * picks one row from a group by weight. ResetAllShopItem draws a fresh seed into the save record.
 * Then, for each page from SuppliesShop to AdvancePropsShop, ResetAllShopItemsByPage fills one
 * slot per matching WeaponStoreData row. Each pick is seeded through GetShopItemRandSeed, so the
 * same save seed reproduces the same stock. Claim state for an item is read from ProxyRoyalDuel's
 * shop save record, not from a record passed in.
 */
using System.Collections.Generic;
using PG;
using UnityEngine;

public class ProxyWeaponIntegralShop : Singleton<ProxyWeaponIntegralShop>
{
    /// <summary>
    /// key:m_GroupID
    /// </summary>
    private Dictionary<int, List<WeaponStoreItemData>> m_RewardsDataCacheDic = new Dictionary<int, List<WeaponStoreItemData>>();

    public override void Init()
    {
        base.Init();
        // The cache must exist before any GetRandShopItemByGroupID call; without it no group is
        // found and the call returns null.
        _CacheShopGroupData();
    }

    public void Save()
    {
        // Only raises WebServerMonitor's per-frame save flag; nothing is written here.
        WebServerMonitor.Instance.SaveLoginMsgPerFrame = true;
    }

    /// <summary>
    /// 兑换条件达成
    /// </summary>
    /// <returns></returns>
    public bool CheckExchangeCondition()
    {
        // Returns true unconditionally, so GetShopItemConditionState does not yield NotAchieve as
        // the code stands.
        return true;
    }

    /// <summary>
    /// 是否已领取过兑换后的奖励
    /// </summary>
    /// <param name="shopItemID"></param>
    /// <returns></returns>
    public bool CheckHasGetTskReward(int shopItemID)
    {
        // Looks the item ID up in ProxyRoyalDuel's local shop save, so the answer depends on that
        // record and not on any WeaponIntegralShopSaveInfo handled elsewhere in this class.
        if (Singleton<ProxyRoyalDuel>.Instance.LocalRoyalDuelSaveInfo.ShopSaveInfo.m_HasGotTaskIDLst.Contains(shopItemID))
        {
            return true;
        }
        return false;
    }

    public RoyalDuelBtnStateType GetShopItemConditionState(WeaponIntegralItemSaveInfo saveInfo)
    {
        if (!CheckExchangeCondition())
        {
            return RoyalDuelBtnStateType.NotAchieve;
        }
        // Achieve means claimable but not yet claimed; HasAchieved means the ID is already in the
        // claimed list.
        if (!CheckHasGetTskReward(saveInfo.ID))
        {
            return RoyalDuelBtnStateType.Achieve;
        }
        return RoyalDuelBtnStateType.HasAchieved;
    }

    /// <summary>
    /// 根据配置档表数据组装
    /// </summary>
    private void _CacheShopGroupData()
    {
        m_RewardsDataCacheDic.Clear();
        foreach (var data in DataManager.WeaponStoreItemData)
        {
            if (!m_RewardsDataCacheDic.ContainsKey(data.Id))
            {
                m_RewardsDataCacheDic.Add(data.Id, new List<WeaponStoreItemData>());
            }
            m_RewardsDataCacheDic[data.Id].Add(data);
        }
    }

    /// <summary>
    /// 重置所有商店
    /// </summary>
    public void ResetAllShopItem(WeaponIntegralShopSaveInfo saveInfo)
    {
        // Every page rerolls from this new seed in [0, int.MaxValue); the per-slot seeds below are
        // all derived from it.
        saveInfo.m_RandSeed = Random.Range(0, int.MaxValue);
        if (saveInfo.m_HasBoughtCountDic == null)
        {
            saveInfo.m_HasBoughtCountDic = new Dictionary<RoyalDuelShopPageType, List<int>>();
        }
        // Clearing drops the page keys too. ResetAllShopItemsByPage re-adds a page's list only
        // when that page keeps at least one table row.
        saveInfo.m_HasBoughtCountDic.Clear();
        for (int type = (int) RoyalDuelShopPageType.SuppliesShop; type <= (int) RoyalDuelShopPageType.AdvancePropsShop; type++)
        {
            ResetAllShopItemsByPage((RoyalDuelShopPageType) type, saveInfo, saveInfo.m_RandSeed);
        }
        PGDebug.Log("重置所有商店");
    }

    public WeaponIntegralShopItemData GetRandShopItemByGroupID(int groupID, int randSeed)
    {
        // Seeding Unity's global generator makes the pick repeatable for a given seed. It also
        // fixes the Random calls made afterwards, including the purchase-limit roll inside
        // WeaponIntegralShopItemData.Init.
        Random.seed = randSeed;
        WeaponIntegralShopItemData rewardResult = null;
        List<WeaponStoreItemData> rewardGroupLst = null;
        if (m_RewardsDataCacheDic.TryGetValue(groupID, out rewardGroupLst))
        {
            int allweight = 0;
            List<int> weightLst = new List<int>();
            for (var i = 0; i < rewardGroupLst.Count; i++)
            {
                allweight += rewardGroupLst[i].Weight;
                weightLst.Add(allweight);
            }

            int rand = Random.Range(0, allweight);
            // The first running total above rand wins. With totals 3, 4, 10, a rand of 3 fails 3,
            // passes 4 and picks the second row. An unknown group, or one with no rows, yields
            // null.
            for (var i = 0; i < weightLst.Count; i++)
            {
                if (rand < weightLst[i])
                {
                    WeaponIntegralShopItemData data = new WeaponIntegralShopItemData();
                    // On a bad config row the error is logged and the partly filled item is still
                    // returned.
                    if (!data.Init(rewardGroupLst[i]))
                    {
                        Debug.LogError(string.Format("配置错误,请检查RoyalDuelShopItemData表ID为{0}的行", groupID));
                    }
                    return data;
                }
            }
        }
        return rewardResult;
    }

    public int GetShopItemRandSeed(int saveRandSeed, int pageType, int holeIndex)
    {
        // Example: seed 5000, page 2, hole 3 gives 5000 - 200 - 3 = 4797. Slots on different pages
        // get distinct seeds while hole indexes stay below 100.
        return saveRandSeed - pageType*100 - holeIndex;
    }

    public void ResetAllShopItemsByPage(RoyalDuelShopPageType pageType, WeaponIntegralShopSaveInfo saveInfo, int randSeed)
    {
        // Only pages already present in m_ShopItemsDic can be reset; any other page logs an error
        // and changes nothing.
        if (!saveInfo.m_ShopItemsDic.ContainsKey(pageType))
        {
            Debug.LogError("需要指定正确的标签页进行重置");
            return;
        }

        saveInfo.m_ShopItemsDic[pageType].Clear();
        
        WeaponStoreData data = null;
        for (int i = 0; i < DataManager.WeaponStoreData.Count; i++)
        {
            data = DataManager.WeaponStoreData[i];
            if (data.PageType == (int) pageType)
            {
                var rewardItem = GetRandShopItemByGroupID(data.GroupId, GetShopItemRandSeed(randSeed, data.PageType, data.HoleIndex));
                var itemSaveInfo = CreateDefaultShopItemSaveInfo(data.Id, pageType, data.HoleIndex, rewardItem);
                // A repeated HoleIndex keeps the first slot. The later row is skipped and adds no
                // bought-count entry.
                if (saveInfo.m_ShopItemsDic[pageType].ContainsKey(data.HoleIndex))
                {
                    Debug.LogError("HoleIndex重复，请修改配表");
                    continue;
                }
                saveInfo.m_ShopItemsDic[pageType].Add(data.HoleIndex, itemSaveInfo);
                if (!saveInfo.m_HasBoughtCountDic.ContainsKey(pageType))
                {
                    saveInfo.m_HasBoughtCountDic.Add(pageType, new List<int>());
                }
                // One zero is appended per kept slot, in WeaponStoreData table order.
                saveInfo.m_HasBoughtCountDic[pageType].Add(0);
            }
        }
    }

    public WeaponIntegralItemSaveInfo CreateDefaultShopItemSaveInfo(int ID, RoyalDuelShopPageType pageType, int holeIndex, WeaponIntegralShopItemData data)
    {
        WeaponIntegralItemSaveInfo saveInfo = new WeaponIntegralItemSaveInfo()
        {
            m_ShopItemData = data,
            m_HasBoughtCount = 0,
            ID = ID,
            m_ShopPageType = pageType,
            m_HoleIndex = holeIndex,
        };
        return saveInfo;
    }
}
