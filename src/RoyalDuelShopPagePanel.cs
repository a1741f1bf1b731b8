/*
 * Shows one page of the royal duel shop. Init makes the panel active, moves it to the origin,
 * binds the page's entries from the local save, and builds one row per entry from a prefab loaded
 * once. Unclaimed entries fill the first rows and claimed task entries fill the rest, after which
 * the grid is repositioned. Close only moves the panel off screen, so a later Init shows it again.
 */
using UnityEngine;
using System.Collections.Generic;

public class RoyalDuelShopPagePanel : MonoBehaviour
{
    public RoyalDuelShopPageType PageType;
    public UIGrid m_Grid;

    private GameObject m_CachedGameObject;
    public GameObject CachedGameObject
    {
        get
        {
            // Caches the GameObject on first access and reuses it after that.
            return m_CachedGameObject ?? (m_CachedGameObject = gameObject);
        }
    }

    private Transform m_CachedTransform;

    public Transform CachedTransform
    {
        get
        {
            return m_CachedTransform ?? (m_CachedTransform = transform);
        }
    }

    List<RoyalDuelShopItem> m_Items = new List<RoyalDuelShopItem>();

    /// <summary>
    /// 当前页数据
    /// </summary>
    Dictionary<int, RoyalDuelShopItemSaveInfo> m_ItemsDic;


    /// <summary>
    /// 预制体资源
    /// </summary>
    string m_PrefabPath = ResourceType.Hud + "/$Items/RoyalDuelShopItem";
    UnityEngine.Object m_PrefabObj;

    public void Init()
    {
        //激活物体
        if (!CachedGameObject.activeSelf)
        { CachedGameObject.SetActive(true); }
        //摆放到屏幕
        CachedTransform.localPosition = Vector2.zero;
        //换装数据
        _SetData();
        //刷新界面
        _UpdateUI();
    }

    void _SetData()
    {
        // Only the first call reads the save. Later Init calls reuse the same dictionary
        // reference.
        if (m_ItemsDic == null)
        {
            m_ItemsDic = Singleton<ProxyRoyalDuel>.Instance.LocalRoyalDuelSaveInfo.ShopSaveInfo.m_ShopItemsDic[PageType];
        }
    }

    //将兑换完毕的设置到最后，将未兑换过的设置到前面
    void _UpdateUI()
    {
        //创建 不需要变化的预制体
        if (m_PrefabObj == null)
        {
            // The row list is cleared together with the first prefab load, so rows are built from
            // scratch that first time.
            m_Items.Clear();
            m_PrefabObj = GameRunningData.Instance.Load(m_PrefabPath);
        }
        // Rows are added until there is one per dictionary entry; rows are never removed.
        for (int i = m_Items.Count, count = m_ItemsDic.Count; i < count; i++)
        {
            GameObject cloneGameObj = Instantiate(m_PrefabObj) as GameObject;
            Transform trans = cloneGameObj.transform;
            trans.SetParent(m_Grid.transform);
            trans.localScale = Vector3.one;
            m_Items.Add(cloneGameObj.GetComponent<RoyalDuelShopItem>());
        }

        Dictionary<int, RoyalDuelShopItemSaveInfo> alreadyBoughtDic = new Dictionary<int, RoyalDuelShopItemSaveInfo>();
        Dictionary<int, RoyalDuelShopItemSaveInfo> notBoughtDic = new Dictionary<int, RoyalDuelShopItemSaveInfo>();

        // Entries are split by the local claimed-task ID list. Within each group, they keep the
        // dictionary's enumeration order.
        foreach (var item in m_ItemsDic)
        {
            if (Singleton<ProxyRoyalDuel>.Instance.LocalRoyalDuelSaveInfo.ShopSaveInfo.m_HasGotTaskIDLst.Contains(item.Value.ID))
            {
                alreadyBoughtDic.Add(item.Key, item.Value);
            }
            else
            {
                notBoughtDic.Add(item.Key, item.Value);
            }
        }

        int index = 0;
        foreach (var item in notBoughtDic)
        {
            m_Items[index].Init();
            m_Items[index].SetData(item.Value);
            index++;
        }

        // Claimed entries go into the rows after the last unclaimed one.
        int length = index;
        if (length < m_Items.Count)
        {
            foreach (var item in alreadyBoughtDic)
            {
                // Keeps the second pass inside the rows built.
                if (length > m_Items.Count - 1)
                {
                    break;
                }
                m_Items[length].Init();
                m_Items[length].SetData(item.Value);
                length++;
            }
        }

        if (m_Grid != null)
        {
            m_Grid.Reposition();
        }
    }

    public void Close()
    {
        // Hiding is done by moving the panel, not deactivating it, so Init's activeSelf check does
        // not reactivate it.
        CachedTransform.localPosition = Common.OUT_OF_SCREEN_POS;
    }

    public void AddListener()
    { }

    public void ReleaseListener()
    { }
}
