/*
 * Runs the lover major actions: the single and one-key requests, the top cost display and their
 * animations. RefreshTopInfo must run for the selected lover before the buttons are used, because
 * both invoke methods and the stone purchase read _loveData. Each invoke checks the system and
 * lover unlocks, plays its animation, then uses one of two cost modes. Count mode spends a daily
 * count and applies when ReduceMajorCount is positive or the server switch is 0; otherwise stone
 * mode spends item 17. A shortfall opens a purchase window with the invoke as its retry callback;
 * otherwise ReqMajor is sent. SetData and Update keep a recovery countdown from the last major
 * time.
 */
using System;
using UnityEngine;

public class LoveMajorPanel : MonoBehaviour
{
    private LoveRightPanel _manager;
    public UILabel CurMaxMajorCount;
    public UnityEngine.Animator NormalAnim;
    public UnityEngine.Animator FastAnim;
    public ParticleSystem ShuangXiuFx;
    private double _remindSecond;//注入倒计时
    /// <summary>
    /// Remaining majors, shown against the daily cap.
    /// </summary>
    private int _curRemindCount;
    /// <summary>
    /// True while the countdown is running; Update decrements it each frame.
    /// </summary>
    private bool _isCD;
    private LoveData _loveData;
    private NewItemData _sanShengShiData;
    /// <summary>
    /// Number of majors in one stone-mode one-key request, and the multiplier applied to the stone
    /// cost.
    /// </summary>
    public int OneKeyMajorCostNum = 10;

    public UILabel Name;
    public UILabel Number;
    public UI2DSprite Frame;
    public UI2DSprite Icon;

    public UILabel VipTips;

    public UI2DSprite MajorBtnSprite;
    public UI2DSprite OneKeyMajorBtnSprite;

    public GameObject NormalMajorRoot;
    public GameObject SpecialMajorRoot;

    public void Init(LoveRightPanel manager)
    {
        _manager = manager;
        NormalAnim.gameObject.SetActive(false);
        FastAnim.gameObject.SetActive(false);
        ShuangXiuFx.gameObject.SetActive(false);
        SetData();
    }

    public void SetData()
    {
        SetData((int)ProxyUser.Instance.RecLogin.UserInfo.ShuangXiuCnt, DateTime.Parse(Common.LongLongTime));
    }

    public void SetData(int remindCount, DateTime lastMajorTime)
    {
        // Item 17 is the stone item shown in the top info and bought through the fast-buy window.
        _sanShengShiData = DataManager.GetItemInfo(17);

        var timeSpan = ServerTime.Instance.GetTime(true) - lastMajorTime;
        // Remaining time = recovery seconds minus time since the last major; for example, 3600 −
        // 1000 = 2600 starts the countdown. A result of zero or less clears it.
        _remindSecond = Common.GetStaticData(StaticDataEnum.MAJOR_COUNT_RECOVERY_TIME) - timeSpan.TotalSeconds;
        if (_remindSecond <= 0)
        {
            _remindSecond = 0;
            _isCD = false;
        }
        else
        {
            _isCD = true;
        }
         _curRemindCount = remindCount;
        UpdateUI();
    }

