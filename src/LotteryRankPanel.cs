/*
 * Holds two panels. LotteryRankPanel shows today's lottery ranking in a reused scroll list and
 * opens a detail panel. ShowItemPoolPanel lays out a pool's showcase items in rows. The rank
 * panel's Init runs InitRank, then InitDetail, then UpdateUI: InitRank builds the rows once,
 * records the scroll start position and hooks OnItemChange; InitDetail fills the detail panel;
 * UpdateUI fills the rows and resets the scroll. Rank data is read live from LotteryPoolManager on
 * each access. The loop view calls OnItemChange with a row whose name holds its list index.
 */
using UnityEngine;
using System.Collections.Generic;

//排名详情
public class LotteryRankPanel : MonoBehaviour
{
    /// <summary>
    /// Recorded only once, so every later reset returns the scroll view to where it first stood.
    /// </summary>
    private Vector3 scrollViewOldPos = new Vector3();
    private bool getOldPos;

    /// <summary>
    /// Read from the singleton on every access, so Init and UpdateUI both return early while it is
    /// null.
    /// </summary>
    public RecLotteryRankList RankInfo
    {
        get
        {
            return Singleton<LotteryPoolManager>.Instance.LotteryRankInfo;
        }
    }
    
    public GameObject AnimRoot;
    public LoopScrollView LoopScrollView;
    public UIGrid Grid;

    private LotteryRankItem rankItemPref;
    private List<LotteryRankItem> loopItems;
    public UILabel TitleLbl;

    [SerializeField]
    private LotteryDetailPanel detailPanel;

    public void Init()
    {
        if (this.RankInfo == null)
            return;
        InitRank();
        InitDetail();
        UpdateUI();
    }

    public void InitRank()
    {
        TitleLbl.text = "今日排行榜";
        gameObject.SetActive(true);

        if (rankItemPref == null)
        {
            // The borrowed item is kept hidden under this panel and serves only as the template
            // for the cloned rows.
            GameObject rankItem = Singleton<PoolManager>.Instance.BorrowResource("Hud/$HudNewLottery/LotteryRankItem");
            rankItemPref = rankItem.GetComponent<LotteryRankItem>();
            rankItemPref.gameObject.SetActive(false);
            rankItemPref.transform.parent = this.transform;
        }

        if (loopItems == null)
        {
            loopItems = new List<LotteryRankItem>();
            // Fifteen rows are created only once; the loop view reuses them for every entry in the
            // list.
            int totalItemNum = 15;
            for (int i = 0; i < totalItemNum; i++)
            {
                LotteryRankItem item = GameObject.Instantiate(rankItemPref);
                item.transform.parent = LoopScrollView.transform;
                item.transform.localPosition = Vector3.zero;
                item.transform.localScale = new Vector3(1f, 1f, 1f);
                loopItems.Add(item);
            }
        }

        if (!getOldPos)
        {
            scrollViewOldPos = LoopScrollView.m_scrollView.transform.localPosition;
            getOldPos = true;
        }
        LoopScrollView.Init(false);
        // The panel's own list is replaced by the loop view's list, which is read after
        // LoopScrollView.Init runs.
        loopItems = LoopScrollView.GetItemList<LotteryRankItem>();

        for (int i = 0; i < loopItems.Count; i++)
        {
            // Drags on a row are passed to the loop view's scroll view so the list can be scrolled
            // through the rows.
            loopItems[i].MyDragScrollView.scrollView = LoopScrollView.m_scrollView;
        }

        LoopScrollView.SetDelegate(OnItemChange);
    }

    public void InitDetail()
    {
        // The detail panel is switched on only while it is filled, then hidden until
        // OpenDetailPanel shows it.
        detailPanel.gameObject.SetActive(true);
        detailPanel.Init(RankInfo.UserRank, RankInfo.UserIntegral, this.gameObject, RankInfo.StartTime.ToString("yyyy/MM/dd"), RankInfo.EndTime.ToString("yyyy/MM/dd"),RankInfo.NeedIntegral);
        detailPanel.gameObject.SetActive(false);
    }

    public void UpdateUI()
    {
        if (this.RankInfo == null)
            return;

        refreshRankItem();
    }

    private void refreshRankItem()
    {
        // An empty ranking returns here, so rows keep whatever they last showed.
        if (this.RankInfo.RankList.Count == 0)
            return;
        if (loopItems == null)
            return;
        LoopScrollView.UpdateListItem(RankInfo.RankList.Count);
      
        for (int i = 0; i < this.RankInfo.RankList.Count; i++)
        {
            // Entries beyond the row count are skipped here. With 40 entries only the first 15
            // rows are filled now, and the rest are filled through OnItemChange as rows are
            // reused.
            if (i > loopItems.Count - 1)
            { continue; } 
            // With fewer than five entries the rows get their colliders switched off.
            if (this.RankInfo.RankList.Count < 5)
                loopItems[i].Init(this, RankInfo.RankList[i],false);
            else
                loopItems[i].Init(this, RankInfo.RankList[i], true);    
        }
        readyReposition(true);
    }

    
    /// <summary>
    /// Always restores the saved position and zeroes the panel's clip offset. Only a true flag also
    /// resets the scroll and asks the grid to lay out again.
    /// </summary>
    private void readyReposition(bool _resetPosition)
    {
        Grid.enabled = true;
        LoopScrollView.m_scrollView.transform.localPosition = scrollViewOldPos;
        LoopScrollView.m_scrollView.GetComponent<UIPanel>().clipOffset = Vector2.zero;
        if (_resetPosition)
        {
            LoopScrollView.m_scrollView.ResetPosition();
            Grid.repositionNow = true;
        } 
    }

