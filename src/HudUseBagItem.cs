/*
 * Shows a pop-up for one bag item that either uses a chosen count of it or jumps to another
 * screen. Init plays the open animation. SetData then loads the item's config, works out how many
 * can be used given bag space, and picks use mode or jump mode from limitCount. It wires the
 * single button to Invoke_Use or Invoke_GoTo and refreshes the UI. In use mode the step buttons
 * clamp the count against the bag-space cap and limitCount, and Invoke_Use sends an exchange
 * request whose success callback closes the pop-up, broadcasts the box rewards and reports the
 * used count. Jump mode opens the screen named in the item config and closes both this pop-up and
 * the bag.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;
using System;
using PG;
using Broadcast;

public class HudUseBagItem : HudBase
{
	public Transform PanelRoot;
	public NewItem3 m_ItemIcon;
	public UILabel m_TitleLbl;
	public UILabel m_ItemDesLbl;
    public UILabel m_ItemDesLbl2;
	public UILabel m_CurUseNumLbl;
	public UILabel m_MultiAddLbl;
	public UILabel m_MultiMinusLbl;
	public UILabel m_ItemUseHintLbl;
	public UILabel m_BtnDesLbl;
	public GameObject m_DesBGObj;

	public GameObject m_ChangeUseNumberRoot;
	/// <summary>
	/// Cap from bag space, taken from ProxyBag in SetData. A result of -1 from ProxyBag becomes
	/// int.MaxValue, so the Mathf.Min clamps below ignore it; a cap of 0 drives the use count to 0.
	/// </summary>
	private int m_BagLimtiUseCount = -1;        

	public UIEventTrigger m_EventTrigger;

	private int m_UseCount;
	private int m_LimitUseCount;
	private int m_OwnCount;
	private int m_MultiNum;
	private bool m_IsShowChangeNumRoot;
	private string m_TitleName;
	private NewItemData m_ItemData;
	private Action<int> m_UseSuccessCallback;
    /// <summary>
    /// Filled by ProxyBag.UseItem in Invoke_Use and read later by ExchangeSuccessCallback, so it
    /// holds the rewards of the most recent use request.
    /// </summary>
    private List<NewItemStruct> boxRewardsLst; 
	/// <summary>
	/// Storage tab reported by ProxyBag as the one short of space; _UpdateUI uses it to look up the
	/// tab name for the warning.
	/// </summary>
	private BagPageType m_NoEnoughBagType;

	private GameObject m_CachedGameObject;
	public GameObject CachedGameObject
	{
		// Caches gameObject on first access so later reads skip the engine property lookup.
		get { return m_CachedGameObject ?? (m_CachedGameObject = gameObject); }
	}

    public UIScrollView m_ItemScrollView;
    public UIGrid m_Grid;
    public UIPanel m_ItemPanel;
    /// <summary>
    /// Local position the reward scroll view is put back to every time the random-box list is
    /// rebuilt.
    /// </summary>
    Vector3 oldPanelPos = new Vector3(0f, 54f, 0f);

	public override void Init()
	{
		base.Init();
        
        if (!CachedGameObject.activeSelf)
        {
            CachedGameObject.SetActive(true);
        }
		// Starting from zero scale makes the 0.2 second OutBack tween grow the panel with a slight
		// overshoot on each open.
		PanelRoot.localScale = Vector3.zero;
		PanelRoot.DOScale(Vector3.one, 0.2f).SetEase(Ease.OutBack);
	}

	/// <summary>
	/// Call after Init. limitCount == 0 selects jump mode; any other value selects use mode and is
	/// the upper bound for the count. For example, defaultUseCount 5 with a bag cap of 3 starts the
	/// count at 3.
	/// </summary>
	public void SetData(int itemID, int limitCount, int ownCount, int multiNum = 10, string titleName = "使用道具", Action<int> successCallback = null, int defaultUseCount = 1)
	{
		m_ItemData = DataManager.NewItemData.GetObject(itemID);
		
		m_BagLimtiUseCount = Singleton<ProxyBag>.Instance.GetCanUseItemCount(m_ItemData.Id, out m_NoEnoughBagType);
		if (m_BagLimtiUseCount == -1)
		{
			m_BagLimtiUseCount = int.MaxValue;
		}
		m_LimitUseCount = limitCount;
		m_OwnCount = ownCount;
		m_MultiNum = multiNum;
		m_TitleName = titleName;
		m_UseSuccessCallback = successCallback;
		m_UseCount = defaultUseCount;
		if (m_UseCount > m_BagLimtiUseCount)
		{
			m_UseCount = m_BagLimtiUseCount;
		}
		// The mode chosen here decides which description label, which controls and which click
		// handler are live.
		m_IsShowChangeNumRoot = (limitCount == 0) ? false : true;
		// Clearing first keeps a reused pop-up from firing both the old and the new handler on one
		// click.
		m_EventTrigger.onClick.Clear();
		if (m_IsShowChangeNumRoot)
		{
			m_EventTrigger.onClick.Add(new EventDelegate(Invoke_Use));
		}
		else
		{
			m_EventTrigger.onClick.Add(new EventDelegate(Invoke_GoTo));
		}
		_UpdateUI();
	}

	private void _UpdateUI()
	{
        string prefix = Common.GetStandardUIColorPrefix(ColorUseType.BROWN_TEXT);
        string prefix2 = Common.GetStandardUIColorPrefix(ColorUseType.RED_TEXT);

		m_ItemIcon.Init(m_ItemData.Id, m_OwnCount, true, false, true);
        // Only one of the two description labels gets text, depending on the mode.
        m_ItemDesLbl.text = m_IsShowChangeNumRoot ? m_ItemData.GetPathDescript : string.Empty;
		m_ItemDesLbl2.text = m_IsShowChangeNumRoot ? string.Empty : m_ItemData.GetPathDescript;
		m_BtnDesLbl.text = string.IsNullOrEmpty(m_ItemData.ButtonText) ? "使用" : m_ItemData.ButtonText;
        m_MultiAddLbl.text = string.Format("+{0}", m_MultiNum.ToString());
        m_MultiMinusLbl.text = string.Format("-{0}", m_MultiNum.ToString());
        m_ChangeUseNumberRoot.SetActive(m_IsShowChangeNumRoot);
        m_DesBGObj.SetActive(!m_IsShowChangeNumRoot);
        m_ItemUseHintLbl.text = string.Empty;
		// Warns only in use mode, and only when bag space, not limitCount, is the tighter cap. For
		// example, with a cap of 4 and a limit of 10, the warning names the storage tab and the
		// number 4.
		if (m_IsShowChangeNumRoot && m_BagLimtiUseCount < m_LimitUseCount)
		{
			// No storage row for the tab type leaves the hint empty instead of failing.
			StorageData storageData = DataManager.StorageData .GetObject((int)m_NoEnoughBagType);
			if (storageData == null)
			{
				m_ItemUseHintLbl.text = string.Empty;
			}
			else
			{
				m_ItemUseHintLbl.text = string.Format("{0}{1}背包空间不足，只能打开{2}{3}[-]个[-]",
					prefix, storageData.TabName, prefix2, m_BagLimtiUseCount);
			}
		}
        _UpdateRandomGiftBag();
        // Runs last so the count label reflects m_UseCount after SetData has clamped it.
        _UpdateOnNumChanged();
	}

    private void _UpdateRandomGiftBag()
    {
        // Random boxes show a scrollable list of possible rewards instead of the single item icon.
        if (m_ItemData.ItemType == (int)ItemType.RandomBox)
        {
            m_ItemScrollView.gameObject.SetActive(true);
            m_ItemIcon.gameObject.SetActive(false);
            List<Transform> icons = m_Grid.GetChildList();
            for (int i = 0, length = icons.Count; i < length; i++)
            {
                // Clears rewards from a previous SetData before the new ones are added.
                Destroy(icons[i].gameObject);
            }
            icons.Clear();
            string[] strs = _GetRewardsDataById(m_ItemData.Id);
            for (int i = 0, length = strs.Length; i < length; i++)
            {
                NewItem3 item = Instantiate(PrefabLoader.Instance.NewItem3Prefab);
                // Each reward entry is split on ';'. The first number is passed as the item id and
                // the second as the count.
                int[] data = Util.GetIntArrayFromString(strs[i], ';');
                item.Init(data[0], data[1], true, false, true);

                item.transform.parent = m_Grid.transform;
                item.transform.localPosition = Vector3.zero;
                item.transform.localScale = Vector3.one;

                // Adding the drag component to the frame lets a drag that starts on an icon scroll
                // the list.
                UIDragScrollView dragSV = item.m_FrameBg.gameObject.AddComponent<UIDragScrollView>();
                dragSV.scrollView = m_ItemScrollView;
            }
            // A single reward sits lower in the grid than several rewards do.
            if (strs.Length <= 1)
            {
                m_Grid.transform.localPosition = new Vector3(0, 4.4f, 0);
            }
            else
            {
                m_Grid.transform.localPosition = new Vector3(0, 27, 0);
            }
            
            m_ItemScrollView.ResetPosition();
            // Resetting the clip offset and panel position keeps a previous scroll from carrying
            // over into the rebuilt list.
            m_ItemScrollView.GetComponent<UIPanel>().clipOffset = Vector2.zero;
            m_ItemScrollView.transform.localPosition = oldPanelPos;
            m_Grid.enabled = true;
            m_ItemDesLbl.transform.localPosition = new Vector3(0, -32, 0);
            m_ItemDesLbl.color = new Color(99 / 255f, 64 / 255f, 55 / 255f, 1);
        }
        else
        {
            m_ItemScrollView.gameObject.SetActive(false);
            m_ItemIcon.gameObject.SetActive(true);
            m_ItemDesLbl.transform.localPosition = new Vector3(0, -2, 0);
            m_ItemDesLbl.color = Color.white;
        }
    }

    /// <summary>
    /// Linear search of the gift table by id. Returns that row's ShowItems, or logs an error and
    /// returns null when no row matches.
    /// </summary>
    string[] _GetRewardsDataById(int _id)
    {
        for (int i = 0, length = DataManager.GiftData.Count; i < length; i++)
        {
            if (DataManager.GiftData[i].Id == _id)
            {
                return DataManager.GiftData[i].ShowItems;
            }
        }
        PGDebug.LogError(string.Format("SelectGiftData 不存在该ID：{0}", _id));
        return null;
    }

	/// <summary>
	/// Shared by every path that changes m_UseCount, so the label never drifts from the value.
	/// </summary>
	private void _UpdateOnNumChanged()
	{
		m_CurUseNumLbl.text = m_UseCount.ToString();
		_UpdateHintLbl();
	}

	private void _UpdateHintLbl()
	{
		if (!m_IsShowChangeNumRoot)
		{
			return;
		}
		
	}

	public void Invoke_AddItemOnce()
	{
		// Adds one, then caps at the lower of the bag cap and limitCount. For example, a count of
		// 7 with a bag cap of 7 and a limit of 10 stays at 7.
		m_UseCount = Mathf.Min(m_UseCount += 1, Mathf.Min(m_BagLimtiUseCount, m_LimitUseCount));
		_UpdateOnNumChanged();
	}

	public void Invoke_MinusItemOnce()
	{
		// Floors at 1, then caps at the bag cap. A count of 1 stays 1, but a bag cap of 0 forces
		// 0.
		m_UseCount = Mathf.Min(m_BagLimtiUseCount, Mathf.Max(m_UseCount -= 1, 1));
		_UpdateOnNumChanged();
	}

	public void Invoke_AddItemMulti()
	{
		// Same cap as the single step. For example, 3 plus a step of 10 with a limit of 8 gives 8.
		m_UseCount = Mathf.Min(m_UseCount + m_MultiNum, Mathf.Min(m_BagLimtiUseCount, m_LimitUseCount));
		_UpdateOnNumChanged();
	}

	public void Invoke_MinusItemMulti()
	{
		// For example, 8 minus 10 is floored to 1.
		m_UseCount = Mathf.Min(m_BagLimtiUseCount, Mathf.Max(m_UseCount - m_MultiNum, 1));
		_UpdateOnNumChanged();
	}

	/// <summary>
	/// 使用道具
	/// </summary>
	public void Invoke_Use()
	{
        // A count of 0, which a bag cap of 0 produces, makes the button do nothing.
        if (m_UseCount < 1)
        {
            return;
        }

        Dictionary<int, int> dictCostItem = new Dictionary<int, int>();
        // ProxyBag turns the use into items gained and fills boxRewardsLst. The cost dictionary is
        // left empty, so the request describes gains only.
        Dictionary<int, int> dictGainItem = Singleton<ProxyBag>.Instance.UseItem(m_ItemData.Id, m_UseCount, out boxRewardsLst);
        ProxyUser.Instance.ExChangeItemTip = "快速使用";
        // The exchange is sent with ExchangeSuccessCallback, so closing and reward handling wait
        // for success.
        ProxyUser.Instance.ReqExchangeItem(SourceGetChineseType.NONE, SourceGetChineseType.NONE, SourceUseChineseType.NONE, SourceUseChineseType.NONE, dictCostItem, dictGainItem, 1, false, ExchangeSuccessCallback, null, false, true, false, null, null);
	}

	/// <summary>
	/// 跳转
	/// </summary>
	public void Invoke_GoTo()
	{
		HudType hudType = HudType.None;
		// Returns silently when the config's target screen name does not parse.
		if (!EnumUtil.TryParse<HudType>(m_ItemData.GoToHud, out hudType, HudType.None))
		{
			return;
		}
        // If any system that maps to the target screen is still locked, the player gets its lock
        // tip and nothing opens.
        foreach (KeyValuePair<SystemType, HudType> kv in Common.SystemToHudsDict)
        {
            if (kv.Value == hudType && !SystemUtil.IsUnlockSystem(kv.Key))
            {
                HudTips.Instance.PlayTip(SystemUtil.GetLockTip(kv.Key));
                return;
            }
        }
        if (hudType != HudType.HudHuoDong)
        {
            if (hudType == HudType.HudNewLottery)
            {
                // The lottery screen opens only after the normal pool finishes loading. This
                // pop-up and the bag close right away, without waiting.
                Singleton<LotteryPoolManager>.Instance.InitLotteryPool(() =>
                {
                    HudManager.Instance.OpenHudAsync(HudType.HudNewLottery, false, (_hud) =>
                    {
                        HudNewLottery hudNewLottery = _hud as HudNewLottery;
                        hudNewLottery.LotteryType = LotteryType.Normal;
                    }, true);
                }, LotteryType.Normal);
                _CloseOnGoTo();
                return;
            }

            HudBase hud = HudManager.Instance.OpenHud(hudType);
            if (hud != null)
            {
                hud.GoTo(m_ItemData.GoToParam);
                // For nested screens the common nest panel's former screen is set to None.
                if (hud.HudLevelType == HudLevelType.Nest)
                {
                    HudMain.Instance.NestCommonPanel.formerHud = HudType.None;
                }
                _CloseOnGoTo();
            }
        }
        else
        {
            HuoDongType hdType = HuoDongType.None;
            // For activity jumps, GoToParam names the activity type, not a screen parameter.
            if (!EnumUtil.TryParse<HuoDongType>(m_ItemData.GoToParam, out hdType, HuoDongType.None))
            {
                Debug.LogError(string.Format("跳转活动界面参数设置出错: {0}", m_ItemData.GoToParam));
                return;
            }
            switch (hdType)
            {
                case HuoDongType.Exchange_Begin:
                    // Finds the first unfiltered exchange activity whose cost list contains this
                    // item. Each cost entry is split on ':' and its first part is compared with
                    // the item id.
                    List<ExchangeActivity> exActLst = ProxyUser.Instance.RecServerControl.ExchangeActivityList;
                    if (exActLst == null || exActLst.Count == 0)
                    {
                        HudTips.Instance.PlayTip("活动未开启");
                        return;
                    }
                    for (int i = 0, length = exActLst.Count; i < length; i++)
                    {
                        if (exActLst[i].FilterActivity())
                        {
                            continue;
                        }
                        List<ExchangeItem> exItems = exActLst[i].ExchangeItems;
                        for (int j = 0, len = exItems.Count; j < len; j++)
                        {
                            string costStr = exItems[j].CostItem;
                            string[] costs = costStr.Split(';');
                            for (int k = 0, leng = costs.Length; k < leng; k++)
                            {
                                int newId = 0;
                                if (int.TryParse(costs[k].Split(':')[0], out newId) && newId == m_ItemData.Id)
                                {
                                    // Style 1 activities open in the main activity screen and
                                    // others in the festival screen. The panel opened is
                                    // Exchange_Begin offset by the activity's position in the
                                    // list.
                                    if (exActLst[i].ActivityInfo.HuoDongStyle == 1)
                                    {
                                        HudManager.Instance.OpenHudAsync(HudType.HudHuoDong, false, (hudHuoDong) =>
                                        {
                                            HudHuoDong hd = hudHuoDong as HudHuoDong;
                                            int index = exActLst.IndexOf(exActLst[i]);
                                            hd.OpenPanel(HuoDongType.Exchange_Begin + index);
                                        });
                                    }
                                    else
                                    {
                                        HudManager.Instance.OpenHudAsync(HudType.HudHuoDongFestival, false, (hudHuoDong) =>
                                        {
                                            HudHuoDongBase hd = hudHuoDong as HudHuoDongBase;
                                            int index = exActLst.IndexOf(exActLst[i]);
                                            hd.OpenPanel(HuoDongType.Exchange_Begin + index);
                                        });
                                    }
                                    _CloseOnGoTo();
                                    return;
                                }
                            }
                        }
                    }
                    // Reached when no exchange activity uses this item, so the "not open" tip
                    // below is shown.
                    break;
                case HuoDongType.LotteryActivity:
                    LotteryActivity lotteryAct = ProxyUser.Instance.RecServerControl.LotteryActivity;
                    if (null == lotteryAct || lotteryAct.FilterActivity())
                    {
                        HudTips.Instance.PlayTip("活动未开启");
                        return;
                    }
                    HudLottery lotteryHud = HudManager.Instance.OpenHud(HudType.HudLottery) as HudLottery;
                    if (null != lotteryHud)
                    {
                        lotteryHud.SetData(null, null, false, true);
                    }
                    _CloseOnGoTo();
                    return;
            }
            // Shown for the exchange case with no match and for any activity type other than the
            // two handled.
            HudTips.Instance.PlayTip("活动未开启");
        }
    }

    /// <summary>
    /// Closes the bag as well, so the player lands on the target screen.
    /// </summary>
    private void _CloseOnGoTo()
    {
        Invoke_Close();
        HudManager.Instance.CloseHud(HudType.HudBag);
    }

    void ExchangeSuccessCallback()
    {
        Invoke_Close();
        if (boxRewardsLst != null && boxRewardsLst.Count != 0)
        {
            string item = string.Empty;
            for (int i = 0, length = boxRewardsLst.Count; i < length; i++)
            {
                item = item + boxRewardsLst[i].id + "\t" + boxRewardsLst[i].num + "\t";
            }
        }
        // Broadcasts even when the list is null or empty, so listeners must handle both.
        BroadcastMsg.Instance.Broadcast<List<NewItemStruct>>(MSG_HUD.BAG_GET_MULTI_REWARDS.ToString(), boxRewardsLst);
        if (m_UseSuccessCallback != null)
        {
            // Cleared after one call, so one SetData reports success at most once.
            m_UseSuccessCallback(m_UseCount);
            m_UseSuccessCallback = null;
        }
    }
}
