/*
 * Shows the activity's shop items as pooled SimpleShopItem views laid out in a UIGrid. Init makes
 * the panel active, moves it back to its local origin, builds the item views on first use, then
 * re-initialises each view and repositions the grid. Close hides the panel by moving it off screen
 * instead of deactivating it.
 */
using System.Collections.Generic;
using UnityEngine;

public class FesDropIntegralShopPagePanel : MonoBehaviour
{
    public UIGrid m_Grid;

    private GameObject m_CachedGameObject;
    private Transform m_CachedTransform;
    private Object m_PrefabObj;
    private List<FesDropShopItemInfo> m_ShopItemInfoLst = new List<FesDropShopItemInfo>();
    private List<SimpleShopItem> m_Items = new List<SimpleShopItem>();

    public GameObject CachedGameObject
    {
        get
        {
            return m_CachedGameObject ?? (m_CachedGameObject = gameObject);
        }
    }

    public Transform CachedTransform
    {
        get
        {
            return m_CachedTransform ?? (m_CachedTransform = transform);
        }
    }

    public void Init()
    {
        if (!CachedGameObject.activeSelf)
        {
            CachedGameObject.SetActive(true);
        }

        // Undoes the off-screen position set by Close; Vector2.zero converts to a zero Vector3.
        CachedTransform.localPosition = Vector2.zero;

        _SetData();
        _UpdateUI();
    }

    void _SetData()
    {
        m_ShopItemInfoLst = ProxyUser.Instance.RecServerControl.FesDropActivity.ShopInfo.ShopItemLst;

        // Views are built only on the first call; later calls reuse them and only refresh the
        // stored list.
        if (m_Items.Count == 0)
        {
            for (int i = 0, count = m_ShopItemInfoLst.Count; i < count; i++)
            {
                SimpleShopItem item = Singleton<PoolManager>.Instance.BorrowResource(ResourceType.Hud + "/$Items/SimpleShopItem", 0, CacheResType.None).GetComponent<SimpleShopItem>();

                item.transform.parent = m_Grid.transform;
                item.transform.localScale = Vector3.one;
                // The cost string is "25;" followed by CostNum, so a CostNum of 300 gives
                // "25;300".
                SimpleShopItemData shopData = new SimpleShopItemData(m_ShopItemInfoLst[i].RewardStr, string.Format("{0};{1}", 25, m_ShopItemInfoLst[i].CostNum));
                item.Init();
                item.SetData(shopData);
                // The collect index is 1-based: list position plus one.
                item.SetCollectInfoData(SourceShopType.节日掉落贡献值商店.ToString(), i + 1);
                m_Items.Add(item);
            }
        }
    }

    void _UpdateUI()
    {
        for (int i = 0, count = m_Items.Count; i < count; i++)
        {
            m_Items[i].Init();
        }

        if (m_Grid != null)
        {
            m_Grid.Reposition();
        }
    }

    public void Close()
    {
        CachedTransform.localPosition = Common.OUT_OF_SCREEN_POS;
    }

    public void AddListener()
    {
        
    }

    public void ReleaseListener()
    {
    }
}
