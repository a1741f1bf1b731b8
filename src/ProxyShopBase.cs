/*
 * Generic singleton base for refreshable shops. Init calls _CacheShopGroupData, which subclasses
 * override to fill the map from group id to config rows. ResetAllShopItem draws a new save seed,
 * clears purchase counts and calls ResetAllShopItemsByPage for each page. Subclass overrides of
 * that method refill each slot through GetShopItemRandSeed, GetRandShopItemByGroupID and
 * CreateDefaultShopItemSaveInfo. The weighted pick reseeds Unity's Random, so the same save seed
 * rebuilds the same stock.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 可刷新商店的基类：按组缓存商品配置，按随机种子为每个标签页的每个位置随机商品，
/// 本地与服务器两份存档由子类提供
/// </summary>
public class ProxyShopBase<T> : Singleton<T>, IProxyShop where T : ProxyShopBase<T>, new()
{
    /// <summary>
    /// 商品组缓存；key：组ID，value：组内可随机的配置行
    /// </summary>
    protected Dictionary<int, List<object>> m_RewardsDataCacheDic = new Dictionary<int, List<object>>();

    public ProxyShopBase()
    {
    }

    public override void Init()
    {
        base.Init();
        _CacheShopGroupData();
    }

    /// <summary>
    /// 本地商店存档
    /// </summary>
    public virtual ShopSaveInfoBase LocalShopSaveInfo
    {
        // The base returns null; subclasses return their own save.
        get { return null; }
    }

    /// <summary>
    /// 服务器商店存档
    /// </summary>
    public virtual ShopSaveInfoBase WebShopSaveInfo
    {
        get { return null; }
    }

    public void Save()
    {
        // Only flags the login data to be saved.
        WebServerMonitor.Instance.SaveLoginMsgPerFrame = true;
    }

    /// <summary>
    /// 判断商品是否满足兑换条件
    /// </summary>
    public virtual bool CheckExchangeCondition(ShopItemDataBase _data)
    {
        return true;
    }

    /// <summary>
    /// 不满足兑换条件为NotAchieve，满足且未领取为Achieve，已领取为HasAchieved
    /// </summary>
    public ShopBtnStateType GetShopItemConditionState(ShopItemSaveInfoBase saveInfo)
    {
        // The condition is checked first, so an unmet item reports NotAchieve even if its id is
        // already in the got list.
        if (!CheckExchangeCondition(saveInfo.m_ShopItemData))
        {
            return ShopBtnStateType.NotAchieve;
        }

        if (!LocalShopSaveInfo.m_HasGotTaskIDLst.Contains(saveInfo.ID))
        {
            return ShopBtnStateType.Achieve;
        }

        return ShopBtnStateType.HasAchieved;
    }

    /// <summary>
    /// 缓存商品组配置，子类把自己的配置行加进m_RewardsDataCacheDic
    /// </summary>
    protected virtual void _CacheShopGroupData()
    {
        m_RewardsDataCacheDic.Clear();
    }

    /// <summary>
    /// 重置所有商店内容：换新的随机种子，清空购买次数，逐页重新随机
    /// </summary>
    public void ResetAllShopItem(ShopSaveInfoBase saveInfo)
    {
        // The integer Range excludes its upper bound, so the seed lies in 0..Int32.MaxValue-1.
        saveInfo.m_RandSeed = UnityEngine.Random.Range(0, Int32.MaxValue);

        if (saveInfo.m_HasBoughtCountDic == null)
        {
            saveInfo.m_HasBoughtCountDic = new Dictionary<ShopPageType, List<int>>();
        }
        saveInfo.m_HasBoughtCountDic.Clear();

        // Pages are numbered from 1 up to GetShopPageCount inclusive, and each is cast to
        // ShopPageType.
        for (int i = 1; i <= saveInfo.GetShopPageCount(); i++)
        {
            ResetAllShopItemsByPage((ShopPageType)i, saveInfo, saveInfo.m_RandSeed);
        }
    }

    /// <summary>
    /// 清空某一页，子类按配置重新填入该页的商品
    /// </summary>
    public virtual void ResetAllShopItemsByPage(ShopPageType pageType, ShopSaveInfoBase saveInfo, int randSeed)
    {
        // A missing page is created before clearing; purchase counts are cleared only for pages
        // that already have an entry.
        if (!saveInfo.m_ShopItemsDic.ContainsKey(pageType))
        {
            saveInfo.m_ShopItemsDic.Add(pageType, new Dictionary<int, ShopItemSaveInfoBase>());
        }
        saveInfo.m_ShopItemsDic[pageType].Clear();

        if (saveInfo.m_HasBoughtCountDic.ContainsKey(pageType))
        {
            saveInfo.m_HasBoughtCountDic[pageType].Clear();
        }
    }

    /// <summary>
    /// 不同标签页、不同位置的随机种子
    /// </summary>
    public int GetShopItemRandSeed(int saveRandSeed, int pageType, int holeIndex)
    {
        // Seed 1000, page 2 and slot 3 give 1000 - 200 - 3 = 797. Seeds stay distinct across pages
        // and slots while holeIndex is below 100.
        return saveRandSeed - pageType * 100 - holeIndex;
    }

    /// <summary>
    /// 按权重（配置行的Weight）从组内随机一个商品；同一种子结果相同
    /// </summary>
    public ShopItemDataBase GetRandShopItemByGroupID<TData>(int groupID, int randSeed) where TData : ShopItemDataBase, new()
    {
        List<object> dataList = null;
        // An unknown group gives null.
        if (!m_RewardsDataCacheDic.TryGetValue(groupID, out dataList))
        {
            return null;
        }

        // 权重累加成区间：3、5、2 得到 3、8、10
        int totalWeight = 0;
        List<int> sectionList = new List<int>();
        for (int i = 0; i < dataList.Count; i++)
        {
            totalWeight += _GetWeight(dataList[i]);
            sectionList.Add(totalWeight);
        }
        // An empty group, or one whose weights are all zero, gives null.
        if (totalWeight <= 0)
        {
            return null;
        }

        // Sets Unity's global seed, so the same randSeed always gives the same draw, and later
        // Random calls continue from this state.
        UnityEngine.Random.seed = randSeed;
        // With sections 3, 8 and 10, a draw of 7 falls below 8 and picks the second row.
        int randRes = UnityEngine.Random.Range(0, totalWeight);
        for (int i = 0; i < sectionList.Count; i++)
        {
            if (randRes < sectionList[i])
            {
                TData itemData = new TData();
                // A failed Init is logged, but the item is still returned.
                if (!itemData.Init(dataList[i]))
                {
                    Debug.LogError(string.Format("配置错误,请检查商品组ID为{0}的行", groupID));
                }
                return itemData;
            }
        }
        return null;
    }

    /// <summary>
    /// 创建商店每一个位置的存档信息
    /// </summary>
    public ShopItemSaveInfoBase CreateDefaultShopItemSaveInfo<TSave>(int ID, ShopPageType pageType, int holeIndex, ShopItemDataBase data) where TSave : ShopItemSaveInfoBase, new()
    {
        TSave saveInfo = new TSave();
        saveInfo.m_ShopItemData = data;
        // A new slot starts with no purchases.
        saveInfo.m_HasBoughtCount = 0;
        saveInfo.ID = ID;
        saveInfo.m_ShopPageType = pageType;
        saveInfo.m_HoleIndex = holeIndex;
        return saveInfo;
    }

    /// <summary>
    /// 配置行的Weight（各商店的配置表都有这一列）
    /// </summary>
    private int _GetWeight(object groupData)
    {
        // Rows without a Weight property count as 0, so they can never be picked.
        System.Reflection.PropertyInfo property = groupData.GetType().GetProperty("Weight");
        if (property == null)
        {
            return 0;
        }
        return Convert.ToInt32(property.GetValue(groupData, null));
    }
}
