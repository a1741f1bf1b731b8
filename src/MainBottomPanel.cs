/*
 * Drives the main screen's bottom bar: it shows or hides entry buttons based on system unlocks,
 * server switches, player level and active events, shows the next adventure tip, and opens the
 * matching HUD when a button is clicked. Init hides the month-card tip, marks the bar open and
 * sets the friend and chat buttons; UpdateUI then refreshes the tip and button state and snaps
 * MoveRoot to the position that matches _isOpen. AddListener routes broadcast messages to
 * UpdateUI, UpdateHongBaoBtn, UpdateFestivalBtn and OnRecordDrawGiftSuccess, and ReleaseListener
 * removes those same handlers. Invoke_Toggle slides MoveRoot between its open and collapsed
 * positions, and many Invoke_ handlers check a system unlock before opening a HUD.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using Broadcast;

public class MainBottomPanel : MonoBehaviour
{
    public GameObject            MonthCardDailyAwardTip;
    public GameObject            ShareBtnObj;
	public GameObject            FestivalBtnObj;
	public GameObject            CommonRoot;
	public GameObject            FriendBtnObj;
	public GameObject            ChatBtnObj;

	public GameObject            Root;
    public GameObject            NormalRoot;
    public GameObject            SpecialRoot;
    public UILabel               SpecialTipLbl;
    public UILabel               NormalTipLbl;
    public UI2DSprite            SpecialBgSprite;
    public UI2DSprite            NormalBgSprite;
    /// <summary>
    /// Holds the last adventure tip chosen by UpdateTipDisplay; it is reset to empty on every call.
    /// </summary>
    private string               _tip;
    
	public GameObject            MoveRoot;
	public Transform             Arrow;
	private bool                 _isOpen;
	/// <summary>
	/// X offset MoveRoot uses while open; the collapsed position (0, -200, 0) does not use it.
	/// </summary>
	private int                  _moveDistance;

	/// <summary>
	/// Scratch list reused by RefreshFunctionIcons; it is cleared at the start of each layout pass.
	/// </summary>
	private List<GameObject>     _activedIcons = new List<GameObject>();
	/// <summary>
	/// Only each entry's activeSelf flag is read; the entry's parent is the object that gets moved.
	/// </summary>
	public List<GameObject>      FunctionMoveRoots;

    public void AddListener()
    {
        // Both the month-card message and the main-only message lead to a full UpdateUI refresh.
        BroadcastMsg.Instance.AddListener(MSG_HUD.GET_MONTH_CARD.ToString(), UpdateUI);
        BroadcastMsg.Instance.AddListener(MSG_HUD.ONLY_SHOW_MAIN.ToString(), UpdateUI);
        BroadcastMsg.Instance.AddListener(MSG_HUD.REC_SERVER_CONTROL_SUCCESS.ToString(), UpdateHongBaoBtn);
        BroadcastMsg.Instance.AddListener<int>(MSG_HUD.RECORD_DRAWGIFT_SUCCESS.ToString(), OnRecordDrawGiftSuccess);
		BroadcastMsg.Instance.AddListener(MSG_HUD.REFRESH_FESTIVAL_BTN.ToString(), UpdateFestivalBtn);
    }

    public void ReleaseListener()
    {
        // Each release must pass the same message key and handler as its AddListener call, or that
        // handler stays registered.
        BroadcastMsg.Instance.ReleaseListener(MSG_HUD.GET_MONTH_CARD.ToString(), UpdateUI);
        BroadcastMsg.Instance.ReleaseListener(MSG_HUD.ONLY_SHOW_MAIN.ToString(), UpdateUI);
        BroadcastMsg.Instance.ReleaseListener(MSG_HUD.REC_SERVER_CONTROL_SUCCESS.ToString(), UpdateHongBaoBtn);
        BroadcastMsg.Instance.ReleaseListener<int>(MSG_HUD.RECORD_DRAWGIFT_SUCCESS.ToString(), OnRecordDrawGiftSuccess);
		BroadcastMsg.Instance.ReleaseListener(MSG_HUD.REFRESH_FESTIVAL_BTN.ToString(), UpdateFestivalBtn);
    }

    public void Init(HudMain manager)
    {
        MonthCardDailyAwardTip.SetActive(false);
		// UpdateUI reads this flag, so Init must run first; otherwise the field default of false
		// would snap the bar to the collapsed position.
		_isOpen       = true;
        FriendBtnObj.SetActive(SystemUtil.IsUnlockSystem(SystemType.Friend));
        // Chat needs both the unlock and player level 10 or higher; UpdateHongBaoBtn repeats this
        // test but also requires the server FriendBtn switch.
        ChatBtnObj.SetActive(SystemUtil.IsUnlockSystem(SystemType.Chat) && (ProxyUser.Instance.RecLogin.UserInfo.Lv >= 10 ) );
    }

    public void UpdateUI()
    {
        MonthCardDailyAwardTip.SetActive(Common.CanGetMonthCardDailyTaskAward());
        UpdateHongBaoBtn();
		UpdateFestivalBtn();
		UpdateTipDisplay();

		if ( _isOpen == false )
		{
			// Positions are set instantly here, with no tween, so a refresh always leaves the bar
			// at the resting spot for the current state.
			MoveRoot.transform.localPosition = new Vector3(0, -200, 0);
		}
		else
		{
			MoveRoot.transform.localPosition = new Vector3(_moveDistance, 0, 0);
		}
    }

    /// <summary>
    /// 刷新红包入口
    /// </summary>
    public void UpdateHongBaoBtn()
    {
        // A missing server-control record is treated the same as a switch value of 0 or less,
        // which hides the button.
        if ( ProxyUser.Instance.RecServerControl != null && ProxyUser.Instance.RecServerControl.SwitchControl.Share > 0 )
        {
            ShareBtnObj.SetActive(true);
        }
        else
        {
            ShareBtnObj.SetActive(false);
        }

        // The FriendBtn switch gates both the friend and chat buttons; once it is on, each button
        // still needs its own unlock check.
        if (ProxyUser.Instance.RecServerControl != null && ProxyUser.Instance.RecServerControl.SwitchControl.FriendBtn > 0 )
        {
            FriendBtnObj.SetActive(SystemUtil.IsUnlockSystem(SystemType.Friend));
            ChatBtnObj.SetActive(SystemUtil.IsUnlockSystem(SystemType.Chat) && (ProxyUser.Instance.RecLogin.UserInfo.Lv >= 10 ) );
        }
        else
        {
            FriendBtnObj.SetActive(false);
            ChatBtnObj.SetActive(false);
        }
    }

	/// <summary>
	/// 刷新活动入口
	/// </summary>
	public void UpdateFestivalBtn()
	{
		List<ActStyleData> tempList = null;
		// If no festival entry exists, TryGetValue leaves tempList null, and only the event count
		// below decides visibility.
		Singleton<HuoDongManager>.Instance.dynamicActStyleDic.TryGetValue(HuoDongStyle.Festival, out tempList);

		int count = 0;
		// Adds the counts for categories 0, 1 and 2 fetched with true, then one more fetch with
		// false and -1, all with the same third argument 2.
		for ( int i = 0; i < 3; i++ )
		{
			count += Common.GetHuoDongs(true, i, 2).Count;
		}
		count += Common.GetHuoDongs(false, -1, 2).Count;

		if ((tempList != null && tempList.Count  > 0) || count > 0)
		{
			FestivalBtnObj.SetActive(true);
			// When the festival button is shown, CommonRoot shifts 80 units right; when it is
			// hidden, CommonRoot returns to the origin.
			CommonRoot.transform.localPosition = new Vector3(80, 0, 0);
		}
		else
		{
			FestivalBtnObj.SetActive(false);
			CommonRoot.transform.localPosition = Vector3.zero;
		}
	}

    public void Invoke_OpenLevelMapPanel()
    {
        //功能未解锁
        if (!SystemUtil.IsUnlockSystem(SystemType.Level_FuBen)) { return;}
        HudLevelMap hud = HudManager.Instance.OpenHud(HudType.HudLevelMap) as HudLevelMap;
        if (null != hud)
        {
            // The click message is broadcast only when OpenHud returns a HudLevelMap.
            BroadcastMsg.Instance.Broadcast(MSG_HUD.CLICK_MAO_XIAN.ToString());
        }
    }

    public void Invoke_OpenXiangQian()
    {
        // During guide step 1301, the guide gift is requested when the unused-stone dictionary is
        // null or empty; the HUD opens either way.
        if (GuideManager.Instance.Guiding && GuideManager.Instance.CurGuideId == 1301)
        {
            if (ProxyUser.Instance.RecLogin.UserInfo.UnUsedHunShiInfosDic == null ||
                ProxyUser.Instance.RecLogin.UserInfo.UnUsedHunShiInfosDic.Count <= 0)
            {
                VersionCorrectScript.Instance.HunShiGuideGift();
            }
        }

        HudManager.Instance.OpenHudAsync(HudType.HudXiangQian);
    }

    public void Invoke_OpenEquip()
    {
        if (!SystemUtil.IsUnlockSystem(SystemType.EquipSystem))
        {
            HudTips.Instance.PlayTip(SystemUtil.GetLockTip(SystemType.EquipSystem));
            return;
        }
        HudManager.Instance.OpenHudAsync(HudType.HudEquip);
    }

    public void Invoke_OpenZhuanShu()
    {
        // SetData runs inside the callback because OpenHudAsync hands the HUD over only when it is
        // ready.
        HudManager.Instance.OpenHudAsync(HudType.HudWeaponForg,(HudBase hud)=> 
        {
            HudWeaponForg h = hud as HudWeaponForg;
            h.SetData();
        });
    }

    public void Invoke_OpenAccessory()
    {
        if (!SystemUtil.IsUnlockSystem(SystemType.Accessory))
        {
            HudTips.Instance.PlayTip(SystemUtil.GetLockTip(SystemType.Accessory));
            return;
        }

        // The one-time guide reward needs guide step 3001, a stored flag of 0 and stage 17 in
        // StageDic.
        if (GuideManager.Instance.Guiding && GuideManager.Instance.CurGuideId == 3001)
        {
            int accHadRewardFlag = PlayerPrefsUtil.GetInt(PlayerPrefsEnum.AccessoryGuideFlag.ToString());
            if (accHadRewardFlag == 0 && ProxyUser.Instance.RecLogin.UserInfo.StageDic.ContainsKey(17))
            {
                Dictionary<int, int> _consumeItems = new Dictionary<int, int>();
                Dictionary<int, int> _rewardItems = new Dictionary<int, int>();
                // Nothing is consumed, and three items are rewarded, one of each.
                _rewardItems.Add(3001, 1); _rewardItems.Add(3101, 1); _rewardItems.Add(3201, 1);
                ProxyUser.Instance.ReqExchangeItem(SourceGetChineseType.NONE, SourceGetChineseType.NONE, SourceUseChineseType.NONE, SourceUseChineseType.NONE,
                    _consumeItems, _rewardItems, 1f, false, () => { PlayerPrefsUtil.SetInt(PlayerPrefsEnum.AccessoryGuideFlag.ToString(), 1); });
            }
        }
        HudManager.Instance.OpenHudAsync(HudType.HudAccessory);
    }

    public void Invoke_OpenWuXue()
    {
        // 大成武学开关功能没有解锁
        if (!SystemUtil.IsUnlockSystem(SystemType.WuXueSystem))
        {
            HudTips.Instance.PlayTip(SystemUtil.GetLockTip(SystemType.WuXueSystem));
            return;
        }
        HudManager.Instance.OpenHudAsync(HudType.HudWuXue);
    }

	public void Invoke_OpenXiaKe()
	{
		if(!SystemUtil.IsUnlockSystem(SystemType.XiaKeSystem))
		{
			HudTips.Instance.PlayTip(SystemUtil.GetLockTip(SystemType.XiaKeSystem));
			return;
		}
		HudManager.Instance.OpenHudAsync(HudType.HudXiaKe);
	}

    public void Invoke_OpenHuoDong()
    {
        if (!SystemUtil.IsUnlockSystem(SystemType.HuoDongSystem))
        {
            HudTips.Instance.PlayTip(SystemUtil.GetLockTip(SystemType.HuoDongSystem));
            return;
        }
        HudManager.Instance.OpenHudAsync(HudType.HudHuoDong,(HudBase hud)=> 
        {
            HudHuoDong h = hud as HudHuoDong;
            // Opens the HuoDong HUD on its picture panel, while Invoke_OpenHuoDongHongBao opens
            // the same HUD on the ZhaoCaiMao panel.
            h.OpenPanel(HuoDongType.HuoDongShowPic);
        });
    }

    /// <summary>
    /// 打开节日活动
    /// </summary>
    public void Invoke_OpenFestivalHuoDong()
    {
        if (!SystemUtil.IsUnlockSystem(SystemType.HuoDongFestival))
        {
            HudTips.Instance.PlayTip(SystemUtil.GetLockTip(SystemType.HuoDongFestival));
            return;
        }
        HudManager.Instance.OpenHudAsync(HudType.HudHuoDongFestival);
    }

    public void Invoke_OpenFestival()
    {
        ///功能未解锁
        if (!SystemUtil.IsUnlockSystem(SystemType.HuoDongFestival))
        {
            HudTips.Instance.PlayTip(SystemUtil.GetLockTip(SystemType.HuoDongFestival));
            return;
        }
        HudManager.Instance.OpenHudAsync(HudType.HudHuoDongFestival, (HudBase hudHuoDong) =>
        {
            HudHuoDongFestival hud = hudHuoDong as HudHuoDongFestival;
            hud.OpenPanel(HuoDongType.HuoDongShowPic);
        });
    }


    public void Invoke_OpenHuoDongHongBao()
    {
        if (!SystemUtil.IsUnlockSystem(SystemType.HuoDongSystem))
        {
            HudTips.Instance.PlayTip(SystemUtil.GetLockTip(SystemType.HuoDongSystem));
            return;
        }
        HudManager.Instance.OpenHudAsync(HudType.HudHuoDong, (HudBase hud) =>
        {
            HudHuoDong h = hud as HudHuoDong;
            h.OpenPanel(HuoDongType.ZhaoCaiMao);
        });
    }

    public void Invoke_OpenTask()
    {
        if (!SystemUtil.IsUnlockSystem(SystemType.TaskSystem))
        {
            HudTips.Instance.PlayTip(SystemUtil.GetLockTip(SystemType.TaskSystem));
            return;
        }
        HudManager.Instance.OpenHudAsync(HudType.HudTask, (_hud)=> 
        {
            HudTask hudTask = _hud as HudTask;

            // The null check covers a HUD that is not a HudTask, which would otherwise make
            // OpenPanel fail.
            if (null == hudTask) return;
            hudTask.OpenPanel(TaskType.MeiRiTask);
        });
    }

    public void Invoke_OpenWeaponSoul()
    {
        HudManager.Instance.OpenHudAsync(HudType.HudWeaponForg, (_hud) =>
        {
            HudWeaponForg hudForg = _hud as HudWeaponForg;

            if (null != hudForg)
            {
                hudForg.SetData();
            }
        });
    }

    public void Invoke_OpenShare()
    {
        // If the Facebook share call returns true, the in-game share HUD is not opened.
        if (CallJavaManager.Instance.FacebookShare())
        {
            return;
        }

        // 尚未领取名字
        if (ProxyUser.Instance.UserId == -1 || !ProxyUser.Instance.IsReqName())
        {
            // An unregistered user is registered first, and the share HUD opens in the completion
            // callback.
            ProxyUser.Instance.ReqRegDevice(() =>
            {
                HudShare hud = HudManager.Instance.OpenHud(HudType.HudShare) as HudShare;
            });
            return;
        }

        HudShare hudShare = HudManager.Instance.OpenHud(HudType.HudShare) as HudShare;
    }

    public void Invoke_OpenBag()
    {
        HudBag hudBag = HudManager.Instance.OpenHud(HudType.HudBag) as HudBag;
        // The bag opens synchronously, so the page is chosen and set right after OpenHud returns.
        BagPageType showType = hudBag.GetFirstShowBagPage();
        hudBag.SetData(showType);
    }

    public void Invoke_HongBao()
    {
        // Does nothing unless server control is present and red packets are open; the unlock tip
        // is checked only after that.
        if (ProxyUser.Instance.RecServerControl != null && Common.IsOpenHongBao())
        {
            if (!SystemUtil.IsUnlockSystem(SystemType.HuoDongSystem))
            {
                HudTips.Instance.PlayTip(SystemUtil.GetLockTip(SystemType.HuoDongSystem));
                return;
            }
            HudManager.Instance.OpenHudAsync(HudType.HudHuoDong, (HudBase hud) =>
            {
                HudHuoDong h = hud as HudHuoDong;
                h.OpenPanel(HuoDongType.ZhaoCaiMao);
            });
        }
    }

    public void Invoke_Chat()
    {
        // 尚未领取名字
        if (ProxyUser.Instance.UserId == -1 || !ProxyUser.Instance.IsReqName())
        {
            // Registration gets no follow-up callback here, so chat does not open until a later
            // click.
            ProxyUser.Instance.ReqRegDevice(null);
            return;
        }

        // An open socket is required because chat works over the WebSocket client.
        if (!Singleton<WebSocketClient>.Instance.IsOpen())
        {
            HudTips.Instance.PlayTip("网络异常,请调整网络再重新开始");
            return;
        }

        HudChat hudChat = HudManager.Instance.OpenHud(HudType.HudChat) as HudChat;
    }

    public void Invoke_Friend()
    {
        // 尚未领取名字
        if (ProxyUser.Instance.UserId == -1 || !ProxyUser.Instance.IsReqName())
        {
            ProxyUser.Instance.ReqRegDevice(null);
            return;
        }

        if (!Singleton<WebSocketClient>.Instance.IsOpen())
        {
            HudTips.Instance.PlayTip("网络异常,请调整网络再重新开始");
            return;
        }

        HudFriend hud = HudManager.Instance.OpenHud(HudType.HudFriend) as HudFriend;
    }

    public void Invoke_HuoDongLottery()
    {
        HudLottery hud = HudManager.Instance.OpenHud(HudType.HudLottery) as HudLottery;
        if (null != hud)
        {
            // Sets the lottery with both data arguments null and the flags false and true.
            hud.SetData(null, null, false, true);
        }
    }

    public void OnRecordDrawGiftSuccess(int giftId)
    {
        // The gift id is ignored; any recorded gift triggers a full refresh.
        UpdateUI();
    }


    public void UpdateTipDisplay()
    {
        int nextLevelId = ProxyUser.Instance.GetNextLevelId(LevelSystemType.AdventureLevel);
        NewLevelData cur = null;

        _tip = string.Empty;

        // A missing level entry and an empty MaoXianTip both fall back to the normal root with the
        // fixed text and a 44-high background.
        cur = DataManager.NewLevelData.GetObject(nextLevelId);
        if (null != cur)
        {
            _tip = cur.MaoXianTip;
            if (!string.IsNullOrEmpty(_tip))
            {
                NormalRoot.SetActive(false);
                SpecialRoot.SetActive(true);
                SpecialTipLbl.text = _tip;
            }
            else
            {
                NormalRoot.SetActive(true);
                SpecialRoot.SetActive(false);
                NormalBgSprite.height = 44;
                NormalTipLbl.text = "新的冒险在等着你";
            }
        }
        else
        {
            NormalRoot.SetActive(true);
            SpecialRoot.SetActive(false);
            NormalBgSprite.height = 44;
            NormalTipLbl.text = "新的冒险在等着你";
        }
    }

	public void Invoke_Toggle()
	{
		if ( _isOpen == false )
		{
			// Opening turns the arrow to 0 degrees and slides to (_moveDistance, 0, 0); closing
			// turns it to 180 and slides down to y -200, both over 0.3 seconds linearly.
			Arrow.DORotate(new Vector3(0, 0, 0), 0.3f, RotateMode.Fast);
			MoveRoot.transform.DOLocalMove(new Vector3(_moveDistance, 0, 0), 0.3f).SetEase(Ease.Linear);
		}
		else
		{
			Arrow.DORotate(new Vector3(0, 0, 180), 0.3f, RotateMode.Fast);
			MoveRoot.transform.DOLocalMove(new Vector3(0, -200, 0), 0.3f).SetEase(Ease.Linear);
		}
		// The flag flips as soon as the tweens start, so a second click before they finish
		// reverses the direction from wherever the bar is.
		_isOpen = !_isOpen;
	}

	public void RefreshFunctionIcons()
	{
		_activedIcons.Clear();
		for ( int i = 0; i < FunctionMoveRoots.Count; i++ )
		{
			if ( FunctionMoveRoots[i].activeSelf == true )
			{
				// If two roots share a parent, that parent is added twice and ends up at the later
				// slot.
				_activedIcons.Add(FunctionMoveRoots[i].transform.parent.gameObject);
			}
		}

		for ( int i = 0; i < _activedIcons.Count; i++ )
		{
			// Active icons are packed leftward 75 units apart: for example, three active icons go
			// to x = 0, -75 and -150, and inactive ones leave no gap.
			_activedIcons[i].transform.localPosition = new Vector3(-75 * i, 0, 0);
		}
	}
}
