/*
 * Drives the New Year celebration screen: a task/shop switch, a row of day tabs, and a list of
 * task rows for the selected day. Init reads the current and remaining day from ProxyNewYear and
 * marks the starting tabs. Clicks arrive through the static MainButton group event. For an
 * unlocked day they call UpdateUI, which resizes the pooled rows to that day's missions, binds and
 * sorts them, and lays them out. The task-finished broadcast rebuilds the same list and animates
 * the rows below the finished one. UpdateUI, sortTask and OnFinishTaskFlag all reorder or
 * reposition the shared pool, and _curDayth and _dayth decide which day is shown and which days
 * are open.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using DG.Tweening;

public class HudNewYearCele : HudStoreBase
{
    /// <summary>
    /// Point target for the progress bar and the "x/60" labels.
    /// </summary>
    public const int TargetProcess = 60;
    public Transform ItemsRoot;
    public UILabel LastDaysLbl;
    public UILabel IntegralLbl;
    public UIScrollView ScrollView;
    public NewYearAwardPanel NewYearAwardPanel;
    public UISlider FinishProcessSlider;
    [SerializeField]
    public List<MainButton> _daysTabBtns;
    [SerializeField]
    public List<MainButton> _tabHronBtns; //时间分页列表
    public GameObject DayTaskPanelRoot;
    public GameObject ShopPanelRoot;

    /// <summary>
    /// Day whose missions are listed; starts at the current day and changes on tab clicks.
    /// </summary>
    private int _curDayth;
    /// <summary>
    /// Latest unlocked day; tabs numbered above it are tinted black and refuse clicks.
    /// </summary>
    private DaythType _dayth;
    /// <summary>
    /// Remaining-time value, shown in days, or in hours from _timeSpan when it equals First.
    /// </summary>
    private DaythType _lastDayth;
    private TimeSpan _timeSpan;
    private List<NewYearCeleItem> SevenDayCeleItemList = new List<NewYearCeleItem>();
    /// <summary>
    /// Makes the first day-tab click rebuild even when it targets the day already in _curDayth.
    /// </summary>
    private bool _isFirst;
    private IList<NewYearSevenDayMissons> SevenDaysActivtyList;
    /// <summary>
    /// Zero-based tab index of the last shown day, used to restore that tab when a locked day is
    /// clicked.
    /// </summary>
    private int index;
    public override void AddListener()
    {
        base.AddListener();
        // The group event is static, so every MainButton click reaches OnButtonClick until
        // ReleaseListener removes it. Removing with a new delegate works because delegates compare
        // by target and method.
        Broadcast.BroadcastMsg.Instance.AddListener<int>(MSG_HUD.Finish_SevenDayCele_Flag.ToString(), OnFinishTaskFlag);
        MainButton.OnGroupButtonClick += new MainButton.EventGroupButton(OnButtonClick);
    }

    public override void ReleaseListener()
    {
        base.ReleaseListener();
        Broadcast.BroadcastMsg.Instance.RemoveListener<int>(MSG_HUD.Finish_SevenDayCele_Flag.ToString(), OnFinishTaskFlag);
        MainButton.OnGroupButtonClick -= new MainButton.EventGroupButton(OnButtonClick);
    }

    public override void Init()
    {
        base.Init();
        _isFirst = true;
        DaythType dayth,lastdayth;
        TimeSpan timespan;
        Singleton<ProxyNewYear>.Instance.GetDayth(out dayth,out lastdayth,out timespan);
        _curDayth = (int)dayth;
        _dayth = dayth;
        _lastDayth = lastdayth;
        _timeSpan = timespan;
        // The task/shop row is matched by zero-based enum value, while day tabs are matched as
        // index + 1.
        SetData(NewYearType.DayTask);
        SetData(dayth);
    }

    /// <summary>
    /// 设置分页
    /// </summary>
    public void SetData(NewYearType dayth)
    {
        for (int i = 0; i < _tabHronBtns.Count; i++)
        {
            if (i == (int)dayth)
            {
                _tabHronBtns[i].Init(true);
            }
            else
            {
                _tabHronBtns[i].Init( false);
            }
        }
    }
    public void SetData(DaythType dayth)
    {
        for (int i = 0; i < _daysTabBtns.Count; i++)
        {
            // Days are 1-based: for day 3, only tab index 2 gets Init(true).
            if (i + 1 == (int)dayth)
            {
                _daysTabBtns[i].Init(true);
            }
            else
            {
                _daysTabBtns[i].Init(false);
            }
        }
    }
    //分页按钮点击响应
    private void OnButtonClick(MainButton.MainButton_Type ButtonType, int ID)
    {
        if (ButtonType == MainButton.MainButton_Type.SevenDayCele)
        {
            // Rebuild only on the first click or a real day change; a locked day passes this check
            // but fails the next one.
            if (_isFirst || _curDayth != ID)
            {
                if (ID <= (int)_dayth)
                {
                    _curDayth = ID;
                    UpdateUI(); 
                    index = ID - 1;
                    // Transform and clip offset are set together so each day's list starts at the
                    // same scroll spot.
                    ScrollView.transform.localPosition=new Vector3(-15f,-11f,0f);
                    ScrollView.GetComponent<UIPanel>().clipOffset=new Vector2(110.47f,-16.8f);
                    _isFirst = false;
                }
            }
            
            if (_curDayth != ID)
            {
                // Locked day: Set(true) goes back to the previous tab (index) and Set(false) to
                // the clicked one before the tip plays.
                if (ID > (int)_dayth)
                {
                    _daysTabBtns[index].Set(true);
                    _daysTabBtns[ID - 1].Set(false);
                    HudTips.Instance.PlayTip("敬请期待！");
                }
            }

            // Page panels are matched to the clicked day by the integer value of their PageType;
            // all others are closed.
            for (int i = 0, iMax = m_PagePanelList.Count; i < iMax; i++)
            {
                if ((int)(m_PagePanelList[i].PageType) == ID)
                {
                    m_PagePanelList[i].Init();
                }
                else
                {
                    m_PagePanelList[i].Close();
                }
            }
        }
        else if (ButtonType == MainButton.MainButton_Type.NewYearCele)
        {
            // ID 0 is the day-task page; any other ID shows the shop.
            if (ID==0)
            {
                DayTaskPanelRoot.SetActive(true);
                ShopPanelRoot.SetActive(false);
            }
            else
            {
                DayTaskPanelRoot.SetActive(false);
                ShopPanelRoot.SetActive(true);
            }
        }
    }


    public void UpdateUI()
    {
        SevenDaysActivtyList=DataManager.GetNewYearSevenActivtyByDayth(_curDayth);
        // Resizes the pool. If the day has more missions than pooled rows, new rows are created
        // hidden under ItemsRoot; if it has fewer, the extra rows are destroyed. For example, 5
        // rows and 3 missions destroys rows 3 and 4.
        if (SevenDayCeleItemList.Count <= SevenDaysActivtyList.Count)
        {
            for (int i = 0, iMax = SevenDaysActivtyList.Count; i < iMax; i++)
            {
                if (i >= SevenDayCeleItemList.Count)
                {
                    NewYearCeleItem item = UnityEngine.Object.Instantiate(PrefabLoader.Instance.NewYearCeleItem);
                    item.transform.parent = ItemsRoot;
                    item.transform.localScale = Vector3.one;
                    item.gameObject.SetActive(false);
                    SevenDayCeleItemList.Add(item);
                }
            }
        }
        else
        {
            for (int i = 0, iMax = SevenDayCeleItemList.Count; i < iMax; i++)
            {
                if (i >= SevenDaysActivtyList.Count)
                {
                    UnityEngine.Object.Destroy(SevenDayCeleItemList[i].gameObject);
                    // i-- and iMax-- keep the loop aligned after RemoveAt shifts later rows down.
                    SevenDayCeleItemList.RemoveAt(i--);
                    iMax--;
                }
            }
        }

        for (int i = 0, iMax = SevenDayCeleItemList.Count; i < iMax; i++)
        {
            // After the resize both lists have the same length, so row i is bound to mission i
            // before sorting reorders the rows.
            SevenDayCeleItemList[i].SetData(this,SevenDaysActivtyList[i].Id);
        }
        sortTask();
        for (int i = 0; i < SevenDayCeleItemList.Count; i++)
        {
            SevenDayCeleItemList[i].gameObject.SetActive(true);
            // Rows are stacked 90 units apart in sorted order, so row 2 sits at y = -180.
            SevenDayCeleItemList[i].transform.localPosition = new Vector3(0, -90 * i,0);
            SevenDayCeleItemList[i].SetIndex(i);
        }
        
        IntegralLbl.text = ProxyUser.Instance.RecLogin.UserInfo.NewYearCelebrationSaveInfo.Integral.ToString() + "/" +
                           TargetProcess.ToString();
        if (_lastDayth == DaythType.First)
        {
            // Hours at or below 1 display as 1, so the label never reads 0 hours.
            var time = _timeSpan.Hours <= 1 ? "1" :_timeSpan.Hours.ToString();
            LastDaysLbl.text = "剩余时间：" + time + "小时";
        }
        else
        {
            LastDaysLbl.text = "剩余时间：" + ((int) _lastDayth).ToString() + "天";
        }
        // Future days (tab number above _dayth) are tinted black in both active and inactive
        // sprites.
        for (int i = 0, iMax = _daysTabBtns.Count; i < iMax; i++)
        {
            if (i + 1 > (int)_dayth)
            {
            _daysTabBtns[i].activeSprite.color = Color.black;
            _daysTabBtns[i].UNactiveSprite.color = Color.black;
            }
        }
        // Fill fraction is points over TargetProcess: 30 points gives 0.5.
        FinishProcessSlider.value =
            ProxyUser.Instance.RecLogin.UserInfo.NewYearCelebrationSaveInfo.Integral * 1f/TargetProcess ;

    }

    private void ResetPosition()
    {
        ScrollView.ResetPosition();
    }

    /// <summary>
    /// Stable in-place partition of the pool into CanGet, then UnFinish, then all other statuses.
    /// Each row at i is inserted at the end of its group, and its old copy, now at i + 1, is
    /// removed. The counters mark the group ends, and a row joining an earlier group moves the
    /// later ends forward. Example: [got, canGet, unFinish] becomes [canGet, got, unFinish] at i =
    /// 1 and [canGet, unFinish, got] at i = 2.
    /// </summary>
    private void sortTask()
    {
        var CanGetList = 0;
        var UnFinishList = 0;
        var HasGetList = 0;
        for (int i = 0, iMax = SevenDayCeleItemList.Count; i < iMax; i++)
        {

            if (SevenDayCeleItemList[i]._result.status == SevenDayCeleStatus.CanGet)
            {
                SevenDayCeleItemList.Insert(CanGetList, SevenDayCeleItemList[i]);
                SevenDayCeleItemList.RemoveAt(i+1);
                CanGetList++;
                UnFinishList++;
                HasGetList++;
                continue;
            }
            if (SevenDayCeleItemList[i]._result.status == SevenDayCeleStatus.UnFinish)
            {
                SevenDayCeleItemList.Insert(UnFinishList, SevenDayCeleItemList[i]);
                SevenDayCeleItemList.RemoveAt(i + 1);
                UnFinishList++;
                HasGetList++;
                continue;
            }
            SevenDayCeleItemList.Insert(HasGetList, SevenDayCeleItemList[i]);
            SevenDayCeleItemList.RemoveAt(i + 1);
            HasGetList++;
        }
    }
    /// <summary>
    /// After the rebuild, rows from _index onward start one slot lower, at -90 * (i + 1). MoveTo
    /// then slides each one up to -90 * i, so the gap closes visibly.
    /// </summary>
    void OnFinishTaskFlag(int _index)
    {
        UpdateUI();
        for (int i = _index; i < SevenDayCeleItemList.Count; i++)
        {
            SevenDayCeleItemList[i].transform.localPosition = new Vector3(0, -90 * (i + 1),0);
            SevenDayCeleItemList[i].MoveTo(-90 * i);
            SevenDayCeleItemList[i].gameObject.SetActive(true);
        }

        AudioManager.PlaySound(AudioManager.GainGoldFilePath, 0.1f, 1f);
    }

    #region 外部接口
    HudType _formerHud;
    public HudType formerHud
    {
        get
        { return _formerHud; }
        set
        { _formerHud = value; }
    }
    #endregion

    public override void Invoke_Close()
    {
        // Restores the shared common panel when this screen had hidden it, clearing the flag so
        // the restore happens once.
        if (HudMain.Instance.HandCloseNoNestCommon)
        {
            HudMain.Instance.SetNoNestCommonPanelDisplay(true);
            HudMain.Instance.HandCloseNoNestCommon = false;
        }

        // The previous HUD is reopened once, and the field is cleared so a later close does not
        // reopen it again.
        if (formerHud != HudType.None)
        {
            HudBase hudBase = HudManager.Instance.OpenHud(formerHud);
            formerHud = HudType.None;
        }
        base.Invoke_Close();
    }
    #region 领取折扣品相关奖励 奖励面板
    public void Invoke_GetAwards()
    {
        NewYearAwardPanel.OpenPanel();
    }
    #endregion
    public GameObject RulePanel;
    public void Open_RulePanel()
    {
        RulePanel.SetActive(true);
        // Starts at zero scale and grows to full size over 0.2 s with OutBack, which overshoots
        // slightly before settling.
        RulePanel.transform.localScale = Vector3.zero;
        RulePanel.transform.DOScale(Vector3.one,0.2f).SetEase(Ease.OutBack);

    }

    public void CloseRulePanel()
    {
        RulePanel.SetActive(false);
    }

}
