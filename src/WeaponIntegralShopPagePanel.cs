/*
 * Shows one page of shop cards for a single PageType. Init makes the panel active, moves it to the
 * origin, binds the page's item dictionary from the user save data once, then fills cards. Cards
 * are created from a prefab only on the first fill and are reused afterward. Unclaimed entries
 * take the first slots and claimed ones follow, after which the grid is repositioned. Close moves
 * the panel off-screen and leaves it active.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class WeaponIntegralShopPagePanel : MonoBehaviour {

    List<WeaponIntegralShopItem> m_Items = new List<WeaponIntegralShopItem>();
    public RoyalDuelShopPageType PageType;
    public UIGrid m_Grid;
    /// <summary>
    /// unity相关
    /// </summary>
    GameObject m_CachedGameObject;
    Transform m_CachedTransform;
    /// <summary>
    /// 商店数据字典
    /// </summary>
    Dictionary<int, WeaponIntegralItemSaveInfo> m_ItemsDic;

    string m_PrefabPath = ResourceType.Hud + "/$Items/WeaponIntegralShopItem";
    UnityEngine.Object m_PrefabObj;

    /// <summary>
    /// Caches on first access, and later reads return the stored reference.
    /// </summary>
    public GameObject CachedGameObject {
        get {
            if (m_CachedGameObject == null) {
                m_CachedGameObject = gameObject;
            }
            return m_CachedGameObject;
        }
    }
    public Transform CachedTransform {
        get {
            if (m_CachedTransform == null) {
                m_CachedTransform = transform;
            }
            return m_CachedTransform;
        }
    }

    public void Init () {
         
        if (!CachedGameObject.activeSelf) {
            CachedGameObject.SetActive(true);
        }
        CachedTransform.localPosition = Vector2.zero;
        _SetData();
        _UpdateUI();
    }

    void _SetData () {
        // The dictionary reference is taken only on the first Init, and later calls reuse it.
        if (m_ItemsDic == null) {
            m_ItemsDic = ProxyUser.Instance.RecLogin.UserInfo.WeaponIntegralShopSaveInfo.m_ShopItemsDic[PageType];
        }
    }

    void _UpdateUI () {
        // A null prefab marks the first fill, so the number of cards is fixed at the dictionary
        // size at that moment.
        if (m_PrefabObj == null) {
            m_Items.Clear();
            m_PrefabObj = GameRunningData.Instance.Load(m_PrefabPath, CacheResType.None);              //暂时以none的形式加载
            GameObject obj = null;
            for (int i = 0, length = m_ItemsDic.Count; i < length; i++) {
                obj = GameObject.Instantiate(m_PrefabObj) as GameObject;
                obj.transform.SetParent(m_Grid.transform);
                obj.transform.localScale = Vector3.one;
                m_Items.Add(obj.GetComponent<WeaponIntegralShopItem>());
            }
        }
        Dictionary<int, WeaponIntegralItemSaveInfo> hadGetNumVeiw= new Dictionary<int, WeaponIntegralItemSaveInfo>();
        Dictionary<int, WeaponIntegralItemSaveInfo> hadNoGetNumVeiw= new Dictionary<int, WeaponIntegralItemSaveInfo>(); ;
        // Items are split by the claimed-ID list so that unclaimed items can be shown before
        // claimed ones.
        foreach (var item in m_ItemsDic) {
            if (ProxyUser.Instance.RecLogin.UserInfo.WeaponIntegralShopSaveInfo.m_HasGotTaskIDLst.Contains(item.Value.ID)) {
                hadGetNumVeiw.Add(item.Key, item.Value);
            }
            else {
                hadNoGetNumVeiw.Add(item.Key, item.Value);
            }
        }

        int hadNoGetCount=0;
        foreach (var item in hadNoGetNumVeiw) {
            // Unclaimed items fill the slots from index 0 upward, and the count ends at the first
            // free slot.
            m_Items[hadNoGetCount].Init();
            m_Items[hadNoGetCount].SetData(item.Value);
            hadNoGetCount++;
        }
        int i_index =hadNoGetCount;
        if (i_index < m_Items.Count) {

            foreach (var item in hadGetNumVeiw) {
                // Claimed items stop at the last created card.
                if (i_index > m_Items.Count-1) {
                    break;
                }
                m_Items[i_index].Init();
                m_Items[i_index].SetData(item.Value);
                i_index++;
            }
        }
        if (m_Grid != null) {
            // Reposition runs after all cards are bound so that the grid lays out the refreshed
            // cards.
            m_Grid.Reposition();
        }
    }

    public void Close () {
        CachedTransform.localPosition = Common.OUT_OF_SCREEN_POS;
    }

    public void AddListener () {

    }

    public void ReleaseListener () {
    }
}
