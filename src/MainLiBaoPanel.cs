/*
 * Drives the main-menu gift and lottery entrance panel. Init sets which entrance buttons are
 * visible from unlock checks and server-controlled activity state, UpdateUI picks which gift
 * bundles to show, and the Invoke_ handlers open the matching huds. AddListener and
 * ReleaseListener are a pair: they subscribe and unsubscribe the same four broadcast handlers on
 * the shared BroadcastMsg instance. The special and weapon lottery paths share one flow: clear
 * cached lottery data, destroy any existing lottery hud, force a server request for the pool, then
 * build the pool in LotteryPoolManager and open HudNewLottery asynchronously. _LotteryType is
 * shared state that those async callbacks read when they finish.
 */
using System;
using System.Collections.Generic;
using Debug = PG.PGDebug;
using Broadcast;
using UnityEngine;

/// <summary>
/// The scene must assign the public object references, because Init and UpdateUI dereference most
/// of them directly. Only FirstChargeRedPoint, FesDropBtnTrans, m_ImgCtrl, TenDrawBtnObj and
/// LotteryHuoDongRoot are null-checked before use.
/// </summary>
public class MainLiBaoPanel : MonoBehaviour
{
    public UI2DSprite LiBaoSprite;
    public Animation LiBaoAnim;

    public GameObject BigLiBaoBtn;
    public UI2DSprite BigLiBaoSprite;
    public Animation BigLiBaoAnim;

    public GameObject SevenLibaoBtn;
    public Animation YueKaAnim;

    public GameObject FirstChargeBtnObj;
    public RedPoint FirstChargeRedPoint;

    public GameObject Root;

    public GameObject TenDrawBtnObj;

    public GameObject NewTenDrawBtnObj;

    public Transform FesDropBtnTrans;
    public UI2DSprite m_FesDropSprite;
    public LoadImageController m_ImgCtrl;

    public GameObject SevenDayCeleBtn;
    public GameObject WeaponChouBtnObj;
    public GameObject NewYearCeleBtn;

    // 神兵抽通用
    private static Dictionary<string, ResourceType> HotUpdateFile = new Dictionary<string, ResourceType>()
    {
        {"LotteryDrawData.csv", ResourceType.Data},
        {"InitItemPoolData.csv", ResourceType.Data},
        {"Static2Data.csv", ResourceType.Data},
    };
    private static Callback<HudBase> _hudCallback;


    /// <summary>
    /// Holds the bundle last rolled by UpdateNormalGiftBagDisplay. Invoke_NormalGift hands it to
    /// the popup and then rerolls it.
    /// </summary>
    private GiftBagData _normalGiftBagData;
    /// <summary>
    /// Set by UpdateBigGiftBagDisplay. It prefers the server gift id, then a random lottery bundle,
    /// then the fallback id, in that order.
    /// </summary>
    private GiftBagData _bigGiftBagData;
    /// <summary>
    /// Non-empty only when the server gift id matched no GiftBagData row. Invoke_BigGift opens the
    /// lottery hud only in that case.
    /// </summary>
    private List<LotteryData> _lotteryData;
    /// <summary>
    /// Holds the candidate bundles taken from lottery entries with LotteryId 100, rebuilt on each
    /// big gift update.
    /// </summary>
    private List<GiftBagData> _randomBigGiftBagData;

    /// <summary>
    /// Holds the server gift id between the visibility check and the lookups. It is zero when there
    /// is no server control record.
    /// </summary>
    private int _tempInt;

    /// <summary>
    /// ReleaseListener removes these subscriptions one-for-one, using the same message keys and
    /// delegates. The int overload must match on both sides.
    /// </summary>
    public void AddListener()
    {
        BroadcastMsg.Instance.AddListener(MSG_HUD.FIRST_CHARGE_UPDATE_BTN_STATE.ToString(), _OnUpdateFirstChargeBtnState);
        BroadcastMsg.Instance.AddListener<int>(MSG_HUD.FIRST_CHARGE_UPATE_AFTER_BUY.ToString(), _OnBuySuccess);
        //神兵
        BroadcastMsg.Instance.AddListener(MSG_HUD.MAINLIBAOPANEL_OPEN_NEWLOTTERY_HUD.ToString(), OpenHudNewLottery);//神兵抽
        BroadcastMsg.Instance.AddListener(MSG_HUD.MAINLIBAOPANEL_OPEN_NEWWEAPONLOTTERY_HUD.ToString(), OpenWeaponLottery);
    }

