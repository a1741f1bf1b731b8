/*
 * Runs a lottery panel in three modes: normal, weapon (_isWeapon) and event (_isHuoDong). In event
 * mode a draw can spend hero cards and adds integral points. Up to five prize panels are laid out,
 * a light bounces across them, and the panel it stops on is bought with an item exchange request.
 * Init shows a waiting panel, and Update calls ReallyInit 0.2 s later; ReallyInit builds the
 * panels and applies what SetData or GoTo stored, through ReallySetData and UpdateUI. A draw runs
 * Invoke_Lottery, then TriggerLightAnim and the JumpToNext/JumpComplete callback chain, then
 * JumpOver and TriggerJumpOver, and results arrive through broadcast listeners such as
 * OnBuySuccess and OnRecordDrawGiftSuccess. The flags _buying, _isBuying, _refreshing and
 * _canTriggerBuyGold are shared across these steps; they block closing, refreshing, buying gold
 * and a second draw while one is in flight.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Broadcast;
using DG.Tweening;
using LitJson;

public class HudLottery : HudBase
{
    /// <summary>
    /// Hidden by Init and shown only once ReallyInit has built the prize panels.
    /// </summary>
    public GameObject                   PanelRoot;

    public GameObject                   LotteryLight;
    public GameObject                   LotteryBtn;
    public Transform                    ItemPanelRoot;
    public UILabel                      TitleLbl;
    public GameObject                   NoWeaponDescript;
    public GameObject                   WeaponDescript;
    public GameObject                   RefreshBtn;
    public GameObject                   NoWeaponTipGO;
    //活动领取特技觉醒
    public GameObject                   HuoDongLotteryRoot;
    public GameObject                   m_IntegralRoot;
    public UILabel                      m_HeroCardNumLbl;
    public UILabel                      m_HuoDongTimeLbl;
    public UILabel                      m_IntegralNumLbl;
    public Transform                    m_IntegralBoxTrans;
    public Animation                    m_IntegralBoxAnim;
    /// <summary>
    /// Created once in Init and kept across re-inits. It supplies the current integral and the
    /// reward states, and Invoke_IntegralExchange passes the same instance to HudMultiReward.
    /// </summary>
    IIntegralRewardContext              m_FateIntegralContext;
    //end

    public UILabel                      RefreshCostLbl;
    public int                          _commonNum = 30;
    /// <summary>
    /// Set in ReallySetData from the mode and the number of drawn bags, but only outside event
    /// mode. It is shown by UpdateRefreshCostDisplay and charged by TriggerRefresh.
    /// </summary>
    int                                 _refreshCost;
    int                                 _hasLotteryCount;
    /// <summary>
    /// Null in event mode. The normal and weapon paths read _datas[0] for the title and the
    /// LotteryId.
    /// </summary>
    List<LotteryData>                   _datas;
    List<int>                           _hasGiftBagIds;
    List<LotteryItemsPanel>             _items;
    /// <summary>
    /// Gift bag ids that can still be drawn, rebuilt on every ReallySetData. The first entry picks
    /// the BuyData, and an empty list hides the lottery button.
    /// </summary>
    List<int>                           _canLotteryGiftBagIds;
    /// <summary>
    /// True from the exchange sent in TriggerJumpOver until OnBuySuccess. It blocks Invoke_Lottery,
    /// and it makes OnBuySuccess ignore exchange broadcasts this panel did not start.
    /// </summary>
    bool                                _buying;
    /// <summary>
    /// Set when a refresh first needs gold to be bought, so that OnBuyByRmbSuccess does not start a
    /// draw after the recharge.
    /// </summary>
    bool                                _refreshing;

    public List<LotteryData>            Datas { get { return _datas ; } }
    public List<int>                    CanLotteryGiftBagIds { get { return _canLotteryGiftBagIds ; } }
    public bool                         Refreshing { get { return _refreshing; } }

    /// <summary>
    /// True from the start of a real draw in TriggerLightAnim until OnBuySuccess; Invoke_Close and
    /// Invoke_Refresh do nothing while it is set.
    /// </summary>
    bool _isBuying;
    public bool                         IsBuying { get { return _isBuying; } }
    /// <summary>
    /// Cleared when a real draw starts, so Invoke_BuyGold shows a tip instead of leaving;
    /// UpdateBtnDisplay sets it again.
    /// </summary>
    bool _canTriggerBuyGold;

    /// <summary>
    /// Chosen in Invoke_Lottery on the gold path. On the hero card path it is not reassigned, and
    /// TriggerJumpOver charges a card instead of its GoldCost.
    /// </summary>
    BuyData                             _buyData;

    /// <summary>
    /// Update adds frame time to _loadedTiming; once it reaches 0.2 s while _loaded is false,
    /// ReallyInit runs once and sets _loaded.
    /// </summary>
    bool _loaded;
    float _loadedTiming;

    public bool                         Loaded { get { return _loaded; } }

    public GameObject RuleInstruction, RuleInstruction_Weapon, RuleInstruction_HuoDong;

    //进入抽奖动画

    bool _isWeapon, _isHuoDong;

    public bool IsWeapon { get { return _isWeapon; } }
    public bool IsHuoDong { get { return _isHuoDong; } }

    /// <summary>
    /// 最大的动画时间
    /// </summary>
    public float m_MaxDrawDuration = 10f;

    /// <summary>
    /// Holds whether the current panel's bag was already drawn, so ReallySetData can count it into
    /// _hasLotteryCount.
    /// </summary>
    bool _tempBool;
    /// <summary>
    /// Duration passed to TriggerLight for each step: 0.1 during a draw and 1 for the idle
    /// animation.
    /// </summary>
    float _lotteryRunningTime = 0.1f;

    /// <summary>
    /// 当前是否使用了英雄卡
    /// </summary>
    bool m_UseHeroCard;

    /// <summary>
    /// Target gift bag picked when a draw starts; JumpToNext and ForceComplete stop the light only
    /// on a panel whose Data.Id equals it.
    /// </summary>
    int _fightGiftBagId;
    /// <summary>
    /// Random draw length between 2 and 3 s, compared with _lotteryTiming, which LightAnimLogic
    /// advances while _lottery is true.
    /// </summary>
    float _minLotteryTime;
    float _lotteryTiming;
    bool _lottery;
    /// <summary>
    /// Direction of the light: true moves toward higher panel indices, false toward lower.
    /// </summary>
    bool _zheng;
    /// <summary>
    /// True for the idle animation started by ReallyInit; the stop branch in JumpToNext needs it
    /// false.
    /// </summary>
    bool _triggerLightAnimOnlyRunning;
    /// <summary>
    /// Rewards of the winning panel as (item id, count) in x and y, read later by OnBuySuccess and
    /// LotterySuccess.
    /// </summary>
    List<Vector2> _buyingRewards = new List<Vector2>();

    public override void Init()
    {
        base.Init();

		_loaded = false;

        _buying = false;

        _isBuying = false;
        _canTriggerBuyGold = true;

        // The waiting panel stays open until ReallyInit closes it.
        HudManager.Instance.OpenHud(HudType.HudWaitLoadPanel, true);

        _loadedTiming = 0;
		PanelRoot.gameObject.SetActive(false);
        RuleInstruction.SetActive(false);
        RuleInstruction_Weapon.SetActive(false);
        RuleInstruction_HuoDong.SetActive(false);
        _onRefreshGoldAndCoins();
        _refreshing = false;

        if (m_FateIntegralContext == null)
        {
            m_FateIntegralContext = new FateIntegralRewardContext();
        }

    }

    public void ReallyInit(bool overRefresh = false)
    {
        // When overRefresh is false and SetNoNestCommonPanelDisplay(false) returns true,
        // HandCloseNoNestCommon is set so that Invoke_Close or End calls
        // SetNoNestCommonPanelDisplay(true) again and clears the flag.
        if (overRefresh == false &&
            HudMain.Instance.SetNoNestCommonPanelDisplay(false) == true)
        {
            HudMain.Instance.HandCloseNoNestCommon = true;
        }
        PanelRoot.gameObject.SetActive(true);


		// Five panels are instantiated once, from a resource path built from HudType, and reused
		// on later calls; ReallySetData hides the ones without data.
		if(_items == null || _items.Count == 0)
		{
			_items = new List<LotteryItemsPanel>();
			for(int i = 0; i < 5; i++)
			{
				LotteryItemsPanel temp = UnityEngine.Object.Instantiate(GameRunningData.Instance.Load(ResourceType.Hud.ToString() +
                    "/$" + this.HudType.ToString() +
                    "/LotteryItemsPanel")
                    as GameObject).GetComponent<LotteryItemsPanel>();
				temp.transform.parent = ItemPanelRoot;
				temp.transform.localScale = Vector3.one;
				temp.Init(this);
				_items.Add(temp);
			}
		}

        // Drops a result scheduled by JumpOver, so a re-init cannot send an exchange for an old
        // draw.
        CancelInvoke("TriggerJumpOver");

        InitLightAnim();
		_loaded = true;

        HudManager.Instance.CloseHud(HudType.HudWaitLoadPanel);

        // Applies the data that SetData stored before loading finished.
        ReallySetData(_datas, _hasGiftBagIds);

        // Starts the idle light loop at 1 s per step; with the flag set, no target or timer is
        // prepared and JumpToNext never takes its stop branch.
        _triggerLightAnimOnlyRunning = true;
        _lotteryRunningTime = 1f;
        TriggerLightAnim();
    }

	public override void AddListener()
    {
        base.AddListener();
        BroadcastMsg.Instance.AddListener(MSG_HUD.EXCHANGE_ITEM_SUCCESS.ToString(), OnBuySuccess);
        BroadcastMsg.Instance.AddListener<int>(MSG_HUD.RECORD_DRAWGIFT_SUCCESS.ToString(), OnRecordDrawGiftSuccess);
        BroadcastMsg.Instance.AddListener(MSG_HUD.CLEAR_RECORD_DRAWGIFT_SUCCESS.ToString(), OnClearRecordDrawGiftSuccess);
        BroadcastMsg.Instance.AddListener(MSG_HUD.BUY_BY_RMB_SUCCESS.ToString(), OnBuyByRmbSuccess);
        BroadcastMsg.Instance.AddListener(MSG_HUD.REFRESH_WPON_LOTTERY.ToString(), OnRefreshWponLottery);
        BroadcastMsg.Instance.AddListener(MSG_HUD.REFRESH_HEROCARD.ToString(), _UpdateHeroCardUI);
        BroadcastMsg.Instance.AddListener<int>(MSG_HUD.REFRESH_LOTTERY_INTEGRAL.ToString(), _UpdateIntegralUI);
        BroadcastMsg.Instance.AddListener(MSG_HUD.REFRESH_LOTTERY_INTEGRAL_REWARD_PANEL.ToString(), _OnGetIntegralReward);
        BroadcastMsg.Instance.AddListener(MSG_HUD.REFRESH_GOLD_AND_GEM.ToString(), _onRefreshGoldAndCoins);
    }
    public override void ReleaseListener()
    {
        base.ReleaseListener();
        BroadcastMsg.Instance.ReleaseListener(MSG_HUD.EXCHANGE_ITEM_SUCCESS.ToString(), OnBuySuccess);
        BroadcastMsg.Instance.ReleaseListener<int>(MSG_HUD.RECORD_DRAWGIFT_SUCCESS.ToString(), OnRecordDrawGiftSuccess);
        BroadcastMsg.Instance.ReleaseListener(MSG_HUD.CLEAR_RECORD_DRAWGIFT_SUCCESS.ToString(), OnClearRecordDrawGiftSuccess);
        BroadcastMsg.Instance.ReleaseListener(MSG_HUD.BUY_BY_RMB_SUCCESS.ToString(), OnBuyByRmbSuccess);
        BroadcastMsg.Instance.ReleaseListener(MSG_HUD.REFRESH_WPON_LOTTERY.ToString(), OnRefreshWponLottery);
        BroadcastMsg.Instance.ReleaseListener(MSG_HUD.REFRESH_HEROCARD.ToString(), _UpdateHeroCardUI);
        BroadcastMsg.Instance.ReleaseListener<int>(MSG_HUD.REFRESH_LOTTERY_INTEGRAL.ToString(), _UpdateIntegralUI);
        BroadcastMsg.Instance.ReleaseListener(MSG_HUD.REFRESH_LOTTERY_INTEGRAL_REWARD_PANEL.ToString(), _OnGetIntegralReward);
        BroadcastMsg.Instance.ReleaseListener(MSG_HUD.REFRESH_GOLD_AND_GEM.ToString(), _onRefreshGoldAndCoins);
    }

    /// <summary>
    /// Only stores the data and mode flags; nothing is shown until ReallySetData. The defaults
    /// clear both flags, so omitting them selects normal mode.
    /// </summary>
    public void SetData(List<LotteryData> datas, List<int> hasGiftBagIds,bool isWeapon = false,bool isHuoDong = false)
    {
        _isWeapon = isWeapon;
        _datas = datas;
        _hasGiftBagIds = hasGiftBagIds;
        _isHuoDong = isHuoDong;
    }

    public void ReallySetData(List<LotteryData> datas, List<int> hasGiftBagIds)
    {
        _hasLotteryCount = 0;
        _canLotteryGiftBagIds = new List<int>();

        int curLength = 0;
        float tempX = 0;

        if (_isHuoDong == false)
        {
            _datas = datas;
            _hasGiftBagIds = hasGiftBagIds;

            // A bag is drawable when it is not in hasGiftBagIds. For example, bags A, B, C with B
            // already drawn give [A, C].
            for (int i = 0; i < _datas.Count; i++)
            {
                if (!_hasGiftBagIds.Contains(_datas[i].GiftBagId))
                {
                    _canLotteryGiftBagIds.Add(_datas[i].GiftBagId);
                }
            }

            // Panels past the data count are hidden. The first visible panel sits at x = 0, and
            // each later one adds its own AddPos: the second at AddPos(1), the third at AddPos(1)
            // + AddPos(2).
            for (int i = 0; i < _items.Count; i++)
            {
                if (i < _datas.Count)
                {
                    _tempBool = _hasGiftBagIds.Contains(_datas[i].GiftBagId);
                    if (_tempBool)
                    {
                        _hasLotteryCount++;
                    }
                    _items[i].SetData(DataManager.GiftBagData.GetObject(_datas[i].GiftBagId), _hasGiftBagIds.Contains(_datas[i].GiftBagId),
                        !_isWeapon,47 + i);

                    _items[i].gameObject.SetActive(true);
                    if (curLength != 0)
                    {
                        tempX += _items[i].AddPos();
                    }
                    _items[i].transform.localPosition = new Vector3(tempX, 0f, 0f);
                    curLength++;
                }
                else
                {
                    _items[i].gameObject.SetActive(false);
                }
            }

            // The refresh cost depends on how many bags are already drawn, so it is recomputed
            // every time the panels are rebuilt.
            _refreshCost = LotteryUtil.Instance.GetRefreshCost(_isWeapon, _hasLotteryCount);

        }
        else
        {
            //活动抽奖 英雄天赋 觉醒
            _datas = null;
            // In event mode nothing is ever marked as drawn, so every bag stays drawable and the
            // panels receive false for the drawn state.
            _hasGiftBagIds = new List<int>();

            HuoDongLotteryManager.Instance.Init();

            for (int i = 0; i < HuoDongLotteryManager.Instance.GiftBagDatas.Count; i++)
            {
                // Duplicate ids from the event manager are added only once.
                if (!_canLotteryGiftBagIds.Contains(HuoDongLotteryManager.Instance.GiftBagDatas[i].Id))
                {
                    _canLotteryGiftBagIds.Add(HuoDongLotteryManager.Instance.GiftBagDatas[i].Id);
                }
            }

            for (int i = 0; i < _items.Count; i++)
            {
                if (i < HuoDongLotteryManager.Instance.GiftBagDatas.Count)
                {
                    _items[i].SetData(HuoDongLotteryManager.Instance.GiftBagDatas[i],
                        false, false, 47 + i);
                    _items[i].gameObject.SetActive(true);
                    if (curLength != 0)
                    {
                        tempX += _items[i].AddPos();
                    }
                    _items[i].transform.localPosition = new Vector3(tempX, 0f, 0f);
                    curLength++;
                }
                else
                {
                    _items[i].gameObject.SetActive(false);
                }
            }
        }

        UpdateUI();
    }

    void Update()
    {
        _loadedTiming += Time.deltaTime;
		if(_loadedTiming >= 0.2f)
		{
			if(_loaded == false)
			{
				ReallyInit(false);
			}
		}
        // LightAnimLogic advances the draw timer before ForceComplete checks it against
        // m_MaxDrawDuration in the same frame.
        LightAnimLogic();

        ForceComplete();
    }

    public void UpdateUI()
    {
        UpdateBtnDisplay();

        // The title comes from the first lottery entry; in event mode _datas is null, so the
        // activity title or the fixed text is used.
        if (_datas != null && _datas.Count > 0)
        {
            TitleLbl.text = _datas[0].Title;
        }
        else
        {
            //活动抽奖
            if (_isHuoDong)
            {
                if (ProxyUser.Instance.RecServerControl.LotteryActivity != null)
                {
                    TitleLbl.text = ProxyUser.Instance.RecServerControl.LotteryActivity.ActivityTitle;
                }
                else
                {
                    TitleLbl.text = "获取顶级侠客";
                }
            }
        }
        

        // Recolors each panel that has data, according to whether its bag is still drawable.
        for (int i = 0; i < _items.Count; i++)
        {
            if (_items[i] != null && _items[i].Data != null)
            {
                UpdateItemColor(_items[i].Data.Id);
            }
        }
        if(_isWeapon)
        {
            NoWeaponDescript.SetActive(false);
            WeaponDescript.SetActive(true);
        }
        else
        {
            NoWeaponDescript.SetActive(true);
            WeaponDescript.SetActive(false);
        }		

		UpdateRefreshCostDisplay();
        _UpdateHuoDongLotteryUI();
        UpdateTitle();
    }

    /// <summary>
    /// Resets to the non-event layout first, so switching out of event mode also clears the event
    /// widgets and the time text.
    /// </summary>
    void _UpdateHuoDongLotteryUI()
    {
        m_HuoDongTimeLbl.text = "";
        HuoDongLotteryRoot.SetActive(false);
        NoWeaponTipGO.SetActive(true);
        if (!_isHuoDong)
        {
            return;
        }
        NoWeaponTipGO.SetActive(false);
        HuoDongLotteryRoot.SetActive(true);
        // The time label is filled only when the server sent a lottery activity; otherwise it
        // stays empty.
        if (ProxyUser.Instance.RecServerControl.LotteryActivity != null)
        {
            m_HuoDongTimeLbl.text = HuoDongManager.Instance.FormatTimeUI(ProxyUser.Instance.RecServerControl.LotteryActivity.ActivityInfo.StartTime,
                                                                        ProxyUser.Instance.RecServerControl.LotteryActivity.ActivityInfo.EndTime, false, "活动时间");
        }
        _UpdateHeroCardUI();
        _UpdateIntegralUI(-1);
    }

    void _UpdateHeroCardUI()
    {
        m_HeroCardNumLbl.text = string.Format("当前拥有        {0}，优先消耗英雄帖抽奖", HuoDongLotteryManager.Instance.GetHeroCardNum().ToString());
    }

    /// <summary>
    /// Shows "current/target", where the target is the first reward not yet claimed, e.g. 120
    /// points with the next reward at 200 gives "120/200". When every reward is claimed, the last
    /// reward's integral is the target; with no rewards at all, the integral widgets are hidden.
    /// </summary>
    void _UpdateIntegralUI(int rewardID)
    {
        _UpdateIntegralRewardBtnUI();

        LotteryIntegralRewardItem nextReward = m_FateIntegralContext.GetFirstNotGetReward();
        int curIn = m_FateIntegralContext.GetCurIntegral();
        if (nextReward == null)
        {
            LotteryIntegralRewardItem lastReward = m_FateIntegralContext.GetLastIntegralRewardItem();
            if (lastReward == null)
            {
                m_IntegralNumLbl.text = "";
                m_IntegralRoot.SetActive(false);
            }
            else
            {
                m_IntegralNumLbl.text = string.Format("{0}/{1}", curIn.ToString(), lastReward.Integral.ToString());
            }
            
            return;
        }
        m_IntegralNumLbl.text = string.Format("{0}/{1}", curIn.ToString(), nextReward.Integral.ToString());
    }

    /// <summary>
    /// After a reward is claimed, the box animation state is refreshed and the reward panel is
    /// opened again with the shared context.
    /// </summary>
    void _OnGetIntegralReward()
    {
        _UpdateIntegralRewardBtnUI();
        Invoke_IntegralExchange();
    }

    void _ResetIntegralBox()
    {
        m_IntegralBoxTrans.localPosition = Vector3.zero;
        m_IntegralBoxTrans.localScale = Vector3.one;
        m_IntegralBoxTrans.localRotation = Quaternion.identity;
    }

    /// <summary>
    /// The box animation plays only while a reward can be claimed; otherwise it is stopped and the
    /// box transform is reset so it does not freeze mid-pose.
    /// </summary>
    void _UpdateIntegralRewardBtnUI()
    {
        bool canGetReward = m_FateIntegralContext.CheckCanGetReward();

        if (canGetReward)
        {
            m_IntegralBoxAnim.enabled = true;
        }
        else
        {
            m_IntegralBoxAnim.enabled = false;
            _ResetIntegralBox();
        }
    }

    /// <summary>
    /// Orders rewards by ascending Integral: 100 against 300 gives -200, so the 100 reward sorts
    /// first.
    /// </summary>
    int _IntegralRewardCompareFunc(LotteryIntegralRewardItem lhs, LotteryIntegralRewardItem rhs)
    {
        return lhs.Integral - rhs.Integral;
    }

    /// <summary>
    /// The lottery button shows only while some bag is drawable; refresh is always shown, and
    /// buying gold is allowed again.
    /// </summary>
    public void UpdateBtnDisplay()
    {
        if(_canLotteryGiftBagIds == null || _canLotteryGiftBagIds.Count == 0)
        {
            LotteryBtn.SetActive(false);
        }
        else
        {
            LotteryBtn.SetActive(true);
        }
        RefreshBtn.SetActive(true);

        _canTriggerBuyGold = true;
    }

    /// <summary>
    /// Finds the panel whose Data.Id matches. A bag that is no longer drawable gets the over
    /// display; an unknown id or an inactive panel is left unchanged.
    /// </summary>
    public void UpdateItemColor(int giftId)
    {
        LotteryItemsPanel temp = null;
        for(int i = 0; i < _items.Count; i++)
        {
            if(_items[i].Data.Id == giftId)
            {
                temp = _items[i];
                break;
            }
        }

        if(temp == null)return;

        if (_canLotteryGiftBagIds.Contains(giftId))
        {
            if (temp.gameObject.activeSelf)
            {
                temp.SetOverDisplay(false);
            }
        }
        else
        {
            if (temp.gameObject.activeSelf)
            {
                temp.SetOverDisplay(true);
            }
        }
    }


    public override void Invoke_Close()
	{
		// Closing is refused while a draw is running, so the exchange and its callbacks still find
		// the panel.
		if(_isBuying)return;



        if (_items != null)
        {
            for (int i = 0; i < _items.Count; i++)
            {
                if (_items[i] != null)
                    _items[i].OnCloseHud();
            }
        }

        base.Invoke_Close();
        foreach (var item in _items)
        {
            item.Return();
        }

        // A result scheduled by JumpOver must not fire after the panel has closed.
        CancelInvoke("TriggerJumpOver");

        base.Invoke_Close();

        // Restores the common panel hidden by ReallyInit, as End does.
        if (HudMain.Instance.HandCloseNoNestCommon == true)
        {
            HudMain.Instance.SetNoNestCommonPanelDisplay(true);
            HudMain.Instance.HandCloseNoNestCommon = false;
        }
    }

    /// <summary>
    /// 当关闭面板时会调用     当子面板被关闭时调用
    /// </summary>
    public override void End()
    {
        base.End();
        // Same restore as in Invoke_Close, for closes that go through End.
        if (HudMain.Instance.HandCloseNoNestCommon == true)
        {
            HudMain.Instance.SetNoNestCommonPanelDisplay(true);
            HudMain.Instance.HandCloseNoNestCommon = false;
        }
    }

    public void Invoke_Lottery()
    {
        // A second draw cannot start until OnBuySuccess clears _buying.
        if (_buying)
        {
            return;
        }

        // Starting a draw ends any pending refresh purchase, so a later recharge success starts a
        // draw again.
        _refreshing = false;


        if (_isHuoDong)
        {
            // Event mode needs a registered user with a name; otherwise device registration is
            // requested and the draw does not start.
            if (ProxyUser.Instance.UserId == -1 || !ProxyUser.Instance.IsReqName())
            {
                ProxyUser.Instance.ReqRegDevice();
                return;
            }
            // Hero cards are spent before gold, so this path skips the gold check.
            if (HuoDongLotteryManager.Instance.GetHeroCardNum() > 0)
            {
                _DrawLottery(true);
                return;
            }
            _buyData = DataManager.GetBuyDataByID(5);

        }
        else
        {
            // The gold price comes from the BuyId of the first drawable bag.
            _buyData = DataManager.GetBuyDataByID(DataManager.GiftBagData.GetObject(_canLotteryGiftBagIds[0]).BuyId);
        }


        // With too little gold, the buy panel opens for the shortfall, e.g. cost 300 and 120 held
        // asks for 180. OnBuyByRmbSuccess retries this method after the purchase.
        if (ProxyUser.Instance.RecLogin.UserInfo.Gold < _buyData.GoldCost)
        {
            
            HudBuyGoldOrSilver temp = HudManager.Instance.OpenHud(HudType.HudBuyGoldOrSilver, true) as HudBuyGoldOrSilver;
            temp.SetData(1, _buyData.GoldCost - ProxyUser.Instance.RecLogin.UserInfo.Gold, SystemType.LotterySystem);
            return;
        }
        _DrawLottery();


          
    }

    /// <summary>
    /// Records which currency TriggerJumpOver will charge, then starts a real draw by clearing the
    /// idle flag and using 0.1 s steps.
    /// </summary>
    void _DrawLottery(bool useHeroCard = false)
    {
        m_UseHeroCard = useHeroCard;
        _curRountCount = 0;

        //初期化动画状态
        _triggerLightAnimOnlyRunning = false;
        _lotteryRunningTime = 0.1f;
        TriggerLightAnim();
    }

    int _curRountCount; //当前为第几轮
    /// <summary>
    /// 灯一闪一闪的
    /// </summary>
    public void TriggerLightAnim()
    {
        // Only a real draw hides the buttons, locks closing, picks the target and starts the
        // timer; the idle animation skips all of this.
        if (_triggerLightAnimOnlyRunning == false)
        {
            //初始化抽奖必要数据
            LotteryBtn.SetActive(false);
            RefreshBtn.SetActive(false);
            _canTriggerBuyGold = false;

            _isBuying = true;


            //确定抽中的箱子ID
            if (!_isHuoDong)
            {
                if (_canLotteryGiftBagIds.Count > 1)
                {
                    // Random.Range with ints excludes the upper bound, so every drawable id can be
                    // picked.
                    _fightGiftBagId = _canLotteryGiftBagIds[UnityEngine.Random.Range(0, _canLotteryGiftBagIds.Count)];
                }
                else
                {
                    _fightGiftBagId = _canLotteryGiftBagIds[0];
                }
            }
            else
            {
                // In event mode the target is the weighted index from CalWeight, taken from the
                // drawable list built in ReallySetData.
                int resultIndex = HuoDongLotteryManager.Instance.CalWeight();
                _fightGiftBagId = _canLotteryGiftBagIds[resultIndex];
            }

            _minLotteryTime = UnityEngine.Random.Range(2f, 3f);

            _lottery = true;
            _lotteryTiming = 0f;
        }




        // A random direction is picked, and the index moves one step against it so that
        // JumpToNext's first step returns to it. For example, index 2 moving up becomes 1 here and
        // 2 again in JumpToNext, so the light starts where it last stopped.
        _zheng = UnityEngine.Random.Range(0, 2) == 0 ? true : false;


        if (_zheng == true)
		{
			_curLotteryIndex = (_curLotteryIndex - 1)%_items.Count;
		}
		else
		{
			_curLotteryIndex = (_curLotteryIndex + 1)%_items.Count;
		}

        JumpToNext();
    }

    /// <summary>
    /// Starts at the middle of the five panels and is kept between draws.
    /// </summary>
    int _curLotteryIndex = 2;

    /// <summary>
    /// 初始化抽奖所需数据
    /// </summary>
    void InitLightAnim()
    {
        // Stops any draw timer and hides the light object before the panels are filled.
        _lottery = false;

        _lotteryTiming = 0f;

        LotteryLight.gameObject.SetActive(false);
    }


    /// <summary>
    /// Advances the draw timer only while a draw is running; JumpToNext and ForceComplete read it.
    /// </summary>
    public void LightAnimLogic()
    {
        if(_lottery)
        {
            _lotteryTiming += Time.deltaTime;
            if(_lotteryTiming >= _minLotteryTime)
            {
            }
        }
    }


    /// <summary>
    /// Bounces between the ends. With five panels and moving up, the light goes 2, 3, 4, then
    /// reverses to 3, 2, 1, 0, and turns up again at 0.
    /// </summary>
    public void JumpToNext()
    {
        if(_zheng)
        {
            if(_curLotteryIndex < _items.Count - 1)
            {
                _curLotteryIndex++;
            }
            else
            {
                _curLotteryIndex--;
                _zheng = false;
            }
        }
        else
        {
            if (_curLotteryIndex > 0)
            {
                _curLotteryIndex--;
            }
            else
            {
                _curLotteryIndex++;
                _zheng = true;
            }
        }


        // The light stops only when the minimum time has passed, this is a real draw, and the
        // current panel holds the target. It then lights with JumpOver as its callback.
        if (_lotteryTiming >= _minLotteryTime && _triggerLightAnimOnlyRunning == false && _items[_curLotteryIndex].Data.Id == _fightGiftBagId)
        {
			_items[_curLotteryIndex].TriggerLight(_lotteryRunningTime, new Callback(JumpOver), false);
        }
        else
        {
			// Otherwise the panel lights with JumpComplete as its callback, which steps again, so
			// the chain continues one panel per callback.
			_items[_curLotteryIndex].TriggerLight(_lotteryRunningTime, new Callback(JumpComplete), true);
			AudioManager.PlaySound(AudioManager.ChouJiangingPath, 0.1f, 1f);
        }
    }

    
	/// <summary>
	/// Callback from TriggerLight that keeps the bounce going.
	/// </summary>
	public void JumpComplete()
	{
		JumpToNext();
	}

    /// <summary>
    /// 强制结束抽奖，
    /// </summary>
    void ForceComplete()
    {
        if (_lottery)
        {
            // If the light has not landed on the target within m_MaxDrawDuration seconds, the draw
            // is ended and the target panel is lit at once with JumpOver.
            if (_lotteryTiming >= m_MaxDrawDuration)
            {
                _lottery = false;
                _lotteryTiming = 0;

                for (int i = 0; i < _items.Count; i++)
                {
                    if (_items[i].Data.Id == _fightGiftBagId)
                    {
                        _items[i].TriggerLight(0, new Callback(JumpOver), false);
                    }
                }
            }
        }
    }


	public void JumpOver()
    {
        _lottery = false;
        // The result is sent 0.3 s later through a string-named Invoke, which ReallyInit and
        // Invoke_Close cancel.
        Invoke("TriggerJumpOver", 0.3f);
		AudioManager.PlaySound(AudioManager.YiJianStepPath, 0.1f, 1f);
    }

    /// <summary>
    /// Builds the exchange: the cost is one of item 19 when a hero card is used, otherwise item 1
    /// with the BuyData gold cost. The goods are the rewards of the panel at _curLotteryIndex.
    /// </summary>
    public void TriggerJumpOver()
    {
        Dictionary<int, int> costItem = new Dictionary<int, int>();
        if (m_UseHeroCard)
        {
            costItem.Add(19, 1);
        }
        else
        {
            costItem.Add(1, _buyData.GoldCost);
        }
		_buyingRewards = Common.GetRewardItemsByStr(_items[_curLotteryIndex].Data.Reward);
		Dictionary<int, int> buyItem = new Dictionary<int, int>();
		// The reward vectors are turned into item id to count pairs; Dictionary.Add throws if the
		// reward string lists the same item id twice.
		for(int i = 0; i < _buyingRewards.Count; i++)
		{
			buyItem.Add((int)_buyingRewards[i].x, (int)_buyingRewards[i].y);
		}

		// Marks this exchange as ours, so the next EXCHANGE_ITEM_SUCCESS broadcast is handled by
		// OnBuySuccess.
		_buying = true;
        if (_isWeapon)
        {
            ProxyUser.Instance.ExChangeItemTip = "神兵抽奖";
        }
        else
        {
            ProxyUser.Instance.ExChangeItemTip = "侠客抽奖";
        }

        SourceUseChineseType useChs = SourceUseChineseType.LOTTERY;
        if (_isHuoDong)
        {
            useChs = SourceUseChineseType.HUODONG_LOTTERY;
        }
        // Weapon mode takes precedence for the use type; otherwise the event or normal lottery
        // type is chosen. The panel's Discount is passed through.
        ProxyUser.Instance.ReqExchangeItem(SourceGetChineseType.NONE, SourceGetChineseType.NONE,
                                            _isWeapon == true ? SourceUseChineseType.RANDOM_WEAPON : useChs, SourceUseChineseType.NONE,
                                            costItem, buyItem, _items[_curLotteryIndex].Data.Discount, false,
                                            new Callback(LotterySuccess));

		// Analytics are logged only when the first reward is a weapon with item data.
		if(_isWeapon)
		{
			if(_buyingRewards != null && _buyingRewards.Count > 0)
			{
				if(Common.GetItemType((int)_buyingRewards[0].x) == ItemType.Weapon)
				{
					NewItemData bean = DataManager.NewItemData.GetObject((int)_buyingRewards[0].x);
					if(bean != null)
					{
						CollectInfoManager.TalkingDataEvent(TalkingDataEvent.WeaponLottery, bean.Name.ToString(), string.Empty, string.Empty);
					}
				}
			}
		}
    }

    /// <summary>
    /// Runs as the exchange callback. Each character fragment reward is logged and broadcast with
    /// its CharacterData, looked up by the same item id, so the draw animation can play.
    /// </summary>
    void LotterySuccess()
    {
        //处理触发式事件
        for (int i = 0; i < _buyingRewards.Count; i++)
        {
            //抽奖获得英雄碎片的统计处理
            if (Common.GetItemType((int)_buyingRewards[i].x) == ItemType.CharacterFlagment)
            {
                CharacterData hero = DataManager.CharacterData.GetObject((int)_buyingRewards[i].x);
                if (hero != null)
                {
                    CollectInfoManager.TalkingDataEvent(TalkingDataEvent.Gift_Draw, hero.Name, string.Empty, string.Empty);

                    //广播召唤对应UI动画
                    BroadcastMsg.Instance.Broadcast<CharacterData>(MSG_HUD.BROADCAST_DRAW_CHARACTER.ToString(), hero);
                }
            }
            
        }
    }

    public void OnBuySuccess()
    {
		// The listener hears every exchange success broadcast; the guard limits the handling to
		// draws started here.
		if(_buying == false)return;

		GameRunningData.Instance.AttachRewardPop = true;
		
		bool isAutoOpen = false;

		if(_buyingRewards != null && _buyingRewards.Count > 0)
		{
			for(int i = 0; i < _buyingRewards.Count; i++)
			{
				// Each kung fu fragment among the rewards unlocks its skill through the smallest
				// matching WuGong data for that item.
				if(Common.GetItemType((int)_buyingRewards[i].x) == ItemType.KungFuFlagmemt)
				{
					ProxyUser.Instance.HandleUnlockWuGong(DataManager.GetMinWuGongDataByItemId((int)_buyingRewards[i].x).Id, false, isAutoOpen);
				}
			}
		}

        // Normal and weapon draws record the drawn bag; the panels are rebuilt in
        // OnRecordDrawGiftSuccess. Event draws show the buttons at once and request the stored
        // integral plus the per-draw amount.
        if (!_isHuoDong)
        {
            //去记录已经抽奖完成的计数
            ProxyUser.Instance.ReqRecordDrawGifts(_datas[0].LotteryId, _items[_curLotteryIndex].Data.Id, _isWeapon);
        }
        else
        {
            UpdateBtnDisplay();

            HuoDongLotteryManager.Instance.ReqUpdateIntegral(HuoDongLotteryManager.Instance.LotteryAddIntegral +
                ProxyUser.Instance.RecLogin.UserInfo.HuoDongLotteryInfo.LotteryIntegral);
        }
        
        // Clearing both flags reopens drawing, closing and refreshing.
        _buying = false;
        _isBuying = false;
    }

    public void OnRecordDrawGiftSuccess(int giftId)
    {
        if (!_isHuoDong)
        {
            List<int> tempHasIds = new List<int>();
            // Reads the user's drawn list for this lottery; a missing entry or a null list both
            // become empty before the panels are rebuilt.
            if (ProxyUser.Instance.RecLogin.UserInfo.DrawedGifts.ContainsKey(_datas[0].LotteryId))
            {
                tempHasIds = ProxyUser.Instance.RecLogin.UserInfo.DrawedGifts[_datas[0].LotteryId];
                if (tempHasIds == null)
                {
                    tempHasIds = new List<int>();
                }
            }
            ReallySetData(_datas, tempHasIds);
        }

        
        // Shows the buttons again and greys out the bag that was just drawn.
        UpdateBtnDisplay();
        UpdateItemColor(giftId);
    }
    
    void OnClearRecordDrawGiftSuccess()
    {
        List<int> tempHasIds = new List<int>();
        if (ProxyUser.Instance.RecLogin.UserInfo.DrawedGifts.ContainsKey(_datas[0].LotteryId))
        {
            tempHasIds = ProxyUser.Instance.RecLogin.UserInfo.DrawedGifts[_datas[0].LotteryId];
            if (tempHasIds == null)
            {
                tempHasIds = new List<int>();
            }
        }
        // SetData clears the event flag, and ReallyInit(true) rebuilds the panels without hiding
        // the common panel a second time; it also restarts the idle light.
        SetData(_datas, tempHasIds, _isWeapon);
        ReallyInit(true);
    }
    
    #region 购买黄金
    
    public void OnBuyByRmbSuccess()
	{
		if(_refreshing)
		{
			return;
		}

		// A recharge made for a refresh sets _refreshing and is ignored here. Otherwise the draw
		// is retried 0.3 s later, rechecking the gold.
		Invoke("Invoke_Lottery", 0.3f);
	}
    #endregion

    /// <summary>
    /// The weapon rules take precedence over the event rules; each panel pops in by scaling from
    /// zero to full size over 0.2 s with an OutBack ease.
    /// </summary>
    public void OpenRuleInstruction()
    {
        if(_isWeapon)
        {
            RuleInstruction_Weapon.SetActive(true);
            RuleInstruction_Weapon.transform.localScale = Vector3.zero;
            RuleInstruction_Weapon.transform.DOScale(Vector3.one, 0.2f).SetEase(Ease.OutBack);
        }
        else if (IsHuoDong)
        {
            RuleInstruction_HuoDong.SetActive(true);
            RuleInstruction_HuoDong.transform.localScale = Vector3.zero;
            RuleInstruction_HuoDong.transform.DOScale(Vector3.one, 0.2f).SetEase(Ease.OutBack);
        }
        else
        {
            RuleInstruction.SetActive(true);
            RuleInstruction.transform.localScale = Vector3.zero;
            RuleInstruction.transform.DOScale(Vector3.one, 0.2f).SetEase(Ease.OutBack);
        }

    }

    public void CloseRuleInstruction()
    {
        RuleInstruction.SetActive(false);
        RuleInstruction_Weapon.SetActive(false);
        RuleInstruction_HuoDong.SetActive(false);
    }
    #region 刷新抽奖
	void OnRefreshWponLottery()
    {
    }

    public void Invoke_Refresh()
    {
        // Refresh is refused during a draw and does nothing outside weapon mode.
        if (_isBuying)
        {
            return;
        }
		if(_isWeapon)
		{
			if(ProxyUser.Instance.RecLogin.UserInfo.Gold < _refreshCost)
			{
				HudBuyGoldOrSilver temp = HudManager.Instance.OpenHud(HudType.HudBuyGoldOrSilver, true) as HudBuyGoldOrSilver;
				// The buy panel is placed five depth units above this panel so it shows in front.
				if(HudPanel != null)
                {
                    temp.AddPanelDepth(HudPanel.depth + 5);
                }
				int goldCount = _refreshCost - ProxyUser.Instance.RecLogin.UserInfo.Gold;
				temp.SetData(1, goldCount, SystemType.LotterySystem);
                // Marks the purchase as being for a refresh, so OnBuyByRmbSuccess does not start a
                // draw.
                _refreshing = true;
			}
			else
			{
				// With enough gold, a confirmation dialog shows the cost, and TriggerRefresh runs
				// only on confirm.
				HudDialog.Instance.ShowDialog(HudDialogType.OkCancle,string.Format("是否消耗{0}金砖手动刷新?", _refreshCost), TriggerRefresh,
					null, "刷新", "取消");

			}
		}
    }

    /// <summary>
    /// Sends an exchange that spends _refreshCost of item 1, buys nothing, and uses a discount of
    /// 1; CostRefreshCallback runs afterwards.
    /// </summary>
    public void TriggerRefresh()
    {
        _refreshing = false;
        Dictionary<int, int> costItem = new Dictionary<int, int>();
        costItem.Add(1, _refreshCost);
        Dictionary<int, int> buyItem = new Dictionary<int, int>();
        if (_isWeapon)
        {
            ProxyUser.Instance.ExChangeItemTip = "神兵抽奖_刷新";
        }
        else
        {
            ProxyUser.Instance.ExChangeItemTip = "侠客抽奖_刷新";
        }

        ProxyUser.Instance.ReqExchangeItem(SourceGetChineseType.NONE, SourceGetChineseType.NONE,
            _isWeapon == true?SourceUseChineseType.RANDOM_WEAPON_REFRESH:SourceUseChineseType.LOTTERY_REFRESH, SourceUseChineseType.NONE,
            costItem, buyItem,1f, false, new Callback(CostRefreshCallback));
    }

    public void CostRefreshCallback()
    {
        // Event mode has no drawn list or lottery id to reset.
        if (_isHuoDong)
        {
            return;
        }
        // Clears the drawn bags for this lottery, asks for a new weapon gift bag set, and reopens
        // the panel with it.
        ProxyUser.Instance.ReqResetDrawedGifts(_datas[0].LotteryId);
        List<GiftBagData> result=ProxyUser.Instance.TriggerRefreshWeaponLottery();
        ProxyUser.Instance.OpenHudLotteryByWeaponAndRefresh(result);

		_refreshing = false;
		if(_isWeapon)
		{
			CollectInfoManager.TalkingDataEvent(TalkingDataEvent.ShenBing_Refresh);
		}
    }

    /// <summary>
    /// 金砖扣取失败
    /// </summary>
    public void CostRefreshCallbackFailed()
    {
        _refreshing = false;
    }

    public void UpdateRefreshCostDisplay()
    {
        RefreshCostLbl.text = _refreshCost.ToString();
    }
    #endregion

    /// <summary>
    /// Param "1" loads normal mode from the server's gift pack id, using 0 when none is available;
    /// "2" selects event mode with no data. Any other value only runs the base handler.
    /// </summary>
    public override void GoTo(string param)
    {
        base.GoTo(param);

        if (param == "1")
        {
            int giftId = 0;
            if (ProxyUser.Instance.RecServerControl != null && ProxyUser.Instance.HasReqServerControl && 
                ProxyUser.Instance.RecServerControl.GiftPack.GiftId != 0)
            {
                giftId = ProxyUser.Instance.RecServerControl.GiftPack.GiftId;
            }

            List<LotteryData> lotterys = new List<LotteryData>();
            GiftBagData tempGift = DataManager.GiftBagData.GetObject(giftId);
            // Lottery entries are looked up only when the gift bag exists, so an unknown id leaves
            // the list empty.
            if (tempGift != null)
            {
                lotterys = DataManager.GetLotteryData(giftId);
            }
            List<int> tempHasIds = new List<int>();
            // Drawn ids for the first entry's lottery; a missing or null list becomes empty.
            if (ProxyUser.Instance.RecLogin.UserInfo.DrawedGifts.ContainsKey(lotterys[0].LotteryId))
            {
                tempHasIds = ProxyUser.Instance.RecLogin.UserInfo.DrawedGifts[lotterys[0].LotteryId];
                if (tempHasIds == null)
                {
                    tempHasIds = new List<int>();
                }
            }
            SetData(lotterys, tempHasIds, false);
        }
        else if (param == "2")
        {
            SetData(null, null, false, true);
        }
        
    }

    #region 奇遇积分逻辑
    public void Invoke_IntegralExchange()
    {
        HudMultiReward hudMultiReward = HudManager.Instance.OpenHud(HudType.HudMultiReward, false) as HudMultiReward;
        hudMultiReward.SetData(m_FateIntegralContext);
    }

    public void Invoke_IntegralRankList()
    {
        // An unregistered user is registered first, and the rank panel opens in the completion
        // callback.
        if (ProxyUser.Instance.UserId == -1 || !ProxyUser.Instance.IsReqName())
        {
            ProxyUser.Instance.ReqRegDevice(() => { HudManager.Instance.OpenHud(HudType.HudLotteryIntegralRank, false); }, null);
        }
        else
        {
            HudManager.Instance.OpenHud(HudType.HudLotteryIntegralRank, false);
        }
        
    }

    #endregion

    public UILabel GoldNum;

    /// <summary>
    /// The gold total is shown through Common.GetEasyNumStr; this is called from Init and on each
    /// REFRESH_GOLD_AND_GEM broadcast.
    /// </summary>
    public void _onRefreshGoldAndCoins()
    {
        float goldNum = ProxyUser.Instance.RecLogin.UserInfo.Gold;
        GoldNum.text = Common.GetEasyNumStr((int)goldNum);
    }

    /// <summary>
    /// 购买金砖
    /// </summary>
    public void Invoke_BuyGold()
    {
        // Leaving for the recharge panel is blocked from the start of a draw until
        // UpdateBtnDisplay runs again.
        if (!_canTriggerBuyGold)
        {
            HudTips.Instance.PlayTip("正在抽奖中", 1f, 0);
            return;
        }

        // This panel is closed before the VIP recharge panel opens.
        HudManager.Instance.CloseHud(this.HudType);
        ProxyVip.Instance.OpenVipRechargePanel();
    }

    public UI2DSprite TitleSprite;

    #region hold in 0.2
    /// <summary>
    /// The event title takes precedence over the weapon title here, the reverse of the order in
    /// OpenRuleInstruction; each sprite is resized to its pixel size.
    /// </summary>
    public void UpdateTitle()
    {
        if (_isHuoDong)
        {//huodong
            TitleSprite.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures.ToString() + "/$BG/LtyHuoDongTitle",false);
            TitleSprite.MakePixelPerfect();
        }
        else if (_isWeapon)
        {//shenbing
            TitleSprite.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures.ToString() + "/$BG/LtyWeaponTitle",false);
            TitleSprite.MakePixelPerfect();
        }
        else
        {//hero
            TitleSprite.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures.ToString() + "/$BG/LtyNormalTitle",false);
            TitleSprite.MakePixelPerfect();
        }

    }
    #endregion
}
