/*
 * Fills a UIGrid with shop item views for one ShopPageType. Init shows the panel at the local
 * origin, takes the page's item records from the shop proxy's saved info, then assigns records to
 * views so that items whose ID is in the got list come after the rest. Close parks the panel off
 * screen rather than deactivating it. The base IProxyShop returns null, so a subclass must
 * override it before Init runs.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ShopPagePanelBase : MonoBehaviour
{
    public ShopPageType PageType;
    public UIGrid m_Grid;
    private GameObject m_CachedGameObject;
    public GameObject CachedGameObject
    {
        get { return m_CachedGameObject ?? (m_CachedGameObject = gameObject); }
    }
    private Transform m_CachedTransform;
    public Transform CachedTransform
    {
        get { return m_CachedTransform ?? (m_CachedTransform = transform); }
    }
    List<ShopItemBase> m_Items = new List<ShopItemBase>();
    Dictionary<int, ShopItemSaveInfoBase> m_ItemsDic;
    public string m_PrefabPath;
    UnityEngine.Object m_PrefabObj;
    public void Init()
    {
        if (!CachedGameObject.activeSelf)
            CachedGameObject.SetActive(true);
        CachedTransform.localPosition = Vector2.zero;
        _SetData();
        _UpdateUI();
    }
    void _SetData()
    {
        // Looked up once; later Init calls keep using this same dictionary.
        if (m_ItemsDic == null)
            m_ItemsDic = IProxyShop.LocalShopSaveInfo.m_ShopItemsDic[PageType];
    }
    public virtual IProxyShop IProxyShop
    {
        get { return null; }
    }
    void _UpdateUI()
    {
        // Views are built only on the first refresh, one per record present at that moment. Later
        // refreshes reuse them.
        if (m_PrefabObj == null)
        {
            m_Items.Clear();
            m_PrefabObj = GameRunningData.Instance.Load("Hud/$Items/" + m_PrefabPath);
            GameObject go = null;

            for (int i = 0, count = m_ItemsDic.Count; i < count; i++)
            {
                go = Instantiate(m_PrefabObj) as GameObject;
                go.transform.SetParent(m_Grid.transform);
                go.transform.localScale = Vector3.one;
                m_Items.Add(go.GetComponent<ShopItemBase>());
            }
        }
        Dictionary<int, ShopItemSaveInfoBase> activeDic = new Dictionary<int, ShopItemSaveInfoBase>();
        Dictionary<int, ShopItemSaveInfoBase> noActiveDic = new Dictionary<int, ShopItemSaveInfoBase>();
        // Splits the records by whether their ID is in m_HasGotTaskIDLst.
        foreach (int key in m_ItemsDic.Keys)
        {
            if (IProxyShop.LocalShopSaveInfo.m_HasGotTaskIDLst.Contains(m_ItemsDic[key].ID))
            {
                activeDic.Add(key, m_ItemsDic[key]);
            }
            else
            {
                noActiveDic.Add(key, m_ItemsDic[key]);
            }
        }
        // Records not yet got fill slots from 0 and got ones follow. For example, five records
        // with two got fill slots 0–2 with the others and slots 3–4 with the got ones.
        int index = 0;
        foreach (int key in noActiveDic.Keys)
        {
            m_Items[index].Init();
            m_Items[index].SetData(noActiveDic[key]);
            index++;
        }
        int index1 = index;
        if (index1 < m_Items.Count)
        {
            foreach (int key in activeDic.Keys)
            {
                // Stops once every view slot has been used.
                if (index1 > m_Items.Count - 1)
                    break;
                m_Items[index1].Init();
                m_Items[index1].SetData(activeDic[key]);
                index1++;
            }
        }
        // Re-lays the grid after the data is set, so the positions match the filled views.
        if (m_Grid != null)
            m_Grid.Reposition();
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
