/*
 * Shows a single-charge activity. InitData stores the activity, Init names the tab after it, and
 * SetData fills the time, title and description labels, then sorts the reward tiers and draws
 * them. Each tier is one SingleChargeItem row, built once from a loaded prefab and stacked
 * vertically under m_ItemsRoot. OnGetRewards and OnBuySuccess re-sort and redraw, so a tier's
 * position follows its current claim state. InitData must run first, or Init skips the title and
 * SetData stops after the base step.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/**
 * 单笔充值活动
 */
public sealed class HuoDongSingleChargePanel : HuoDongSecondPanel
{
    public UILabel HuoDongTimeLbl;          // 活动时间
    public UILabel m_TitleLbl;              // 活动标题
    public UILabel HuoDongDescribe;         // 活动描述
    public Transform m_ItemsRoot;

    private SingleChargeActivity m_SingleChargeAct;
    private SingleChargeItem m_SingleChargeItemObj;
    private List<SingleChargeItem> m_SingleChargeItemLst;
    /// <summary>
    /// Vertical spacing between rows in local units: row i sits at y = -i * 95, so the third row (i
    /// = 2) lands at -190.
    /// </summary>
    private int m_CellHeight = 95;

    public override void Init(HudHuoDongBase manager)
    {
        base.Init(manager);

        // Only set when InitData has already run; otherwise the tab keeps its previous title.
        if(m_SingleChargeAct != null )
        {
            Manager.SetTabTitle(_huoDongType, m_SingleChargeAct.ActivityInfo.Title);
        }
    }

    public override void InitData(ActivityBase act) 
    {
        m_SingleChargeAct = act as SingleChargeActivity;
    }

    public override bool FilterActivity()
    {
        // With no activity supplied this reports true; otherwise the activity's own filter
        // decides.
        if (m_SingleChargeAct == null)
            return true;
        return m_SingleChargeAct.FilterActivity();
    }

    public override void AddListener()
    {
        base.AddListener();
    }
    public override void ReleaseListener()
    {
        base.ReleaseListener();
    }

    // 排序回调
    private int _CompareFunc_ChargeItem(SingleChargeItemInfo lhs, SingleChargeItemInfo rhs)
    {
        // States are read from the manager on every comparison, so the order reflects the live
        // state at sort time.
        SingleChargeItemState lhsState = Singleton<HuoDongSingleChargeManager>.Instance.GetSingleChargeItemState(lhs);
        SingleChargeItemState rhsState = Singleton<HuoDongSingleChargeManager>.Instance.GetSingleChargeItemState(rhs);

        // Rows in state Get come first, then Enough, then all others, each group ascending by ID.
        // Example: C(ID 9, Get), D(ID 3, Get), A(ID 5, Enough) and B(ID 2, other) sort as D, C, A,
        // B.
        if (lhsState == SingleChargeItemState.Get && rhsState != SingleChargeItemState.Get)
        {
            return -1;
        }
        else if (lhsState != SingleChargeItemState.Get && rhsState == SingleChargeItemState.Get)
        {
            return 1;
        }
        else if (lhsState == SingleChargeItemState.Get && rhsState == SingleChargeItemState.Get)
        {
            return lhs.ID.CompareTo(rhs.ID);
        }

        if (lhsState == SingleChargeItemState.Enough && rhsState != SingleChargeItemState.Enough)
        {
            return -1;
        }
        else if (lhsState != SingleChargeItemState.Enough && rhsState == SingleChargeItemState.Enough)
        {
            return 1;
        }
        else if (lhsState == SingleChargeItemState.Enough && rhsState == SingleChargeItemState.Enough)
        {
            return lhs.ID.CompareTo(rhs.ID);
        }

        return lhs.ID.CompareTo(rhs.ID);
    }

    public void OnGetRewards()
    {
        m_SingleChargeAct.SingleChargeList.Sort(_CompareFunc_ChargeItem);

        _UpdateUI();
    }

    public void OnBuySuccess()
    {
        m_SingleChargeAct.SingleChargeList.Sort(_CompareFunc_ChargeItem);

        _UpdateUI();
    }

    // 设置数据
    public override void SetData()
    {
        base.SetData();
        if (m_SingleChargeAct == null)
            return;

        // 设置活动时间
        DateTime start = Convert.ToDateTime(m_SingleChargeAct.ActivityInfo.StartTime);
        // Convert.ToDateTime throws a FormatException if either string does not parse as a date.
        DateTime end = Convert.ToDateTime(m_SingleChargeAct.ActivityInfo.EndTime);
        HuoDongTimeLbl.text = Singleton<HuoDongManager>.Instance.FormatTimeUI(start, end,true,"活动时间");
        // 设置活动标题
        m_TitleLbl.text = m_SingleChargeAct.ActivityInfo.Title;
        // 设置活动描述
        HuoDongDescribe.text = m_SingleChargeAct.ActivityInfo.Description;

        m_SingleChargeAct.SingleChargeList.Sort(_CompareFunc_ChargeItem);
        _UpdateUI();
    }

    // 刷新面板
    private void _UpdateUI()
    {
        if (m_SingleChargeItemObj == null)
        {
            m_SingleChargeItemLst = new List<SingleChargeItem>();
            // First call only: loads the row prefab and creates one row per tier, so the row count
            // is fixed by the list size at that moment.
            m_SingleChargeItemObj = (GameRunningData.Instance.Load(ResourceType.Hud + "/$Items/SingleChargeItem", CacheResType.None) as GameObject).GetComponent<SingleChargeItem>();

            int cnt = m_SingleChargeAct.SingleChargeList.Count;
            for (int i = 0; i < cnt; ++i)
            {
                SingleChargeItem item = GameObject.Instantiate(m_SingleChargeItemObj); ;
                item.transform.parent = m_ItemsRoot;
                item.transform.localScale = Vector3.one;
                m_SingleChargeItemLst.Add(item);
            }
        }

        int leng = m_SingleChargeItemLst.Count;
        for (int i = 0; i < leng; ++i)
        {
            m_SingleChargeItemLst[i].transform.localPosition = new Vector3(0f, -i * m_CellHeight, 0f);
            // Row i shows the i-th entry of the freshly sorted list and is handed this panel.
            m_SingleChargeItemLst[i].Init(m_SingleChargeAct.SingleChargeList[i], this);
        }
    }
}
