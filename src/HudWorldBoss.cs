/*
 * Runs the world boss screen: a looping scroll list of players ranked by damage, with tabs for
 * today's and the total ranking, the player's own rank and damage, the boss health bar, a
 * countdown to the 22:00 close, and the next challenge's cost. Init1 sets up the row items and
 * scroll controller, then ReqWeb fetches the ranking. On success, _ReqSuccessInit opens today's
 * tab and starts two timers: one re-requests the ranking and one requests the last minute's damage
 * list. Rank data is read from the ProxyWorldBoss singleton, whose broadcast handler stores each
 * ranking reply. Invoke_Close sets the view to None so pending request callbacks stop
 * rescheduling, and it stops both timers.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections.Generic;
using Broadcast;
using System;
using LitJson;

/// <summary>
/// 世界boss界面
/// </summary>
public class HudWorldBoss : HudBase, IScrollViewLoopAble
{
    /// <summary>
    /// These sprites are not read in this class itself; each WorldBossRankItem is given this hud
    /// through Init in Init1.
    /// </summary>
    public Sprite m_No1Sp;
    public Sprite m_No2Sp;
    public Sprite m_No3Sp;
    public Sprite m_NormalSp;

    public Sprite m_No1NumBgSp;
    public Sprite m_No2NumBgSp;
    public Sprite m_No3NumBgSp;

    public Sprite m_No1BgSp;
    public Sprite m_No2BgSp;
    public Sprite m_No3BgSp;
    public Sprite m_Normal3BgSp;

    /// <summary>
    /// Pooled row items reused by the looping scroll view; SortData rotates this list so its order
    /// keeps matching the rows' on-screen order.
    /// </summary>
    public List<WorldBossRankItem> m_AllRankShowItem;
    public ScrollViewCtr m_ScrollViewCtr;
    public UILabel m_MyRank;
    public UILabel m_MyDps;
    public WBChooseBattleCardsPanel m_ChooseBattleCardsPanel;
    public WorldBossShowPanel m_WorldBossShowPanel;
    public GameObject m_RulesPanel;

    public Transform m_CurrDayRankBtn;
    public Transform m_TotolRankBtn;
    public Transform m_ChooseLightTrans;

    #region 定时器

    /// <summary>
    /// Drives the periodic ranking refresh; _refresh and the failure handler in _refreshRankView
    /// replace it with a fresh timer each cycle.
    /// </summary>
    private NewTimer _timer;

    /// <summary>
    /// First fires after a delay of 3, then _getDamageLstCallBack re-arms it with 30 each time it
    /// runs.
    /// </summary>
    private NewTimer _reqDamageTimer;

    #endregion

    #region 挑战花费相关

    public GameObject m_CostFreeBtn;
    public GameObject m_CostBtn;
    public UILabel m_CostLb;

    #endregion

    #region 底部相关

    public UISlider m_BossBlood;
    public UILabel m_LastTimeLb;

    #endregion

    #region 散消息相关帮助

    /// <summary>
    /// Holds each ranking reply caught by this hud's own listener; the display reads the proxy's
    /// copy through CurrRecWorldBossMsg instead.
    /// </summary>
    private RecWorldBossRankBossBloodKiller _currRecWorldBossMsg;

    #endregion

    #region 拑制时间相关

    /// <summary>
    /// Time of day of the close, parsed once in Init1; Update subtracts the current server time of
    /// day from it.
    /// </summary>
    private TimeSpan _endTime;
    private TimeSpan _currTime;
    private Vector4 _normalNoBorder = new Vector4(10f, 10f, 10f, 10f);

    #endregion

    /// <summary>
    /// None means no tab is shown or the hud has closed; the request callbacks check for None so
    /// polling stops after Invoke_Close.
    /// </summary>
    private WorldBossRankType _currView = WorldBossRankType.None;

    /// <summary>
    /// Row count the scroll controller loops over; if the selected rank list is null it falls back
    /// to the grid's row count m_GridYCount.
    /// </summary>
    public int MaxCount
    {
        get
        {
            if (CurrRankLst == null)
            {
                return m_ScrollViewCtr.m_GridYCount;
            }

            return CurrRankLst.Count;
        }
    }

    public Vector4 NormalNoBorder
    {
        get { return _normalNoBorder; }
    }

    /// <summary>
    /// Today's list for the CurrDay tab, otherwise the total list, which is also used while the
    /// view is None.
    /// </summary>
    public List<PlayerDamageRankInfo> CurrRankLst
    {
        get
        {
            if (_currView == WorldBossRankType.CurrDay)
            {
                return Singleton<ProxyWorldBoss>.Instance.CurrRecWorldBossMsg.m_CurrDayRankLst;
            }
            return Singleton<ProxyWorldBoss>.Instance.CurrRecWorldBossMsg.m_TotolRankLst;
        }
    }

    public RecWorldBossRankBossBloodKiller CurrRecWorldBossMsg
    {
        get { return Singleton<ProxyWorldBoss>.Instance.CurrRecWorldBossMsg; }
    }

    /// <summary>
    /// Row items are initialised and hidden before the scroll controller is set up, and ReqWeb runs
    /// last so the reply finds the view ready.
    /// </summary>
    public override void Init1()
    {
        base.Init1();
        HideHud();
        _timer = TimerMgr.Instance.GetNewTimer(true);
        _reqDamageTimer = TimerMgr.Instance.GetNewTimer(true);
        foreach (var worldBossRankItem in m_AllRankShowItem)
        {
            worldBossRankItem.Init(this);
            worldBossRankItem.gameObject.SetActive(false);
        }
        m_ScrollViewCtr.Init(this);
        // DateTime.Parse on "22:00" gives today's date at that hour, and TimeOfDay keeps only
        // 22:00:00, matching ProxyWorldBoss.EndTime.
        _endTime = DateTime.Parse("22:00").TimeOfDay;

        _initAffixShow();

        m_WorldBossShowPanel.RefeshBoss();

        // Outside opening hours Update returns early, so this text stays on the label instead of a
        // countdown.
        if (!Singleton<ProxyWorldBoss>.Instance.IsInOpenTime())
        {
            m_LastTimeLb.text = "活动未开启";
        }
        
        ReqWeb();
    }

    /// <summary>
    /// If the initial load fails, the hud closes itself and clicks are re-enabled.
    /// </summary>
    public override void RequestFailedCallback(int errorResult)
    {
        base.RequestFailedCallback(errorResult);
        HudManager.Instance.CloseHud(HudType, false);
        ClickIntervalManager.Instance.EnableClick();
    }

    public override void Init()
    {
        base.Init();
    }

    public override void ReqWeb()
    {
        base.ReqWeb();
        var req = new ReqWorldBossRankBossBloodKiller();
        req.m_BossId = Singleton<ProxyWorldBoss>.Instance.WorldBossActivity.m_BossId;
        AddReq(req);
        // The success callback is attached before HttpRequest sends the request.
        req.ReqSuccessCallback += _ReqSuccessInit;

        HttpRequest();
    }

    public override void RequestSuccessCallback()
    {
        base.RequestSuccessCallback();
    }

    /// <summary>
    /// Runs once after the first ranking reply. If the stored last login time falls on another day,
    /// the daily challenge count m_Num is reset to 1, copied into the login data and flagged for
    /// saving. The cost button then reflects the reset count.
    /// </summary>
    private void _ReqSuccessInit()
    {
        OpenCurrDayRankView();
        _timer.Init(5, _refreshViewCallBack, false, false);
        _timer.TimerStart();

        _reqDamageTimer.Init(3, _getDamageLstCallBack, false, false);
        _reqDamageTimer.TimerStart();

        var myInfo = ProxyUser.Instance.RecLogin.UserInfo.m_WorldBossInfo;
        if (Common.IsAnotherDay(myInfo.m_LastLoginTime))
        {
            myInfo.m_LastLoginTime = ServerTime.Instance.GetTime(true).ToString();
            myInfo.m_Num = 1;
            WebServerMonitor.Instance.LoginData.UserInfo.m_WorldBossInfo = myInfo;
            WebServerMonitor.Instance.SaveLoginMsgPerFrame = true;
            Debug.LogError("重置世界Boss挑战次数->>>>>");
        }

        _refreshCostBtn();
    }

    /// <summary>
    /// Sends the damage request without callbacks of its own, then re-arms the timer with 30 so the
    /// request repeats until the timer is ended.
    /// </summary>
    private void _getDamageLstCallBack()
    {
        var req = new ReqWorldBossLastestOneMinDamageLst();
        req.m_BossId = Singleton<ProxyWorldBoss>.Instance.WorldBossActivity.m_BossId;
        req.HttpRequest();
        _reqDamageTimer.Init(30, _getDamageLstCallBack, false, true);
        _reqDamageTimer.TimerStart();
    }

    public override void AddListener()
    {
        base.AddListener();
        BroadcastMsg.Instance.AddListener(WEB_MSG_TYPE.REQ_WORLDBOSS_RANK_BOSSBLOOD_KILLER.ToString(), _refreshRankLst);
        m_ChooseBattleCardsPanel.AddListener();
        m_WorldBossShowPanel.AddListener();
    }

    public override void ReleaseListener()
    {
        base.ReleaseListener();
        BroadcastMsg.Instance.ReleaseListener(WEB_MSG_TYPE.REQ_WORLDBOSS_RANK_BOSSBLOOD_KILLER.ToString(), _refreshRankLst);
        m_ChooseBattleCardsPanel.RemoveListener();
        m_WorldBossShowPanel.RemoveListener();
    }
    private void _refreshRankLst(RecWebBase rec)
    {
        _currRecWorldBossMsg = rec as RecWorldBossRankBossBloodKiller;
    }

    /// <summary>
    /// 初始化显示词缀
    /// </summary>
    private void _initAffixShow()
    {
        m_WorldBossShowPanel.ShowAffix();
    }

    /// <summary>
    /// 刷新挑战花费地方
    /// </summary>
    private void _refreshCostBtn()
    {
        var myInfo = ProxyUser.Instance.RecLogin.UserInfo.m_WorldBossInfo;
        var cost = DataManager.GetObject(DataManager.WorldBossChallengeCostData, myInfo.m_Num);
        if (cost.Cost == 0)
        {
            m_CostFreeBtn.gameObject.SetActive(true);
            m_CostBtn.gameObject.SetActive(false);
        }
        else
        {
            m_CostFreeBtn.gameObject.SetActive(false);
            m_CostBtn.gameObject.SetActive(true);
            m_CostLb.text = cost.Cost.ToString();
        }
    }

    /// <summary>
    /// During opening hours, writes the time left every frame; for example, a server time of
    /// 20:15:30 gives 22:00:00 minus 20:15:30, shown as 01:44:30.
    /// </summary>
    private void Update()
    {
        if (!Singleton<ProxyWorldBoss>.Instance.IsInOpenTime())
        {
            return;
        }
        _currTime = ServerTime.Instance.GetTime(true).TimeOfDay;

        var last = _endTime - _currTime;
        m_LastTimeLb.text = string.Format("{0:00}:{1:00}:{2:00}", last.Hours, last.Minutes, last.Seconds);
    }

    /// <summary>
    /// 刷新排行榜
    /// </summary>
    private void _refreshViewCallBack()
    {
        _refreshRankView();
    }

    /// <summary>
    /// Called after a ranking reply succeeds: it schedules the next refresh after a delay of 8,
    /// then scrolls back to the top and redraws the rows from index 0 and the player's own rank.
    /// </summary>
    private void _refresh()
    {
        _timer = TimerMgr.Instance.GetNewTimer(false);
        _timer.Init(8, _refreshViewCallBack, false, true);
        _timer.TimerStart();

        m_ScrollViewCtr.m_CurrScrollView.ResetPosition();
        m_ScrollViewCtr.Reset();
        RefreshView(0);
        _refreshMyRankView();
    }

    /// <summary>
    /// 刷新排行榜
    /// </summary>
    private void _refreshRankView()
    {
        var req = new ReqWorldBossRankBossBloodKiller();
        req.m_BossId = Singleton<ProxyWorldBoss>.Instance.WorldBossActivity.m_BossId;
        req.ReqSuccessCallback = () =>
        {
            if (_currView == WorldBossRankType.None)
            {
                return;
            }
            _refresh();
        };
        req.ReqFailedCallback = (o) => {
            if (_currView == WorldBossRankType.None)
            {
                return;
            }
            _timer = TimerMgr.Instance.GetNewTimer(false);
            _timer.Init(8, _refreshViewCallBack, false, true);
            _timer.TimerStart();
        };
        req.HttpRequest();
    }

    /// <summary>
    /// Returns early if this tab is already shown. Because _currView starts as None, the first call
    /// from _ReqSuccessInit always draws. The highlight is moved under the tab button and the
    /// scroll is reset before redrawing.
    /// </summary>
    public void OpenCurrDayRankView()
    {
        if (_currView == WorldBossRankType.CurrDay)
        {
            return;
        }
        m_ChooseLightTrans.transform.parent = m_CurrDayRankBtn;
        m_ChooseLightTrans.transform.localPosition = Vector3.zero;
        _currView = WorldBossRankType.CurrDay;
        m_ScrollViewCtr.m_CurrScrollView.ResetPosition();
        m_ScrollViewCtr.Reset();
        _refreshMyRankView();
        RefreshView(0);
    }

    /// <summary>
    /// Same steps as OpenCurrDayRankView, for the total ranking.
    /// </summary>
    public void OpenTotolRankView()
    {
        if (_currView == WorldBossRankType.Totol)
        {
            return;
        }
        m_ChooseLightTrans.transform.parent = m_TotolRankBtn;
        m_ChooseLightTrans.transform.localPosition = Vector3.zero;
        _currView = WorldBossRankType.Totol;
        m_ScrollViewCtr.m_CurrScrollView.ResetPosition();
        m_ScrollViewCtr.Reset();
        _refreshMyRankView();
        RefreshView(0);
    }

    /// <summary>
    /// A rank of 0 or below shows as not ranked. The health bar is current health over the
    /// activity's full health; for example, 2500 of 10000 gives 0.25. Health of 0 or below clamps
    /// the bar to 0 and shows the boss-killed tip.
    /// </summary>
    private void _refreshMyRankView()
    {
        if (CurrRecWorldBossMsg == null)
        {
            return;
        }

        if (_currView == WorldBossRankType.CurrDay)
        {
            m_MyRank.text = CurrRecWorldBossMsg.m_MyCurrDayRank.ToString();
            m_MyDps.text = CurrRecWorldBossMsg.m_MyCurrDayDamage.ToString();
            if (CurrRecWorldBossMsg.m_MyCurrDayRank<=0)
            {
                m_MyRank.text = "未上榜";
            }
        }
        else
        {
            m_MyRank.text = CurrRecWorldBossMsg.m_MyTotolRank.ToString();
            m_MyDps.text = CurrRecWorldBossMsg.m_MyTotolDamage.ToString();
            if (CurrRecWorldBossMsg.m_MyTotolRank <= 0)
            {
                m_MyRank.text = "未上榜";
            }
        }
        m_BossBlood.value = CurrRecWorldBossMsg.m_BossCurrBlood/(float)Singleton<ProxyWorldBoss>.Instance.WorldBossActivity.m_BossBlood;
        Debug.LogError("BoSS当前血量->>>>>>" + CurrRecWorldBossMsg.m_BossCurrBlood + "/" + Singleton<ProxyWorldBoss>.Instance.WorldBossActivity.m_BossBlood);
        if (CurrRecWorldBossMsg.m_BossCurrBlood <= 0)
        {
            m_BossBlood.value = 0;
        }
        m_WorldBossShowPanel.ShowBossSkilledTips(CurrRecWorldBossMsg.m_BossCurrBlood <= 0);
    }

    /// <summary>
    /// index is the first visible grid line, and startIndex is index times m_GridXCount. For
    /// example, with 1 column, 10 items, index 3 and 12 ranks, items 0 to 8 get ranks 3 to 11, and
    /// the loop breaks at i 12. The second loop then hides items from 12 minus 3, which is 9, to
    /// the end. If startIndex passes the list's end, every item is hidden.
    /// </summary>
    public  void RefreshView(int index)
    {
        var startIndex = index * m_ScrollViewCtr.m_GridXCount;
        for (int i = startIndex; i < m_AllRankShowItem.Count + startIndex; i++)
        {
            if (!m_AllRankShowItem[i - startIndex].gameObject.activeSelf)
            {
                m_AllRankShowItem[i - startIndex].gameObject.SetActive(true);
            }

            if (i >= CurrRankLst.Count)
            {
                break;
            }

            m_AllRankShowItem[i - startIndex].SetData(
                CurrRankLst[i].m_PlayerRank,
                CurrRankLst[i].m_PlayerName,
                CurrRankLst[i].m_PlayerDamage);
        }

        for (int i = Math.Max(CurrRankLst.Count - startIndex, 0); i < m_AllRankShowItem.Count; i++)
        {
            m_AllRankShowItem[i].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Rotates the pool by one grid line of m_GridXCount items to follow the scroll. With result 1,
    /// the first items move to the end; otherwise the last items move to the front. For example,
    /// with 2 columns, [a,b,c,d] becomes [c,d,a,b].
    /// </summary>
    public  void SortData(int result)
    {
        WorldBossRankItem item = null;
        if (result == 1)
        {
            for (int i = 0; i < m_ScrollViewCtr.m_GridXCount; i++)
            {
                item = m_AllRankShowItem[0];
                m_AllRankShowItem.Remove(item);
                m_AllRankShowItem.Add(item);
            }
        }
        else
        {
            for (int i = 0; i < m_ScrollViewCtr.m_GridXCount; i++)
            {
                item = m_AllRankShowItem[m_AllRankShowItem.Count - 1];

                m_AllRankShowItem.Remove(item);
                m_AllRankShowItem.Insert(0, item);
            }
        }
    }

    #region 按键

    public void OpenRulesPanel()
    {
        m_RulesPanel.gameObject.SetActive(true);
    }

    public void CloseRulesPanel()
    {
        m_RulesPanel.gameObject.SetActive(false);
    }
    
    /// <summary>
    /// Index 0 of both lists is the single-day award and index 1 is the total award, matching the
    /// tab indexes in HudWorldBossRankAward.
    /// </summary>
    public void OpenRankAwardView()
    {
        var hud = HudManager.Instance.OpenHud(HudType.HudWorldBossRankAward) as HudWorldBossRankAward;
        List<List<SimpleTuple<int, int>>> rankLst = null;
        List<List<SimpleTuple<List<int>, List<int>>>> rankAwardLst = null;
        rankLst = new List<List<SimpleTuple<int, int>>>
        {
            Singleton<ProxyWorldBoss>.Instance.WorldBossActivity.SingleDayRankAward.m_RankLst,
            Singleton<ProxyWorldBoss>.Instance.WorldBossActivity.TotolRankAward.m_RankLst,
        };
        rankAwardLst = new List<List<SimpleTuple<List<int>, List<int>>>>
        {
            Singleton<ProxyWorldBoss>.Instance.WorldBossActivity.SingleDayRankAward.m_RewardLst,
            Singleton<ProxyWorldBoss>.Instance.WorldBossActivity.TotolRankAward.m_RewardLst,
        };

        hud.SetData(rankLst, rankAwardLst);
    }

    /// <summary>
    /// In test config the panel opens at once. Otherwise the ranking is fetched first, so the
    /// boss-health check in _realOpenChooseBattleCardsPanel sees current data.
    /// </summary>
    public void OpenChooseBattleCardsPanel()
    {
        if (ConfigManager.Instance.m_IsWorldBossTest)
        {
            _realOpenChooseBattleCardsPanel();
        }
        else
        {
            var req = new ReqWorldBossRankBossBloodKiller();
            req.m_BossId = Singleton<ProxyWorldBoss>.Instance.WorldBossActivity.m_BossId;
            req.ReqSuccessCallback = _realOpenChooseBattleCardsPanel;
            req.ReqFailedCallback = (o) =>
            {
                HudTips.Instance.PlayTip("网络连接错误，请重试", 1, 0, false);
            };
            req.HttpRequest();
        }
    }

    /// <summary>
    /// Refuses outside opening hours or once boss health is 0 or below. If the player has no card
    /// list for this level id, an empty one is created, copied into the login data and flagged for
    /// saving, then that list is given to the panel.
    /// </summary>
    private void _realOpenChooseBattleCardsPanel()
    {
        if (!Singleton<ProxyWorldBoss>.Instance.IsInOpenTime())
        {
            HudTips.Instance.PlayTip("未在挑战时间内", 1, 0, false);
            return;
        }
        if (Singleton<ProxyWorldBoss>.Instance.CurrRecWorldBossMsg.m_BossCurrBlood <= 0)
        {
            HudTips.Instance.PlayTip("Boss已被击败", 1, 0, false);
            return;
        }
        m_ChooseBattleCardsPanel.gameObject.SetActive(true);
        if (!ProxyUser.Instance.RecLogin.UserInfo.m_WorldBosBattleCardDic.ContainsKey(Singleton<ProxyWorldBoss>.Instance.WorldBossActivity.m_LevelId))
        {
            ProxyUser.Instance.RecLogin.UserInfo.m_WorldBosBattleCardDic.Add(Singleton<ProxyWorldBoss>.Instance.WorldBossActivity.m_LevelId, new List<int>());
            WebServerMonitor.Instance.LoginData.UserInfo.m_WorldBosBattleCardDic = ProxyUser.Instance.RecLogin.UserInfo.m_WorldBosBattleCardDic;
            WebServerMonitor.Instance.SaveLoginMsgPerFrame = true;
        }
        m_ChooseBattleCardsPanel.SetData(ProxyUser.Instance.RecLogin.UserInfo.m_WorldBosBattleCardDic[Singleton<ProxyWorldBoss>.Instance.WorldBossActivity.m_LevelId]);
    }

    #endregion

    /// <summary>
    /// Setting None first makes in-flight ranking callbacks return without starting a new _timer.
    /// </summary>
    public override void Invoke_Close()
    {
        _currView = WorldBossRankType.None;
        if (_timer != null)
        {
            _timer.EndEmergency();
            _timer.IsLocked = false;
        }
        if (_reqDamageTimer != null)
        {
            _reqDamageTimer.IsLocked = false;
            _reqDamageTimer.EndEmergency();
        }
        m_WorldBossShowPanel.Close();
        base.Invoke_Close();
    }

    /// <summary>
    /// Repeats the timer cleanup for when the hud is destroyed without Invoke_Close running.
    /// </summary>
    void OnDestroy()
    {
        if (_timer != null)
        {
            _timer.EndEmergency();
            _timer.IsLocked = false;
        }
        if (_reqDamageTimer != null)
        {
            _reqDamageTimer.IsLocked = false;
            _reqDamageTimer.EndEmergency();
        }
    }
}
