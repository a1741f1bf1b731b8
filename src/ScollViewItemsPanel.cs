/*
 * Pooled scroll list. Rows keep their panel and one info entry, and redraw in UpdateUI. The panel
 * loads a row prefab, clones MaxItemCount rows under a LoopScrollView, and binds them to entries
 * of the ItemsInfo list that a subclass supplies. Init runs InitItems before UpdateUI, and
 * refreshItem does nothing until InitItems has built loopItems. When the loop view reports a row
 * coming into view, OnItemChange reads the row's GameObject name as an index into ItemsInfo and
 * rebinds it.
 */
using System.Collections.Generic;
using UnityEngine;

public class ScollViewItemBase : MonoBehaviour
{
    protected ScollViewItemsPanel manager;
    protected ScollItemInfo data;
    public UI2DSprite ItemBg;
    public UIDragScrollView MyDragScrollView;

    public void Init(ScollViewItemsPanel _manager, ScollItemInfo _data)
    {
        data = _data;
        manager = _manager;
        UpdateUI();
    }

    public virtual void UpdateUI()
    {
        // The base only guards against null data; overrides call it first and then draw their own
        // fields.
        if (data == null)
            return;
    }
}


public class ScollViewItemsPanel : MonoBehaviour
{
    private Vector3 scrollViewOldPos;
    private bool getOldPos = false;
    public LoopScrollView LoopScrollView;
    public UIGrid Grid;
    private ScollViewItemBase ItemPref;
    private List<ScollViewItemBase> loopItems;
    public string ItemPrefPath;
    public int MaxItemCount = 15; //动态创建可见的Item的总数（不包括可视区域外的）


    /// <summary>
    /// This is null unless a subclass overrides it, and in that case Init and UpdateUI return at
    /// once.
    /// </summary>
    public virtual List<ScollItemInfo> ItemsInfo
    { get; }

    public void Init()
    {
        if (ItemsInfo == null)
            return;

        InitItems();
        UpdateUI();
    }

    public void InitItems()
    {
        this.gameObject.SetActive(true);

        // The prefab is borrowed once and kept inactive under this panel, serving only as the
        // template for clones.
        if (ItemPref == null)
        {
            GameObject resource = PoolManager.Instance.BorrowResource(ItemPrefPath);
            ItemPref = resource.GetComponent<ScollViewItemBase>();
            ItemPref.gameObject.SetActive(false);
            ItemPref.transform.parent = this.transform;
        }

        // Rows are created only on the first call; later calls reuse them.
        if (loopItems == null)
        {
            loopItems = new List<ScollViewItemBase>();

            for (int i = 0; i < MaxItemCount; i++)
            {

                ScollViewItemBase script = Instantiate(ItemPref);
                script.transform.parent = LoopScrollView.transform;
                script.transform.localPosition = Vector3.zero;
                script.transform.localScale = Vector3.one;
                loopItems.Add(script);
            }
        }

        // The scroll view's starting position is captured once, so readyReposition can restore it
        // after any later scrolling.
        if (!getOldPos)
        {
            scrollViewOldPos = LoopScrollView.m_scrollView.transform.localPosition;
            getOldPos = true;
        }

        LoopScrollView.Init();
        // The list is replaced with the rows as LoopScrollView holds them after its Init, and each
        // row's drag is then tied to the same scroll view.
        loopItems = LoopScrollView.GetItemList<ScollViewItemBase>();
        for (int i = 0; i < loopItems.Count; i++)
        {
            loopItems[i].MyDragScrollView.scrollView = LoopScrollView.m_scrollView;
        }

        LoopScrollView.SetDelegate(OnItemChange);
    }

    public void UpdateUI()
    {
        if (ItemsInfo == null)
            return;
        refreshItem();
    }

    private void refreshItem()
    {
        if (ItemsInfo.Count == 0)
            return;
        if (loopItems == null)
            return;

        LoopScrollView UIUpRankItem = LoopScrollView;
        // The loop view is told the total entry count so it can cycle its limited rows across all
        // entries.
        UIUpRankItem.UpdateListItem(ItemsInfo.Count);

        for (int i = 0; i < ItemsInfo.Count; i++)
        {
            // Only the first loopItems.Count entries are bound here; with 40 entries and 15 rows,
            // entries 0 to 14 are bound now and the rest when OnItemChange fires.
            if (i <= loopItems.Count - 1)
                loopItems[i].Init(this, ItemsInfo[i]);
        }

        readyReposition(true);
    }

    private void readyReposition(bool _resetPosition)
    {
        Grid.enabled = true;
        // Position and clip offset are restored before ResetPosition, so the list starts again
        // from its top.
        LoopScrollView.m_scrollView.transform.localPosition = scrollViewOldPos;
        LoopScrollView.m_scrollView.GetComponent<UIPanel>().clipOffset = Vector2.zero;

        if (_resetPosition)
        {
            LoopScrollView.m_scrollView.ResetPosition();
            Grid.repositionNow = true;
        }
    }

    /// <summary>
    /// 可看见范围的Item发生变化
    /// </summary>
    /// <param name="_scrollItem">当前出现的Item</param>
    private void OnItemChange(GameObject _scrollItem)
    {
        // Row names must be integer strings, or int.Parse throws; an index outside ItemsInfo
        // leaves the row unchanged.
        int infoIdx = int.Parse(_scrollItem.name);
        for (int i = 0, count = ItemsInfo.Count; i < count; i++)
        {
            if (i == infoIdx)
            {
                _scrollItem.GetComponent<ScollViewItemBase>().Init(this, ItemsInfo[i]);
            }
        }
    }
}
