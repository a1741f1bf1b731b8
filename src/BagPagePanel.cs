/*
 * Shows one bag page as a grid of item cells. Init loads the page's items from ProxyBag and keeps
 * those with a positive count. It sorts them by quality and then by id, updates the capacity label
 * on the owning HudBag, and then sizes and fills the grid. The cell count is at least twenty and
 * rounded up to whole rows of four, and cells past the item count are drawn as blank slots.
 * Clicking a filled cell opens a use or award window whose success callback reruns Init, so the
 * page redraws from fresh bag data.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using DG.Tweening;/*引入Dotween插件命名空间*/
using DG.Tweening.Core;


public class BagPagePanel : MonoBehaviour 
{
	
	
	// ================================================================ Data Members
	public BagPageType PageType;
	public UIGrid m_Grid;	
	/// <summary>
	/// Loaded on the first _UpdateUI and reused for every cell created afterwards.
	/// </summary>
	private string m_PrefabPath = ResourceType.Hud+"/$Items/Item3";

	private NewItem3 m_PrefabObj;
    private int m_NeedShowCount;
    private HudBag m_Manager;
    private StorageData m_StorageData;

    /// <summary>
    /// Item id to count, holding only positive counts; click handling uses it to ignore ids that
    /// are no longer held.
    /// </summary>
    private Dictionary<int, int> m_ItemsDic = new Dictionary<int, int>();
    /// <summary>
    /// Display order of held items; cell i shows entry i.
    /// </summary>
    private List<NewItemStruct> m_SortedItemsLst = new List<NewItemStruct>();
    /// <summary>
    /// Live cell instances under m_Grid; _UpdateUI keeps its length equal to m_NeedShowCount.
    /// </summary>
    private List<NewItem3> m_ItemLst = new List<NewItem3>();

    private GameObject m_CachedGameObject;
    public GameObject CachedGameObject { get { return m_CachedGameObject ?? (m_CachedGameObject = gameObject); } }
    
	Transform m_CachedTransform;
    public Transform CachedTransform { get { return m_CachedTransform ?? (m_CachedTransform = transform); } }
    private int _GetShowCellCount()
    {
        int minCount = 20;
        int perLine = 4;
        // Rounds up to full rows of four with a floor of twenty: 5 items gives (19/4+1)*4 = 20
        // cells, and 23 items gives (22/4+1)*4 = 24 cells.
        return ((Mathf.Max(m_SortedItemsLst.Count, minCount) - 1) / perLine + 1)* perLine;
    }
	// ================================================================ Logic Functions
	public void Init(HudBag manager)
	{

        m_Manager = manager;
		if(!CachedGameObject.activeSelf)
			CachedGameObject.SetActive(true);
		CachedTransform.localPosition = Vector2.zero;
		
		// _SetData must run first because it builds the sorted list and m_NeedShowCount that
		// _UpdateUI lays out.
		_SetData();
		_UpdateUI();

	}
    private void _SetData()
    {
        if (m_StorageData == null)
        {
            // Looked up once per panel, keyed by the page type, and kept for later refreshes.
            m_StorageData = Ex.GetObject(DataManager.StorageData, (int)PageType);
        }
        m_SortedItemsLst.Clear();

        IDictionary bagItemsDic = Singleton<ProxyBag>.Instance.GetBagItemsByPageType(PageType);
        // A new dictionary is filled and then assigned, so m_ItemsDic changes only after the scan
        // is complete.
        Dictionary<int, int> testDic = new Dictionary<int, int>();
        //get bagNum > 0 Item
        IDictionaryEnumerator em = bagItemsDic.GetEnumerator();
        while (em.MoveNext())
        {
            // Zero or negative counts are skipped, so they take no cell and do not count towards
            // capacity.
            if ((int)em.Value > 0)
            {
                testDic.Add((int)em.Key, (int)em.Value);
                m_SortedItemsLst.Add(new NewItemStruct((int)em.Key, (int)em.Value));
            }
        }
        m_ItemsDic = testDic;

        m_SortedItemsLst.Sort(_CompareFunc_ItemsQuality);

        m_NeedShowCount = _GetShowCellCount();
        _UpdateBagUI();
    }
    /// <summary>
    /// Puts higher quality first and, within one quality, higher id first; an item without
    /// NewItemData is placed after the other item.
    /// </summary>
    private int _CompareFunc_ItemsQuality(NewItemStruct lhs, NewItemStruct rhs)
    {
        NewItemData lhsData = Ex.GetObject(DataManager.NewItemData, (int)lhs.id);
        if (lhsData == null)
        {
            return 1;
        }
        NewItemData rhsData = Ex.GetObject(DataManager.NewItemData, (int)rhs.id);
        if (rhsData == null)
        {
            return -1;
        }
        int lhsQuality = lhsData.ItemQuality;
        int rhsQuality = rhsData.ItemQuality;

        if (lhsQuality != rhsQuality)//品质小的排后
        {
            // Negated for descending order: quality 5 against quality 3 returns -1, so the quality
            // 5 item comes first.
            return -lhsQuality.CompareTo(rhsQuality);
        }
        else//id小的排后
        {
            return -lhs.id.CompareTo(rhs.id);
        }
    }
    
