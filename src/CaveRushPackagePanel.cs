/*
 * Shows the sweep's collected items as a grid with at least 16 slots. Init sizes the grid's
 * children to the larger of 16 and the package dictionary's count, borrowing pooled items or
 * destroying extras. _UpdateUI then fills slots in dictionary order and turns the rest into
 * placeholders. ClosePanel returns every item to the pool and empties the list, so the next Init
 * rebuilds from the grid's remaining children.
 */
using UnityEngine;
using System.Collections.Generic;

public class CaveRushPackagePanel : MonoBehaviour
{
    private GameObject m_ItemPrefObj;
    private List<NewItem> m_NewItemList = new List<NewItem>();
    public UIGrid m_Grid;

    public PanelEffect m_PanelEffect;

    public UILabel m_MultipleTipLbl;

    private GameObject m_CachedGameObject;


    public Vector3 m_ItemScale = new Vector3(1f, 1f, 1f);

    public GameObject CachedGameObject
    {
        get
        {
            return m_CachedGameObject ?? (m_CachedGameObject = this.gameObject);
        }
    }

    /// <summary>
    /// Lower bound on slot count, so a small package still shows a full grid of empty placeholders.
    /// </summary>
    private int m_MinShowItemCount = 16;

    public void Init()
    {
        int curCount = ProxyUser.Instance.RecLogin.UserInfo.CaveRushInfo.PackageDic.Count;
        //至少创建m_MinShowItemCount个
        curCount = Mathf.Max(m_MinShowItemCount, curCount);

        // Compares against the grid's children, so m_NewItemList must hold the same items in the
        // same order; RemoveAt(i) relies on that.
        int creatCount = m_Grid.transform.childCount;
        if (curCount < creatCount)
        {
            for (int i = creatCount - 1; i >= curCount; i--)
            {
                GameObject.Destroy(m_Grid.transform.GetChild(i).gameObject);
                m_NewItemList.RemoveAt(i);
            }
        }
        else if (curCount > creatCount)
        {
            // For example, 20 package entries and 16 existing children borrow 4 more items.
            int addCount = curCount - creatCount;
            for (int i = 0; i < addCount; i++)
            {
                GameObject obj = Singleton<PoolManager>.Instance.BorrowResource(ResourceType.Hud + "/$Items/PackageItem", 0, CacheResType.None, true);
                obj.transform.parent = m_Grid.transform;
                obj.transform.localScale = m_ItemScale;

                m_NewItemList.Add(obj.GetComponent<NewItem>());
            }
        }
        _UpdateUI();
        m_Grid.Reposition();
    }

    /// <summary>
    /// With 5 entries and 16 slots, slots 0 to 4 show items with their counts and slots 5 to 15
    /// become placeholders.
    /// </summary>
    private void _UpdateUI()
    {
        Dictionary<int, int> packageDic = ProxyUser.Instance.RecLogin.UserInfo.CaveRushInfo.PackageDic;
        int count = 0;
        foreach (var id_Value in packageDic)
        {
            NewItem item = m_NewItemList[count];

            item.Init(id_Value.Key, id_Value.Value, false);
            item.m_itemname.text = string.Empty;
            item.m_numLabel.gameObject.SetActive(true);
            item.m_numLabel.text = id_Value.Value.ToString();
            item.gameObject.SetActive(true);
            item.m_icon.gameObject.SetActive(true);
            item.Collider2D.enabled = true;
            // A UIDragScrollView is added only when missing, so reused items keep a single one.
            if (item.Collider2D.gameObject.GetComponent<UIDragScrollView>() == null) item.Collider2D.gameObject.AddComponent<UIDragScrollView>();

            count++;
        }

        if (m_NewItemList.Count > count)
        {
            for(int i = count, max = m_NewItemList.Count; i < max; i++)
            {
                _UpdateDefaultPackageItemUI(m_NewItemList[i]);
            }
        }

        if(m_MultipleTipLbl != null)
        {
            // The multiplier comes from m_CostCount; a multiplier of 1 clears the label.
            int multiple = CaveRushUtils.GetMultipleByTimes(ProxyUser.Instance.RecLogin.UserInfo.CaveRushInfo.m_CostCount);
            m_MultipleTipLbl.text = string.Format( "[634037]结算时奖励[-][cd280d] X{0}[-]", multiple.ToString());
            if (multiple == 1)
            {
                m_MultipleTipLbl.text = string.Empty;
            }
        }
    }

    /// <summary>
    /// Turns a slot into an empty placeholder: item 0, quality-none background, black tint and
    /// hidden icon, while it still accepts drag scrolling.
    /// </summary>
    private void _UpdateDefaultPackageItemUI(NewItem item)
    {
        item.Init(0, 1, false);
        // qualitySprite
        QUALITY_EMUM level = QUALITY_EMUM.QUALITY_NONE;
        item.m_spritebg.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures + "/$Goods/" + level.ToString());

        item.m_itemname.text = string.Empty;
        item.m_numLabel.text = string.Empty;
        item.gameObject.SetActive(true);
        item.SetSpritesColor(Color.black);
        item.m_icon.gameObject.SetActive(false);
        if (item.Collider2D.gameObject.GetComponent<UIDragScrollView>() == null) item.Collider2D.gameObject.AddComponent<UIDragScrollView>();
        item.Collider2D.enabled = true;
    }

    public void OpenPanel()
    {
        m_PanelEffect.Do(0f, false);
        CachedGameObject.SetActive(true);
    }

    /// <summary>
    /// Items are moved under the panel before being returned, which takes them out of the grid's
    /// child count that Init compares against.
    /// </summary>
    public void ClosePanel()
    {
        CachedGameObject.SetActive(false);

        //返还对象
        if (m_NewItemList != null)
        {
            for (int i = m_NewItemList.Count - 1; i >= 0; i--)
            {
                //先取消和父物体的联系
                m_NewItemList[i].transform.parent = transform;
                Singleton<PoolManager>.Instance.ReturnResource(ResourceType.Hud + "/$Items/PackageItem", m_NewItemList[i].gameObject, true);
            }
            m_NewItemList.Clear();
        }
    }

    /// <summary>
    /// 用于动画播放结束回调 关闭界面
    /// </summary>
    public void Invoke_ClosePanel()
    {
        ClosePanel();
    }
}
