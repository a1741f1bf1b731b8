/*
 * Save record for the weapon shop: purchase counts per page, claimed task IDs and the seed used to
 * roll the stock. The slot table m_ShopItemsDic is marked NonSerialized. After loading,
 * OnDeserialized rebuilds it by rolling every slot again from m_RandSeed through
 * ProxyWeaponIntegralShop and copying each slot's bought count back in. One seed therefore
 * restores the same stock while the tables stay unchanged. The constructor gives every page from
 * SuppliesShop to AdvancePropsShop an empty slot dictionary and count list.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using PG;
using UnityEngine;


public class WeaponIntegralShopSaveInfo
{
    //手动处理反序列化
    [NonSerialized]
    public Dictionary<RoyalDuelShopPageType, Dictionary<int, WeaponIntegralItemSaveInfo>> m_ShopItemsDic;

    //商店已购买次数缓存
    public Dictionary<RoyalDuelShopPageType, List<int>> m_HasBoughtCountDic;
    //已领取奖励的任务ID列表
    public List<int> m_HasGotTaskIDLst;
    //商店随机关键值,为每次重置商店时生成的初始值
    public int m_RandSeed = -1;

    /// <summary>
    /// 初始化数据
    /// </summary>
    public WeaponIntegralShopSaveInfo()
    {
        m_HasGotTaskIDLst = new List<int>();
        m_ShopItemsDic = new Dictionary<RoyalDuelShopPageType, Dictionary<int, WeaponIntegralItemSaveInfo>>();
        m_HasBoughtCountDic = new Dictionary<RoyalDuelShopPageType, List<int>>();

        for (int i = (int) RoyalDuelShopPageType.SuppliesShop; i <= (int)RoyalDuelShopPageType.AdvancePropsShop; i++)
        {
            m_ShopItemsDic.Add((RoyalDuelShopPageType) i, new Dictionary<int, WeaponIntegralItemSaveInfo>());
            m_HasBoughtCountDic.Add((RoyalDuelShopPageType)i, new List<int>());
        }
    }

    /// <summary>
    /// 反序列化处理
    /// </summary>
    /// <param name="context"></param>
    [OnDeserialized]
    void OnDeserialized(StreamingContext context)
    {
        // -1 is the field's initial value, so a record saved without a seed gets a fresh one here.
        if (m_RandSeed == -1)
        {
            m_RandSeed = UnityEngine.Random.Range(0, int.MaxValue);
        }

        if (m_ShopItemsDic==null)
        {
            m_ShopItemsDic = new Dictionary<RoyalDuelShopPageType, Dictionary<int, WeaponIntegralItemSaveInfo>>();
        }
        else
        {
            // Emptied so the loop below can Add each page key without colliding with entries the
            // constructor already made.
            m_ShopItemsDic.Clear();
        }
        
        if (m_HasBoughtCountDic == null)
        {
            m_HasBoughtCountDic = new Dictionary<RoyalDuelShopPageType, List<int>>();
            //初始化配表类型
            for (int i = (int) RoyalDuelShopPageType.SuppliesShop; i <= (int) RoyalDuelShopPageType.AdvancePropsShop; i++)
            {
                m_HasBoughtCountDic.Add((RoyalDuelShopPageType)i, new List<int>());
            }
        }

        int j = 0;
        //反序列化时，赋值击败反序列化的字段
        foreach (var kv in m_HasBoughtCountDic)
        {
            // Pages are rebuilt only for keys present in m_HasBoughtCountDic.
            m_ShopItemsDic.Add(kv.Key, new Dictionary<int, WeaponIntegralItemSaveInfo>());
            WeaponStoreData data = null;
            for (int i = 0; i < DataManager.WeaponStoreData.Count; i++)
            {
                data = DataManager.WeaponStoreData[i];
                if (data.PageType == (int)kv.Key)
                {
                    // Needs ProxyWeaponIntegralShop's group cache, built by its Init. The seeds
                    // match those of ResetAllShopItemsByPage, so the same items come back.
                    var rewardItem = Singleton<ProxyWeaponIntegralShop>.Instance.GetRandShopItemByGroupID(data.GroupId, Singleton<ProxyWeaponIntegralShop>.Instance.GetShopItemRandSeed(m_RandSeed, data.PageType, data.HoleIndex));
                    var itemSaveInfo = Singleton<ProxyWeaponIntegralShop>.Instance.CreateDefaultShopItemSaveInfo(data.Id, kv.Key, data.HoleIndex, rewardItem);
                    // Hole indexes are 1-based here: hole h reads entry h-1, and a list one entry
                    // short first gets a 0. For example, hole 1 with an empty list appends 0 and
                    // reads it.
                    if (kv.Value.Count < data.HoleIndex)
                    {
                        kv.Value.Add(0);
                    }
                    itemSaveInfo.m_HasBoughtCount = kv.Value[data.HoleIndex-1];
                    // A repeated HoleIndex keeps the first slot; later rows are skipped after
                    // their count is read.
                    if (m_ShopItemsDic[kv.Key].ContainsKey(data.HoleIndex))
                    {
                        Debug.LogError("HoleIndex重复，请修改配表");
                        continue;
                    }
                    m_ShopItemsDic[kv.Key].Add(data.HoleIndex, itemSaveInfo);
                }
            }
            j++;
        }
    }
}