    private void _UpdateBagUI()
    {
        if (m_Manager != null)
        {
            // An upper limit of -1 leaves the capacity text empty.
            if (m_StorageData.UpperlimitNum == -1)
            {
                m_Manager.m_LimitLbl.text = string.Empty;
            }
            else
            {
                string brownStr = Common.GetStandardUIColorPrefix(ColorUseType.BROWN_TEXT);
                string greenStr = Common.GetStandardUIColorPrefix(ColorUseType.GREEN_TEXT);
                string redStr = Common.GetStandardUIColorPrefix(ColorUseType.RED_TEXT);

                string realUsedStr = string.Empty;
                int realUsed = m_SortedItemsLst.Count;
                // The count is green only while strictly below the limit, so reaching the limit
                // exactly turns it red.
                if (m_StorageData.UpperlimitNum > realUsed)
                {
                    realUsedStr = greenStr;
                }
                else
                {
                    realUsedStr = redStr;
                }
                // The NGUI tag [-] closes the colour opened for the count, so the slash and limit
                // go back to brown; 12 items with a limit of 50 read 容量12/50 with 12 in green.
                m_Manager.m_LimitLbl.text = string.Format("{0}容量{1}{2}[-]/{3}", brownStr, realUsedStr,
                    m_SortedItemsLst.Count.ToString(), m_StorageData.UpperlimitNum.ToString());
            }

        }

    }

