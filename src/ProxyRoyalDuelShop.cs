/*
 * Builds and checks the royal duel shop. Init groups the shop group table rows by group Id, and
 * each reset draws a fresh seed and fills every page slot with a weighted random pick from that
 * slot's group. Each pick reseeds UnityEngine.Random from the saved seed, the page and the slot,
 * so the results depend only on those three values and RoyalDuelShopSaveInfo can rebuild the same
 * items after loading. An item's claim state combines CheckExchangeCondition, which reads the
 * daily and history layer records kept by ProxyRoyalDuel, with the list of claimed IDs in the shop
 * save info.
 */
using System;
using System.Collections.Generic;
using PG;
using UnityEngine;

public sealed class ProxyRoyalDuelShop : Singleton<ProxyRoyalDuelShop>
{
    //缓存
    Dictionary<int, List<RoyalDuelShopItemGroupData>> m_RewardsDataCacheDic = new Dictionary<int, List<RoyalDuelShopItemGroupData>>();
    public ProxyRoyalDuelShop()
    {
    }

    /// <summary>
    /// Group data must be cached here before any random pick; otherwise GetRandShopItemByGroupID
    /// finds no group and returns null.
    /// </summary>
    public override void Init()
    {
        base.Init();

        _CacheShopGroupData();
    }

    /// <summary>
    /// Only raises the monitor's SaveLoginMsgPerFrame flag, the same flag the save conversion code
    /// sets after changing login data.
    /// </summary>
    public void Save()
    {
        WebServerMonitor.Instance.SaveLoginMsgPerFrame = true;
    }

    /// <summary>
    /// 判断该关卡是否满足兑换条件
    /// </summary>
    public bool CheckExchangeCondition(int continueDay, int passLayer)
    {
        int layerToday = Singleton<ProxyRoyalDuel>.instance.LocalRoyalDuelSaveInfo.MaxLayerToday;
        // A zero day count or layer means no requirement. Otherwise the check passes when the
        // history holds continueDay qualifying days, when a one-day requirement is met by today's
        // best layer, or when the history holds continueDay - 1 qualifying days and today also
        // reaches the layer. For example, 3 days at layer 10 also passes with two qualifying
        // history days plus a layer-10 clear today.
        if (continueDay == 0 || passLayer == 0)
        {
            return true;
        }

        for (int i = 1; i <= continueDay; i++)
        {
            if (GetDaysFromHis(continueDay, passLayer))
            {
                // Each passing check puts ChatZbStr at the front of the ProxyRoyalDuel chat, so
                // every call that returns true adds it again, including calls made from
                // GetShopItemConditionState.
                Singleton<ProxyRoyalDuel>.instance.InsertChatAtFirst(Singleton<ProxyRoyalDuel>.instance.ChatZbStr);
                return true;
            }

            if (continueDay == 1 && layerToday >= passLayer)
            {
                Singleton<ProxyRoyalDuel>.instance.InsertChatAtFirst(Singleton<ProxyRoyalDuel>.instance.ChatZbStr);
                return true;
            }

            if (GetDaysFromHis(continueDay - 1, passLayer) && layerToday >= passLayer)
            {
                Singleton<ProxyRoyalDuel>.instance.InsertChatAtFirst(Singleton<ProxyRoyalDuel>.instance.ChatZbStr);
                return true;
            }
        }

        return false;

    }

