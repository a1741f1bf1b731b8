/*
 * Shows the world boss rank reward screen with three tabs: single-day ranks, total ranks and
 * special awards. SetData receives two-entry lists from HudWorldBoss.OpenRankAwardView, with index
 * 0 for single day and 1 for total. Each entry pairs a rank list with reward lists that must be at
 * least as long. _currIndex picks which pair the looping scroll list shows through RankLst and
 * RankAwardLst. Tab 2 swaps to a fixed grid filled from the activity's SpecialAwardLst. The scroll
 * controller calls MaxCount, RefreshView and SortData as rows are recycled.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections.Generic;
using System;

/// <summary>
/// 世界boss界面
/// </summary>
public class HudWorldBossRankAward : HudBase, IScrollViewLoopAble
{
    public Sprite m_No1Sp;
    public Sprite m_No2Sp;
    public Sprite m_No3Sp;
    public Sprite m_Normal3Sp;

    public Sprite m_No1NumBgSp;
    public Sprite m_No2NumBgSp;
    public Sprite m_No3NumBgSp;

    public Sprite m_No1BgSp;
    public Sprite m_No2BgSp;
    public Sprite m_No3BgSp;
    public Sprite m_Normal3BgSp;

    public List<RankAwardShowItem> m_AllShowItemLst;
    public ScrollViewCtr m_ScrollViewCtr;
    public List<Transform> m_TransLst;
    public Transform m_ChooseLight;
    public GameObject m_NormalRankGridObj;
    public GameObject m_SpecialAwardGridObj;
    public List<AwardShowItem> m_SpecialAwardItemLst;

    /// <summary>
    /// 0 and 1 index into the lists passed to SetData; 2 selects the special award grid.
    /// </summary>
    private int _currIndex;

    private Vector4 _normalNoBorder = new Vector4(105f, 0f, 0f, 0f);

    public List<List<SimpleTuple<int, int>>> _aLLRanklst;
    private List<List<SimpleTuple<List<int>, List<int>>>> _allRankAwardLst;

    public int MaxCount
    {
        get
        {
            if (RankLst == null)
            {
                return 0;
            }

            return RankLst.Count;
        }
    }

    public Vector4 NormalNoBorder
    {
        get { return _normalNoBorder; }
    }

    public override void Init1()
    {
        base.Init1();
        foreach (var itemIconLbShow in m_AllShowItemLst)
        {
            itemIconLbShow.Init(this);
        }
        m_ScrollViewCtr.Init(this);
    }

    private List<SimpleTuple<int, int>> RankLst
    {
        get
        {
            return _aLLRanklst[_currIndex];
        }
    }

    private List<SimpleTuple<List<int>, List<int>>> RankAwardLst
    {
        get { return _allRankAwardLst[_currIndex]; }
    }

    /// <summary>
    /// Resets to the single-day tab and draws from the top.
    /// </summary>
    public void SetData(List<List<SimpleTuple<int, int>>> rankLst, List<List<SimpleTuple<List<int>, List<int>>>> rankAwardLst)
    {
        _aLLRanklst = rankLst;
        _allRankAwardLst = rankAwardLst;
        _currIndex = 0;
        RefreshView(0);
    }

    public void ShowRank1()
    {
        if (_currIndex == 0)
        {
            return;
        }

        m_ChooseLight.transform.parent = m_TransLst[0].transform;
        m_ChooseLight.transform.localPosition = Vector3.zero;
        m_ScrollViewCtr.m_CurrScrollView.ResetPosition();
        m_ScrollViewCtr.Reset();
        _currIndex = 0;
        _refreshGrid();
        RefreshView(0);
    }

    public void ShowRank2()
    {
        if (_currIndex == 1)
        {
            return;
        }
        m_ChooseLight.transform.parent = m_TransLst[1].transform;
        m_ChooseLight.transform.localPosition = Vector3.zero;
        m_ScrollViewCtr.m_CurrScrollView.ResetPosition();
        m_ScrollViewCtr.Reset();
        _currIndex = 1;
        _refreshGrid();
        RefreshView(0);
    }

    /// <summary>
    /// Unlike the rank tabs, this tab does not reset the scroll controller or call RefreshView; it
    /// fills the fixed grid instead.
    /// </summary>
    public void ShowSpecialAward()
    {
        if (_currIndex == 2)
        {
            return;
        }
        m_ChooseLight.transform.parent = m_TransLst[2].transform;
        m_ChooseLight.transform.localPosition = Vector3.zero;
        m_ScrollViewCtr.m_CurrScrollView.ResetPosition();
        _currIndex = 2;
        _refreshGrid();
        _showSpecialGrid();
    }

    /// <summary>
    /// Fills one award item per entry of m_SpecialAwardItemLst, so SpecialAwardLst needs at least
    /// that many entries.
    /// </summary>
    private void _showSpecialGrid()
    {
        for (int i = 0; i < m_SpecialAwardItemLst.Count; i++)
        {
            m_SpecialAwardItemLst[i].SetData(Singleton<ProxyWorldBoss>.Instance.WorldBossActivity.SpecialAwardLst[i].Item1, Singleton<ProxyWorldBoss>.Instance.WorldBossActivity.SpecialAwardLst[i].Item2);
        }
    }

    /// <summary>
    /// The rank tabs 0 and 1 share the scrolling grid; tab 2 shows the special award grid.
    /// </summary>
    private void _refreshGrid()
    {
        if (_currIndex < 2)
        {
            m_NormalRankGridObj.SetActive(true);
            m_SpecialAwardGridObj.SetActive(false);
        }
        else
        {
            m_NormalRankGridObj.SetActive(false);
            m_SpecialAwardGridObj.SetActive(true);
        }
    }

    public void ShowRank3()
    {
        
    }

    /// <summary>
    /// Same paging as HudWorldBoss.RefreshView: item k shows rank row startIndex plus k with its
    /// reward, and items past the list's end are hidden.
    /// </summary>
    public void RefreshView(int index)
    {
        var startIndex = index * m_ScrollViewCtr.m_GridXCount;
        for (int i = startIndex; i < m_AllShowItemLst.Count + startIndex; i++)
        {
            if (!m_AllShowItemLst[i - startIndex].gameObject.activeSelf)
            {
                m_AllShowItemLst[i - startIndex].gameObject.SetActive(true);
            }

            if (i >= RankLst.Count)
            {
                break;
            }

            m_AllShowItemLst[i - startIndex].SetData(RankLst[i], RankAwardLst[i]);
        }

        for (int i = Math.Max(0, RankLst.Count - startIndex); i < m_AllShowItemLst.Count; i++)
        {
            m_AllShowItemLst[i].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Rotates the pool by one grid line, forward when result is 1 and backward otherwise.
    /// </summary>
    public void SortData(int result)
    {
        RankAwardShowItem item = null;
        if (result == 1)
        {
            for (int i = 0; i < m_ScrollViewCtr.m_GridXCount; i++)
            {
                item = m_AllShowItemLst[0];
                m_AllShowItemLst.Remove(item);
                m_AllShowItemLst.Add(item);
            }
        }
        else
        {
            for (int i = 0; i < m_ScrollViewCtr.m_GridXCount; i++)
            {
                item = m_AllShowItemLst[m_AllShowItemLst.Count - 1];

                m_AllShowItemLst.Remove(item);
                m_AllShowItemLst.Insert(0, item);
            }
        }
    }

    public override void Invoke_Close()
    {
        base.Invoke_Close();
    }
}
