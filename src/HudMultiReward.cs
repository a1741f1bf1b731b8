/*
 * Shows a scrollable list of integral rewards for whichever IIntegralRewardContext SetData
 * receives. SetData caches the context and its reward list. It then builds a fixed pool of row
 * objects under the LoopScrollView, fills the first rows, and registers OnItemChange so that rows
 * recycled while scrolling are refilled using the index held in their GameObject name. A
 * REFRESH_LOTTERY_INTEGRAL broadcast carrying a reward ID re-initialises only the rows showing
 * that ID, and it reads the list fresh from the context. SetData must run before a refresh or
 * scroll callback, because both rely on the cached context and row list.
 */
using System;
using System.Collections.Generic;
using Broadcast;
using PG;
using UnityEngine;

public sealed class HudMultiReward : HudBase
{
    public LoopScrollView LoopScrollView;

    public UIGrid m_grid;
    public UILabel m_HintLbl;

    private GameObject _rankItemPref;
    private List<GameObject> m_RankObjList;
    private List<MultiRewardPreviewItem> _loopItemsList;
    private List<LotteryIntegralRewardItem> _integralRewardList;
    private LotteryIntegralRewardItem curReward = null;
    /// <summary>
    /// Number of row objects instantiated once and reused by the loop scroll view. Longer reward
    /// lists are shown by recycling these rows.
    /// </summary>
    private int m_TotalScrollItem = 6;
    /// <summary>
    /// Scroll view position captured on the first setup, so each later reset returns to it even
    /// after the view has been dragged.
    /// </summary>
    private Vector3 _scrollViewOldPos;
    private bool _getOldPos;
    string titleName;
    private IIntegralRewardContext m_IntegralContext;
    #region 外部接口
    public override void Init1()
    {
        base.Init1();
    }

    public void SetData(IIntegralRewardContext integralContext)
    {
        titleName = "积分";
        m_IntegralContext = integralContext;
        _integralRewardList = m_IntegralContext.GetIntegralRewardsLst();
        _InitRankData();
    }

    #endregion

    private void _InitRankData()
    {
        // The prefab is borrowed from the pool only once and kept inactive. It serves as a
        // template for Instantiate, not as a visible row.
        if (_rankItemPref == null)
        {
            _rankItemPref = Singleton<PoolManager>.Instance.BorrowResource(ResourceType.Hud.ToString() + "/$Items/MultiRewardPreviewItem");
            _rankItemPref.gameObject.SetActive(false);
        }
        // Rows are created only on the first call, so a second SetData reuses the same objects
        // instead of adding more.
        if (m_RankObjList == null)
        {
            m_RankObjList = new List<GameObject>();
            for (int i = 0; i < m_TotalScrollItem; i++)
            {
                GameObject item = GameObject.Instantiate(_rankItemPref.gameObject);
                item.transform.parent = LoopScrollView.transform;
                item.transform.localPosition = Vector3.zero;
                item.transform.localScale = Vector3.one;
                m_RankObjList.Add(item);
            }
        }

        if (!_getOldPos)
        {
            _scrollViewOldPos = LoopScrollView.m_scrollView.transform.localPosition;
            _getOldPos = true;
        }

        LoopScrollView.Init();
        _loopItemsList = LoopScrollView.GetItemList<MultiRewardPreviewItem>();

        //取得可拖动节点
        foreach (var item in _loopItemsList)
        {
            // Each row gets the scroll view as its drag target, so dragging on a row scrolls the
            // list.
            item.GetComponent<UIDragScrollView>().scrollView = LoopScrollView.m_scrollView;
        }

        _UpdateUI();
        LoopScrollView.SetDelegate(this.OnItemChange);
    }

    public override void AddListener()
    {
        base.AddListener();
        BroadcastMsg.Instance.AddListener<int>(MSG_HUD.REFRESH_LOTTERY_INTEGRAL.ToString(), _RefreshRankItem2);
    }

    public override void ReleaseListener()
    {
        base.ReleaseListener();
        BroadcastMsg.Instance.ReleaseListener<int>(MSG_HUD.REFRESH_LOTTERY_INTEGRAL.ToString(), _RefreshRankItem2);
    }

    private void _UpdateUI()
    {
        _RefreshRankItem();
    }

    private void _RefreshRankItem2(int rewardID)
    {
        // Matches by the reward ID each row currently holds, so a row that has scrolled to another
        // reward is left alone.
        for (int i = 0, count = _loopItemsList.Count; i < count; i++)
        {
            if (_loopItemsList[i].IntegralRewardID == rewardID)
            {
                List<LotteryIntegralRewardItem> itemsList = m_IntegralContext.GetIntegralRewardsLst();
                for (int j = 0, count2 = itemsList.Count; j < count2; j++)
                {
                    if (itemsList[j].Id == rewardID)
                    {
                        _loopItemsList[i].Init(titleName, itemsList[j].Integral.ToString(), itemsList[j].Rewards, itemsList[j].Id, m_IntegralContext);
                    }
                }
            }
        }
    }

    private void _RefreshRankItem()
    {
        if (_integralRewardList == null || _integralRewardList.Count == 0)
        {
            return;
        }
        if (_loopItemsList == null || _loopItemsList.Count == 0)
        {
            return;
        }
        // Gives the loop view the full reward count, but only indices that have a pooled row are
        // filled here. For example, with 10 rewards and 6 rows, only indices 0 to 5 are set.
        LoopScrollView.UpdateListItem(_integralRewardList.Count);
        for (int i = 0, count = _integralRewardList.Count; i < count; i++)
        {
            if (i <= _loopItemsList.Count - 1)
            {
                _loopItemsList[i].Init(titleName, _integralRewardList[i].Integral.ToString(), _integralRewardList[i].Rewards, _integralRewardList[i].Id, m_IntegralContext);
            }
        }
        ReadyReposition(true);
    }

    /// <summary>
    /// Restores the saved scroll position and zeroes the panel's clip offset. With resetPosition it
    /// also resets the scroll view and asks the grid to reposition its children.
    /// </summary>
    void ReadyReposition(bool resetPosition)
    {
        m_grid.enabled = true;
        LoopScrollView.m_scrollView.transform.localPosition = _scrollViewOldPos;
        LoopScrollView.m_scrollView.GetComponent<UIPanel>().clipOffset = Vector2.zero;
        if (resetPosition)
        {
            LoopScrollView.m_scrollView.ResetPosition();
            m_grid.repositionNow = true;
        }
    }

    private void OnItemChange(GameObject scrollItem)
    {
        // The row's GameObject name is parsed as its data index, so a name that is not an integer
        // throws here. An index outside the list leaves the row unchanged.
        int itemIndex = int.Parse(scrollItem.name);
        if (_integralRewardList == null)
        {
            return;
        }
        for (int i = 0, count = _integralRewardList.Count; i < count; i++)
        {
            if (i == itemIndex)
            {
                scrollItem.GetComponent<MultiRewardPreviewItem>().Init(titleName, _integralRewardList[i].Integral.ToString(), _integralRewardList[i].Rewards, _integralRewardList[i].Id, m_IntegralContext);
            }
        }
    }
}
