/*
 * Starts tutorial guides in response to broadcast messages and once on entering the Level scene.
 * GuideManager creates one instance, registers its four message handlers and calls Update every
 * frame; Reset re-arms the one-time scan. Each handler walks DataManager.SystemData for entries
 * tied to its message. It skips guides that are already passed or have id 0, checks the entry's
 * NewCondition and, in most handlers, the first step's MustFinishGuideId. The first match goes to
 * GuideManager.TriggerGuide. Guides triggered through the unlock and main-only paths can also move
 * the main town view to the system's guide position.
 */
using UnityEngine;
using System.Collections.Generic;

public class GuideListener
{
	/// <summary>
	/// False until the Level scene scan has run; Reset sets it back so the scan repeats.
	/// </summary>
	private bool _updateOnce;

	public GuideListener()
	{
	}

	public void Init()
	{
		Reset();
	}

	public void Reset()
	{
		_updateOnce = false;
	}

	/// <summary>
	/// The flag is set only once the Level scene is loaded, so until then Update checks the scene
	/// name every frame.
	/// </summary>
	public void Update()
	{
		//levelSelect界面完成后,第一次触发系统解锁。
		if (!_updateOnce)
		{
			if (GameRunningData.Instance.GetLoadedLevelName() == Framework.SceneName.Level.ToString())
			{ 
				// Only the first unlocked system whose unpassed guide's condition passes is started; the break
				// stops later ones from starting in the same frame and overwriting it.
				foreach (SystemData item in DataManager.SystemData)
				{
					if (item.GuideListenerMsg == GuideListenerMsg.UnlockSystem)
					{
						bool unlockSystem = SystemUtil.IsUnlockSystem(item.SystemType);
						if (unlockSystem)
						{
							if (item.GuideId != 0)
							{
								bool passGuide = GuideUtil.IsPassGuide(item.GuideId);

								if (!passGuide)
								{
									// OnUnlockSystem rechecks the condition itself, so startGuide
									// only decides whether to stop the loop. When it is false the
									// call still runs, and its LoveSystem step can still happen.
									bool startGuide = GuideCondition.PassGuideCondition(item.NewCondition);
									OnUnlockSystem(item.SystemType);
									if (startGuide)
									{
										break;
									}
								}
							}
						}
					}
				}

				// Set even when no guide started, so the scan happens once per Reset.
				_updateOnce = true;
			}
		}
	}

	public void AddListener()
	{
		// ReleaseListener removes these same four message and handler pairs.
		Broadcast.BroadcastMsg.Instance.AddListener<SystemType>(GuideListenerMsg.UnlockSystem.ToString(), OnUnlockSystem);
		Broadcast.BroadcastMsg.Instance.AddListener(MSG_HUD.ONLY_SHOW_MAIN.ToString(), OnOnlyShowMain);
		Broadcast.BroadcastMsg.Instance.AddListener(MSG_HUD.CLICK_MAO_XIAN.ToString(), OnClickMaoXian);
		Broadcast.BroadcastMsg.Instance.AddListener(MSG_HUD.ON_OPEN_HUDLEVELMAP.ToString(), OnOpenHudLevelMap);
	}

	public void ReleaseListener()
	{
		Broadcast.BroadcastMsg.Instance.ReleaseListener<SystemType>(GuideListenerMsg.UnlockSystem.ToString(), OnUnlockSystem);
		Broadcast.BroadcastMsg.Instance.ReleaseListener(MSG_HUD.ONLY_SHOW_MAIN.ToString(), OnOnlyShowMain);
		Broadcast.BroadcastMsg.Instance.ReleaseListener(MSG_HUD.CLICK_MAO_XIAN.ToString(), OnClickMaoXian);
		Broadcast.BroadcastMsg.Instance.ReleaseListener(MSG_HUD.ON_OPEN_HUDLEVELMAP.ToString(), OnOpenHudLevelMap);
	}

    //==================================================
    //  处理事件
    //==================================================

	//系统解锁
	private void OnUnlockSystem(SystemType systemType)
	{
		// Triggering requires the entry to listen for UnlockSystem, have a non-zero guide id and
		// pass NewCondition. Whether the guide was already passed is left to TriggerGuide.
		SystemData systemData = DataManager.GetSystemData(systemType);
		if (systemData.GuideListenerMsg == GuideListenerMsg.UnlockSystem)
		{
			if (systemData.GuideId != 0)
			{
				if (GuideCondition.PassGuideCondition(systemData.NewCondition))
                {
					GuideManager.Instance.TriggerGuide(systemData.GuideId);
                    // Runs whatever TriggerGuide did, so an already passed guide still moves the
                    // main town view.
                    _HandleMainTownPos(systemData);
				}
			}
        }

        // Runs for every LoveSystem unlock message, independent of the guide checks above.
        if(systemType == SystemType.LoveSystem)
        {
            ProxyUser.Instance.HandleLoverActiveFlag();
        }
	}

	//点击猫仙
	private void OnClickMaoXian()
	{
		// Starts at most one guide. It picks the first entry for this message that is not passed,
		// has a non-zero id and passes NewCondition, and whose first step needs no earlier guide
		// or one already passed.
		foreach (SystemData item in DataManager.SystemData)
		{
			if (item.GuideListenerMsg == GuideListenerMsg.ClickMaoXianBtn)
			{
				bool passGuide = GuideUtil.IsPassGuide(item.GuideId);
				if (passGuide)
				{
					continue;
				}

				if (item.GuideId != 0)
				{
					if (GuideCondition.PassGuideCondition(item.NewCondition) )
					{
						List<GuideData> guideDatas = DataManager.GetGuideDatasByGuideId(item.GuideId);
						if (guideDatas != null && guideDatas.Count > 0)
						{
							// MustFinishGuideId 0 means the guide has no prerequisite guide.
							if (guideDatas[0].MustFinishGuideId == 0 || (guideDatas[0].MustFinishGuideId != 0 && GuideUtil.IsPassGuide(guideDatas[0].MustFinishGuideId)))
							{
								GuideManager.Instance.TriggerGuide(item.GuideId);
                                return;
							}
						}

					}
				}
			}
		}
	}