    bool GetDaysFromHis(int continueDay, int _passLayer)
    {
        // HistoryInfo must contain the key continueDay. After that, the entries at keys Count,
        // Count - 1 and so on down to Count - continueDay + 1 must each reach the layer; with 5
        // entries and continueDay 2, keys 5 and 4 are read.
        if (!Singleton<ProxyRoyalDuel>.Instance.LocalRoyalDuelSaveInfo.HistoryInfo.ContainsKey(continueDay))
        {
            return false;
        }

        for (int i = 0; i < continueDay; i++)
        {
            if (Singleton<ProxyRoyalDuel>.Instance.LocalRoyalDuelSaveInfo.HistoryInfo[Singleton<ProxyRoyalDuel>.Instance.LocalRoyalDuelSaveInfo.HistoryInfo.Count - i] < _passLayer)
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// 判断是否已经领取了
    /// </summary>
    public bool CheckHasGetTskReward(int shopItemID)
    {
        if (Singleton<ProxyRoyalDuel>.Instance.LocalRoyalDuelSaveInfo.ShopSaveInfo.m_HasGotTaskIDLst.Contains(shopItemID))
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// The condition is checked first, then the claim. A met condition gives Achieve when the ID is
    /// absent from m_HasGotTaskIDLst and HasAchieved when it is present.
    /// </summary>
    public RoyalDuelBtnStateType GetShopItemConditionState(RoyalDuelShopItemSaveInfo saveInfo)
    {
        if (!CheckExchangeCondition(saveInfo.m_ShopItemData.m_ContinueDay, saveInfo.m_ShopItemData.m_PassLayer))
        {
            return RoyalDuelBtnStateType.NotAchieve;
        }

        if (!CheckHasGetTskReward(saveInfo.ID))
        {
            return RoyalDuelBtnStateType.Achieve;
        }

        return RoyalDuelBtnStateType.HasAchieved;
    }

    /// <summary>
    /// 缓存RoyalDuelShopRew; key:组ID，表示这些是一个组的随机内容; List 组内内容
    /// </summary>
    void _CacheShopGroupData()
    {
        m_RewardsDataCacheDic.Clear();

        RoyalDuelShopItemGroupData itemGroupData;
        for (int i = 0, C = DataManager.RoyalDuelShopGroupData.Count; i < C; i++)
        {
            itemGroupData = DataManager.RoyalDuelShopGroupData[i];

            if (!m_RewardsDataCacheDic.ContainsKey(itemGroupData.Id))
            {
                m_RewardsDataCacheDic.Add(itemGroupData.Id, new List<RoyalDuelShopItemGroupData>());
            }

            // Rows sharing an Id form one pool in table order, which is also the order of the
            // weight sections in GetRandShopItemByGroupID.
            m_RewardsDataCacheDic[itemGroupData.Id].Add(itemGroupData);
        }
    }

    /// <summary>
    /// 操作一次重置所有商店内容，点击重置按钮的情况
    /// </summary>
    public void ResetAllShopItem(RoyalDuelSaveInfo saveInfo)
    {
        //使用RandomSeed控制所有商店内容的随机性
        saveInfo.ShopSaveInfo.m_RandSeed = UnityEngine.Random.Range(0, Int32.MaxValue);

        if (saveInfo.ShopSaveInfo.m_HasBoughtCountDic == null)
        {
            saveInfo.ShopSaveInfo.m_HasBoughtCountDic = new Dictionary<RoyalDuelShopPageType, List<int>>();
        }

        saveInfo.ShopSaveInfo.m_HasBoughtCountDic.Clear();

        // Each enum value from Gold to Skill is treated as a page and needs an entry in
        // m_ShopItemsDic; otherwise ResetAllShopItemsByPage logs an error and skips it.
        for (int i = (int)RoyalDuelShopPageType.Gold; i <= (int)RoyalDuelShopPageType.Skill; i++)
        {
            ResetAllShopItemsByPage((RoyalDuelShopPageType)i, saveInfo.ShopSaveInfo, saveInfo.ShopSaveInfo.m_RandSeed);
        }
        PGDebug.Log("重置所有商店");
    }

    /// <summary>
    /// 根据组ID随机某一个
    /// </summary>
    public RoyalDuelShopItemData GetRandShopItemByGroupID(int groupID, int randSeed)
    {
        // Setting the global seed makes the pick repeatable for the same seed, and so is the
        // buy-limit roll inside RoyalDuelShopItemData.Init. It also changes the state that any
        // later UnityEngine.Random caller sees.
        UnityEngine.Random.seed = randSeed;
        RoyalDuelShopItemData outData = null;
        List<RoyalDuelShopItemGroupData> dataList = null;
        if (m_RewardsDataCacheDic.TryGetValue(groupID, out dataList))
        {
            int randIndex = 0;
            List<int> sectionList = new List<int>();
            // Weights become cumulative bounds. Weights 3, 1 and 6 give 3, 4 and 10, and a roll in
            // 0..9 picks the first row for 0-2, the second for 3 and the third for 4-9.
            for (int i = 0, C = dataList.Count; i < C; i++)
            {
                randIndex += dataList[i].Weight;
                sectionList.Add(randIndex);
            }

            int randRes = UnityEngine.Random.Range(0, randIndex);
            for (int i = 0, C = sectionList.Count; i < C; i++)
            {
                if (randRes < sectionList[i])
                {
                    RoyalDuelShopItemData itemData = new RoyalDuelShopItemData();
                    // A row that fails to parse is logged, but its partly filled item is still
                    // returned.
                    if (!itemData.Init(dataList[i]))
                    {
                        Debug.LogError(string.Format("配置错误,请检查RoyalDuelShopItemData表ID为{0}的行", groupID.ToString()));
                    }
                    return itemData;
                }
            }
        }

        // Returns null when the group is not cached, or when all weights are zero, since a roll of
        // 0 is not below any bound of 0.
        return outData;
    }

    /// <summary>
    /// 不同标签页 不同位置 的随机种子
    /// </summary>
    public int GetShopItemRandSeed(int saveRandSeed, int pageType, int holeIndex)
    {
        // For example, seed 5000, page 2 and slot 3 give 4797; slots on one page get distinct
        // seeds while slot indices stay below 100.
        return saveRandSeed - pageType * 100 - holeIndex;
    }

    /// <summary>
    /// 重置某一个标签下的所有内容
    /// </summary>
    public void ResetAllShopItemsByPage(RoyalDuelShopPageType pageType, RoyalDuelShopSaveInfo saveInfo, int randSeed)
    {
        if (!saveInfo.m_ShopItemsDic.ContainsKey(pageType))
        {
            Debug.LogError("需要指定正确的标签页进行重置");
            return;
        }

        saveInfo.m_ShopItemsDic[pageType].Clear();

        RoyalDuelShopData data = null;
        for (int i = 0, count = DataManager.RoyalDuelShopData.Count; i < count; i++)
        {
            data = DataManager.RoyalDuelShopData[i];
            if (data.PageType == (int)pageType)
            {
                RoyalDuelShopItemData itemData = GetRandShopItemByGroupID(data.GroupId, GetShopItemRandSeed(randSeed, data.PageType, data.HoleIndex));
                RoyalDuelShopItemSaveInfo saveItemInfo = CreateDefaultShopItemSaveInfo(data.Id, pageType, data.HoleIndex, itemData);

                // A duplicate slot is rolled but not stored, and it gets no bought-count entry.
                if (saveInfo.m_ShopItemsDic[pageType].ContainsKey(data.HoleIndex))
                {
                    Debug.LogError("HoleIndex重复，请修改配表");
                    continue;
                }

                saveInfo.m_ShopItemsDic[pageType].Add(data.HoleIndex, saveItemInfo);

                if (!saveInfo.m_HasBoughtCountDic.ContainsKey(pageType))
                {
                    saveInfo.m_HasBoughtCountDic.Add(pageType, new List<int>());
                }

                // Counts are appended in table order, while loading reads them by HoleIndex - 1,
                // so the two agree when a page's rows list slots 1, 2, 3 in order.
                saveInfo.m_HasBoughtCountDic[pageType].Add(0);
            }
        }
    }

    /// <summary>
    /// 创建商店每一个item的存储信息
    /// </summary>
    public RoyalDuelShopItemSaveInfo CreateDefaultShopItemSaveInfo(int ID, RoyalDuelShopPageType pageType, int holeIndex, RoyalDuelShopItemData data)
    {
        RoyalDuelShopItemSaveInfo saveInfo = new RoyalDuelShopItemSaveInfo()
        {
            m_ShopItemData = data,
            m_HasBoughtCount = 0,
            ID = ID,
            m_ShopPageType = pageType,
            m_HoleIndex = holeIndex
        };

        return saveInfo;
    }
}
