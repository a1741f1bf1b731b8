/*
 * Drives the seven-day event screen: day tabs, the chosen day's task rows sorted by status,
 * point-reward items, the point total and a remaining-time label. Init asks ProxySevenDay for the
 * current day, the remaining-day value and a time span, then marks the current day's tab. It fills
 * no rows; a tab click through MainButton.OnGroupButtonClick loads rows for an unlocked day, or
 * shows a tip for a locked one. Task rows are created on the first load and reused for every later
 * day. A finish-flag message reloads the rows and slides them into place.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class HudSevenDayCelebration : HudBase
{
    public Transform ItemsRoot; 

    public UILabel LastDaysLbl;

    public UILabel IntegralLbl;

    public UIScrollView ScrollView;

    [SerializeField]
    public List<SevenDayRewardItem> RewardItemsList;

    [SerializeField]
    public List<MainButton> _tabBtns; 

    /// <summary>
    /// Day whose tasks are shown. It starts at the current day and changes when an unlocked tab is
    /// clicked.
    /// </summary>
    private int _curDayth;

    /// <summary>
    /// Highest unlocked day. Tabs past it are darkened and a click on them only shows a tip.
    /// </summary>
    private DaythType _dayth;

    /// <summary>
    /// Shown as the number of days left. The value DaythType.First switches the label to hours.
    /// </summary>
    private DaythType _lastDayth;

    private TimeSpan _timeSpan;

    /// <summary>
    /// Lets the first click on a tab load rows even when it matches _curDayth, because Init does
    /// not load them itself.
    /// </summary>
    private bool _isFirst;

    private IList<SevenDaysActivty> SevenDaysActivtyList;

    /// <summary>
    /// Zero-based tab of the last loaded day. A click on a locked tab uses it to select that tab
    /// again.
    /// </summary>
    private int index;

    private HudType _formerHud;

    private List<SevenDayCeleItem> SevenDayCeleItemList = new List<SevenDayCeleItem>();

    public override void AddListener()
    {
        base.AddListener();
        Broadcast.BroadcastMsg.Instance.AddListener<int>(MSG_HUD.Finish_SevenDayCele_Flag.ToString(), OnFinishTaskFlag);
        // The event is static, so it keeps a reference to this HUD until ReleaseListener removes
        // the handler.
        MainButton.OnGroupButtonClick += OnButtonClick;
    }

    public override void ReleaseListener()
    {
        base.ReleaseListener();
        Broadcast.BroadcastMsg.Instance.ReleaseListener<int>(MSG_HUD.Finish_SevenDayCele_Flag.ToString(), OnFinishTaskFlag);
        MainButton.OnGroupButtonClick -= OnButtonClick;
    }

    public override void Init()
    {
        base.Init();
        _isFirst = true;
        DaythType dayth, lastDayth; TimeSpan timeSpan;
        Singleton<ProxySevenDay>.Instance.GetDayth(out dayth, out lastDayth, out timeSpan);
        _curDayth = (int)dayth;
        _dayth = dayth;
        _lastDayth = lastDayth;
        _timeSpan = timeSpan;
        SetData(dayth);
    }

    public void SetData(DaythType dayth)
    {
        for(int i = 0; i < _tabBtns.Count; i++)
        {
            // Tabs are zero-based and days one-based: on day 3, _tabBtns[2] is selected and the
            // others are not.
            if(i + 1 == (int)dayth)
            {
                _tabBtns[i].Init(true); 
            } else
            {
                _tabBtns[i].Init(false);
            }
        }
    }

    private void OnButtonClick(global::MainButton.MainButton_Type ButtonType, int ID) 
    {
        if(ButtonType == MainButton.MainButton_Type.SevenDayCele)
        {
            // Example: with _dayth 4, a click on day 2 loads its rows. A second click on day 2
            // afterwards does nothing, because _isFirst is false and the day matches.
            if(_isFirst || _curDayth != ID)
            {
                if (ID <= (int)_dayth)
                {
                    _curDayth = ID;
                    UpdateUI();
                    index = ID - 1;
                    // Puts the scroll view back at its starting position with a fixed clip offset,
                    // so a new day starts at the top of the list.
                    ScrollView.transform.localPosition = new Vector3(0, 0, 0);
                    ScrollView.GetComponent<UIPanel>().clipOffset = new Vector2(110.47f,-16.8f);
                    _isFirst = false;
                }
            }
            // For a locked day, the previous tab is selected again, the clicked tab is cleared,
            // and a tip is shown.
            if(_curDayth != ID && ID > (int)_dayth)
            {
                _tabBtns[index].Set(true);
                _tabBtns[ID - 1].Set(false);
                HudTips.Instance.PlayTip("敬请期待！");
            }
        }
    }

    public void UpdateUI()
    {
        SevenDaysActivtyList = DataManager.GetSevenDaysActivtyByDayth(_curDayth);
        // Rows are created only while the list is empty, so their count comes from the first day
        // loaded. Every later day is read by that same index range and needs at least that many
        // entries.
        if (SevenDayCeleItemList.Count <= 0)
        {
            for (int i = 0, iMax = SevenDaysActivtyList.Count; i < iMax; ++i)
            {
                var lineItem = GameObject.Instantiate<SevenDayCeleItem>(PrefabLoader.Instance.SevenDayCeleItem);
                lineItem.transform.parent = ItemsRoot;
                lineItem.transform.localScale = Vector3.one;
                lineItem.gameObject.SetActive(false);
                SevenDayCeleItemList.Add(lineItem);
            }
        }
        for (int i = 0, iMax = SevenDayCeleItemList.Count; i < iMax; ++i)
        {
            SevenDayCeleItemList[i].SetData(this, SevenDaysActivtyList[i].Id);
        }
        // Runs after SetData because sorting reads each row's _result, which SetData fills.
        sortTask();
        for (int i = 0; i < SevenDayCeleItemList.Count; i++)
        {
            SevenDayCeleItemList[i].gameObject.SetActive(true);
            // Rows are stacked 70 units apart in sorted order: y = 0, -70, -140. SetIndex records
            // each row's slot.
            SevenDayCeleItemList[i].transform.localPosition = new Vector3(0, -70 * i, 0);
            SevenDayCeleItemList[i].SetIndex(i);
        }

        IntegralLbl.text = ProxyUser.Instance.RecLogin.UserInfo.SevenDayCelebrationSaveInfo.Integral.ToString();

        for (int i = 0, iMax = RewardItemsList.Count; i < iMax; ++i)
        {
            // Reward items are paired by index with DataManager.SevenDaysActivtyReward, so that
            // table needs at least as many entries as there are items.
            RewardItemsList[i].SetData(DataManager.SevenDaysActivtyReward[i].Id);
        }

        if (_lastDayth == DaythType.First)
        {
            // Reads only the hours part of the span. Anything up to 1 hour shows as 1; for
            // example, 0 h 40 min shows "1".
            string str = _timeSpan.Hours <= 1 ? "1" : _timeSpan.Hours.ToString();
            LastDaysLbl.text = "剩余时间：" + str + "小时";
        } else
        {
            LastDaysLbl.text = "剩余时间：" + (int)(_lastDayth) + "天";
        }
        for (int i = 0, iMax = _tabBtns.Count; i < iMax; ++i)
        {
            // Darkens both sprites of each tab after the current day: on day 2, tabs 3 to 7 turn
            // black.
            if((i + 1) > (int)_dayth)
            {
                _tabBtns[i].activeSprite.color = Color.black;
                _tabBtns[i].UNactiveSprite.color = Color.black;
            }
        }
    }

    private void ResetPosition()
    {
        ScrollView.ResetPosition();
    }

    /// <summary>
    /// Stable three-way partition in place: CanGet rows first, UnFinish rows next, all others last,
    /// each group keeping its order. At each step j the rows before j are already grouped. Example:
    /// [Finish, UnFinish, CanGet] becomes [UnFinish, Finish, CanGet] and then [CanGet, UnFinish,
    /// Finish].
    /// </summary>
    private void sortTask()
    {
        int unFinishIndex = 0;
        int getIndex = 0;
        int finishIndex = 0;
        for (int i = SevenDayCeleItemList.Count, j = 0; j < i; ++j)
        { 
            if(SevenDayCeleItemList[j]._result.status == SevenDayCeleStatus.CanGet)
            {
                SevenDayCeleItemList.Insert(unFinishIndex, SevenDayCeleItemList[j]);
                SevenDayCeleItemList.RemoveAt(j + 1);
                unFinishIndex++;
                getIndex++;
                finishIndex++;
                continue;
            }
            if(SevenDayCeleItemList[j]._result.status == SevenDayCeleStatus.UnFinish)
            {
                SevenDayCeleItemList.Insert(getIndex, SevenDayCeleItemList[j]);
                SevenDayCeleItemList.RemoveAt(j + 1);
                getIndex++;
                finishIndex++;
                continue;
            }
            SevenDayCeleItemList.Insert(finishIndex, SevenDayCeleItemList[j]);
            SevenDayCeleItemList.RemoveAt(j + 1);
            finishIndex++;
        }
    }
    /// <summary>
    /// Reloads and re-sorts all rows. Each row from _index on then starts one slot lower and slides
    /// up 70 units into its own slot, so the rows below close the gap.
    /// </summary>
    private void OnFinishTaskFlag(int _index)
    {
        UpdateUI();
        for (int i = _index; i < SevenDayCeleItemList.Count; ++i)
        {
            SevenDayCeleItemList[i].transform.localPosition = new Vector3(0, -70 * (i + 1), 0);
			
            SevenDayCeleItemList[i].MoveTo(-70 * i);
            SevenDayCeleItemList[i].gameObject.SetActive(true);
        }
        AudioManager.PlaySound(AudioManager.GainGoldFilePath);
    }
    public HudType formerHud
    {
        get { return _formerHud; }
        set { _formerHud = value; }
    }

    /// <summary>
    /// Restores the common panel if it was hidden on opening. It then reopens the HUD that led
    /// here, once, and clears formerHud before the base close.
    /// </summary>
    public override void Invoke_Close()
    {
        if (HudMain.Instance.HandCloseNoNestCommon)
        {
            HudMain.Instance.SetNoNestCommonPanelDisplay(true);
            HudMain.Instance.HandCloseNoNestCommon = false;
        }
        if (formerHud != HudType.None)
        {
            var hudAfterBase = HudManager.Instance.OpenHud(formerHud);
            formerHud = HudType.None;
        }
        base.Invoke_Close();
    }
}
