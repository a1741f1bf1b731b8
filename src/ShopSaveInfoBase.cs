/*
 * Saved shop state: slot records per page in m_ShopItemsDic, which is not serialized, plus bought
 * counts per page, task IDs already collected and a random seed. After deserialization, a seed is
 * drawn if it is still -1, the slot dictionary is emptied or created, and CreateShopItemsDic
 * rebuilds it.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using UnityEngine;

public class ShopSaveInfoBase
{
    [System.NonSerialized]
    public System.Collections.Generic.Dictionary<ShopPageType, Dictionary<int, ShopItemSaveInfoBase>> m_ShopItemsDic = null;
    public Dictionary<ShopPageType, List<int>> m_HasBoughtCountDic;
    public List<int> m_HasGotTaskIDLst;
    public int m_RandSeed = -1;

    public ShopSaveInfoBase()
    {
        m_HasGotTaskIDLst = new List<int>();
        m_ShopItemsDic = new Dictionary<ShopPageType, Dictionary<int, ShopItemSaveInfoBase>>();
        m_HasBoughtCountDic = new Dictionary<ShopPageType, List<int>>();
        for (int i = 1; i <= GetShopPageCount(); ++i)
        {
            // Pages are keyed 1 through GetShopPageCount(), which is 7 by default. That virtual
            // call runs a subclass override before the subclass constructor body.
            m_ShopItemsDic.Add((ShopPageType)i, new Dictionary<int, ShopItemSaveInfoBase>());
            m_HasBoughtCountDic.Add((ShopPageType)i, new List<int>());
        }
    }

    [OnDeserialized]
    void OnDeserialized(StreamingContext context)
    {
        if (m_RandSeed == -1)
        {
            // -1 marks a missing seed; the integer Range excludes int.MaxValue itself.
            m_RandSeed = UnityEngine.Random.Range(0, int.MaxValue);
        }
        if (m_ShopItemsDic == null)
        {
            m_ShopItemsDic = new Dictionary<ShopPageType, Dictionary<int, ShopItemSaveInfoBase>>();
        }
        else
        {
            m_ShopItemsDic.Clear();
        }
        // The bought-count dictionary is filled only when it is absent; a loaded dictionary that
        // lacks some pages is kept as it is.
        if (m_HasBoughtCountDic == null)
        {
            m_HasBoughtCountDic = new Dictionary<ShopPageType, List<int>>();
            for (int i = 1; i <= GetShopPageCount(); ++i)
            {
                m_HasBoughtCountDic.Add((ShopPageType)i, new List<int>());
            }
        }

        CreateShopItemsDic();
    }

    protected virtual void CreateShopItemsDic()
    {

    }

    public virtual int GetShopPageCount()
    {
        return 7;
    }
}