    public void UpdateUI()
    {
        // Colour tags show the count in red and the slash and daily cap in brown.
        CurMaxMajorCount.text = "[ca0f00]"+_curRemindCount.ToString() + "[-][613923]/" + Common.GetStaticData(StaticDataEnum.MAJOR_COUNT_EVERY_DAY).ToString()+"[-]";
        Name.text = "[634037]"+_sanShengShiData.Name+"[-]";
        Number.text = "[A12828]"+ProxyUser.Instance.RecLogin.UserInfo.SanShengShi.ToString()+"[-]";
        Frame.sprite2D = Common.GetItemQualityKuang((QUALITY_EMUM)_sanShengShiData.ItemQuality);
        Icon.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures.ToString() + "/$Goods/" + _sanShengShiData.IconName);
        VipTips.gameObject.SetActive(false);
    }

    void Update()
    {


        if (_isCD)
        {
            // Counts down by frame time and clamps at 0.
            _remindSecond -= Time.deltaTime;
            if (_remindSecond <= 0)
            {
                _isCD = false;
                _remindSecond = 0;
            }
        }

    }

    public void Invoke_Major()
    {
        if (!SystemUtil.IsUnlockSystem(SystemType.LoveSystem))
        {
            _manager.Manager.LoveTips.PlayTip(SystemUtil.GetLockTip(SystemType.LoveSystem));
            return;
        }
        // For a locked lover, the tip reads UnlockLikingValueArr as [previous lover id, required
        // level] plus the user level. An array shorter than 2 shows nothing.
        if (!Common.UnlockLover(_manager.Manager.CurSelectId))
        {
            int[] arr = _loveData.UnlockLikingValueArr;
            if (_loveData.Id == 0 || arr == null || arr.Length < 2)
                return;
            int loverId = arr[0];
            LoveData preLoveData = DataManager.LoveData.GetObject(loverId);
            string str = string.Empty;
            str += "攻略条件: ";
            if (preLoveData != null)
            {
                str += string.Format("[fee11b]{0}定情≥{1}级\n", preLoveData.Name, arr[1]);
            }
            if (_loveData != null)
            {
                str += string.Format("                      玩家等级≥{0}级[-]", _loveData.UnlockUserLv);
            }
            _manager.Manager.LoveTips.PlayTip(str);
            return;
        }
        NormalAnim.gameObject.SetActive(true);
        NormalAnim.Play("ShuangXiu",0,0);

        if (!Common.UnlockLover(_manager.Manager.CurSelectId))
            return;
        // Ignored while this panel's hud is opening or closing.
        if (HudManager.Instance.OpeningHuds.ContainsKey(_manager.Manager.HudType) || HudManager.Instance.ClosingHuds.ContainsKey(_manager.Manager.HudType))
            return;

        // && binds tighter than ||, so count mode applies when ReduceMajorCount > 0, or when
        // server control exists and SpecialDoubleMajor is 0. With no server control,
        // ReduceMajorCount alone decides.
        if (_loveData.ReduceMajorCount > 0|| ProxyUser.Instance.RecServerControl != null && ProxyUser.Instance.RecServerControl.SwitchControl.SpecialDoubleMajor == 0)
        {
            // No majors left: opens the refresh purchase, with Invoke_Major as its retry.
            if ((int)ProxyUser.Instance.RecLogin.UserInfo.ShuangXiuCnt <= 0)
            {
                HudBuyTips hud = HudManager.Instance.OpenHud(HudType.HudBuyTips) as HudBuyTips;
                hud.SetData(VipRefreshType.ShuangXiuRefresh, string.Empty, null, Invoke_Major);
                return;
            }
        }
        

        // When the lover has a stone cost, the switch is above 0 and stones are short, opens
        // fast-buy for the shortfall and retries through Invoke_Major. For example, a cost of 3
        // with 1 owned buys 2.
        if (_loveData.SanShengShiCost > 0 && ProxyUser.Instance.RecServerControl != null && ProxyUser.Instance.RecServerControl.SwitchControl.SpecialDoubleMajor > 0 && ProxyUser.Instance.RecLogin.UserInfo.SanShengShi < _loveData.SanShengShiCost)
        {
            HudFastBuyPanel hudFastbuyPanel = HudManager.Instance.OpenHud(HudType.HudFastBuyPanel) as HudFastBuyPanel;
            NewItemData sanshengshiData = DataManager.GetItemInfo(17);
            hudFastbuyPanel.SetData(17, SourceGetChineseType.三生石购买, SourceUseChineseType.三生石, 10, sanshengshiData.Name, Invoke_Major, _loveData.SanShengShiCost - ProxyUser.Instance.RecLogin.UserInfo.SanShengShi,SystemType.LoveSystem);
        }
        else
        {
            // A single major sends a count of 1 and the lover's happiness per major.
            ProxyUser.Instance.ReqMajor(_manager.Manager.CurSelectId, 1, DataManager.LoveData.GetObject(_manager.Manager.CurSelectId).AddHappinessWhenMajor);
        }
    }

    public void Invoke_FastMajor()
    {
        if (!SystemUtil.IsUnlockSystem(SystemType.LoveSystem))
        {
            _manager.Manager.LoveTips.PlayTip(SystemUtil.GetLockTip(SystemType.LoveSystem));
            return;
        }
        if (!Common.UnlockLover(_manager.Manager.CurSelectId))
        {
            int[] arr = _loveData.UnlockLikingValueArr;
            if (_loveData.Id == 0 || arr == null || arr.Length < 2)
                return;
            int loverId = arr[0];
            LoveData preLoveData = DataManager.LoveData.GetObject(loverId);
            string str = string.Empty;
            str += "攻略条件: ";
            if(preLoveData != null)
            {
                str += string.Format("[fee11b]{0}定情≥{1}级\n", preLoveData.Name, arr[1]);
            }
            if (_loveData != null)
            {
                str += string.Format("                      玩家等级≥{0}级[-]", _loveData.UnlockUserLv);
            }
            _manager.Manager.LoveTips.PlayTip(str);
            return;
        }
        FastAnim.gameObject.SetActive(true);
        FastAnim.Play("ShuangXiu", 0, 0);


        int vipLv = 0;
        // The VIP check comes after the animation starts, so a player below the VIP level still
        // sees it play before the tip.
        if(!ProxyVip.Instance.CheckFuncOpen(FuncType.LoveFastMajor, out vipLv))
        {
            HudTips.Instance.PlayTip(string.Format("vip等级不足，请提升至vip{0}", vipLv.ToString()), 1);
            return;
        }

        if (!Common.UnlockLover(_manager.Manager.CurSelectId))
            return;
        if (HudManager.Instance.OpeningHuds.ContainsKey(_manager.Manager.HudType) || HudManager.Instance.ClosingHuds.ContainsKey(_manager.Manager.HudType))
            return;
        if (_loveData.ReduceMajorCount > 0 || ProxyUser.Instance.RecServerControl != null && ProxyUser.Instance.RecServerControl.SwitchControl.SpecialDoubleMajor == 0)
        {
            if ((int)ProxyUser.Instance.RecLogin.UserInfo.ShuangXiuCnt <= 0)
            {
                HudBuyTips hud = HudManager.Instance.OpenHud(HudType.HudBuyTips) as HudBuyTips;
                hud.SetData(VipRefreshType.ShuangXiuRefresh, string.Empty, null, Invoke_FastMajor);
                return;
            }
        }
             
        // One-key needs OneKeyMajorCostNum times the cost; for example, 10 × 3 = 30 stones, so
        // owning 12 buys 18.
        if (_loveData.SanShengShiCost > 0 && ProxyUser.Instance.RecServerControl != null && ProxyUser.Instance.RecServerControl.SwitchControl.SpecialDoubleMajor > 0 && ProxyUser.Instance.RecLogin.UserInfo.SanShengShi < OneKeyMajorCostNum * _loveData.SanShengShiCost)
        {
            HudFastBuyPanel hudFastbuyPanel = HudManager.Instance.OpenHud(HudType.HudFastBuyPanel) as HudFastBuyPanel;
            NewItemData sanshengshiData = DataManager.GetItemInfo(17);
            hudFastbuyPanel.SetData(17,SourceGetChineseType.三生石购买, SourceUseChineseType.三生石, 10, sanshengshiData.Name, Invoke_FastMajor, OneKeyMajorCostNum * _loveData.SanShengShiCost - ProxyUser.Instance.RecLogin.UserInfo.SanShengShi,SystemType.LoveSystem);
        }
        else
        {
            int powerCount = 0;
            // Count mode spends every remaining major, so 5 left at 20 happiness each sends 5 and
            // 100; stone mode sends OneKeyMajorCostNum.
            if (_loveData.ReduceMajorCount > 0 || ProxyUser.Instance.RecServerControl != null && ProxyUser.Instance.RecServerControl.SwitchControl.SpecialDoubleMajor == 0)
            {
                powerCount = (int)ProxyUser.Instance.RecLogin.UserInfo.ShuangXiuCnt;
            }
            else
            {
                powerCount = OneKeyMajorCostNum;
            }
            ProxyUser.Instance.ReqMajor(_manager.Manager.CurSelectId, powerCount, DataManager.LoveData.GetObject(_manager.Manager.CurSelectId).AddHappinessWhenMajor * powerCount,true);
        }
    }

    public void PlayShuangXiuSuccessEffect(bool isOneKey)
    {
        ShuangXiuFx.gameObject.SetActive(true);
        // Clear then Play restarts the particles from scratch on repeated successes.
        ShuangXiuFx.Clear();
        ShuangXiuFx.Play(true);

        //播放注入光效的时候传参数，如果是一键注入，就播放一键注入的音效，如果是一次注入的时候，播放一次注入的音效

        if (isOneKey)
        {
            AudioManager.PlaySound(AudioManager.OneKeyShuangXiuPath, 0.1f, 1.0f);
        }
        else
        {
            AudioManager.PlaySound(AudioManager.ShuangXiuPath, 0.1f, 1.0f);
        }
    }


    public void RefreshTopInfo(int loverId)
    {
        _loveData = DataManager.LoveData.GetObject(loverId);
        if(_loveData != null)
        {
            // The same mode test used by the invoke methods picks the normal or special root and
            // the matching button art.
            if (_loveData.ReduceMajorCount > 0 || ProxyUser.Instance.RecServerControl != null && ProxyUser.Instance.RecServerControl.SwitchControl.SpecialDoubleMajor == 0)
            {
                NormalMajorRoot.SetActive(true);
                SpecialMajorRoot.SetActive(false);

                MajorBtnSprite.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures.ToString() + "/$Love/Major");
                OneKeyMajorBtnSprite.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures.ToString() + "/$Love/OneKeyMajor");
                // The tip sits at -175 in the normal layout and at -160 in the special one.
                VipTips.transform.localPosition = new Vector3(0, -175, 0);
            }
            else
            {
                NormalMajorRoot.SetActive(false);
                SpecialMajorRoot.SetActive(true);

                MajorBtnSprite.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures.ToString() + "/$Love/Major2");
                OneKeyMajorBtnSprite.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures.ToString() + "/$Love/OneKeyMajor2");
                VipTips.transform.localPosition = new Vector3(0, -160, 0);
            }

            // Resizes both buttons to the newly loaded sprites.
            MajorBtnSprite.MakePixelPerfect();
            OneKeyMajorBtnSprite.MakePixelPerfect();
        }
        else
        {
            // An unknown lover id hides both roots.
            NormalMajorRoot.SetActive(false);
            SpecialMajorRoot.SetActive(false);
        }
        

    }

    public void Invoke_BuySanShengShi()
    {
        HudFastBuyPanel hudFastbuyPanel = HudManager.Instance.OpenHud(HudType.HudFastBuyPanel) as HudFastBuyPanel;
        NewItemData sanshengshiData = DataManager.GetItemInfo(17);
        // Buys exactly one major's stone cost, with no retry callback.
        hudFastbuyPanel.SetData(17,SourceGetChineseType.三生石购买 ,SourceUseChineseType.三生石 , 10, sanshengshiData.Name, null, _loveData.SanShengShiCost,SystemType.LoveSystem);
    }

}
