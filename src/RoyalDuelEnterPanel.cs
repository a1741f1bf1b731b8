/*
 * Drives the royal duel entry screen: it shows the day's usable stars, the current buff totals and
 * a badge for unhandled events. It also decides whether the layer panel or the rank board appears
 * first. Init refreshes the labels through OpenPanel, then runs TabRoyalDuel, which branches on
 * first join, remaining battles and GameRunningData.RoyalDuelHudRank. While the panel is active,
 * Update checks saved events for expiry. When any are removed it broadcasts refresh messages,
 * which re-run UpdateUI once AddListener has been called. The Invoke_ handlers open sibling panels
 * on the HudRoyalDuel manager or send reward and join requests.
 */
using Broadcast;
using System;
using System.Collections.Generic;
using UnityEngine;

public class RoyalDuelEnterPanel : MonoBehaviour
{
    /// <summary>
    /// 当日可用星数量
    /// </summary>
    public UILabel CurCanUseStarsLbl;
    public UILabel AttackAddPctLbl;
    public UILabel DefenceAddPctLbl;
    public UILabel HealthAddPctLbl;
    public UILabel AddDamageAddPctLbl;
    public UILabel CriticalAddPctLbl;
    public UILabel AntiDamageAddPctLbl;
    /// <summary>
    /// 排行榜物品预设
    /// </summary>
    private GameObject _itemPref;
    /// <summary>
    /// 榜单信息
    /// </summary>
    private RecRoyalDuelRank _rankInfo;
    /// <summary>
    /// 排行滑动列表格子
    /// </summary>
    public Transform ItemRoot;
    /// <summary>
    /// 排行格子对应脚本
    /// </summary>
    private List<RoyalDuelRankItem> _rankItems;
    /// <summary>
    /// 排行榜面板
    /// </summary>
    public GameObject RankPanel;
    /// <summary>
    /// 排行榜按钮
    /// </summary>
    public GameObject RankBtn;
    /// <summary>
    /// 排行榜脚本
    /// </summary>
    public RoyalDuelRankPanel _RoyalDuelRankPanel;
    /// <summary>
    /// 扩充活动（神秘事件）界面
    /// </summary>
    public RoyalDuelHanZhanPanel _RoyalDuelHanZhanPanel;
    /// <summary>
    /// 我的排名标签
    /// </summary>
    public UILabel MyRankLabel;
    /// <summary>
    /// 奖励入口
    /// </summary>
    public GameObject AwardBtn;
    /// <summary>
    /// 免战入口
    /// </summary>
    public GameObject DefanseBtn;
    /// <summary>
    /// 事件检查计时
    /// </summary>
    private float timer;
    public UILabel PointNum;
    /// <summary>
    /// Run by ClosePanel. OpenPanel replaces it, so the OpenPanel() call inside Init clears it to
    /// null.
    /// </summary>
    public Callback CloseCallback;

    //父管理器
    private HudRoyalDuel _manager;


    /// <summary>
    /// _manager must be set before TabRoyalDuel, which opens and closes the manager's panels.
    /// </summary>
    public void Init(HudRoyalDuel manager)
    {
        _manager = manager;
        OpenPanel();
        TabRoyalDuel();

    }

