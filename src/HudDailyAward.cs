/*
 * Runs the repeating weekly login reward popup. Init builds one DailyAwardItem per weekly record
 * on first open and refreshes each item's state. Claiming sends one request and hides the button,
 * and Update closes the popup a little over a second later. A success broadcast carrying the
 * claimed day plays that item's claim animation.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class HudDailyAward : HudBase
{
    public PanelEffect PanelRoot;
    public Transform ItemRoot;
    public GameObject GetBtnObj;

    List<DailyAwardItem> _items;

    bool _clickGetBtn = false;
    float _clickGetBtnTiming;
    bool _clickGetBtnLogic = false;

    public override void Init()
    {
        base.Init();

        GetBtnObj.SetActive(true);

        _clickGetBtn = false;
        _clickGetBtnLogic = false;

        // Items are built only once; reopening the popup reuses them and only refreshes their
        // state.
        if (_items == null || _items.Count == 0)
        {
            _items = new List<DailyAwardItem>();
            for (int i = 0; i < DataManager.WeekLoopLoginAwardData.Count; ++i)
            {
                var go = GameObject.Instantiate(
                    GameRunningData.Instance.Load(ResourceType.Hud + "/$Items/DailyAwardItem") as GameObject);
                var item = go.GetComponent<DailyAwardItem>();
                item.transform.parent = ItemRoot;
                item.transform.localScale = Vector3.one;
                // Cells sit 92 units apart in one row, so item 3 is at x = 276.
                item.transform.localPosition = new Vector3(92 * i, 0, 0);
                item.Init(DataManager.WeekLoopLoginAwardData[i]);
                _items.Add(item);
            }
        }
        for (int i = 0; i < _items.Count; ++i)
        {
            _items[i].SetData();
        }

        PanelRoot.Do(0, false, null, true);
    }

    public override void AddListener()
    {
        base.AddListener();
        Broadcast.BroadcastMsg.Instance.AddListener<int>(MSG_HUD.GET_WEEK_DAILY_REWARD_SUCCESS.ToString(), OnGetWeekDailyRewardSuccess);
    }

    public override void ReleaseListener()
    {
        base.ReleaseListener();
        Broadcast.BroadcastMsg.Instance.ReleaseListener<int>(MSG_HUD.GET_WEEK_DAILY_REWARD_SUCCESS.ToString(), OnGetWeekDailyRewardSuccess);
    }

    public void Invoke_Get()
    {
        // Repeat taps are ignored until the next Init resets the flag, so one request goes out per
        // opening.
        if (_clickGetBtn)
            return;

        ProxyUser.Instance.ReqGetWeekDailyReward();

        GetBtnObj.SetActive(false);

        _clickGetBtn = true;
        _clickGetBtnLogic = true;
        _clickGetBtnTiming = 0f;
    }

    private void OnGetWeekDailyRewardSuccess(int dayth)
    {
        for (int i = 0; i < _items.Count; ++i)
        {
            if (_items[i].Data.Dayth == dayth)
            {
                _items[i].OnGetReward();
            }
        }
    }

    /// <summary>
    /// Closing claims instead of closing directly; the popup then closes through the timer in
    /// Update.
    /// </summary>
    public override void Invoke_Close()
    {
        Invoke_Get();
    }


    public override void Update()
    {
        base.Update();
        if (_clickGetBtnLogic)
        {
            _clickGetBtnTiming += Time.deltaTime;
            // Fires once, on the first frame past one second, and then stops the timer.
            if (_clickGetBtnTiming > 1f)
            {
                HudManager.Instance.CloseHud(this.HudType, true, Invoke_CloseCallback);
                _clickGetBtnLogic = false;
            }
        }
    }
}