    public void ReleaseListener()
    {
        BroadcastMsg.Instance.ReleaseListener(MSG_HUD.FIRST_CHARGE_UPDATE_BTN_STATE.ToString(), _OnUpdateFirstChargeBtnState);
        BroadcastMsg.Instance.ReleaseListener<int>(MSG_HUD.FIRST_CHARGE_UPATE_AFTER_BUY.ToString(), _OnBuySuccess);
        BroadcastMsg.Instance.ReleaseListener(MSG_HUD.MAINLIBAOPANEL_OPEN_NEWLOTTERY_HUD.ToString(), OpenHudNewLottery);
        BroadcastMsg.Instance.ReleaseListener(MSG_HUD.MAINLIBAOPANEL_OPEN_NEWWEAPONLOTTERY_HUD.ToString(), OpenWeaponLottery);
    }

    /// <summary>
    /// Refreshes first-charge button visibility with the same FirstChargeManager.CheckOpen test
    /// Init uses, then refreshes the red point if one is wired.
    /// </summary>
    private void _OnUpdateFirstChargeBtnState()
    {
        FirstChargeBtnObj.SetActive(Singleton<FirstChargeManager>.Instance.CheckOpen());
        if (FirstChargeRedPoint != null)
        {
            FirstChargeRedPoint.UpdateUI();
        }
    }

    /// <summary>
    /// A purchase refreshes only the red point. The button's visibility changes only through
    /// _OnUpdateFirstChargeBtnState.
    /// </summary>
    private void _OnBuySuccess(int chargeTypeID)
    {
        if (FirstChargeRedPoint != null)
        {
            FirstChargeRedPoint.UpdateUI();
        }
    }

    /// <summary>
    /// Sets entrance visibility. The bundle contents shown on the buttons are filled separately by
    /// UpdateUI.
    /// </summary>
    public void Init()
    {
        Root.SetActive(SystemUtil.IsUnlockSystem(SystemType.LiBaoSystem));

        // Once the weekly no-loop reward flag reaches Common.WeekRewardDayth, the seven-day button
        // hides. Below that value it is shown only if the system is unlocked; otherwise it keeps
        // whatever active state it already had.
        if (ProxyUser.Instance.RecLogin.UserInfo.WeekNoLoopLoginRewardFlag >= Common.WeekRewardDayth)
        {
            SevenLibaoBtn.SetActive(false);
        }
        else if (SystemUtil.IsUnlockSystem(SystemType.DailyNoLoopAwardSystem))
        {
            SevenLibaoBtn.SetActive(true);
        }

        // Starts the seven-day celebration when the system is unlocked but not yet started, before
        // GetDayth is asked whether it is running.
        if (SystemUtil.IsUnlockSystem(SystemType.SevenDayCele) && !ProxyUser.Instance.RecLogin.UserInfo.SevenDayCeleActivity.IsStart)
        {
            Singleton<ProxySevenDay>.Instance.StartSevenDayCele();
        }

        DaythType type;
        DaythType huoDongDaythType;
        TimeSpan ts;
        // The button shows only when the system is unlocked and GetDayth returns true. The out
        // values are discarded and the same variables are reused for the new-year call.
        SevenDayCeleBtn.SetActive(SystemUtil.IsUnlockSystem(SystemType.SevenDayCele) && Singleton<ProxySevenDay>.Instance.GetDayth(out type, out huoDongDaythType, out ts));
        WeaponChouBtnObj.SetActive(SystemUtil.IsUnlockSystem(SystemType.WeaponNewLootery));

        // New-year visibility depends only on ProxyNewYear.GetDayth, with no unlock check.
        NewYearCeleBtn.SetActive(Singleton<ProxyNewYear>.Instance.GetDayth(out type, out huoDongDaythType, out ts));
        BigLiBaoAnim.Play();
        YueKaAnim.Play();

        FirstChargeBtnObj.SetActive(Singleton<FirstChargeManager>.Instance.CheckOpen());

        _UpdateFesDropBtn();
    }

