/*
 * Shows a ranking list in a recycling scroll view, plus a detail panel for the rank rewards.
 * Subclasses supply the data by overriding RankInfo; while it returns null, Init and UpdateUI do
 * nothing. Init builds the row template and fifteen rows once, records the scroll view's start
 * position and hooks _OnItemChange, which refills a row whenever the scroll view reuses it.
 * UpdateUI fills rows from RankList, then restores the saved position and asks the grid to lay out
 * again.
 */
using UnityEngine;
using System.Collections.Generic;
using Broadcast;

public class RankRolePanelBase : MonoBehaviour
{
    public GameObject AnimRoot;
    public LoopScrollView LoopScrollView;


    public UIGrid Grid;

    public UILabel TitleLbl;
    private Vector3 scrollViewOldPos;
    private bool getOldPos;

    /// <summary>
    /// The base returns null, which keeps this panel inert; subclasses override it to provide the
    /// ranking.
    /// </summary>
    public virtual RankListInfo RankInfo
    {
        get { return null; }
    }

    [SerializeField]
    RankRewardPanelBase detailPanel;

    private RoleRankItem rankItemPref;


    private List<RoleRankItem> loopItems;

    public void Init()
    {
        if (RankInfo == null)
        {
            return;
        }
        InitRank();
        InitDetail();
        UpdateUI();
    }

    /// <summary>
    /// Subclasses may override this to load another row prefab; it is read only on the first
    /// InitRank, when the template is created.
    /// </summary>
    protected virtual string GetPrefabResPath()
    {
        return "Hud/$HudNewLottery/LotteryRankItem";
    }
    public void InitRank()
    {
        TitleLbl.text = "今日排行榜";
        gameObject.SetActive(true);
        //实例化预制物
        if (rankItemPref == null)
        {
            // The borrowed template stays hidden under this panel and is only cloned, never shown
            // itself.
            GameObject rankItemPrefabGo = PoolManager.Instance.BorrowResource(GetPrefabResPath(), 0, CacheResType.None, true);
            rankItemPref = rankItemPrefabGo.GetComponent<RoleRankItem>();
            rankItemPref.gameObject.SetActive(false);
            rankItemPref.transform.parent = transform;
        }
        //滑动栏预制
        if (loopItems == null)
        {
            loopItems = new List<RoleRankItem>();
            // Fifteen rows are created as children of the scroll view before it is initialised.
            for (int i = 0; i < 15; i++)
            {
                RoleRankItem go = Instantiate(rankItemPref);
                go.transform.parent = LoopScrollView.transform;
                go.transform.localPosition = Vector3.zero;
                go.transform.localScale = Vector3.one;

                loopItems.Add(go);
            }
        }

        // Only the first recorded position is kept, so _ReadyReposition always returns the view to
        // where it started.
        if (!getOldPos)
        {
            scrollViewOldPos = LoopScrollView.m_scrollView.transform.localPosition;
            getOldPos = true;
        }

        LoopScrollView.Init(false);
        // loopItems is replaced by the scroll view's own item list, and that list is the one later
        // refreshes index into.
        loopItems = LoopScrollView.GetItemList<RoleRankItem>();
        //设置滑动拖动,否则鼠标无法在Item上拖动
        for (int i = 0; i < loopItems.Count; i++)
        {
            loopItems[i].MyDragScrollView.scrollView = LoopScrollView.m_scrollView;
        }
        //设置刷新委托
        LoopScrollView.SetDelegate(_OnItemChange, null);
    }

    public void InitDetail()
    {
        detailPanel.gameObject.SetActive(true);
        // Dates are formatted as year/month/day; the panel is active only for this call and is
        // hidden again, to be shown later by OpenDetailPanel.
        detailPanel.Init(RankInfo.UserRank, RankInfo.UserIntegral, gameObject, RankInfo.StartTime.ToString("yyyy/MM/dd"), RankInfo.EndTime.ToString("yyyy/MM/dd"), RankInfo.NeedIntegral);
        detailPanel.gameObject.SetActive(false);
    }

    public void UpdateUI()
    {
        if (RankInfo == null)
        {
            return;
        }
        _RefreshRankItem();
    }

    //刷新排行列表
    private void _RefreshRankItem()
    {
        // An empty list, or a panel whose InitRank has not run yet, leaves the rows as they were.
        if (RankInfo.RankList.Count == 0)
        {
            return;
        }
        if (loopItems == null)
        {
            return;
        }

        LoopScrollView.UpdateListItem(RankInfo.RankList.Count);
        // Only existing rows are filled: with 20 entries and 15 rows, entries 15 to 19 wait for
        // _OnItemChange. The flag enables a row's collider only when the list has five or more
        // entries, so 4 entries passes false.
        for (int i = 0; i < RankInfo.RankList.Count; i++)
        {
            if (i <= loopItems.Count - 1)
            {
                if (RankInfo.RankList.Count < 5)
                {
                    loopItems[i].Init(this, RankInfo.RankList[i], false);
                }
                else
                {
                    loopItems[i].Init(this, RankInfo.RankList[i], true);
                }
            }
        }

        _ReadyReposition(true);
    }

    //准备重排序
    void _ReadyReposition(bool _resetPosition)
    {
        Grid.enabled = true;
        // The scroll view's position and clip offset are reset to the recorded start before the
        // grid is asked to reposition.
        LoopScrollView.m_scrollView.transform.localPosition = scrollViewOldPos;
        LoopScrollView.m_scrollView.GetComponent<UIPanel>().clipOffset = Vector2.zero;

        if (_resetPosition)
        {
            LoopScrollView.m_scrollView.ResetPosition();
            Grid.repositionNow = true;
        }
    }

    //滑动栏滑动委托
    private void _OnItemChange(GameObject _scrollItem)
    {
        // The reused row's GameObject name must parse as an integer data index or int.Parse
        // throws; an index outside RankList leaves the row unchanged.
        int _i = int.Parse(_scrollItem.name);
        for (int i = 0, iMax = RankInfo.RankList.Count; i < iMax; i++)
        {

            if (i == _i)
            {
                if (RankInfo.RankList.Count < 5)
                {
                    _scrollItem.GetComponent<RoleRankItem>().Init(this, RankInfo.RankList[i], false);
                }
                else
                {
                    _scrollItem.GetComponent<RoleRankItem>().Init(this, RankInfo.RankList[i], true);
                }
                break;
            }

        }
    }

    #region Invoke

    public void OpenDetailPanel()
    {
        // Switches to the reward view: the title changes, the detail panel is shown and this list
        // is hidden.
        TitleLbl.text = "排名奖励";
        detailPanel.gameObject.SetActive(true);
        gameObject.SetActive(false);
    }
    #endregion
}
