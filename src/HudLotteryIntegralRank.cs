/*
 * Shows the lottery points leaderboard. Init1 sends a rank request, and the success callback reads
 * the rank data from the lottery manager singleton, builds the scroll rows once and fills them. A
 * loop scroll view reuses a fixed pool of rows, so only as many rows as the pool holds are filled
 * directly; the rest are filled by OnItemChange as the view scrolls. The player's own rank is
 * shown separately in m_MyRankItem, using login user info. The scroll view's first local position
 * is kept and restored on every refresh, so the list starts from the same place each time.
 */
using System.Collections.Generic;
using UnityEngine;

public class HudLotteryIntegralRank:HudBase
{
    public LoopScrollView LoopScrollView;
    public UIGrid m_grid;
    public LotteryIntegralRankItem m_MyRankItem;

    /// <summary>
    /// Number of row objects cloned from the prefab; they are made once and reused on later
    /// refreshes.
    /// </summary>
    private int m_TotalScrollItem = 10;
    private GameObject _rankItemPref;
    private List<GameObject> m_RankObjList;
    private Vector3 _scrollViewOldPos;
    private bool _getOldPos;

    private List<LotteryIntegralRankItem> _loopItemsList;
    private RecGetLotteryRankInfo _rankData;

    public override void Init1()
    {
        base.Init1();
        ReqWeb();
    }
    public override void ReqWeb()
    {
        base.ReqWeb();
        var req = new ReqGetLotteryRankInfo();
        AddReq(req);
        HttpRequest();
    }

    public override void RequestSuccessCallback()
    {
        _OnGetRankData();
    }

    private void _OnGetRankData()
    {
        _rankData = Singleton<HuoDongLotteryManager>.Instance.m_LotteryIntegralRankData;
        // The prefab and the row pool are created only on the first response; a later refresh
        // reuses both.
        if (_rankItemPref == null)
        {
            GameObject pref= Singleton<PoolManager>.Instance.BorrowResource(ResourceType.Hud
                +"/$Items/LotteryIntegralRankItem");
            _rankItemPref = pref;
            _rankItemPref.gameObject.SetActive(false);
        }
        if (m_RankObjList == null)
        {
            m_RankObjList = new List<GameObject>();
            for (int _i = 0; _i < m_TotalScrollItem; _i++)
            {
                var refitem = GameObject.Instantiate(_rankItemPref.gameObject);

                refitem.transform.parent = LoopScrollView.transform;
                refitem.transform.localPosition = Vector3.zero;
                refitem.transform.localScale = Vector3.one;
                m_RankObjList.Add(refitem);
            }
        }

        // The scroll view position is recorded only once, before any refresh moves it, so
        // ReadyReposition always returns to the same origin.
        if (!_getOldPos)
        {
            _scrollViewOldPos=LoopScrollView.m_scrollView.transform.localPosition;
            _getOldPos = true;
        }

        LoopScrollView.Init(false);
        _loopItemsList = LoopScrollView.GetItemList<LotteryIntegralRankItem>();

        foreach (var item in _loopItemsList)
        {
            item.GetComponent<UIDragScrollView>().scrollView = LoopScrollView.m_scrollView;
        }

        _UpdateUI();
        // The change callback is attached only after the first fill.
        LoopScrollView.SetDelegate(OnItemChange, null);
    }

    private void _UpdateUI()
    {
        _RefreshRankItem();
        _RefreshMyRank();
    }
    private void _RefreshRankItem()
    {
        // An empty rank list leaves every row and the scroll position untouched.
        if (_rankData.rankList.Count == 0)
        {
            return;
        }
        if (_loopItemsList == null)
        {
            return;
        }
        LoopScrollView.UpdateListItem(_rankData.rankList.Count);

        // Only rows held by the pool are filled here. With 25 ranks and 10 pooled rows, rows 0 to
        // 9 get ranks 0 to 9, and the rest wait for OnItemChange.
        for (int _i = 0, iMax = _rankData.rankList.Count; _i < iMax; _i++)
        {
            if (_i<= _loopItemsList.Count-1)
            {
                _loopItemsList[_i].Init(_rankData.rankList[_i]);
            }
          
        }
        ReadyReposition(true);
    }

    private void _RefreshMyRank()
    {
        m_MyRankItem.Init(_rankData.myRank, Common.GetShowNickName(ProxyUser.Instance.NickName),
            ProxyUser.Instance.RecLogin.UserInfo.HuoDongLotteryInfo.LotteryIntegral);
    }

    private void ReadyReposition(bool resetPosition)
    {
        // Position and clip offset are restored before ResetPosition, so the reset starts from the
        // original layout rather than the scrolled one.
        m_grid.enabled = true;
        LoopScrollView.m_scrollView.transform.localPosition = _scrollViewOldPos;
        LoopScrollView.m_scrollView.GetComponent<UIPanel>().clipOffset = Vector2.zero;
        if (resetPosition)
        {
            LoopScrollView.m_scrollView.ResetPosition();
            m_grid.repositionNow = true;
        }
    }

    /// <summary>
    /// 改变Scroll列表项时回调
    /// </summary>
    /// <param name="scrollItem"></param>
    private void OnItemChange(GameObject scrollItem)
    {
        // The row's object name carries its data index, so it must parse as an integer or
        // int.Parse throws. An index past the end of the rank list leaves the row unchanged.
        int index =int.Parse( scrollItem.name);
        if (_rankData==null)
        {
            return;
        }
        for (int _i = 0, iMax = _rankData.rankList.Count; _i < iMax; _i++)
        {
            if (_i==index)
            {
                scrollItem.GetComponent<LotteryIntegralRankItem>().Init(_rankData.rankList[_i]);
            }
        }
    }
}