    private void OnItemChange(GameObject _scrollItem)
    {
        // The row's name must be a plain integer; any other name makes int.Parse throw.
        int index = int.Parse(_scrollItem.name);
        // An index outside the ranking matches no entry, so the row is left unchanged.
        for (int i=0, count = this.RankInfo.RankList.Count; i < count; i++)
        {
            if (i == index)
            {
                if (this.RankInfo.RankList.Count < 5)
                    _scrollItem.GetComponent<LotteryRankItem>().Init(this, this.RankInfo.RankList[i], false);
                else
                    _scrollItem.GetComponent<LotteryRankItem>().Init(this, this.RankInfo.RankList[i], true);
                break;
            }
        }
    }

    public void OpenDetailPanel()
    {
        // Switches the title, shows the detail panel and hides this panel.
        TitleLbl.text = "排名奖励";
        detailPanel.gameObject.SetActive(true);
        
        this.gameObject.SetActive(false);
    }

}

/// <summary>
/// Shows the items of one lottery pool, placed in rows by each entry's LineFeed value.
/// </summary>
public class ShowItemPoolPanel : MonoBehaviour
{
    public Transform Root;
    public UIPanel ScrollViewPanel;
    public UIScrollView ScrollView;
    public Transform Grid;
    public PoolItem itemPrefab;
    private List<PoolItem> poolItemList;

    private LotteryDrawData data;
    private Vector3 scrollViewOldPos = new Vector3();
    private bool getOldPos;
    /// <summary>
    /// Every shown item is scaled to 1.5 on x and y.
    /// </summary>
    private Vector3 defaultLocal = new Vector3(1.5f, 1.5f, 0);

    public void SetData(int _poolId)
    {
        if (!getOldPos)
        {
            scrollViewOldPos = ScrollView.transform.localPosition;
            getOldPos = true;
        }
        data = DataManager.GetData(DataManager.LotteryDrawDatas, _poolId);
        // An unknown pool id is logged and returns before UpdateUI, so the panel keeps showing the
        // previous pool.
        if (data == null)
        {
            Debug.LogError("卡池ID错误,不存在当前卡池!");
            return;
        }
        if (poolItemList == null)
        {
            poolItemList = new List<PoolItem>();
        }

        // The item list only grows; UpdateUI hides any items left over from a larger pool.
        while (poolItemList.Count < data.ShowItem2List.Count)
        {
            PoolItem item = GameObject.Instantiate(itemPrefab);
            item.transform.parent = Grid;
            poolItemList.Add(item);
        }
        UpdateUI();
    }

    public void UpdateUI()
    {
        // A new row starts whenever LineFeed differs from the previous entry and resets the column
        // to -2. LineFeed values 1, 1, 1, 2 place items at (-200,0), (-100,0), (0,0) and
        // (-200,-100).
        int tempLine = -1;
        int tempRow = -1;
        for (int i = 0, count = data.ShowItem2List.Count; i < count; i++)
        {
            if (tempLine != data.ShowItem2List[i].LineFeed)
            {
                tempLine = data.ShowItem2List[i].LineFeed;
                tempRow = -2;
            }

            poolItemList[i].Init(data.ShowItem2List[i].ItemId, data.ShowItem2List[i].ShowType, 1);
            poolItemList[i].transform.localScale = defaultLocal;
            poolItemList[i].transform.localPosition = new Vector3(tempRow * 100f, (tempLine - 1) * -100f, 0);
            poolItemList[i].gameObject.SetActive(true);
            tempRow++;
        }

        // Items beyond this pool's count stay under the grid but are hidden.
        for (int i = data.ShowItem2List.Count, j = poolItemList.Count; i < j; i++)
        {
            poolItemList[i].gameObject.SetActive(false);
        }
    }

    public void ClosePanel()
    {
        HudManager.Instance.CloseHud(HudType.HudItemDetail);
        gameObject.SetActive(false);
    }

    private void readyReposition()
    {
        // Drag effect is off while the position is reset and is set back to MomentumAndSpring
        // afterwards.
        ScrollView.dragEffect = UIScrollView.DragEffect.None;
        ScrollView.transform.localPosition = scrollViewOldPos;
        ScrollViewPanel.clipOffset = Vector2.zero;
        ScrollView.ResetPosition();
        ScrollView.dragEffect = UIScrollView.DragEffect.MomentumAndSpring;
    }
}