    public void AddListener()
    {
        BroadcastMsg.Instance.AddListener(MSG_HUD.REFRESH_ROYAL_STAR_ADD.ToString(), UpdateUI);
    }
    public void ReleaseListener()
    {
        BroadcastMsg.Instance.ReleaseListener(MSG_HUD.REFRESH_ROYAL_STAR_ADD.ToString(), UpdateUI);
    }
    /// <summary>
    /// 排行榜是否弹出控制
    /// </summary>
    private void TabRoyalDuel()
    {
        //如果是第一次进入
        if (ProxyRoyalDuel.Instance.LocalRoyalDuelSaveInfo.IsFirstJoin)
        {
            // First join: the layer panel opens, the rank board hides and the rank button shows.
            // IsFirstOpen is then set in both local and web save info before a save is requested.
            _manager.RoyalDuelLayerPanel.OpenPanel();
            RankPanel.SetActive(false);
            _manager.HandlePopUI();
            RankBtn.SetActive(true);
            ProxyRoyalDuel.Instance.LocalRoyalDuelSaveInfo.IsFirstOpen = true;
            ProxyRoyalDuel.Instance.WebRoyalDuelSaveInfo.IsFirstOpen = true;
            WebServerMonitor.Instance.SaveLoginMsgPerFrame = true;
        }
        else//不是第一次进入
        {
            //隐藏排行榜按钮
            RankBtn.SetActive(false);
            //如果剩余场次为0
            if (ProxyRoyalDuel.Instance.LocalRoyalDuelSaveInfo.LeftBattleCount <= 0)
            {
                // With no battles left, the rank board replaces the layer panel and the award
                // button gives way to the defense button.
                AwardBtn.gameObject.SetActive(false);
                DefanseBtn.gameObject.SetActive(true);
                //打开排行榜 隐藏结算界面
                RankPanel.SetActive(true);
                _manager.RoyalDuelLayerPanel.ClosePanel();
            }
            else
            {

                //挑战
                if (ProxyRoyalDuel.Instance.LocalRoyalDuelSaveInfo.NeedPopExtraReawrdUI || ProxyRoyalDuel.Instance.LocalRoyalDuelSaveInfo.NeedPopBuffUI)
                {
                    // The award button shows only while an extra reward popup or a buff popup is
                    // pending.
                    AwardBtn.gameObject.SetActive(true);
                    DefanseBtn.gameObject.SetActive(false);
                }
                else
                {
                    AwardBtn.gameObject.SetActive(false);
                    DefanseBtn.gameObject.SetActive(true);
                }
                //HUD里取消了Join   Join 要判断上一次是否进行过挑战
                if (!GameRunningData.Instance.RoyalDuelHudRank || ProxyRoyalDuel.Instance.LocalRoyalDuelSaveInfo.HasJoinBattleHud)
                {
                    // The layer panel is chosen when RoyalDuelHudRank is false or the last visit
                    // joined a battle. Invoke_GoToLayer clears RoyalDuelHudRank, so after it this
                    // branch is always taken.
                    _manager.RoyalDuelLayerPanel.OpenPanel();
                    RankPanel.SetActive(false);
                    _manager.HandlePopUI();
                }
                else
                {
                    //打开排行榜 隐藏挑战界面
                    RankPanel.SetActive(true);
                    _manager.RoyalDuelLayerPanel.ClosePanel();
                }
            }
        }
    }

    /// <summary>
    /// 刷新界面
    /// </summary>
    public void UpdateUI()
    {
        // RoyalDuelEventToHandle supplies the badge count. PointNum is hidden when the count is 0,
        // but its text is still set.
        CurCanUseStarsLbl.text = ProxyRoyalDuel.Instance.LocalRoyalDuelSaveInfo.CanUseStarNums.ToString();
        SetProperty(AttackAddPctLbl, RoyalDuelBuffType.AddAttack);
        SetProperty(DefenceAddPctLbl, RoyalDuelBuffType.AddDefence);
        SetProperty(HealthAddPctLbl, RoyalDuelBuffType.AddHealth);
        SetProperty(AddDamageAddPctLbl, RoyalDuelBuffType.AddDamage);
        SetProperty(CriticalAddPctLbl, RoyalDuelBuffType.Critical);
        SetProperty(AntiDamageAddPctLbl, RoyalDuelBuffType.ReduceDamage);

        int ToShow;
        PointNum.gameObject.SetActive(RoyalDuelEventToHandle(out ToShow));
        PointNum.text = ToShow.ToString();
    }


    private void Update()
    {
        // _handleEvent runs every frame, and once more each time the timer reaches one second.
        _handleEvent();
        // Seconds since the last timed check; reset to 0 once it reaches 1.
        timer += Time.deltaTime;
        if (timer >= 1)
        {
            timer = 0;
            _handleEvent();
        }
    }