    /// <summary>
    /// Hides the festival-drop entrance first, so it stays hidden when there is no activity or the
    /// activity is filtered out. The entrance name is overwritten before the sprite load, so the
    /// icon path always ends in that fixed name.
    /// </summary>
    private void _UpdateFesDropBtn()
    {

        if (FesDropBtnTrans != null)
        {
            FesDropBtnTrans.gameObject.SetActive(false);
            var _activity = ProxyUser.Instance.RecServerControl.FesDropActivity;
            if (_activity == null)
            {
                return;
            }
            _activity.EntranceBtnName = "Icon_JiangHuXunBao";
            if (_activity != null && !_activity.FilterActivity())
            {
                FesDropBtnTrans.gameObject.SetActive(true);
                m_FesDropSprite.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures + "/$MainMenuIcon/" + _activity.EntranceBtnName);
            }
        }
    }

    /// <summary>
    /// Order matters here. UpdateBigGiftBagDisplay sets BigLiBaoBtn's active state before
    /// ShowXianShiHuoDong reads activeInHierarchy to decide where the activity entrance sits.
    /// </summary>
    public void UpdateUI()
    {
        UpdateNormalGiftBagDisplay();
        UpdateBigGiftBagDisplay();
        _UpdateTenDrawBtnState();
        if (LotteryHuoDongRoot != null)
        {
            LotteryHuoDongRoot.SetActive(ShowXianShiHuoDong());
        }
    }

    private void _UpdateTenDrawBtnState()
    {
        // The ten-draw button follows the NewLottery unlock alone.
        var isOpen = SystemUtil.IsUnlockSystem(SystemType.NewLottery);
        if (TenDrawBtnObj != null)
        {
            TenDrawBtnObj.SetActive(isOpen);
        }
    }

    public void UpdateNormalGiftBagDisplay()
    {
        // Rolls a normal bundle (from the wider list when none is valid now). The first reward
        // item's x is read as an item id.
        _normalGiftBagData = Common.RandomGiftBagByRule(GiftBagType.NormalGiftBag, mustGet: true);

        // The reward string is parsed with '|' and ';' as separators. It must yield at least one
        // item, because index 0 is read directly.
        int targetItemId = (int)Common.GetRewardItemsByStr(_normalGiftBagData.Reward, '|', ';')[0].x;
        SkinData skinData = DataManager.GetDefaultSkinData(targetItemId);
    }

    /// <summary>
    /// Chooses the bundle whose card portrait fills the big gift button and decides whether that
    /// button is visible.
    /// </summary>
    public void UpdateBigGiftBagDisplay()
    {
        // Both values are reset on every call, so a previous roll or lottery list cannot carry
        // over.
        _lotteryData = new List<LotteryData>();
        _bigGiftBagData = null;
        _tempInt = ProxyUser.Instance.RecServerControl != null ? ProxyUser.Instance.RecServerControl.GiftPack.GiftId : 0;
        // The button is shown only when server control was received and names a non-zero gift id.
        // Id 5 still feeds the lookups below but keeps the button hidden.
        if (ProxyUser.Instance.RecServerControl != null && ProxyUser.Instance.HasReqServerControl && _tempInt != 0)
        {
            if (_tempInt != 5)
            {
                BigLiBaoBtn.SetActive(true);
            }
            else
            {
                BigLiBaoBtn.SetActive(false);
            }

            _bigGiftBagData = DataManager.GiftBagData.GetObject(_tempInt);

            // A server id that matches no gift bundle is looked up as a lottery id instead. This
            // fills _lotteryData and enables the random pick below.
            if (_bigGiftBagData == null)
            {
                _lotteryData = DataManager.GetLotteryData(_tempInt);
            }
        }
        else
        {
            BigLiBaoBtn.SetActive(false);
        }

        if (_lotteryData != null && _lotteryData.Count > 0)
        {
            _randomBigGiftBagData = new List<GiftBagData>();

            for (var i = 0; i < _lotteryData.Count; i++)
            {
                // Only entries whose LotteryId is 100 become candidates.
                if (_lotteryData[i].LotteryId == 100)
                {
                    GiftBagData gbd = DataManager.GiftBagData.GetObject(_lotteryData[i].GiftBagId);
                    _randomBigGiftBagData.Add(gbd);
                }
            }

            var notHaveGiftBagData = new List<GiftBagData>();

            // Prefers bundles whose card the player lacks; a card counts as owned only when Cards
            // has the item id with a count above zero. For example, candidates A, B and C where
            // only B's card is owned give a uniform pick between A and C.
            for (var i = 0; i < _randomBigGiftBagData.Count; i++)
            {
                int targetItemId = (int)Common.GetRewardItemsByStr(_randomBigGiftBagData[i].Reward, '|', ';')[0].x;
                if (!ProxyUser.Instance.RecLogin.UserInfo.Cards.ContainsKey(targetItemId) || (int)ProxyUser.Instance.RecLogin.UserInfo.Cards[targetItemId] <= 0)
                {
                    notHaveGiftBagData.Add(_randomBigGiftBagData[i]);
                }
            }

            if (notHaveGiftBagData != null && notHaveGiftBagData.Count > 0)
            {
                // Random.Range with int arguments excludes the upper bound, so the index stays
                // within 0 to Count-1.
                _bigGiftBagData = notHaveGiftBagData[UnityEngine.Random.Range(0, notHaveGiftBagData.Count)];
            }
            else if (_randomBigGiftBagData.Count > 0)
            {
                _bigGiftBagData = _randomBigGiftBagData[UnityEngine.Random.Range(0, _randomBigGiftBagData.Count)];
            }
        }
        if (_bigGiftBagData == null)
        {
            // When no bundle has been chosen, a fixed fallback bundle id is used.
            _bigGiftBagData = DataManager.GiftBagData.GetObject(Common.NoControlBigGiftBagId);
        }

        // 获取奖励物品并查找对应的武将（大礼包里一般只有武将）
        int cardItemId = (int)Common.GetRewardItemsByStr(_bigGiftBagData.Reward, '|', ';')[0].x;
        // The first reward item must map to a card in CardData, since cardData.Id is read directly
        // afterwards.
        var cardData = DataManager.CardData.GetCardDataByItemID(cardItemId);

        // 根据cardId查找对应的皮肤数据来获取模型名称
        SkinData skinData = DataManager.GetDefaultSkinData(cardData.Id);

        string ModelName = skinData.ShortModelName;
        // Q-head textures are looked up as Q_ plus the skin's short model name. A missing texture
        // falls back to one fixed portrait.
        BigLiBaoSprite.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures + "/$QHead/Q_" + ModelName);
        if (BigLiBaoSprite.sprite2D == null)
        {
            BigLiBaoSprite.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures + "/$QHead/Q_" + "YangGuo2");
        }

        // MakePixelPerfect sizes the sprite to its texture first, then the half scale is applied
        // on top, so each portrait is drawn at half its native size.
        BigLiBaoSprite.MakePixelPerfect();
        BigLiBaoSprite.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
    }

    public void Invoke_OpenVipGiftBag()
    {
        ProxyVip.Instance.OpenVipGiftBagPanel();
    }

    public void Invoke_NormalGift()
    {
        // The popup receives the bundle that was on display, and a fresh one is rolled immediately
        // afterwards.
        Common.PopNormalGift(_normalGiftBagData);

        UpdateNormalGiftBagDisplay();
    }

    public void Invoke_BigGift()
    {
        // Only lottery-backed big gifts open anything. When the big gift came from a direct bundle
        // id or the fallback, a click does nothing.
        if (_lotteryData != null && _lotteryData.Count > 0)
        {
            var _drawedLottery = new List<int>();
            // Already-drawn gift ids are keyed by the first entry's LotteryId. A missing or null
            // list becomes empty, so the hud always receives a list.
            if (ProxyUser.Instance.RecLogin.UserInfo.DrawedGifts.ContainsKey(_lotteryData[0].LotteryId))
            {
                _drawedLottery = ProxyUser.Instance.RecLogin.UserInfo.DrawedGifts[_lotteryData[0].LotteryId];
                if (_drawedLottery == null)
                {
                    _drawedLottery = new List<int>();
                }
            }

            HudLottery _hudLottery = HudManager.Instance.OpenHud(HudType.HudLottery) as HudLottery;
            _hudLottery.SetData(_lotteryData, _drawedLottery);
        }
    }

    public void Invoke_FirstCharge()
    {
        // The hud is configured in the async callback once it has loaded, using
        // FirstChargeManager's default charge type. A hud of any other type is ignored.
        HudManager.Instance.OpenHudAsync(HudType.HudShouChong, callback: delegate (HudBase hud)
        {
            HudShouChong hudShouChong = hud as HudShouChong;
            if (hudShouChong != null)
            {
                hudShouChong.SetData(Singleton<FirstChargeManager>.Instance.GetDefaultOpenChargeType());
            }
        });
    }

    public void Invoke_NewYearCele()
    {
        DaythType type;
        DaythType huoDongDaythType;
        TimeSpan ts;
        // GetDayth is checked again at click time, so a button left visible since Init cannot open
        // an activity that is no longer running.
        if (!Singleton<ProxyNewYear>.Instance.GetDayth(out type, out huoDongDaythType, out ts))
        {
            HudTips.Instance.PlayTip("当前活动未开启！", 1.0f);
            return;
        }
        HudManager.Instance.OpenHudAsync(HudType.HudNewYearCele);
    }

    public void Invoke_FesDrop()
    {
        var hudName = string.Empty;

        if (ProxyUser.Instance.RecServerControl.FesDropActivity != null)
        {
            hudName = ProxyUser.Instance.RecServerControl.FesDropActivity.ActivityInfo.Title;
        }
        var bgImg = ProxyUser.Instance.RecServerControl.FesDropActivity.ActivityInfo.BgImg;
        // The background archive path is the HuoDong resource path plus BgImg plus .zip. Without
        // m_ImgCtrl the click does nothing.
        var filePathName = Common.GetResourcePath(ResourceSystemType.HuoDong)
                                    + bgImg + ".zip";
        if (m_ImgCtrl != null)
        {
            // The wait panel stays open until the background image
            // finishes loading and is closed in the callback before the hud opens.
            HudManager.Instance.OpenHud(HudType.HudWaitLoadPanel, callback: null);
            m_ImgCtrl.LoadImage(filePathName, "HuoDong/Pic", bgImg, TextureFormat.ETC_RGB4, false, () =>
                {
                    HudManager.Instance.CloseHud(HudType.HudWaitLoadPanel, false);
                    HudFesDrop hudFesDrop = HudManager.Instance.OpenHud(HudType.HudFesDrop, hudName: hudName) as HudFesDrop;

                });
        }
    }

    public void Invoke_WeaponLottery()
    {
        // The weapon lottery bundles are refreshed first, and the resulting list is handed to
        // ProxyUser to open the hud.
        List<GiftBagData> giftBagDatas = ProxyUser.Instance.HandleRefreshWeaponLottery();
        ProxyUser.Instance.OpenHudLotteryByWeaponAndRefresh(giftBagDatas);
    }

    public void Invoke_SevenLiBao()
    {
        HudManager.Instance.OpenHud(HudType.HudDailyNoLoopAward);
    }

    public void Invoke_SevenDayCele()
    {
        DaythType type;
        DaythType huoDongDaythType;
        TimeSpan ts;
        if (!Singleton<ProxySevenDay>.Instance.GetDayth(out type, out huoDongDaythType, out ts))
        {
            HudTips.Instance.PlayTip("当前活动未开启！", 1.0f);
            return;
        }
        HudManager.Instance.OpenHudAsync(HudType.HudSevenDayCelebration);
    }

    /// <summary>
    /// Optional. UpdateUI skips the lottery activity entrance when this is unassigned.
    /// </summary>
    public GameObject LotteryHuoDongRoot;
    const string _targetJumpToUI = "HudLottery_2";
    HuoDong _targetHuoDong;

    /// <summary>
    /// Returns true only when server control, its lottery activity and its ActivityInfo all exist
    /// and FilterActivity returns false. As a side effect, when the big gift button is inactive,
    /// the activity entrance moves to that button's local position.
    /// </summary>
    public bool ShowXianShiHuoDong()
    {
        if (ProxyUser.Instance.RecServerControl == null)
        {
            return false;
        }
        if (ProxyUser.Instance.RecServerControl.LotteryActivity == null)
        {
            return false;
        }
        if (ProxyUser.Instance.RecServerControl.LotteryActivity.ActivityInfo == null)
        {
            return false;
        }

        if (ProxyUser.Instance.RecServerControl.LotteryActivity.FilterActivity())
        {
            return false;
        }

        if (!BigLiBaoBtn.activeInHierarchy)
        {
            LotteryHuoDongRoot.transform.localPosition = new Vector3(BigLiBaoBtn.transform.localPosition.x, BigLiBaoBtn.transform.localPosition.y, BigLiBaoBtn.transform.localPosition.z);
        }

        return true;
    }

    public void Invoke_LotteryHuoDong()
    {
        HudLottery _hudLottery = HudManager.Instance.OpenHud(HudType.HudLottery) as HudLottery;
        if (_hudLottery != null)
        {
            // Null data plus isHuoDong opens the lottery hud listing every lottery rather
            // than one pool.
            _hudLottery.SetData(null, null, isHuoDong: true);
            return;
        }
    }
    


    /// <summary>
    /// Shared between the open paths and their async callbacks. Each HudNewLottery receives the
    /// value held when its open completes, not the value held when the request started.
    /// </summary>
    private LotteryType _LotteryType;
    private List<HuoDong> curHuoDongs = new List<HuoDong>();

    // 神兵抽
    public void OpenHudNewLottery()
    {
        // The normal hero pool needs no server request. The pool is built locally, and the hud
        // opens once InitLotteryPool calls back.
        _LotteryType = LotteryType.Normal;
        Singleton<LotteryPoolManager>.Instance.LotteryDraw_Type = LOTTERYDRAW_TYPE.HERO;
        Singleton<LotteryPoolManager>.Instance.InitLotteryPool(delegate
        {
            HudManager.Instance.OpenHudAsync(HudType.HudNewLottery, callback: delegate (HudBase hud)
            {
                HudNewLottery hudNewLottery = hud as HudNewLottery;
                hudNewLottery.LotteryType = _LotteryType;
            });
        }, _LotteryType);
    }

    //打开特殊神兵抽奖
    public void OpenHudNewLotterySpecial()
    {
        _LotteryType = LotteryType.Special;

        // A device with no user id or no name is registered first, with checkFileVersion passed as
        // the callback. Otherwise checkFileVersion runs directly.
        if (ProxyUser.Instance.UserId == -1 || !ProxyUser.Instance.IsReqName())
        {
            ProxyUser.Instance.ReqRegDevice(checkFileVersion);
        }
        else
        {
            checkFileVersion();
        }
    }

    private void checkFileVersion()
    {
         
        // Shows the wait panel and goes straight to rebuilding the special lottery hud. Unlike
        // checkFileWeaponsVersion, no hot-update files are checked here.
        HudManager.Instance.OpenHud(HudType.HudWaitLoadPanel);
        _openHudNewLotterySp();
    }

    private void checkFileWeaponsVersion()
    { 
        HudManager.Instance.OpenHud(HudType.HudWaitLoadPanel);
        // Checks the three hot-update data tables. On success the weapon hud is rebuilt, on
        // failure the wait panel closes, and the finish callback opens the hud directly when
        // versions already match.
        CDNManager.Instance.CheckMoreFileVersion(HotUpdateFile, downWeaponloadFileSuccess, downloadFileFaile, downloadWeaponFileFinifsh);
    }

    private void downloadFileFinifsh()
    {
        Debug.Log("版本相同，没有需要下载的版本！");

        // Versions match here, so cached lottery data is kept and the hud opens without the
        // teardown.
        realOpenHudNew();

    }

    private void downloadWeaponFileFinifsh()
    {
        Debug.Log("版本相同，没有需要下载的版本！");
        realOpenWeaponHudNew(); 
    }


    private void _openHudNewLotterySp()
    {
        // Clears cached lottery data and destroys both the active and any hidden HudNewLottery, so
        // the next open builds a fresh hud for the new pool type. A collection is then forced
        // before the request.
        Common.ClearLotteryData(null);

        var hudNewLotter = HudManager.Instance.GetHud(HudType.HudNewLottery) as HudNewLottery;
        if (hudNewLotter != null)
        {
            GameObject.Destroy(hudNewLotter.gameObject);
        }

        AllHuds.Instance.DestroyHideHud(HudType.HudNewLottery);
        var hudNewLotter2 = AllHuds.Instance.FindHud(HudType.HudNewLottery) as HudNewLottery;
        if (hudNewLotter2 != null)
        {
            GameObject.Destroy(hudNewLotter2.gameObject);
        }

        Common.GCCollect();

        realOpenHudNew();
    }

    private void downloadFileSuccess(string _fileType, string _fileName, string _fileDetail)
    {
        
        // Runs the same teardown as _openHudNewLotterySp after a downloaded table arrives, then
        // requests the special pool.
        Common.ClearLotteryData(null);

        var hudNewLotter = HudManager.Instance.GetHud(HudType.HudNewLottery) as HudNewLottery;
        if (hudNewLotter != null)
        {
            GameObject.Destroy(hudNewLotter.gameObject);
        }

        AllHuds.Instance.DestroyHideHud(HudType.HudNewLottery);
        var hudNewLotter2 = AllHuds.Instance.FindHud(HudType.HudNewLottery) as HudNewLottery;
        if (hudNewLotter2 != null)
        {
            GameObject.Destroy(hudNewLotter2.gameObject);
        }

        Common.GCCollect();

        realOpenHudNew();
    }

    private void downWeaponloadFileSuccess(string _fileType, string _fileName, string _fileDetail)
    { 
        // Runs the same teardown, then requests the weapon pool.
        Common.ClearLotteryData(null);

        var hudNewLotter = HudManager.Instance.GetHud(HudType.HudNewLottery) as HudNewLottery;
        if (hudNewLotter != null)
        {
            GameObject.Destroy(hudNewLotter.gameObject);
        }

        AllHuds.Instance.DestroyHideHud(HudType.HudNewLottery);
        var hudNewLotter2 = AllHuds.Instance.FindHud(HudType.HudNewLottery) as HudNewLottery;
        if (hudNewLotter2 != null)
        {
            GameObject.Destroy(hudNewLotter2.gameObject);
        }

        Common.GCCollect();

        realOpenWeaponHudNew();
    }

    private void downloadFileFaile(string _failInfo, string _failDetail)
    {
        // Logs both failure strings, tells the player to retry, and closes the wait panel and any
        // lottery hud.
        Debug.Log(_failInfo);
        Debug.Log(_failDetail);
        HudTips.Instance.PlayTip("网络连接错误，请重试!", 1.0f);
        HudManager.Instance.CloseHud(HudType.HudWaitLoadPanel);
        HudManager.Instance.CloseHud(HudType.HudNewLottery);
    }

    private void realOpenHudNew()
    {
        // Requests the special pool with ForceReq set. Only on success is the pool initialised for
        // hero draws in Special mode and the hud opened.
        var _reqLotteryData = new ReqOpenLottery();
        Singleton<LotteryPoolManager>.Instance.LotteryType = LotteryType.Special;
        _reqLotteryData.ForceReq = true;
        _reqLotteryData.ReqSuccessCallback = () =>
        {
            Singleton<LotteryPoolManager>.Instance.LotteryDraw_Type = LOTTERYDRAW_TYPE.HERO;
            Singleton<LotteryPoolManager>.Instance.InitLotteryPool(delegate
            {
                HudManager.Instance.OpenHudAsync(HudType.HudNewLottery, callback: delegate (HudBase hud)
                {
                    HudNewLottery hudNewLottery = hud as HudNewLottery;
                    hudNewLottery.LotteryType = _LotteryType;
                });
            }, LotteryType.Special);
        };
        _reqLotteryData.ReqFailedCallback = recLotteryFailed;
        _reqLotteryData.HttpRequest();
        // The wait panel opens after the request is sent, and recLotteryFailed closes it on
        // failure.
        HudManager.Instance.OpenHud(HudType.HudWaitLoadPanel);
    }

    private void recLotteryFailed(int _faileId)
    {
        HudTips.Instance.PlayTip(string.Format("网络连接错误，请重试!", _faileId), 1.0f);
        HudManager.Instance.CloseHud(HudType.HudWaitLoadPanel);
    }

    public void OpenWeaponLottery()
    {

        // Handles the weapon lottery broadcast. It tears down any existing lottery hud, then
        // requests the weapon pool.
        Common.ClearLotteryData(null);

        var hudNewLotter = HudManager.Instance.GetHud(HudType.HudNewLottery) as HudNewLottery;
        if (hudNewLotter != null)
        {
            GameObject.Destroy(hudNewLotter.gameObject);
        }

        AllHuds.Instance.DestroyHideHud(HudType.HudNewLottery);
        var hudNewLotter2 = AllHuds.Instance.FindHud(HudType.HudNewLottery) as HudNewLottery;
        if (hudNewLotter2 != null)
        {
            GameObject.Destroy(hudNewLotter2.gameObject);
        }

        Common.GCCollect();

        realOpenWeaponHudNew();
    }

    private void realOpenWeaponHudNew()
    {
        var _reqLotteryData = new ReqOpenWeaponLottery();
        // LotteryType is set to Weapon before the request and again in the success callback. The
        // pool itself is initialised with LotteryType.Normal while draws are marked Weapon.
        Singleton<LotteryPoolManager>.Instance.LotteryType = LotteryType.Weapon;


        _reqLotteryData.ForceReq = true;
        _reqLotteryData.ReqSuccessCallback = () =>
        {
            Singleton<LotteryPoolManager>.Instance.LotteryDraw_Type = LOTTERYDRAW_TYPE.Weapon;
            Singleton<LotteryPoolManager>.Instance.LotteryType = LotteryType.Weapon;

            _LotteryType = LotteryType.Weapon;
            Singleton<LotteryPoolManager>.Instance.InitLotteryPool(delegate
            {
                HudManager.Instance.OpenHudAsync(HudType.HudNewLottery, callback: delegate (HudBase hud)
                {
                    HudNewLottery hudNewLottery = hud as HudNewLottery;
                    hudNewLottery.LotteryType = _LotteryType;
                });
            }, LotteryType.Normal);
        };
        _reqLotteryData.ReqFailedCallback = recWeaponLotteryFailed;
        _reqLotteryData.HttpRequest();
        HudManager.Instance.OpenHud(HudType.HudWaitLoadPanel);
    }

    private void recWeaponLotteryFailed(int _faileId)
    {
        // A failed weapon request still opens the hud. webPoolId is set to -1 and the pool is
        // built from local tables, as the error log states.
        Singleton<LotteryPoolManager>.Instance.webPoolId = -1;
        Singleton<LotteryPoolManager>.Instance.LotteryDraw_Type = LOTTERYDRAW_TYPE.Weapon;
        Singleton<LotteryPoolManager>.Instance.LotteryType = LotteryType.Weapon;

        _LotteryType = LotteryType.Weapon;
        Singleton<LotteryPoolManager>.Instance.InitLotteryPool(delegate
        {
            HudManager.Instance.OpenHudAsync(HudType.HudNewLottery, callback: delegate (HudBase hud)
            {
                HudNewLottery hudNewLottery = hud as HudNewLottery;
                hudNewLottery.LotteryType = _LotteryType;
            });
        }, LotteryType.Normal);
        Debug.LogError("拉取神兵奖池失败，读本地配置表");
    }
}
