/*
 * Drives the daily shake-tree silver ranking screen. It shows a recycling list of player rows read
 * live from ProxyShakeTree, plus a hidden detail panel of reward tiers it can switch to. Init does
 * nothing without rank data. Otherwise it builds the 15 pooled rows and records the scroll start
 * once, initialises the detail panel with this player's figures and the activity dates, then fills
 * the rows. LoopScrollView then calls OnItemChange to refill rows as they scroll.
 */
using UnityEngine;
using System.Collections.Generic;

public class ShakeTreeRankPanel : MonoBehaviour
{
    private Vector3 scrollViewOldPos;                                       //记录滚动视图的初始位置;
    private bool getOldPos;                                                 //记录是否有获得滚动视图初始位置;

    public GameObject AnimRoot;
    public LoopScrollView LoopScrollView;
    public UIGrid Grid;                                                     //滚动视图内的grid

    private ShakeTreeRankItem rankItemPref;                                 //声明一个预制体;
    private List<ShakeTreeRankItem> loopItems;                              //循环物体列表

    public UILabel TitleLbl;

    [SerializeField]
    private ShakeTreeDetailPanel detailPanel;

    //数据
    public RecShakeRankList RankInfo
    {
        get
        {
            return MonoSingleton<ProxyShakeTree>.instance.ShakeRankInfo;
        }
    }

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
    /// 进行初始话rank
    /// </summary>
    public void InitRank()
    {
        TitleLbl.text = "今日排行榜";
        gameObject.SetActive(true);

        if (rankItemPref == null)
        {
            // Borrowed once and kept inactive as a template.
            GameObject go = Singleton<PoolManager>.Instance.BorrowResource("Hud/$HudYaoQianShu/ShakeSilverRankItem");
            rankItemPref = go.GetComponent<ShakeTreeRankItem>();
            rankItemPref.gameObject.SetActive(false);
        }

        if (loopItems == null)
        {
            loopItems = new List<ShakeTreeRankItem>();
            for (int i = 0; i < 15; i++)
            {
                ShakeTreeRankItem item = Instantiate(rankItemPref);
                item.transform.parent = LoopScrollView.transform;
                item.transform.localPosition = Vector3.zero;
                item.transform.localScale = Vector3.one;
                loopItems.Add(item);
            }
        }

        if (!getOldPos)
        {
            scrollViewOldPos = LoopScrollView.m_scrollView.transform.localPosition;
            getOldPos = true;
        }
        // LoopScrollView is initialised before its item list is read, and that list replaces the
        // one built above.
        LoopScrollView.Init();

        loopItems = LoopScrollView.GetItemList<ShakeTreeRankItem>();
        for (int i = 0; i < loopItems.Count; i++)
        {
            loopItems[i].MyDragScrollView.scrollView = LoopScrollView.m_scrollView;
        }

        // Registered after the rows are wired, so recycled rows are filled through OnItemChange.
        LoopScrollView.SetDelegate(OnItemChange);
    }

    public void InitDetail()
    {
        detailPanel.gameObject.SetActive(true);
        // The detail panel is activated for its Init and then deactivated, so this panel stays the
        // one on show. Dates are passed in "yyyy/MM/dd" form.
        detailPanel.Init(RankInfo.UserRank, RankInfo.UserGetSilver, gameObject, RankInfo.StartTime.ToString("yyyy/MM/dd"), RankInfo.EndTime.ToString("yyyy/MM/dd"), RankInfo.NeedSilver);
        detailPanel.gameObject.SetActive(false);
    }

    /// <summary>
    /// 刷新UI
    /// </summary>
    public void UpdateUI()
    {
        if (RankInfo == null)
        {
            return;
        }
        refreshRankItem();
    }

    /// <summary>
    /// 刷新RankItem的内容
    /// </summary>
    private void refreshRankItem()
    {
        // With an empty list or no rows built yet, there is nothing to draw.
        if (RankInfo.RankList.Count == 0)
        {
            return;
        }

        if (loopItems == null)
        {
            return;
        }

        LoopScrollView.UpdateListItem(RankInfo.RankList.Count);

        for (int i = 0; i < RankInfo.RankList.Count; i++)
        {
            // Only rows that exist are filled here: with 40 entries and 15 rows, entries 15 onward
            // are filled by OnItemChange.
            if (i <= loopItems.Count - 1)
            {
                // Row colliders are enabled only when there are 5 or more entries, so 3 entries
                // give three rows with colliders off. OnItemChange repeats this rule so recycled
                // rows match.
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
        readyReposition(true);
    }

    void readyReposition(bool _resetPosition)
    {
        Grid.enabled = true;
        // Restores the position recorded in InitRank and zeroes the panel clip offset before the
        // reset.
        LoopScrollView.m_scrollView.transform.localPosition = scrollViewOldPos;
        LoopScrollView.m_scrollView.GetComponent<UIPanel>().clipOffset = Vector2.zero;

        if (_resetPosition)
        {
            LoopScrollView.m_scrollView.ResetPosition();
            Grid.repositionNow = true;
        }
    }

    //滚动视图的切换
    private void OnItemChange(GameObject _scrollItem)
    {
        // The row name is read as the entry index; names outside the list leave the row as it is.
        int x = int.Parse(_scrollItem.name);

        for (int i = 0, count = RankInfo.RankList.Count; i < count; i++)
        {
            if (i == x)
            {
                if (RankInfo.RankList.Count < 5)
                {
                    _scrollItem.GetComponent<ShakeTreeRankItem>().Init(this, RankInfo.RankList[i], false);
                    break;
                }
                else
                {
                    _scrollItem.GetComponent<ShakeTreeRankItem>().Init(this, RankInfo.RankList[i], true);
                    break;
                }
            }
        }
    }

    /// <summary>
    /// 打开排行榜详情界面
    /// </summary>
    public void OpenDetailPanel()
    {
        // Swaps visibility to the detail panel; its OpenRankPanel swaps back.
        TitleLbl.text = "排名奖励";
        detailPanel.gameObject.SetActive(true);
        gameObject.SetActive(false);
    }
}
