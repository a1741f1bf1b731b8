/*
 * Drives the draw screen for the hero and weapon pools. It shows costs, free and discount states,
 * the ten-draw counter, rank, rules and integral-reward controls, and it starts single or ten
 * draws through LotteryPoolManager. The pool type read from the manager picks a LotteryCfgBase
 * subclass that fills the type-specific labels. LotteryDraw_Type picks the LotteryHero or
 * LotteryWeapon component that builds and colours the item nodes. Init runs first; InitByCoroutine
 * then builds the controller and items, waits a frame and calls UpdateUI. Broadcast messages
 * refresh the screen and move the draw buttons into result views, and ResetBtnDefault returns
 * them.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using PG;
using Broadcast;
using Newtonsoft.Json;
/// <summary>
/// 招募系统
/// </summary>
public class HudNewLottery : HudBase
{
 
    public UILabel AccumulateNumberLbl;
    public GameObject XiakeAccumulateRoot;
    public GameObject WeaponAccumulateRoot;
    //存放抽卡节点的父节点
    public Transform ItemRoot;
    public UILabel TitleLbl;
    public UILabel TimeLbl;
    public UI2DSprite TitleSprite;
    
    public UILabel HeroTokenLbl;
    public GameObject FirstDiscount;
    public GameObject PuTongDiscount;
    public UILabel PuTongLbl;

    public GameObject LotteryNotFree;
    public GameObject LotteryOnceBtn;
    public GameObject LotteryFree;
    public UILabel FreeLbl;
    public UILabel OnceConsumeLbl;
    
    public GameObject DanChouObjs;
    public UILabel DanChouLbl;
    
    public GameObject LotteryTenBtn;
    public UILabel TenConsumeLbl;

    #region 积分兑换
    public Animation m_IntegralBoxAnim;
    public GameObject m_IntegralObj;
    public Transform m_IntegralBoxTrans;
    #endregion


    public GameObject RankObjs;
    public UILabel RankLbl;

    public GameObject WeaponIntegralObjs;
    public UILabel WeaponIntegralLbl;
    public BuyDiscountItemPanel BuyItemPanel;
    public GameObject GoBtn;
    public UI2DSprite RoleSp;
    public UI2DSprite WeaponSp;
    public UILabel GoLbl;
    public GameObject RuleInstruction;
    public GameObject XiakeRuleInstruction;
    public GameObject WeaponRuleInstruction;

    //仅用于抽卡动效
    public Transform LotteryOne;
    public Transform LotteryOneParent;
    public Transform LotteryTen;
    public Transform LotteryTenParent;

    /// <summary>
    /// Replaced with a new config object each time LotteryType is assigned; UpdateTitle,
    /// updateRankBtn, updateAccNum, updateHeroToken and the buy helpers all delegate to it.
    /// </summary>
    public LotteryCfgBase LotteryCfgBase;

    /// <summary>
    /// Home local positions of the two draw buttons, captured in Init before any broadcast can
    /// reparent them; ResetBtnDefault restores them.
    /// </summary>
    private Vector3 oldPos_LotteryOne;
    private Vector3 oldPos_LotteryTen;

    public UI2DSprite IconOne;
    public UI2DSprite IconTen;
    public UI2DSprite IconGoods;

    /// <summary>
    /// Created once in Init and reused across openings; it decides whether the integral box
    /// animates and is passed to the HudMultiReward screen.
    /// </summary>
    private IIntegralRewardContext m_TenDrawIntegralContext;

    private bool isInit;


    #region 招募属性
    
    /// <summary>
    /// 招募类型标签,表示普通招募 NORMAL 还是特殊招募 SPECIAL 还是特殊招募 Weapon
    /// </summary>
    
    
    public LotteryType _LotteryType;
    /// <summary>
    /// Setting the type also pushes it into LotteryPoolManager and builds the matching config. A
    /// value other than Normal, Special or Weapon keeps the previous config.
    /// </summary>
    public LotteryType LotteryType
    {
        get
        {
            return _LotteryType;
        }
        set
        {
            this._LotteryType = value;
            Singleton<LotteryPoolManager>.Instance.LotteryType = _LotteryType;
            if (this._LotteryType == LotteryType.Normal)
                this.LotteryCfgBase = new NormalLotteryCfg(this);
            else if (this._LotteryType == LotteryType.Special)
                this.LotteryCfgBase = new SpecialLotteryCfg(this);
            else if(this._LotteryType == LotteryType.Weapon)
                this.LotteryCfgBase = new WeaponLotteryCfg(this);
        }
    }

    public UILabel LotteryOneLbl;

    public UILabel LotteryTenLbl;

    /// <summary>
    /// 表示是否正在招募中,注意这是受限于本地化资源下载和本地数据载入情况下的表示,和server通讯时仍在招募的情况没有被考虑在内
    /// </summary>
    /// 
    private bool isLotterying
    {
        get
        {
            return Singleton<LotteryPoolManager>.Instance.IsLotterying;
        }

    }

    private int curPoolId;



    //侠客招募
    public LotteryHero HeroLottery;

    //武器招募
    public LotteryWeapon WeaponLottery;

    private LotteryAbstract lotteryCtrl;

    public GameObject ZhaoMuLbls;
    public GameObject ZhaoMuBiDeLbls;
    public GameObject WeaponBiDeLbls;

    private const int ONE = 1;
    private const int TEN = 10;


    /// <summary>
    /// 界面打开的 前一个界面
    /// </summary>
    private HudType _formerHud;

    public UserInfo PlayerInfo
    {
        get { return ProxyUser.Instance.RecLogin.UserInfo; }
    }

    /// <summary>
    /// Count from the player's bag for the given key, or 0 when the bag has no such entry, so
    /// callers never hit a missing-key lookup.
    /// </summary>
    public EncryptInt HeroTokenNum
    {
        get
        {
            if (ProxyUser.Instance.RecLogin.UserInfo.Bag.ContainsKey(23))
            {
                return ProxyUser.Instance.RecLogin.UserInfo.Bag[23];
            }
            else
            {
                return 0;
            }
        }
    }

    public EncryptInt HeroCardNum
    {
        get
        {
            if (ProxyUser.Instance.RecLogin.UserInfo.Bag.ContainsKey(19))
            {
                return ProxyUser.Instance.RecLogin.UserInfo.Bag[19];
            }
            else
            {
                return 0;
            }
        }
    }


    public EncryptInt WeaponCoin
    {
        get
        {
            return ProxyUser.Instance.RecLogin.UserInfo.WeaponCoin;
        }
    }

    #endregion

    #region 通用

    public UILabel GoldNum;
    public GameObject RankParent;
    public LotteryRankPanel lotteryRankPanel;

    /// <summary>
    /// 本地卡池奖励列表界面
    /// </summary>
    public ShowItemPoolPanel ShowItemPool;
    /// <summary>
    /// 是否是抽取最新版卡池 
    /// </summary>
    bool islatest = true;

    /// <summary>
    /// Yield instructions are cached so coroutines do not allocate a new one on each wait.
    /// </summary>
    private WaitForEndOfFrame waitForEndOfFrame = new WaitForEndOfFrame();
    private WaitForSeconds waitTime = new WaitForSeconds(0.05f);
    private string[] NumStr = new string[] { "零", "一", "二", "三", "四", "五", "六", "七", "八", "九", "十" };

    /// <summary>
    /// Saves the button positions, hides the rule and rank popups left open from an earlier visit,
    /// and registers returnPool as the close callback.
    /// </summary>
    public override void Init()
    {
        oldPos_LotteryOne = LotteryOne.localPosition;
        oldPos_LotteryTen = LotteryTen.localPosition;
        if (RuleInstruction.activeSelf)
        {
            RuleInstruction.SetActive(false);
        }

        if (lotteryRankPanel.gameObject.activeSelf)
            lotteryRankPanel.gameObject.SetActive(false);
        // islatest is false only when the manager reports IsSingleFirst.
        if (Singleton<LotteryPoolManager>.Instance.IsSingleFirst())
        {
            islatest = false;
        }
        else
        {
            islatest = true;
        }
        base.Init();
        PGDebug.LogError("执行了Init");
        Invoke_CloseCallback = returnPool;
        
        if (m_TenDrawIntegralContext == null)
        {
            m_TenDrawIntegralContext = new TenDrawIntegralRewardContext();
        }
        
    }

    public override System.Collections.IEnumerator InitByCoroutine()
    {
        // The controller must exist before InitCoroutine, which uses it directly. UpdateUI waits
        // one frame after the items are built. The screen draws from the pool the manager was
        // set up for.
        LotteryType = Singleton<LotteryPoolManager>.Instance.LotteryType;
        // Must follow the LotteryType assignment so the config exists, and must precede
        // InitCoroutine, which calls lotteryCtrl without a null check.
        createLotteryScrpit();
        InitCoroutine();
        yield return waitForEndOfFrame;
        UpdateUI();
        InitByCoroutineCallback();
    }
    //根据卡池类型创建对应的脚本
    void createLotteryScrpit()
    {
     
        // Any draw type other than HERO or Weapon leaves lotteryCtrl as it was, so on a first
        // opening it stays null and only the error is logged.
        switch (Singleton<LotteryPoolManager>.Instance.LotteryDraw_Type)
        {
            case LOTTERYDRAW_TYPE.HERO:
                lotteryCtrl = HeroLottery;
                break;

            case LOTTERYDRAW_TYPE.Weapon:
                lotteryCtrl = WeaponLottery;
                break;
        }
        if (lotteryCtrl == null)
        {
            PGDebug.LogError("Lottery Ctrl is null!!!!");
            return;
        }
        lotteryCtrl.Init(this);
    }


    /// <summary>
    /// Each AddListener here has a matching ReleaseListener below with the same delegate; adding a
    /// handler to one list without the other leaves a stale callback on the broadcaster.
    /// </summary>
    public override void AddListener()
    {
        base.AddListener();
        BroadcastMsg.Instance.AddListener(MSG_HUD.REFRESH_HEROTOKEN.ToString(), updateHeroToken);
        BroadcastMsg.Instance.AddListener(MSG_HUD.LOTTERY_MOVE_BUTTONDEFAULT.ToString(), ResetBtnDefault);
        BroadcastMsg.Instance.AddListener<Transform>(MSG_HUD.LOTTERY_MOVE_BUTTONONE.ToString(), MoveLotteryOne);
        BroadcastMsg.Instance.AddListener<Transform>(MSG_HUD.LOTTERY_MOVE_BUTTONTEN.ToString(), MoveLotteryTen);
        BroadcastMsg.Instance.AddListener(MSG_HUD.REFRESH_NEWLOTTERY_UI.ToString(), UpdateUI);
        BroadcastMsg.Instance.AddListener(MSG_HUD.REFRESH_GOLD_AND_GEM.ToString(), UpdateGoldAndCoins);
        BroadcastMsg.Instance.AddListener(MSG_HUD.LOTTERY_SHOW_BUTTONS.ToString(), showButtons);
        BroadcastMsg.Instance.AddListener<int>(MSG_HUD.REFRESH_LOTTERY_INTEGRAL.ToString(), _RefreshIntegralUI);
    }
    public override void ReleaseListener()
    {
        base.ReleaseListener();
        BroadcastMsg.Instance.ReleaseListener(MSG_HUD.REFRESH_HEROTOKEN.ToString(), updateHeroToken);
        BroadcastMsg.Instance.ReleaseListener(MSG_HUD.LOTTERY_MOVE_BUTTONDEFAULT.ToString(), ResetBtnDefault);
        BroadcastMsg.Instance.ReleaseListener<Transform>(MSG_HUD.LOTTERY_MOVE_BUTTONONE.ToString(), MoveLotteryOne);
        BroadcastMsg.Instance.ReleaseListener<Transform>(MSG_HUD.LOTTERY_MOVE_BUTTONTEN.ToString(), MoveLotteryTen);
        BroadcastMsg.Instance.ReleaseListener(MSG_HUD.REFRESH_NEWLOTTERY_UI.ToString(), UpdateUI);
        BroadcastMsg.Instance.ReleaseListener(MSG_HUD.REFRESH_GOLD_AND_GEM.ToString(), UpdateGoldAndCoins);
        BroadcastMsg.Instance.ReleaseListener(MSG_HUD.LOTTERY_SHOW_BUTTONS.ToString(), showButtons);
        BroadcastMsg.Instance.ReleaseListener<int>(MSG_HUD.REFRESH_LOTTERY_INTEGRAL.ToString(), _RefreshIntegralUI);
    }
    

    /// <summary>
    /// The reward id is ignored; any integral change simply re-evaluates the box. UpdateUI calls it
    /// with -1.
    /// </summary>
    private void _RefreshIntegralUI(int rewardID)
    {
        _UpdateIntegralRewardBtnUI();
    }
    
    private void _UpdateIntegralRewardBtnUI()
    {
        // When a reward can be claimed the box animation plays; otherwise the animation is stopped
        // and the box is snapped back to its rest pose, since disabling an Animation leaves the
        // transform wherever the last frame put it.
        bool isActiveAnim = m_TenDrawIntegralContext.CheckCanGetReward();
        if (isActiveAnim)
        {
            m_IntegralBoxAnim.enabled = true;
        }
        else
        {
            m_IntegralBoxAnim.enabled = false;
            
            _ResetIntegralBox();
        }
          
    }
    
    private void _ResetIntegralBox()
    {
        m_IntegralBoxTrans.localPosition = Vector3.zero;
        m_IntegralBoxTrans.localScale = Vector3.one;
        m_IntegralBoxTrans.localRotation = Quaternion.identity;
    }
    

    public void Invoke_IntegralExchange()
    {
        HudMultiReward hud = HudManager.Instance.OpenHud(HudType.HudMultiReward) as HudMultiReward;
        hud.SetData(m_TenDrawIntegralContext);
    }
    
    /// <summary>
    /// Re-shows only buttons that MoveLotteryOne or MoveLotteryTen moved out of their home parent;
    /// those are the ones hidden when a paid draw starts.
    /// </summary>
    private void showButtons()
    {
        if (LotteryOne.parent != LotteryOneParent)
            LotteryOne.gameObject.SetActive(true);
        if (LotteryTen.parent != LotteryTenParent)
            LotteryTen.gameObject.SetActive(true);
    }
    


    public void InitCoroutine()
    {
        // Item nodes and draw data are created only while isInit is false; UpdateItems runs on
        // every call.
        if (!isInit)
        {
            lotteryCtrl.CreateItems();
            lotteryCtrl.CreateLotteryData();
        }
        lotteryCtrl.UpdateItems();
    }

    /// <summary>
    /// updateDiscount runs every frame so the free-draw countdown text from FreeTimeStr stays
    /// current.
    /// </summary>
    public override void Update()
    {
        updateDiscount();
    }
    #endregion

    /// <summary>
    /// HUDNewLottery是根据是否是武器卡池，走的是不一样的更新方法
    /// </summary>
    public void UpdateUI()
    {
        UpdateTitle();
        UpdateItemColor();
        updateHeroToken();
        updateRankBtn();
        updateAccNum();
        updateDiscount();
        UpdateGoldAndCoins();
        // Hides the shared common panel once and records that in HandCloseNoNestCommon, which
        // Invoke_Close checks to show it again.
        if (!HudMain.Instance.HandCloseNoNestCommon)
        {
            HudMain.Instance.SetNoNestCommonPanelDisplay(false);
            HudMain.Instance.HandCloseNoNestCommon = true;
        }

        _RefreshIntegralUI(-1);

    }

    void updateDiscount()
    {

        // A free draw hides the cost and discount widgets. Otherwise the single-draw discount
        // label shows OneDiscount as is, while the ten-draw label multiplies TenLotteryDiscount by
        // 10.
        if (Singleton<LotteryPoolManager>.Instance.GetIsFree())
        {

            FreeLbl.text = "本次免费";
            if (LotteryNotFree.activeSelf)
            {
                
                LotteryNotFree.SetActive(false);
            }

            if (DanChouObjs.activeSelf)
            {
                DanChouObjs.SetActive(false);
            }

        }
        else
        {

            FreeLbl.text = Singleton<LotteryPoolManager>.Instance.FreeTimeStr;
            if (!LotteryNotFree.activeSelf)
            {
                
                LotteryNotFree.SetActive(true);
            }

            if (Singleton<LotteryPoolManager>.Instance.CheckLotteryIsDiscount())
            {
                DanChouObjs.SetActive(true);
                DanChouLbl.gameObject.SetActive(true);
                DanChouLbl.text = string.Format("{0}折", Singleton<LotteryPoolManager>.Instance.OneDiscount);
            }

            else
            {
                DanChouObjs.SetActive(false);
                DanChouLbl.gameObject.SetActive(false);
            }
        }

        updateTenCountDiscount();

    }


    
    void updateTenCountDiscount()
    {
        
        // While the web save still lists any first ten-draw entries, the first-time badge replaces
        // the usual discount. Example: TenLotteryDiscount 0.8 makes the label 8折.
        if (Singleton<LotteryPoolManager>.Instance.WebSaveInfo.TenFirstDrawLst.Count > 0)
        {
            FirstDiscount.gameObject.SetActive(true);
            PuTongDiscount.gameObject.SetActive(false);
        }
        else
        {
            FirstDiscount.gameObject.SetActive(false);
            PuTongDiscount.gameObject.SetActive(true);
            PuTongLbl.text = string.Format("{0}折", Singleton<LotteryPoolManager>.Instance.TenLotteryDiscount * 10f);
        }

    }



    void updateRankBtn()
    {
        LotteryCfgBase.UpdateRankBtn();
    }
    public void UpdateItemColor()
    {
        lotteryCtrl.UpdateColor();
        
    }
    public void UpdateTitle()
    {
        LotteryCfgBase.UpdateTitle();
        OnceConsumeLbl.text = Singleton<LotteryPoolManager>.Instance.ExpendOneNum.ToString();

        TenConsumeLbl.text = expendNum.ToString();
    }




    public void updateAccNum()
    {
        int tmpNum = 0;
        LotteryCfgBase.updateAccNum();
        if(LotteryType == LotteryType.Normal)
        {
            // Draws left until the next guaranteed one. Example: AccumulateNumber 7 gives 10 - 7 =
            // 3, 9 gives 1, and 10 gives 10 because the remainder wraps to 0. Every type other
            // than Normal, Weapon included, reads AccumulateNumberSpecial.
            tmpNum = TEN - (int)Singleton<LotteryPoolManager>.Instance.UserSaveInfo.AccumulateNumber % TEN;
        }
        else
        {
            tmpNum = TEN - (int)Singleton<LotteryPoolManager>.Instance.UserSaveInfo.AccumulateNumberSpecial % TEN;
        }

        // With one draw left the countdown is replaced by the guaranteed-reward labels, weapon or
        // hero by type. Any other count shows the countdown root for the current type.
        if (tmpNum == 1)
        {
            if (ZhaoMuLbls.activeSelf)
            {
                ZhaoMuLbls.SetActive(false);
            }

            if (LotteryType == LotteryType.Weapon)
            {
                //武器的最后一抽，显示抽奖
                if (!WeaponBiDeLbls.activeSelf)
                {
                    WeaponBiDeLbls.SetActive(true);
                    ZhaoMuBiDeLbls.SetActive(false);
                }

                
            }
            else if (!ZhaoMuBiDeLbls.activeSelf)
            {
                ZhaoMuBiDeLbls.SetActive(true);
                WeaponBiDeLbls.SetActive(false);
            }
        
        }
        else
        {
            //招募累计状态
            if (!ZhaoMuLbls.activeSelf)
            {
                ZhaoMuLbls.SetActive(true);
            }

            if (LotteryType == LotteryType.Weapon)
            {
                XiakeAccumulateRoot.SetActive(false);
                WeaponAccumulateRoot.SetActive(true);
            }
            else
            {
                XiakeAccumulateRoot.SetActive(true);
                WeaponAccumulateRoot.SetActive(false);
            }
        
            if (ZhaoMuBiDeLbls.activeSelf)
            {
                ZhaoMuBiDeLbls.SetActive(false);
            }

            if (WeaponBiDeLbls.activeSelf)
            {
                WeaponBiDeLbls.SetActive(false);
            }

            AccumulateNumberLbl.text = string.Format("{0}", tmpNum);
        }
        // Restores the default button captions, which MoveLotteryOne and MoveLotteryTen change to
        // the draw-again wording.
        LotteryOneLbl.text = this.LotteryType == LotteryType.Weapon ? "抽奖一次" : "招募一次";
        LotteryTenLbl.text = this.LotteryType == LotteryType.Weapon ? "抽奖十次" : "招募十次";
    }
    void updateHeroToken()
    {
        LotteryCfgBase.updateHeroToken();

    }
    public void Invoke_BuyGoldForSelf()
    {
        HudFastBuyPanel panel = HudManager.Instance.OpenHud(HudType.HudFastBuyPanel) as HudFastBuyPanel;
        LotteryCfgBase.Invoke_BuyGoldForSelf(panel);
    }
    public void CoinBuyCallback(int _num)
    {
        // The spent amount is subtracted from both the user save and the web save copies of the
        // buy limit, and a save is flagged for the server monitor.
        Singleton<LotteryPoolManager>.Instance.UserSaveInfo.LotteryBuyLimits -= _num;
        Singleton<LotteryPoolManager>.Instance.WebSaveInfo.LotteryBuyLimits -= _num;
        WebServerMonitor.Instance.SaveLoginMsgPerFrame = true;
    }

    ItemType GetItemTypeByHudType()
    {
        return LotteryCfgBase.GetItemTypeByHudType();
    }



    /// <summary>
    /// The quick-buy panel opens on every call, but the config only fills it, with the amount and
    /// the follow-up callback, when _isAuto is true.
    /// </summary>
    public void Invoke_BuyGold(int _itemId, bool _isAuto = false, int _defaultBuyCount = 1,Callback _callBack = null)
    {
        HudFastBuyPanel panel = HudManager.Instance.OpenHud(HudType.HudFastBuyPanel) as HudFastBuyPanel;
        if (_isAuto)
        {
            LotteryCfgBase.Invoke_BuyGold(panel, _itemId, _defaultBuyCount, _callBack);
        }
    }
    void playTips(string _tip)    
    {
        HudTips.Instance.PlayTip(_tip);
    }

    /// <summary>
    /// Unless the manager reports IsSingleFirst, the player must have a user id and a requested
    /// name; otherwise device registration is started and the draw is refused. A draw already in
    /// progress also refuses.
    /// </summary>
    bool canLottering()
    {
        
        if (!Singleton<LotteryPoolManager>.Instance.IsSingleFirst())
        {
            if (ProxyUser.Instance.UserId == -1 || !ProxyUser.Instance.IsReqName())
            {
                ProxyUser.Instance.ReqRegDevice();
                return false;
            }
        }
        if (isLotterying)
        {

            return false;
        }
        return true;
    }

    /// <summary>
    /// Returns true only when the player already holds _num of the currency: WeaponCoin for the
    /// Weapon pool, otherwise the bag entry for _itemId. Every other path opens a purchase UI whose
    /// success callback retries the draw, and returns false.
    /// </summary>
    bool hasEnoughToken(int _itemId, int _num)
    {
        if (LotteryType == LotteryType.Weapon)
        {
            if (ProxyUser.Instance.RecLogin.UserInfo.WeaponCoin >= _num)
                return true;
        }
        else
        {
            //战斗允许券足够
            if (PlayerInfo.Bag.ContainsKey(_itemId) && (int)PlayerInfo.Bag[_itemId] >= _num)
                return true;
        }

        // A shortfall equal to this amount (150 on the Weapon pool, 1 otherwise) is handled as a
        // single draw and retried with Invoke_OnceLottery; any other amount is handled as a ten
        // draw.
        int itemNum = LotteryType == LotteryType.Weapon ? 150 : 1;
        //战斗允许券不足,打开购买界面
        if (_num == itemNum)
        {
            if (Singleton<LotteryPoolManager>.Instance.CheckLotteryIsDiscount())
            {
                // The discounted purchase uses the daily discount from static data. Confirming
                // consumes the discount, hides the panel and calls Invoke_OnceLottery again.
                float discount = Common.GetStaticData(StaticDataEnum.LOTTERY_HERO_EVERY_DAY_DISCOUNT);
                BuyItemPanel.gameObject.SetActive(true);
                BuyItemPanel.SetData(_itemId, discount, itemNum, () =>
                {
                    Singleton<LotteryPoolManager>.Instance.UseLooteryDiscountBuyItem();
                    BuyItemPanel.gameObject.SetActive(false);
                    Invoke_OnceLottery();
                }, LotteryType);
                BuyItemPanel.transform.localScale = Vector3.zero;
                BuyItemPanel.transform.DOScale(Vector3.one, 0.2f).SetEase(Ease.OutBack);
            }
            else
                Invoke_BuyGold(_itemId, true, itemNum, Invoke_OnceLottery);
        }
        else
        {
            if (PlayerInfo.Bag.ContainsKey(_itemId) || LotteryType == LotteryType.Weapon)
            {
                int itemCount = 0;
                if (LotteryType == LotteryType.Weapon)
                {
                    itemCount = ProxyUser.Instance.RecLogin.UserInfo.WeaponCoin;
                }
                else
                {
                    itemCount = (int)PlayerInfo.Bag[_itemId];
                }
                // Buys only the missing part. Example: a cost of 10 with 3 held asks for 7, then
                // Invoke_TenLottery runs again.
                Invoke_BuyGold(_itemId, true, _num - itemCount, Invoke_TenLottery);
            }
            else
                Invoke_BuyGold(_itemId, true, _num, Invoke_TenLottery);
        }
        return false;
    }

    int expendNum
    {
        get
        {
            return Singleton<LotteryPoolManager>.Instance.ExpendNum;
        }
    }

    /// <summary>
    /// A free single draw skips the currency check, the wait panel and hiding the button.
    /// </summary>
    public void Invoke_OnceLottery()
    {
        if (!canLottering())
        {
            return;
        }

        //如果是免费单抽
        if (Singleton<LotteryPoolManager>.Instance.GetIsFree())
        {
            Singleton<LotteryPoolManager>.Instance.LotteryOne(this.LotteryType);
        }
        else
        {
            int itemId = (int)GetItemTypeByHudType();
            //战斗允许券足够
            if (!hasEnoughToken(itemId, Singleton<LotteryPoolManager>.Instance.ExpendOneNum))
            {
                return;
            }
            
            // The wait panel blocks input until the draw result arrives. A draw-again button moved
            // into a result view is hidden so it cannot be pressed twice; showButtons brings it
            // back.
            HudManager.Instance.OpenHud(HudType.HudWaitLoadPanel, true);
            if (LotteryOne.parent != LotteryOneParent)
                LotteryOne.gameObject.SetActive(false);
            Singleton<LotteryPoolManager>.Instance.LotteryOne(this.LotteryType);
        }
    }

    public void Invoke_TenLottery()
    {
        if (!canLottering())
        {
            return;
        }

        int itemId = (int)GetItemTypeByHudType();
        if(!hasEnoughToken(itemId,expendNum))
        {
            return;
        }
        HudManager.Instance.OpenHud(HudType.HudWaitLoadPanel, true);
        // Compares the ten-draw button with the ten-draw parent, as showButtons does.
        if (LotteryTen.parent != LotteryTenParent)
            LotteryTen.gameObject.SetActive(false);

        Singleton<LotteryPoolManager>.Instance.LotteryTen(this.LotteryType);
    }


    /// <summary>
    /// Switching pools closes this screen and broadcasts the open message for the other pool. The
    /// weapon pool opens only after its system unlocks.
    /// </summary>
    public void GotoOther()
    {
        if (LotteryType == LotteryType.Normal)
        {
            if (SystemUtil.IsUnlockSystem(SystemType.WeaponNewLootery))
            {
                HudManager.Instance.CloseHud(HudType, true, InvokeCloseCallback);
                BroadcastMsg.Instance.Broadcast(MSG_HUD.MAINLIBAOPANEL_OPEN_NEWWEAPONLOTTERY_HUD.ToString());
            }
            else
            {
                int unlockLevel = DataManager.GetSystemData(SystemType.WeaponNewLootery).UnlockLevel;
                // The unlock level is shown as chapter-stage. Example: level 23 gives 23/10+1 = 3
                // and 23 - 20 = 3, so the tip reads 3-3.
                HudTips.Instance.PlayTip(string.Format("通关 [fee11b]{1}[-] 后开启 [fee11b]{0}[-] ", "神兵十连抽", (unlockLevel /10+1).ToString()+"-"+(unlockLevel - unlockLevel / 10 * 10).ToString()));
            }
            
        }
        else
        {
            HudManager.Instance.CloseHud(HudType, true, InvokeCloseCallback);
            BroadcastMsg.Instance.Broadcast(MSG_HUD.MAINLIBAOPANEL_OPEN_NEWLOTTERY_HUD.ToString());
        }
    }

    #region Hud办点点开关

    public HudType formerHud
    {
        get { return _formerHud; }
        set { this._formerHud = value; }
    }

    /// <summary>
    /// Closing is refused while a draw runs. Otherwise the common panel hidden by UpdateUI is shown
    /// again, and the screen that opened this one is reopened once before formerHud is cleared.
    /// </summary>
    public override void Invoke_Close()
    {
        if (isLotterying)
        {
            HudTips.Instance.PlayTip("正在抽取英雄，请勿退出界面!!");
            return;
        }
        if (HudMain.Instance.HandCloseNoNestCommon)
        {
            HudMain.Instance.SetNoNestCommonPanelDisplay(true);
            HudMain.Instance.HandCloseNoNestCommon = false;
        }
        if (formerHud != HudType.None)
        {
            HudBase hud = HudManager.Instance.OpenHud(formerHud);
            formerHud = HudType.None;
        }

        base.Invoke_Close();

    }

    /// <summary>
    /// Runs as the close callback set in Init; it lets the active controller return its item nodes
    /// and then triggers the cloud animation.
    /// </summary>
    void returnPool()
    {
        if (lotteryCtrl != null)
        {
            lotteryCtrl.ReturnToPool();
        }
        BroadcastMsg.Instance.Broadcast(MSG_HUD.NEST_PLAY_CLOUD_ANIM.ToString());
    }

    #endregion

    #region 规则说明

    public void OpenRuleInstruction()
    {
        RuleInstruction.SetActive(true);
        if (LotteryType == LotteryType.Weapon)
        {
            WeaponRuleInstruction.gameObject.SetActive(true);
            XiakeRuleInstruction.gameObject.SetActive(false);
        }
        else
        {
            XiakeRuleInstruction.gameObject.SetActive(true);
            WeaponRuleInstruction.gameObject.SetActive(false);
        }

        // Popups here open by scaling from zero to one over 0.2 seconds with an OutBack ease.
        RuleInstruction.transform.localScale = Vector3.zero;
        RuleInstruction.transform.DOScale(Vector3.one, 0.2f).SetEase(Ease.OutBack);
    }

    public void CloseRuleInstruction()
    {
        RuleInstruction.SetActive(false);
    }

    public void OpenVip()
    {
        HudManager.Instance.CloseHud(HudType, false);
        ProxyVip.Instance.OpenVipRechargePanel(HudType.None);
    }
    #endregion

    #region 钻石金币资源

    public void UpdateGoldAndCoins()
    {
        float gold = ProxyUser.Instance.RecLogin.UserInfo.Gold;

        // Gold is truncated to an int before Common.GetEasyNumStr formats it.
        GoldNum.text = Common.GetEasyNumStr((int)gold);
    }
    #endregion

    #region 招募排行榜

    public void OpenRankPanel()
    {

        // A negative ActivityId means no rank activity is running, so no request is sent.
        if(Singleton<LotteryPoolManager>.Instance.ActivityId < 0)
        {
            HudTips.Instance.PlayTip("排行榜活动未开启，请大侠改日再来！");
            return;
        }

        if (ProxyUser.Instance.UserId == -1 || !ProxyUser.Instance.IsReqName())
        {
            ProxyUser.Instance.ReqRegDevice();
            return;
        }

        // The wait panel opens after the request is sent; both the success and the failure
        // callbacks close it.
        ReqLotteryRankList req = new ReqLotteryRankList();

        req.ForceReq = true;
        req.ActivityId = Singleton<LotteryPoolManager>.Instance.ActivityId;
        req.ReqSuccessCallback = reqSuccessCallBack;
        req.ReqFailedCallback = RequestRankFailedCallback;
        req.HttpRequest();

        HudManager.Instance.OpenHud(HudType.HudWaitLoadPanel, true);
        
    }

    public void OpenIntegralStore()
    {
        HudManager.Instance.CloseHud(HudType, false);
        HudWeaponIntegralShop hudGetMethod = HudManager.Instance.OpenHud(HudType.HudWeaponIntegralShop) as HudWeaponIntegralShop;
        // When the shop is a Nest-level screen, the common panel records this screen as the one it
        // came from.
        if(hudGetMethod.HudLevelType == HudLevelType.Nest)
        {
            HudMain.Instance.NestCommonPanel.formerHud = this.HudType;
        }
        hudGetMethod.SetData(RoyalDuelShopPageType.Page1);
    }

    public void RequestRankFailedCallback(int errorResult)
    {
        HudTips.Instance.PlayTip("网络连接错误，请重试！");
        HudManager.Instance.CloseHud(HudType.HudWaitLoadPanel);
    }

    private void reqSuccessCallBack()
    {
        RankParent.SetActive(true);
        lotteryRankPanel.gameObject.SetActive(true);
        lotteryRankPanel.Init();

        lotteryRankPanel.AnimRoot.transform.localScale = Vector3.zero;
        lotteryRankPanel.AnimRoot.transform.DOScale(Vector3.one, 0.2f).SetEase(Ease.OutBack);
        HudManager.Instance.CloseHud(HudType.HudWaitLoadPanel);
    }

    public void CloseRankPanel()
    {
        lotteryRankPanel.gameObject.SetActive(false);
        RankParent.SetActive(false);
    }

    #endregion

    #region 本地卡池奖励列表

    public void OpenItemPoolPanel()
    {
        ShowItemPool.gameObject.SetActive(true);
        ShowItemPool.SetData(Singleton<LotteryPoolManager>.Instance.PoolId);
        ShowItemPool.Root.transform.localScale = Vector3.zero;
        ShowItemPool.Root.transform.DOScale(Vector3.one, 0.2f).SetEase(Ease.OutBack);
    }

    #endregion

    #region 按钮动效
    
    /// <summary>
    /// Reparents the single-draw button under the given result node at its origin and relabels it
    /// as draw again. Nothing changes when the manager reports IsSingleTwo.
    /// </summary>
    public void MoveLotteryOne(Transform _parent)
    {
        if (Singleton<LotteryPoolManager>.Instance.IsSingleTwo())
        {
            return;
        }
        LotteryOne.parent = _parent;
        LotteryOneLbl.text = this.LotteryType == LotteryType.Weapon ? "再抽一次" : "再招一次";
        LotteryOne.localPosition = Vector3.zero;
        LotteryOne.gameObject.SetActive(true);
    }

    public void MoveLotteryTen(Transform _parent)
    {
        LotteryTen.parent = _parent;
        LotteryTenLbl.text = this.LotteryType == LotteryType.Weapon ? "再抽十次" : "再招十次";
        LotteryTen.localPosition = Vector3.zero;
        LotteryTen.gameObject.SetActive(true);
    }

    public void ResetBtnDefault()
    {
        LotteryOneLbl.text = this.LotteryType == LotteryType.Weapon ? "抽奖一次" : "招募一次";
        LotteryTenLbl.text = this.LotteryType == LotteryType.Weapon ? "抽奖十次" : "招募十次";
        LotteryOne.parent = LotteryOneParent;
        LotteryOne.localPosition = oldPos_LotteryOne;

        LotteryTen.parent = LotteryTenParent;
        LotteryTen.localPosition = oldPos_LotteryTen;

        // Deactivating then reactivating each button makes Unity run their OnDisable and OnEnable
        // handlers again after the reparenting.
        LotteryTen.gameObject.SetActive(false);
        LotteryTen.gameObject.SetActive(true);

        LotteryOne.gameObject.SetActive(false);
        LotteryOne.gameObject.SetActive(true);

    }



    #endregion
}