    private void OnOpenHudLevelMap()
    {
        // Same selection as OnClickMaoXian, with the added rule that the entry's system must be
        // unlocked.
        foreach (SystemData item in DataManager.SystemData)
        {
            if (item.GuideListenerMsg == GuideListenerMsg.OpenHudLevelMap)
            {
                bool passGuide = GuideUtil.IsPassGuide(item.GuideId);
                if (passGuide)
                {
                    continue;
                }

                bool unlockSystem = SystemUtil.IsUnlockSystem(item.SystemType);
                if (!unlockSystem)
                {
                    continue;
                }
 
                if (item.GuideId != 0)
                {
                    if (GuideCondition.PassGuideCondition(item.NewCondition))
                    {
                        List<GuideData> guideDatas = DataManager.GetGuideDatasByGuideId(item.GuideId);
                        if (guideDatas != null && guideDatas.Count > 0)
                        {
                            if (guideDatas[0].MustFinishGuideId == 0 || (guideDatas[0].MustFinishGuideId != 0 && GuideUtil.IsPassGuide(guideDatas[0].MustFinishGuideId)))
                            {
                                GuideManager.Instance.TriggerGuide(item.GuideId);
                                return;
                            }
                        }

                    }
                }
            }
        }
    }

	//90之后到第一次进入主城只显示主城汤圆 和背包
	private void OnOnlyShowMain()
	{
        // The stored value is set to 1 at once, so this branch runs only while it is still 0.
        // Later calls fall through to the OnlyShowMain guide scan.
        if (PlayerPrefsUtil.GetInt(PlayerPrefsEnum.WeaponLotteryRoGuide.ToString(), 0, false, ProxyUser.Instance.RecLogin) == 0)
        {
            PlayerPrefsUtil.SetInt(PlayerPrefsEnum.WeaponLotteryRoGuide.ToString(), 1, false);
            // With LotteryPoolWeaponSaveInfos present and the highest adventure level below 27,
            // TenFirstDrawLst is set in both login copies and a per-frame save is flagged.
            // Otherwise an item request goes out with no callback, guide 4101 is marked passed and
            // guide 4201 triggered.
            if (ProxyUser.Instance.RecLogin.UserInfo.LotteryPoolWeaponSaveInfos != null && ProxyUser.Instance.GetMaxLevelId(LevelSystemType.AdventureLevel, false) < 27)
            {
                ProxyUser.Instance.RecLogin.UserInfo.LotteryPoolWeaponSaveInfos.TenFirstDrawLst = new List<int>() { 1 };
                WebServerMonitor.Instance.LoginData.UserInfo.LotteryPoolWeaponSaveInfos.TenFirstDrawLst = new List<int>() { 1 };
                WebServerMonitor.Instance.SaveLoginMsgPerFrame = true;
            }
            else
            {
                ReqAddItems reqAddItems = new ReqAddItems();
                reqAddItems.Items = new System.Collections.Generic.Dictionary<int, int>();
                reqAddItems.Items.Add(7004, 1);
                reqAddItems.Items.Add(7006, 200);
                reqAddItems.Items.Add(805, 1);
                reqAddItems.Items.Add(806, 1);

                reqAddItems.ReqSuccessCallback = null;
                reqAddItems.HttpRequest();

                GuideUtil.SetGuidePass(4101);
                GuideManager.Instance.TriggerGuide(4201);
            }
        }
        else
        {
            foreach (SystemData item in DataManager.SystemData)
            {
                if (item.GuideListenerMsg == GuideListenerMsg.OnlyShowMain)
                {
                    bool passGuide = GuideUtil.IsPassGuide(item.GuideId);
                    if (passGuide)
                    {
                        continue;
                    }

                    if (item.GuideId != 0)
                    {
                        if (GuideCondition.PassGuideCondition(item.NewCondition))
                        {
                            // UnlockLevel 0 means no level requirement; otherwise the highest
                            // adventure level must reach it. For example, UnlockLevel 5 with a max
                            // level of 4 skips the entry.
                            if (item.UnlockLevel == 0 || ProxyUser.Instance.GetMaxLevelId(LevelSystemType.AdventureLevel, false) >= item.UnlockLevel)
                            {
                                List<GuideData> guideDatas = DataManager.GetGuideDatasByGuideId(item.GuideId);
                                if (guideDatas != null && guideDatas.Count > 0)
                                {
                                    if (guideDatas[0].MustFinishGuideId == 0 || (guideDatas[0].MustFinishGuideId != 0 && GuideUtil.IsPassGuide(guideDatas[0].MustFinishGuideId)))
                                    {
                                        GuideManager.Instance.TriggerGuide(item.GuideId);
                                        _HandleMainTownPos(item);

                                        return;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
	}

    /// <summary>
    /// Moves the view only when HudMain and its MainTownDrag exist and guides are on in the config;
    /// otherwise it does nothing.
    /// </summary>
    private void _HandleMainTownPos(SystemData sd)
	{
		if (HudMain.Instance != null && HudMain.Instance.MainTownDrag != null)
        {
            if (ConfigManager.Instance.GuideOpen)
            {
		        HudMain.Instance.MainTownDrag.SetPosition(sd.MainTownGuidePos);
            }
        }
	}


}