    private void _CreateNewCell()
    {
        NewItem3 slot = null;
        slot = Instantiate<NewItem3>(m_PrefabObj);
        slot.transform.SetParent(m_Grid.transform);
        slot.transform.localScale = Vector3.one;
        // UIDragScrollView lets a drag that starts on a cell scroll the surrounding view.
        slot.Collider2D.gameObject.AddComponent<UIDragScrollView>();
        m_ItemLst.Add(slot);
    }
    private void _UpdateUI()
    {
        if (m_PrefabObj == null)
        {        
            m_ItemLst.Clear();

    		
    		// Runs only when no prefab is cached yet; the list is cleared and m_NeedShowCount
    		// cells are created in one go.
    		object newItem = GameRunningData.Instance.Load(m_PrefabPath,CacheResType.None);
    		m_PrefabObj = (newItem as GameObject).GetComponent<NewItem3>();
            for (int i = 0; i < m_NeedShowCount; i++)
            {
                _CreateNewCell();
            }
        }
        // Surplus cells are destroyed from the front and missing ones are appended; every cell is
        // reinitialised below, so it does not matter which ones go.
        int diffCount = m_ItemLst.Count - m_NeedShowCount;
        while (diffCount > 0)//销毁多余的格子对象
        {
            NewItem3 item = m_ItemLst[0];
            Destroy(item.gameObject);
            m_ItemLst.RemoveAt(0);
            
            --diffCount;
        }
        diffCount = m_NeedShowCount - m_ItemLst.Count;
        if (diffCount > 0)
        {
            for (int i = 0; i < diffCount; i++)
            {
                _CreateNewCell();
            }
        }
        int showCount = m_SortedItemsLst.Count;
        for (int i = 0; i < showCount; ++i)
        {
            NewItem3 item = m_ItemLst[i];
            item.Init((int)m_SortedItemsLst[i].id, (int)m_SortedItemsLst[i].num, false, false, true);

            // Clearing before adding keeps a reused cell from stacking handlers across refreshes.
            item.m_EventTrigger.onClick.Clear();
            // The copy gives each closure its own index; the item id is read from m_SortedItemsLst
            // at click time, not when the handler is added.
            int index = i;
            item.m_EventTrigger.onClick.Add(new EventDelegate(() =>
            {
                Invoke_ClickIcon((int)m_SortedItemsLst[index].id, index);
            }));
        }
        // Remaining cells become empty placeholders with no click handler.
        if (m_ItemLst.Count > showCount)
        {
            for (int begin = showCount, item_cnt_test = m_ItemLst.Count; begin < item_cnt_test; begin++)
            {
                _UpdateDefaultPackageItemUI(m_ItemLst[begin]);
            }
        }
        if (m_Grid != null)
            m_Grid.Reposition();
            


    }
    public void Close()
    {
        // The panel stays active but off screen; Init moves it back and reactivates it if needed.
        CachedTransform.localPosition = Common.OUT_OF_SCREEN_POS;
    }


    private void _UpdateDefaultPackageItemUI(NewItem3 item)
    {
        // Id 0 with count 1 renders an empty slot; the number label is then blanked and the
        // sprites darkened.
        item.Init(0, 1, false, false, true);
        QUALITY_EMUM quality = QUALITY_EMUM.QUALITY_NONE;
        Sprite spr = Common.GetSpriteFromResources(ResourceType.Textures + "/$Goods/" + quality.ToString(), false);
        item.m_numLabel.text = string.Empty;
        item.gameObject.SetActive(true);
        item.SetSpritesColor(Color.black);
        item.m_EventTrigger.onClick.Clear();
    }

    private int curClickIndex;
    private int curClickItemID;
    private void Invoke_ClickIcon(int itemID, int bagIndex)
    {
        if (!m_ItemsDic.ContainsKey(itemID))
            return;
        curClickItemID = itemID;
        curClickIndex = bagIndex;
        NewItemData data = Ex.GetObject(DataManager.NewItemData, itemID);
        int num = m_ItemsDic[itemID];
        int maxUseCount = num;
        // Items with a GoToHud entry still open the use window, but their usable count is forced
        // to 0.
        if (!string.IsNullOrEmpty(data.GoToHud))//余粮之类的冲突道具
        {
            maxUseCount = 0;
        }
        ItemType itemBigType = Common.GetItemType(itemID);

        // Gift boxes open the award-selection window and every other type opens the generic use
        // window, both with _OnUseItemSuccess as callback.
        if (itemBigType == ItemType.GiftBox)
        {
            HudSelectAward winScript = HudManager.Instance.OpenHud(HudType.HudSelectAward, false, null, true, string.Empty) as HudSelectAward;
            if (winScript != null)
            {
                winScript.SetData(itemID, num, data.Name, _OnUseItemSuccess, 10);
            }
        }
        else
        {
            HudUseBagItem winScript = HudManager.Instance.OpenHud(HudType.HudUseBagItem, false, null, true, string.Empty) as HudUseBagItem;
            winScript.SetData(itemID, maxUseCount, num, 10, "使用道具", _OnUseItemSuccess, 1);
        }
    }
    private void _OnUseItemSuccess(int useCount)
    {

        // The check uses the dictionary from before the refresh; Init then rebuilds the data and
        // the cells.
        if (!m_ItemsDic.ContainsKey(curClickItemID))
            return;

        Init(m_Manager);
    }
    
}