    /// <summary>
    /// 处理事件，如果有事件已经过期，会移除并返回true
    /// </summary>
    private bool _handleEvent()
    {
        // Keys are collected first so the foreach only reads the dictionary; removal happens
        // afterwards through RemoveEvents.
        List<int> needremove = new List<int>();
        //格式转换为datetime，判断是否过期
        foreach (var keypair in ProxyRoyalDuel.Instance.LocalRoyalDuelSaveInfo.RoyalDuelEventSaveDic)
        {
            // CompareTo returns 1 only when the age exceeds three hours, so an event saved at
            // 10:00 expires at 13:00:01 but not at 13:00. Events already marked IsTimeOut are
            // skipped. DateTime.Parse throws on text it can't read.
            if ((ServerTime.Instance.GetTime(true) - DateTime.Parse(keypair.Value.Time)).CompareTo(new TimeSpan(3, 0, 0)) >= 1 && !keypair.Value.IsTimeOut)
            {
                needremove.Add(keypair.Key);
            }
        }
        if (needremove.Count != 0)
        {
            // Both broadcasts follow a removal. REFRESH_ROYAL_STAR_ADD re-runs UpdateUI on this
            // panel when its listener is registered.
            ProxyRoyalDuel.Instance.RemoveEvents(needremove);
            Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.UPDATE_RED_POINT.ToString());
            Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.REFRESH_ROYAL_STAR_ADD.ToString());
            return true;
        }
        return false;
    }

    /// <summary>
    /// Counts events that are neither finished nor timed out. For example, three saved events with
    /// one finished and one timed out give 1 and true.
    /// </summary>
    public bool RoyalDuelEventToHandle(out int _count)
    {
        var list = ProxyRoyalDuel.Instance.LocalRoyalDuelSaveInfo.RoyalDuelEventSaveDic;
        int _currentCount = 0;
        foreach (var keypair in list)
        {
            if (!keypair.Value.IsFinished && !keypair.Value.IsTimeOut)
            {
                _currentCount++;
            }
        }
        _count = _currentCount;
        return _currentCount > 0;
    }

    /// <summary>
    /// 处理插值类型建议直接用buff类型
    /// </summary>
    private void SetProperty(UILabel _lbl, RoyalDuelBuffType _type)
    {
        if (ProxyRoyalDuel.Instance.LocalRoyalDuelSaveInfo.CurBuffDatas.ContainsKey((int)_type))
        {
           _lbl.text = ProxyRoyalDuel.Instance.HandleBuffStr((int)_type + ";" + ProxyRoyalDuel.Instance.LocalRoyalDuelSaveInfo.CurBuffDatas[(int)_type].ToString("#0.0000") );
        }
        else
        {
            _lbl.text = "0%";
        }
    }

    /// <summary>
    /// 打开面板
    /// </summary>
    public void OpenPanel(Callback callback = null)
    {
        CloseCallback = callback;
        UpdateUI();
    }

    /// <summary>
    /// 刷新排行榜
    /// </summary>
    public void RefreshRankInfo(RecRoyalDuelRank rankInfo)
    {
        _rankInfo = rankInfo;
        // A null or empty list returns early and leaves existing rows and MyRankLabel as they
        // were, though _rankInfo is still replaced.
        if (_rankInfo == null || _rankInfo.ranklist.Count == 0) return;

        if (_rankItems == null)
        {
            _rankItems = new List<RoyalDuelRankItem>();
        }
        int needAdd = 0;


        // Rows are only ever added. needAdd is the shortfall; for example, 10 ranks with 6 rows
        // adds 4.
        if (_rankInfo.ranklist.Count > _rankItems.Count)
        {
            needAdd = _rankInfo.ranklist.Count - _rankItems.Count;
        }
        // The row prefab is loaded on first need and reused afterwards.
        if (_itemPref == null)
        {
            _itemPref = GameRunningData.Instance.Load(ResourceType.Hud + "/$HudRoyalDuel/RoyalDuelRankItem") as GameObject;
        }
        for (int m = 0; m < needAdd; m++)
        {
            var item = GameObject.Instantiate(_itemPref).GetComponent<RoyalDuelRankItem>();
            if (item != null)
            {
                item.transform.parent = ItemRoot;
                item.transform.localScale = Vector3.one;
                item.Init(_rankInfo.ranklist[m]);
                _rankItems.Add(item);
            }
        }
        // Every row index below ranklist.Count is re-initialized, including rows just created
        // above.
        for (int m = _rankInfo.ranklist.Count, p = 0; p < m; p++)
        {
            _rankItems[p].Init(_rankInfo.ranklist[p]);
        }

        // A myrank of 0 shows the no-rank text; any other value is shown as a place number.
        if (rankInfo.myrank == 0)
        {
            MyRankLabel.text = "无";
        }
        else
        {
            MyRankLabel.text = "第" + rankInfo.myrank.ToString() + "名";
        }
        // repositionNow makes UIGrid re-lay out its children, so newly added rows are placed.
        ItemRoot.GetComponent<UIGrid>().repositionNow = true;
    }

    public void Invoke_GetYesterDayRewards()
    {
        // Reads _rankInfo from the last RefreshRankInfo; before that call it is null and this line
        // throws.
        ProxyRoyalDuel.Instance.ReqGetYesterDayRewards(_rankInfo.myrank);
    }

    public void Invoke_GoToLayer()
    {
        _manager.RoyalDuelLayerPanel.OpenPanel();
        RankPanel.SetActive(false);
        ProxyRoyalDuel.Instance.JoinBattleHud();
        _manager.HandlePopUI();
        // Clearing this makes later TabRoyalDuel runs open the layer panel instead of the rank
        // board.
        GameRunningData.Instance.RoyalDuelHudRank = false;
    }

    public void Invoke_ExchangeItems()
    {
        HudRoyalDuelShop hud = HudManager.Instance.OpenHud(HudType.HudRoyalDuelShop, false) as HudRoyalDuelShop;
        // When the shop opens as a nest-level hud, this hud's type is stored as formerHud so the
        // nest UI knows its source.
        if (hud.HudLevelType == HudLevelType.Nest)
        {//如果是通过巢穴UI打开的则记录来源界面
            HudMain.Instance.NestCommonPanel.formerHud = _manager.HudType;
        }
        hud.SetData(RoyalDuelShopPageType.Page1);
    }


    public void Invoke_PaiHangBang()
    {//第一次还没进入时，点击排行榜按钮会打开的问题处理（放置一个保护）
        // During first join the rank board stays closed, and only a tip is shown.
        if (ProxyRoyalDuel.Instance.LocalRoyalDuelSaveInfo.IsFirstJoin)
        {
            HudTips.Instance.PlayTip("排行榜明日开启，请少侠努力冲榜！");
            return;
        }
        _RoyalDuelRankPanel.OpenPanel();
    }


    public void Invoke_Event()
    {
        // Shows the no-event tip when the saved event count equals the count from
        // GetTimeOutEventCount.
        if (ProxyRoyalDuel.Instance.LocalRoyalDuelSaveInfo.RoyalDuelEventSaveDic.Count == ProxyRoyalDuel.Instance.GetTimeOutEventCount())
        {
            HudTips.Instance.PlayTip("您目前还没有奇遇！");
        }
        else
        {
            _manager.RoyalDuelEventPanel.OpenPanel(null);
        }
    }

    public void Invoke_GetAward()
    {
        // Swaps the award button back to defense and lets the manager show its pending popups.
        AwardBtn.gameObject.SetActive(false);
        DefanseBtn.gameObject.SetActive(true);
        _manager.HandlePopUI();
    }

    public void Invoke_HanZhan()
    {
        _RoyalDuelHanZhanPanel.OpenPanel();
    }

    public void ClosePanel()
    {
        // The panel hides before the callback runs, and the callback stays set for later closes.
        this.gameObject.SetActive(false);
        if (CloseCallback != null)
        {
            CloseCallback();
        }
    }
}
