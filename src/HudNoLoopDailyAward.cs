/*
 * Runs the one-time seven-day login reward popup. Init shows the final day's character name,
 * builds one cell per no-loop record on first open and refreshes each cell's state. It then hands
 * the claim action to whichever cell is CanGet. Tapping that cell calls Invoke_Get, which sends
 * one request, and the success broadcast then plays the matching cell's claim animation.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class HudNoLoopDailyAward : HudBase
{
	public PanelEffect PanelRoot;
	public Transform ItemRoot;
    public UILabel RoleName;
    List<DailyNoLoopAwardItem> _items;

	bool _clickGetBtn = false;
	float _clickGetBtnTiming;
	bool _clickGetBtnLogic = false;

	public override void Init()
	{
		base.Init();

		_clickGetBtn = false;
		_clickGetBtnLogic = false;

        // The day-7 reward item is mapped to its card through Ex.GetSuiPianIDByItemId, and that
        // card's name is shown, filtered by GetNameByIp when HaveIp is false.
        WeekLoginAwardData wd = DataManager.GetWeekLoginAwardData(7, DailyAwardType.NOLOOP);

        int CardsuiPian=wd.RewardId1;
        int roleId = Ex.GetSuiPianIDByItemId(DataManager.CardData, CardsuiPian);

        if (ConfigManager.Instance.HaveIp)
        {
            RoleName.text = Ex.GetObject(DataManager.CardData, roleId).Name;
        }
        else
        {
            RoleName.text = Common.GetNameByIp(Ex.GetObject(DataManager.CardData, roleId).Name);
        }

        if (_items == null || _items.Count == 0)
        {
            _items = new List<DailyNoLoopAwardItem>();
            for (int i = 0; i < DataManager.WeekNoLoopLoginAwardData.Count; ++i)
            {
                DailyNoLoopAwardItem item;
                // The last record uses the final-day prefab.
                if (i == DataManager.WeekNoLoopLoginAwardData.Count - 1)
                {
                    item = (GameObject.Instantiate(GameRunningData.Instance.Load(ResourceType.Hud + "/$Items/DailyNoLoopAwardItem2")) as GameObject).GetComponent<DailyNoLoopAwardItem>();
                }
                else
                {
                    item = (GameObject.Instantiate(GameRunningData.Instance.Load(ResourceType.Hud + "/$Items/DailyNoLoopAwardItem")) as GameObject).GetComponent<DailyNoLoopAwardItem>();
                }
                item.transform.parent = ItemRoot;
                item.transform.localScale = Vector3.one * 0.95f;

                // Cells run in four columns 115 apart, and ordinary rows step down 156, while the
                // last cell shifts 55 right and uses a 153 step. With seven records, cell 4 sits
                // at (0, -156) and cell 6 at (285, -153).
                if (i == DataManager.WeekNoLoopLoginAwardData.Count - 1)
                {
                    item.transform.localPosition = new Vector3((i % 4) * 115 + 55, -((i / 4)) * 153, 0);
                }
                else
                {
                    item.transform.localPosition = new Vector3((i % 4) * 115, -((i / 4)) * 156, 0);
                }

                item.Init(DataManager.WeekNoLoopLoginAwardData[i]);
                _items.Add(item);
            }
        }
        for (int i = 0; i < _items.Count; ++i)
        {
            _items[i].SetData();
        }

        // This must run after SetData, because UpdateUI clears a CanGet final cell's callback;
        // SetDeLeGate then installs Invoke_Get only into cells whose callback is empty.
        for (int i = 0; i < _items.Count; ++i)
        {
            if (_items[i].GetSevenDayItemState == GetSevenDayItemState.CanGet)
            {
                _items[i].SetDeLeGate(Invoke_Get);
            }
        }
        PanelRoot.Do(0, false, null, true);
	}

	public override void AddListener()
	{
		base.AddListener();
		Broadcast.BroadcastMsg.Instance.AddListener<int>(MSG_HUD.GET_WEEK_NOLOOP_DAILY_REWARD_SUCCESS.ToString(), OnGetWeekDailyRewardSuccess);
	}

	public override void ReleaseListener()
	{
		base.ReleaseListener();
        Broadcast.BroadcastMsg.Instance.ReleaseListener<int>(MSG_HUD.GET_WEEK_NOLOOP_DAILY_REWARD_SUCCESS.ToString(), OnGetWeekDailyRewardSuccess);
	}

	public void Invoke_Get()
	{
		// One request goes out per opening; Init resets the flag.
		if (_clickGetBtn)
			return;

        ProxyUser.Instance.ReqGetWeekNoLoopDailyReward();

		_clickGetBtn = true;
		_clickGetBtnLogic = true;
		_clickGetBtnTiming = 0f;
	}

	/// <summary>
	/// Cells are matched by the day number carried in the broadcast.
	/// </summary>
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

	public override void Invoke_Close()
	{
	   base.Invoke_Close();
	}


	public override void Update()
	{
		base.Update();
	}
}
