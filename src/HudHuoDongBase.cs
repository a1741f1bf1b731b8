/*
 * Runs a tabbed activity window. Init1 registers the window with each activity manager. Init
 * initializes the second panels and tabs, works out which activity types are banned, shows the
 * remaining tabs in priority order and opens a default panel. Clicking a tab highlights it, opens
 * the second panels of the same HuoDongType and closes the rest. BanHuoDongTypes and
 * _huoDongOpenTabs are rebuilt on every Init and read by OpenPanel and OnClickTab, so a type that
 * is banned or absent from HuoDongTabs cannot be opened. The top bar shows silver and gold from
 * the login data and refreshes on REFRESH_GOLD_AND_GEM.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Broadcast;
using UnityEngine;

public class HudHuoDongBase : HudTabWinsBase
{

    /// <summary>
    /// Subclasses override this to choose which style's activities GetHuoDongs and the tab sort
    /// read.
    /// </summary>
    public virtual HuoDongStyle Style
    {
        get { return HuoDongStyle.None; }
    }

    protected List<HuoDongType> BanHuoDongTypes;
    /// <summary>
    /// Each flag keeps the result of one manager's AddActivityData; while a flag is false, the next
    /// Init1 call tries that manager again.
    /// </summary>
    protected bool _isExcActInited = false;
    protected bool _isFundActInited = false;
    protected bool _isChongZhiInited = false;
    protected bool _isContinueChargeInited = false;
    protected bool _isMultiLoginInited = false;
    protected bool _isXiaoHaoInited = false;
    protected bool _isSingleChargeInited = false;
    protected bool _isZhaoMuInited = false;
    protected bool _isBigLiBaoInited = false;
    public List<HuoDongTab> HuoDongTabs;
    public List<HuoDongSecondPanel> HuoDongSecondPanels;
    /// <summary>
    /// Tabs that are not banned, in display order; only these can be opened by OpenPanel or
    /// highlighted by OnClickTab.
    /// </summary>
    protected List<HuoDongTab> _huoDongOpenTabs = new List<HuoDongTab>();
    public bool Enable = true;


    public Transform m_ToggleTransRoot;
    public Transform M_SecondWindowsRoot;

    //顶部的货币
    public UILabel SilverNum;
    public UILabel GoldNum;

    public override void Init1()
    {
        base.Init1();
        if (_isExcActInited == false) { _isExcActInited = Singleton<HuoDongExchangeManager>.Instance.AddActivityData(this); }
        if (_isFundActInited == false) { _isFundActInited = Singleton<HuoDongFundManager>.Instance.AddActivityData(this); }
        if (_isChongZhiInited == false) { _isChongZhiInited = Singleton<HuoDongChongZhiManager>.Instance.AddActivityData(this); }
        if (_isContinueChargeInited == false) { _isContinueChargeInited = Singleton<HuoDongContinueChargeManager>.Instance.AddActivityData(this); }
        if (_isMultiLoginInited == false) { _isMultiLoginInited = Singleton<HuoDongMultiLoginManager>.Instance.AddActivityData(this); }
        if (_isXiaoHaoInited == false) { _isXiaoHaoInited = Singleton<HuoDongXiaoHaoManager>.Instance.AddActivityData(this); }
        if (_isSingleChargeInited == false) { _isSingleChargeInited = Singleton<HuoDongSingleChargeManager>.Instance.AddActivityData(this); }
        if (_isZhaoMuInited == false) { _isZhaoMuInited = Singleton<HuoDongZhaoMuManager>.Instance.AddActivityData(this); }
        if (_isBigLiBaoInited == false) { _isBigLiBaoInited = Singleton<HuoDongBigLiBaoManager>.Instance.AddActivityData(this);}
    }

    public override void Init()
    {
        foreach (HuoDongSecondPanel huoDongSecondPanel in HuoDongSecondPanels)
        {
            huoDongSecondPanel.Init(this);
        }
        base.Init();


        foreach (HuoDongTab huoDongTab in HuoDongTabs)
        {
            huoDongTab.Init(this);
        }

        // The ban list must be built before SetHuoDongTabsDisplay filters on it, and the open tabs
        // must exist before OpenDefaultPanel searches them.
        HandleBanHuoDongTyps();

        SetHuoDongTabsDisplay();

        OpenDefaultPanel();

        UpdateGoldAndCoins();
    }

    public virtual void OpenDefaultPanel()
    {
        OpenPanel(HuoDongType.HuoDongShowPic);
    }

    /// <summary>
    /// Defers InitByCoroutineCallback to the end of the current frame, reusing one cached
    /// WaitForEndOfFrame.
    /// </summary>
    public override IEnumerator InitByCoroutine()
    {
        yield return waitForEndOfFrame;
        InitByCoroutineCallback();
    }

    public void AddDynamicTabAndPanel(HuoDongTab tab, HuoDongSecondPanel secondPanel)
    {
        // A tab that is already present is skipped together with its panel, so repeated calls add
        // nothing.
        if (!HuoDongTabs.Contains(tab))
        {
            HuoDongTabs.Add(tab);
            HuoDongSecondPanels.Add(secondPanel);
        }
    }

    public void SetEnable(bool enable)
    {
        this.Enable = enable;
    }
    public void OpenPanel(HuoDongType huoDongType)
    {
        // Only the first open tab of the type is opened; banned or unknown types do nothing.
        for (int i = 0; i < _huoDongOpenTabs.Count; i++)
        {
            if (_huoDongOpenTabs[i].HuoDongType != huoDongType) continue;
            _huoDongOpenTabs[i].Invoke_Open();
            break;
        }
    }


    private WaitForEndOfFrame waitForEndOfFrame = new WaitForEndOfFrame();
    public override void AddListener()
    {
        base.AddListener();

        foreach (HuoDongSecondPanel huoDongSecondPanel in HuoDongSecondPanels)
        {
            huoDongSecondPanel.AddListener();
        }

        BroadcastMsg.Instance.AddListener(MSG_HUD.GET_SERVER_TIME_SUCCESS.ToString(), OnServerTime);
        BroadcastMsg.Instance.AddListener(MSG_HUD.REFRESH_GOLD_AND_GEM.ToString(), UpdateGoldAndCoins);
    }
    public override void ReleaseListener()
    {
        base.ReleaseListener();

        foreach (HuoDongSecondPanel huoDongSecondPanel in HuoDongSecondPanels)
        {
            huoDongSecondPanel.ReleaseListener();
        }

        BroadcastMsg.Instance.ReleaseListener(MSG_HUD.GET_SERVER_TIME_SUCCESS.ToString(), OnServerTime);
        BroadcastMsg.Instance.ReleaseListener(MSG_HUD.REFRESH_GOLD_AND_GEM.ToString(), UpdateGoldAndCoins);
    }

    public virtual void HandleBanHuoDongTyps()
    {
		BanHuoDongTypes = new List<HuoDongType>();

		// Slots 0 to 2 map to SingleHuoDong1 to 3; a slot is banned when GetHuoDongs finds no
		// activity for it in this Style.
		if (Common.GetHuoDongs(true, 0, (int)Style).Count <= 0)
		{
			BanHuoDongTypes.Add(HuoDongType.SingleHuoDong1);
		}
		if (Common.GetHuoDongs(true, 1, (int)Style).Count <= 0)
		{
            BanHuoDongTypes.Add(HuoDongType.SingleHuoDong2);
		}
		if (Common.GetHuoDongs(true, 2, (int)Style).Count <= 0)
		{
            BanHuoDongTypes.Add(HuoDongType.SingleHuoDong3);
		}

		// ZhaoCaiMao stays open only after the server-control data has been requested and received
		// and IsOpenHongBao returns true.
		if(ProxyUser.Instance.RecServerControl != null && ProxyUser.Instance.HasReqServerControl)
		{
			if (!Common.IsOpenHongBao())
			{
                BanHuoDongTypes.Add(HuoDongType.ZhaoCaiMao);
			}
		}
		else
		{
			BanHuoDongTypes.Add(HuoDongType.ZhaoCaiMao);
		}

        
        for (int i = 0, max = HuoDongSecondPanels.Count; i < max; i++)
        {
            // A second panel bans its own type when FilterActivity returns true, for example when
            // it holds no activity.
            if (HuoDongSecondPanels[i].FilterActivity())
            {
                BanHuoDongTypes.Add(HuoDongSecondPanels[i].HuoDongType);
            }
        }
    }

    private void SetHuoDongTabsDisplay()
    {
        _huoDongOpenTabs.Clear();

        for (int i = 0; i < HuoDongTabs.Count; i++)
        {
            if (!BanHuoDongTypes.Contains(HuoDongTabs[i].HuoDongType))
            {
                _huoDongOpenTabs.Add(HuoDongTabs[i]);
            }
            else
            {
                HuoDongTabs[i].gameObject.SetActive(false);
            }
        }
        // Sorting happens before positioning, so slot 0 at y = 0 goes to the highest priority and
        // each following tab sits 66 units lower.
        _huoDongOpenTabs.Sort(_TabCompareFunc2);

        for (int i = 0, cnt = _huoDongOpenTabs.Count; i < cnt; i++)
        {
            _huoDongOpenTabs[i].gameObject.SetActive(true);
            _huoDongOpenTabs[i].transform.localPosition = new Vector3(0, -66 * i, 0);
        }
    }

    /// <summary>
    /// Fixed ranks 10004, 10003, 10002 and 10001 put HuoDongShowPic and then SingleHuoDong1 to 3
    /// first; other tabs use their activity PopIndex, or -10000 without activity data. Higher ranks
    /// sort earlier, and equal ranks fall back to ascending HuoDongType. For example, ShowPic
    /// against a PopIndex of 5 gives -(10004 - 5), so ShowPic comes first.
    /// </summary>
    private int _TabCompareFunc2(HuoDongTab lhs, HuoDongTab rhs)
    {
        int defaultPopIndex = -10000;
        int defaultActId = 10000;
        int lhsPopIndex = 0;
        int rhsPopIndex = 0;

        if (lhs.HuoDongType == HuoDongType.HuoDongShowPic) lhsPopIndex = defaultActId + 4;
        else if (lhs.HuoDongType == HuoDongType.SingleHuoDong1) lhsPopIndex = defaultActId + 3;
        else if (lhs.HuoDongType == HuoDongType.SingleHuoDong2) lhsPopIndex = defaultActId + 2;
        else if (lhs.HuoDongType == HuoDongType.SingleHuoDong3) lhsPopIndex = defaultActId + 1;

        if (rhs.HuoDongType == HuoDongType.HuoDongShowPic) rhsPopIndex = defaultActId + 4;
        else if (rhs.HuoDongType == HuoDongType.SingleHuoDong1) rhsPopIndex = defaultActId + 3;
        else if (rhs.HuoDongType == HuoDongType.SingleHuoDong2) rhsPopIndex = defaultActId + 2;
        else if (rhs.HuoDongType == HuoDongType.SingleHuoDong3) rhsPopIndex = defaultActId + 1;


        if (lhsPopIndex == 0)
        {
            ActStyleData lhsData = Singleton<HuoDongManager>.Instance.GetActDataByType(this.Style, lhs.HuoDongType);

            if (lhsData != null)
            {
                lhsPopIndex = lhsData.Act.ActivityInfo.PopIndex;
            }
            else
            {
                lhsPopIndex = defaultPopIndex;
            }
        }

        if (rhsPopIndex == 0)
        {
            ActStyleData rhsData = Singleton<HuoDongManager>.Instance.GetActDataByType(this.Style, rhs.HuoDongType);

            if (rhsData != null)
            {
                rhsPopIndex = rhsData.Act.ActivityInfo.PopIndex;
            }
            else
            {
                rhsPopIndex = defaultPopIndex;
            }
        }

        if (lhsPopIndex != rhsPopIndex)
        {
            return -(lhsPopIndex - rhsPopIndex);
        }

        return (int)lhs.HuoDongType - (int)rhs.HuoDongType;
    }
#region 相应事件

    private void OnServerTime()
    {
        
    }

    public override void OnClickTab(TabBase tHuoDongTab)
    {
        // The argument must be a HuoDongTab, since tab.HuoDongType is read below.
        HuoDongTab tab = tHuoDongTab as HuoDongTab;
        for (int i = 0; i < _huoDongOpenTabs.Count; i++)
        {
            if (tab == _huoDongOpenTabs[i])
            {
                _huoDongOpenTabs[i].SetShow(true);
            }
            else
            {
                _huoDongOpenTabs[i].SetShow(false);
            }
        }

        for (int i = 0; i < HuoDongSecondPanels.Count; i++)
        {
            // Every panel of the clicked type gets the title and opens; all others close.
            if (HuoDongSecondPanels[i].HuoDongType == tab.HuoDongType)
            {
                HuoDongSecondPanels[i].ChangeTitle(this);
                HuoDongSecondPanels[i].OpenPanel();
            }
            else
            {
                HuoDongSecondPanels[i].ClosePanel();
            }
        }
    }
#endregion

    public void SetTabTitle(HuoDongType huoDongType, string name)
    {
        for (int i = 0; i < this.HuoDongTabs.Count; i++)
        {
            if (this.HuoDongTabs[i].HuoDongType == huoDongType)
            {
                this.HuoDongTabs[i].ChangeTabTitle(name);
            }
        }
    }
    #region 公共方法
    public override void Invoke_Close()
    {
        base.Invoke_Close();

        // Return is called on every second panel, open or not.
        foreach (HuoDongSecondPanel huoDongSecondPanel in HuoDongSecondPanels)
        {
            huoDongSecondPanel.Return();
        }
    }

    public override void GoTo(string param)
    {
        base.GoTo(param);
        // param holds the numeric HuoDongType, so "3" opens the tab of type 3; int.Parse throws on
        // non-numeric text.
        this.OpenPanel((HuoDongType)int.Parse(param));
    }
#endregion
#region 货币信息

    public void UpdateGoldAndCoins()
    {
        float silver = ProxyUser.Instance.RecLogin.UserInfo.Silver;
        // Up to 999999 the full value is shown; above that the value is shown in ten-thousands
        // with one decimal, so 1234567 becomes 123.5w.
        if (silver <= 999999)
        {
            this.SilverNum.text = silver.ToString();
        }
        else
        {
            SilverNum.text = (silver / 10000f).ToString("0.0") + "w";
        }

        float gold = ProxyUser.Instance.RecLogin.UserInfo.Gold;
        // Gold is cast to int and shortened by Common.GetEasyNumStr.
        this.GoldNum.text = Common.GetEasyNumStr((int)gold);
    }

    public void Invoke_BuySilver()
    {
        // This HUD closes before the purchase panel opens.
        HudManager.Instance.CloseHud(this.HudType);
        HudMain.Instance.NestCommonPanel.Invoke_OpenBuySilver();
    }

    public void Invoke_BuyGold()
    {
        HudManager.Instance.CloseHud(this.HudType);
        ProxyVip.Instance.OpenVipRechargePanel(HudType.None);
    }
#endregion
}
