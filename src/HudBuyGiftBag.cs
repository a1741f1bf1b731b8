/*
 * A popup for buying a single gift bag, chosen by id, for gold or through a paid purchase. SetData
 * loads the gift and its price, works out which character card and martial-art skill the rewards
 * show, and builds a looping skill preview. UpdateUI and RefreshBtnsShowLogic then set the
 * artwork, the button positions, and either the discounted price or a recharge offer that would
 * lift the player to the VIP level ProxyVip wants shown. Purchases go out through ProxyUser or
 * ProxyVip, and the _buying flag lets OnBuySuccess react only to a purchase started from this
 * popup. Invoke_Use instead starts a trial battle with the previewed character or skill.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using Broadcast;
using DG.Tweening;
using Newtonsoft.Json;
using PG;

public class HudBuyGiftBag : HudBase
{
    //大围笼的UI RELATED
    public GameObject RmbRoot;
    public Transform BtnTrans;
    public GameObject TestBtn;
    public Transform ClostBtn;
    public GameObject NoRmbRoot;
    public UI2DSprite NoRmbCostSprite;
    public UILabel NoRmbCostLbl;
    public UI2DSprite GiftCG;
    public UI2DSprite NameSprite;

    //---------------


    //就是传进来的GiftData
    private GiftBagData _giftBagData;
    /// <summary>
    /// Price record looked up by the gift's BuyId. Its PayCode decides _rmbCost and its GoldCost is
    /// the full gold price.
    /// </summary>
    private BuyData _buyData;

    //传进来的参数
    private bool _isControl;
    /// <summary>
    /// True when the buy record has a PayCode other than empty or "0". It switches UpdateUI between
    /// the RmbRoot and NoRmbRoot layouts.
    /// </summary>
    private bool _rmbCost;
    /// <summary>
    /// Parsed rewards, with x as the item id and y as the count. SetData may overwrite the first
    /// entry's count, and Invoke_Buy and OnBuySuccess read this list rather than re-parsing the
    /// gift.
    /// </summary>
    private List<Vector2> _rewards;

    /// <summary>
    /// Set just before a gold exchange request. OnBuySuccess ignores success broadcasts unless it
    /// is set.
    /// </summary>
    private bool _buying;
    private bool _testBtn;

    //狡猾视频播放功能里头需要的一些参数
    private float _btnOffsetX;
    /// <summary>
    /// Seconds since the preview was last restarted. Update replays the preview every time it
    /// reaches 2.
    /// </summary>
    private float _playerRepeat;

    private Callback _overCallback;


    public Transform UltralSkillUIRoot;
    /// <summary>
    /// Instantiated skill preview, kept between SetData calls and replaced only when the
    /// character's default skin model name changes.
    /// </summary>
    private UltralSkillUI _ulTralSkillUI;
    public Animation UlTralSkillCameraAnim;


    public Transform PanelRoot;
    /// <summary>
    /// Cleared by Init1 and set by Init. PlayerRepeat does nothing while it is false.
    /// </summary>
    private bool _inited;

    // 需要显示的武功和角色
    private CardData _cardData;
    private WuGongData _wuGongData;

    //临时变量--哈哈
    private string _tempStr;


    public GameObject BuyGiftBtn;
    public GameObject ChongZhiBtn;
    public UILabel ToBeVipLbl;
    public GameObject PriceRoot;
    public UILabel ForePrice;
    public UILabel NowPrice;
    public GameObject ShouChongTag;
    private int _shouldShowVipLv;

    //vip类型特殊的一些变量
    public Transform UltraRoot;
    /// <summary>
    /// Count that replaces the first reward's amount when the player already owns that card.
    /// </summary>
    public int _commonNum = 30;


    //统统准备给重构的vip类型礼包下来的

    int m_RechargeGoldNum;
    /// <summary>
    /// Extra gold granted on a first purchase of the recharge gift that CalculateData picked.
    /// m_NormalExtraGoldNum holds the extra gold on later purchases.
    /// </summary>
    int m_FirstExtraGoldNum;
    int m_NormalExtraGoldNum;
    bool m_IsFirstBuy;
    string m_CostPriceUIStr = string.Empty;

    /// <summary>
    /// Recharge gift and its buy record chosen by CalculateData. Invoke_Rmb buys
    /// targetBuyGoldBuyData, so CalculateData must have run first.
    /// </summary>
    GiftBagData targetBuyGoldGiftData;
    BuyData targetBuyGoldBuyData;


    public override void Init1()
    {
        base.Init1();
        _inited = false;

        // Hides any preview left from a previous opening until PlayerRepeat turns it back on.
        if (_ulTralSkillUI != null)
        {
            _ulTralSkillUI.gameObject.SetActive(false);
        }

        _playerRepeat = 0f;
    }

    public override void Init()
    {
        base.Init();

        _buying = false;
        TestBtn.SetActive(false);
        ClostBtn.gameObject.SetActive(false);

        _inited = true;
        _playerRepeat = 0;

        //这里添加一个Tween动画吧
        PanelRoot.localScale = Vector3.zero;
        PanelRoot.DOScale(new Vector3(1f, 1f, 1f), 0.2f).SetEase(Ease.OutBack);

        CheckUltraCameraLayer();
    }

    public override void Update()
    {
        base.Update();

        // Accumulates frame time. After 2 seconds the preview restarts and the counter goes back
        // to zero, which gives a replay roughly every two seconds.
        this._playerRepeat += UnityEngine.Time.deltaTime;
        if (this._playerRepeat >= 2f)
        {
            this.PlayerRepeat();
            this._playerRepeat = 0f;
        }
    }

    public override void AddListener()
    {
        base.AddListener();
        // Subscribes to exchange-success broadcasts that this popup did not start, so OnBuySuccess
        // checks _buying. ReleaseListener must remove the same handlers.
        Broadcast.BroadcastMsg.Instance.AddListener (MSG_HUD.EXCHANGE_ITEM_SUCCESS.ToString (), OnBuySuccess);
        Broadcast.BroadcastMsg.Instance.AddListener (MSG_HUD.APPLICATION_LOAD_LEVEL.ToString (), OnApplicationLoadLevel);
    }

    public override void ReleaseListener()
    {
        base.ReleaseListener();
        Broadcast.BroadcastMsg.Instance.ReleaseListener (MSG_HUD.EXCHANGE_ITEM_SUCCESS.ToString (), OnBuySuccess);
        Broadcast.BroadcastMsg.Instance.ReleaseListener (MSG_HUD.APPLICATION_LOAD_LEVEL.ToString (), OnApplicationLoadLevel);
    }

    //核心！
    public void SetData(int giftId, bool isControl, bool testBtn = true, Callback overCallback = null)
    {
        // Clears the previous gift's card and skill first, because the reward scan below only
        // assigns them when a matching fragment is found.
        _cardData = null;
        _wuGongData = null;
        _overCallback = overCallback;

        _giftBagData = DataManager.GiftBagData.GetObject(giftId);
        _buyData =  DataManager.GetBuyDataByID(_giftBagData.BuyId);
        _isControl = isControl;

        // A PayCode that is empty or "0" means the gift is sold for gold.
        if ( string.IsNullOrEmpty(_buyData.PayCode) || _buyData.PayCode == "0")
        {
            _rmbCost = false;
        }
        else
        {
            _rmbCost = true;
        }

        _rewards = Common.GetRewardItemsByStr(_giftBagData.Reward, '|', ';');


        // Only the first reward is checked. If the player already holds more than zero of that
        // card id, its count becomes _commonNum. For example, a first reward of (id, 5) for an
        // owned card becomes (id, 30).
        if (null != _rewards && 0 != _rewards.Count)
        {
            if( ProxyUser.Instance.RecLogin.UserInfo.Cards.ContainsKey((int)_rewards[0].x) )
            {
                if( (int)ProxyUser.Instance.RecLogin.UserInfo.Cards[(int)_rewards[0].x] > 0 )
                {
                    _rewards[0] = new Vector2(_rewards[0].x, _commonNum);
                }
            }
        }


        //找到我们的角色ID, 武功ID
        ItemType itemType = ItemType.None;
        // When several fragments of one kind appear, the last one wins. A skill is only previewed
        // when the gift's AutoUnlockWuGong is non-zero.
        for (int i = 0; i < _rewards.Count; i++)
        {
            itemType = Common.GetItemType((int)_rewards[i].x);
            if (ItemType.CharacterFlagment == itemType)
            {
                _cardData = DataManager.CardData.GetObject((int)_rewards[i].x);
            }
            else if (ItemType.KungFuFlagmemt == itemType)
            {
                if (_giftBagData == null || _giftBagData.AutoUnlockWuGong == 0)
                {
                    _wuGongData = null;
                }
                else
                {
                    _wuGongData = DataManager.GetMinWuGongDataByItemId((int)_rewards[i].x);
                }
            }
        }

        _testBtn = testBtn;
        // Without a card or a skill there is nothing to trial, so the trial button stays hidden
        // whatever the caller asked for.
        if (  null == _cardData && null == _wuGongData )
        {
            _testBtn = false;
        }

        if (_testBtn)
        {
            _btnOffsetX = 0;
        }
        else
        {
            _btnOffsetX = 0;
        }

        UltralSkillUIRoot.gameObject.SetActive(false);
        if (null != _cardData && null != _giftBagData)
        {
            CharacterData characterData = DataManager.CharacterData.GetObject(_cardData.Id);
            if (null != characterData)
            {
                SkinData msd = DataManager.SkinData.GetObject(characterData.DefaultSkin, true);
                // The existing preview is reused when its GameObject name equals the default
                // skin's ShortModelName. Otherwise it is destroyed and a new one is created.
                if (null == _ulTralSkillUI || (null != _ulTralSkillUI && _ulTralSkillUI.gameObject.name != msd.ShortModelName))
                {
                    if (null != _ulTralSkillUI)
                    {
                        Destroy(_ulTralSkillUI.gameObject);
                        _ulTralSkillUI = null;
                    }

                    _ulTralSkillUI = global::Common.CreateUlTralSkillUI(characterData, 72, false, 0.625f);
                    if (null != this._ulTralSkillUI)
                    {
                        // Parents the preview under UltralSkillUIRoot at unit scale, 100 units
                        // forward on z.
                        this._ulTralSkillUI.transform.parent = UltralSkillUIRoot;
                        this._ulTralSkillUI.transform.localScale = Vector3.one;
                        this._ulTralSkillUI.transform.localPosition = new Vector3(0, 0, 100f);
                    }
                }
            }

            if (null != _ulTralSkillUI)
            {
                // The preview is left inactive. PlayerRepeat switches it back on, and it only runs
                // after Init has set _inited.
                _ulTralSkillUI.gameObject.SetActive(false);
                UltralSkillUIRoot.gameObject.SetActive(true);
            }
        }


        // PlayerRepeat only runs if Init has already run. UpdateUI relies on _giftBagData and
        // _buyData having been set above.
        PlayerRepeat();
        UpdateUI();
    }


    //加载特效播放
    void PlayerRepeat()
    {

        // Guards against replaying before Init or when the gift has no character preview.
        if (!_inited)
        {
            return;
        }

        if (null == _ulTralSkillUI)
        {
            return;
        }

        // Switching the objects off and on again resets them, so the skill and its camera
        // animation restart together from the beginning.
        _ulTralSkillUI.gameObject.SetActive(false);
        _ulTralSkillUI.gameObject.SetActive(true);

        UlTralSkillCameraAnim.gameObject.SetActive(false);
        UlTralSkillCameraAnim.gameObject.SetActive(true);
        _ulTralSkillUI.Play();
        UlTralSkillCameraAnim.Play();

    }

    public void UpdateUI()
    {
        // Runs first. It decides between the buy button and the recharge button, and it may call
        // CalculateData.
        RefreshBtnsShowLogic();

        string giftCgName;
        // When the CardName switch is None and the gift defines a CGNoIp image, that image
        // replaces the normal CG. In every other case CG is used.
        if (ProxyUser.Instance.RecServerControl.SwitchControl.CardName == (int)CardNameSwitchType.None)
        {
            if (string.IsNullOrEmpty(_giftBagData.CGNoIp))
            {
                giftCgName = _giftBagData.CG;
            }
            else
            {
                giftCgName = _giftBagData.CGNoIp;
            }
        }
        else
        {
            giftCgName = _giftBagData.CG;
        }
        GiftCG.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures.ToString() + "/$Gift/" + giftCgName);
        GiftCG.MakePixelPerfect();
        // Position and uniform scale come from the gift data, applied after MakePixelPerfect has
        // sized the sprite.
        GiftCG.gameObject.transform.localPosition = new Vector3(_giftBagData.CGPosX, _giftBagData.CGPosY, 0);
        GiftCG.transform.localScale = new Vector3(_giftBagData.CGScale, _giftBagData.CGScale, 1);


        if (true == _rmbCost)
        {
            RmbRoot.gameObject.SetActive(true);
            NoRmbRoot.gameObject.SetActive(false);

            //获取位置
            float[] buttonPos = Util.GetFloatArrayFromString(_giftBagData.ButtonPos, ';');
            if (null != buttonPos && buttonPos.Length >= 2)
            {
                BtnTrans.localPosition = new Vector3(buttonPos[0] + _btnOffsetX, buttonPos[1]);
            }
        }
        else
        {
            RmbRoot.gameObject.SetActive(false);
            NoRmbRoot.gameObject.SetActive(true);

            NoRmbCostLbl.text = _buyData.GoldCost.ToString();
            // The price icon is the icon of item id 1, the same id this class charges GoldCost
            // against.
            NoRmbCostSprite.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures.ToString() + "/$Goods/" +
                DataManager.NewItemData.GetObject(1).IconName);

            float[] buttonPos = Util.GetFloatArrayFromString(_giftBagData.ButtonPos, ';');
            if (null != buttonPos && buttonPos.Length >= 2)
            {
                BtnTrans.localPosition = new Vector3(buttonPos[0] + _btnOffsetX, buttonPos[1]);
            }
        }


        float[] closebtnPos = Util.GetFloatArrayFromString(_giftBagData.CloseBtnPos, ';');
        if (null != closebtnPos && closebtnPos.Length >= 2)
        {
            ClostBtn.localPosition = new Vector3(closebtnPos[0], closebtnPos[1]);
        }


        TestBtn.SetActive(_testBtn);

        // The name sprite uses the same CardName switch rule as the CG. A missing name clears the
        // sprite instead of loading one.
        if (ProxyUser.Instance.RecServerControl.SwitchControl.CardName == (int)CardNameSwitchType.None)
        {
            if (string.IsNullOrEmpty(_giftBagData.NameNoIpSprite))
            {
                _tempStr = _giftBagData.NameSprite;
            }
            else
            {
                _tempStr = _giftBagData.NameNoIpSprite;
            }
        }
        else
        {
            _tempStr = _giftBagData.NameSprite;
        }
        if (string.IsNullOrEmpty(_tempStr))
        {
            this.NameSprite.sprite2D  = null;
        }
        else
        {
            NameSprite.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures.ToString() + "/$Gift/Name/" + _tempStr);
            NameSprite.MakePixelPerfect();

            if (!string.IsNullOrEmpty(_giftBagData.NameSpritePos) && NameSprite.sprite2D != null)
            {
                // NameSpritePos is split on '|', not ';' like the button positions. It is applied
                // only when a sprite actually loaded, and the pivot is then set to the left edge.
                float[] namePos = Util.GetFloatArrayFromString(_giftBagData.NameSpritePos, '|');
                if (null != namePos && namePos.Length >= 2)
                {
                    this.NameSprite.transform.localPosition = new Vector3(namePos[0], namePos[1], 0);
                    NameSprite.pivot = UIWidget.Pivot.Left;
                }
            }
        }


    }

    public void Invoke_Use()
    {
        // Nothing to try without a previewed card or skill.
        if (_cardData == null && _wuGongData == null)
        {
            return;
        }

        if (GuideManager.Instance.Guiding)
        {
            HudTips.Instance.PlayTip("教学引导不能试用", 1f, 0f, false, null);
            return ;
        }

        // The fields below set up a single test battle in the Test scene, with a character and
        // optionally a gift skill.
        GameRunningData.Instance.BattleToMainHud = HudType.None;

        if (_cardData != null)
        {
            ConfigManager.Instance.TestCharacterId = _cardData.Id;
        }

        if (null != _wuGongData)
        {
            //这两组id是一一对应的
            ConfigManager.Instance.TestGiftBagWuGongId = _wuGongData.Id + 3;
        }

        // For a skill-only gift, the first entry of the player's card dictionary is used as the
        // character, so that the weapon and skin lookups below have a card.
        if (_cardData == null)
        {
            foreach (KeyValuePair<int, EncryptInt> p in ProxyUser.Instance.RecLogin.UserInfo.Cards)
            {
                _cardData = DataManager.CardData.GetObject(p.Key);
                break;
            }
        }

        // The trial uses the player's current weapon and skin for that character.
        ConfigManager.Instance.TestWeaponId = ProxyUser.Instance.GetCurrectFashionId(_cardData.Id, ItemType.Weapon);
        ConfigManager.Instance.TestSkinId = ProxyUser.Instance.GetCurrectFashionId(_cardData.Id, ItemType.Skin);
        ConfigManager.Instance.TestLevel = -2;

        ProxyRoom.Instance.RoomState = null;
        GameRunningData.Instance.ClickBattleFightModeType = FightModeType.SingleTest;

        HudLoading.Instance.ApplicationLoadLevel( SceneName.Test , false , true , ConfigManager.Instance.TestCharacterId,false  );

        if (null != _cardData)
        {
            ProxyUser.Instance.UserStatistics.AddStatistics(UserStatisticsType.XiaKeTryUse);
        }
    }

    public void Invoke_Buy()
    {
        //以防万一
        if( HudManager.Instance.OpeningHuds.ContainsKey(HudType) )
        {
            return ;
        }

        if( HudManager.Instance.ClosingHuds.ContainsKey(HudType) )
        {
            return ;
        }


        if (true == _rmbCost)
        {
            Debug.LogError("暂时去除逻辑,如有需要再添加");
            ProxyUser.Instance.RmbSuccessCallback = null;
        }
        else
        {
            // If gold is short, the buy-gold popup opens five depth levels above this panel,
            // preset for item id 1.
            if (ProxyUser.Instance.RecLogin.UserInfo.Gold < _buyData.GoldCost)
            {
                HudBuyGoldOrSilver hudBuyGoldOrSilver = HudManager.Instance.OpenHud(HudType.HudBuyGoldOrSilver, true) as HudBuyGoldOrSilver;
                if( null != HudPanel )
                {
                    hudBuyGoldOrSilver.AddPanelDepth(HudPanel.depth+5);
                }

                // For a controlled opening, the server can name a gold gift through
                // GiftPack.NotEnoughGold. If that gift has a BuyId, the first reward count of that
                // gift is offered instead of this gift's GoldCost.
                if (true == this._isControl)
                {
                    int targetNum = _buyData.GoldCost;
                    if ( null != ProxyUser.Instance.RecServerControl && ProxyUser.Instance.HasReqServerControl)
                    {
                        if (0 != ProxyUser.Instance.RecServerControl.GiftPack.NotEnoughGold)
                        {
                            //交换金币的主题
                            GiftBagData giftBagData2 = DataManager.GiftBagData.GetObject(ProxyUser.Instance.RecServerControl.GiftPack.NotEnoughGold);
                            if (null != giftBagData2)
                            {
                                if (0 != giftBagData2.BuyId)
                                {
                                    targetNum = (int)Common.GetRewardItemsByStr(giftBagData2.Reward, '|', ';')[0].y;
                                }
                            }
                        }
                    }

                    hudBuyGoldOrSilver.SetData(1, targetNum, SystemType.None, null, string.Empty, false);
                }
                else
                {
                    hudBuyGoldOrSilver.SetData(1, _buyData.GoldCost, SystemType.None, null, string.Empty, false);
                }
            }
            else
            {
                // Charges the full GoldCost of item id 1 and passes the gift's Discount along.
                // Reward ids must be distinct here, because Dictionary.Add throws on a repeat.
                Dictionary<int, int> consumeItems = new Dictionary<int, int>();
                consumeItems.Add(1, _buyData.GoldCost);

                Dictionary<int, int> rewardItems = new Dictionary<int, int>();

                for (int i = 0; i < _rewards.Count; i++)
                {
                    rewardItems.Add((int)_rewards[i].x, (int)_rewards[i].y);
                }

                // Set before the request, so that the success broadcast the exchange may raise is
                // handled by OnBuySuccess.
                _buying = true;
                ProxyUser.Instance.ExChangeItemTip = _giftBagData.Name;
                ProxyUser.Instance.ReqExchangeItem(SourceGetChineseType.VIP礼包, SourceGetChineseType.VIP礼包, SourceUseChineseType.VIP礼包, SourceUseChineseType.NONE, consumeItems, rewardItems, _giftBagData.Discount, false);
                BroadcastMsg.Instance.Broadcast<GiftBagData>(MSG_HUD.BROADCAST_BUY_GIFT_BAG_NORMAL.ToString(), _giftBagData);
            }
        }
    }

    public void BuyItemOverCallback( bool success )
    {
        // Serves as the completion callback for Invoke_Rmb. It runs on failure too, which is why
        // the buttons are refreshed before the result is checked.
        _buying = false;

        ProxyVip.Instance.RefreshCurShowVipLv();
        RefreshBtnsShowLogic();


        if( success )
        {
            if(_giftBagData != null && Common.FuLiGiftIds.Contains(_giftBagData.Id))
            {
                // For gifts listed in Common.FuLiGiftIds, a successful purchase stores a per-gift
                // flag under a key like FU_LI_GIFT_BUY_FLAG_<id> and announces the id.
                PlayerPrefsUtil.SetInt(PlayerPrefsEnum.FU_LI_GIFT_BUY_FLAG.ToString() + "_" + this._giftBagData.Id, 1, false);
                BroadcastMsg.Instance.Broadcast<int>(MSG_HUD.BUY_FULI_GIFT_SUCCESS.ToString(), _giftBagData.Id);
            }
        }

    }

    public void OnBuySuccess()
    {
        // Ignores exchanges that this popup did not start.
        if( !_buying )
        {
            return ;
        }

        UltralSkillUIRoot.gameObject.SetActive(false);

        HudManager.Instance.CloseHud(HudType);

        ProxyVip.Instance.RefreshCurShowVipLv();

        if (null == _rewards || 0 == _rewards.Count)
        {
            return;
        }

        // Unlocks each card fragment. Skill fragments are unlocked only when AutoUnlockWuGong is
        // positive, and first tells the skill unlock whether a card was unlocked earlier in the
        // list.
        bool first = false;
        if (null != _rewards && _rewards.Count > 0)
        {
            for (int i = 0; i < _rewards.Count; i++)
            {
                if (ItemType.CharacterFlagment == Common.GetItemType((int)_rewards[i].x))
                {
                    ProxyUser.Instance.HandleUnlockCard((int)_rewards[i].x);
                    first = true;
                }
                else if (ItemType.KungFuFlagmemt == Common.GetItemType((int)_rewards[i].x))
                {
                    if (null != _giftBagData && _giftBagData.AutoUnlockWuGong > 0)
                    {
                        ProxyUser.Instance.HandleUnlockWuGong(DataManager.GetMinWuGongDataByItemId((int)_rewards[i].x).Id, false, first);
                    }
                }
            }
        }

        // Clears the flag so that a later unrelated success broadcast is ignored, then records
        // this gift as bought.
        _buying = false;
        if (null != _giftBagData)
        {
            ProxyUser.Instance.SetHasBuyGiftBagId(_giftBagData.Id);
        }
    }

    private void OnApplicationLoadLevel()
    {
        // Hides the preview when a scene load is announced.
        UltralSkillUIRoot.gameObject.SetActive(false);
    }

    public void Invoke_Detail()
    {
        // Supreme-card gifts open the VIP recharge panel and leave this popup open. Other gifts
        // open the VIP shop on its gift bag tab and then request a close.
        if (this._giftBagData.GiftBagType == GiftBagType.SupremeCard)
        {
            ProxyVip.Instance.OpenVipRechargePanel();
            return;
        }
        HudVip hudVip = HudManager.Instance.OpenHud(HudType.HudVip) as HudVip;
        if (null != hudVip)
        {
            hudVip.SetData(HudVipShopType.GiftBag);
        }
        PGDebug.LogError("打开Vip详情面板");
        this.Invoke_Close();
    }

    //Override
    public override void OnCloseHud(HudType hudType)
    {
        base.OnCloseHud(hudType);

    }


    //Override
    public override void Invoke_Close()
    {
        // Close requests are ignored while the inherited _timing is below 0.6. Invoke_Detail's
        // close can therefore be dropped if it comes too soon after opening.
        if( _timing < 0.6f )
        {
            return ;
        }


        base.Invoke_Close();

        // The caller's callback runs at most once per SetData, because it is cleared after use.
        if (_overCallback != null)
        {
            _overCallback();
            _overCallback = null;
        }

        UltralSkillUIRoot.gameObject.SetActive(false);
    }

    //Override
    public override void OnDestroy()
    {
        base.OnDestroy();
    }

    //Override
    public override void GoTo(string param)
    {
        base.GoTo(param);

        // The parameter must be a numeric gift id, since int.Parse throws otherwise. The gift
        // opens uncontrolled and without a trial button.
        this.SetData(int.Parse(param), false , false);
    }



    public void RefreshBtnsShowLogic()
    {
        this._shouldShowVipLv = ProxyVip.Instance.ShouldShowVipLv;

        // Below the VIP level to show, the popup offers a recharge. needGold is the recharge
        // gift's gold plus its first-purchase or regular bonus, for example 300 plus a first bonus
        // of 300, which gives 600.
        if (ProxyUser.Instance.RecLogin.UserInfo.VipLv < this._shouldShowVipLv)
        {
            CalculateData();

            int needGold = m_RechargeGoldNum;
            if (m_IsFirstBuy)
            {
                needGold += m_FirstExtraGoldNum;
            }
            else
            {
                needGold += m_NormalExtraGoldNum;
            }

            this.ToBeVipLbl.text = string.Format("{0}购买 {1}金砖",m_CostPriceUIStr,needGold.ToString());
            this.ToBeVipLbl.gameObject.SetActive(true);
            this.ChongZhiBtn.SetActive(true);
            this.BuyGiftBtn.SetActive(false);
            this.PriceRoot.SetActive(false);

            this.ShouChongTag.SetActive( m_IsFirstBuy );
        }
        else
        {
            // At or above that level, the full GoldCost is shown struck through next to its
            // truncated discounted value. For example, 1000 at 0.8 shows as 800.
            int originalPrice = DataManager.GetBuyDataByID(_giftBagData.BuyId).GoldCost;
            int foreheadPrice = (int)((float)originalPrice * _giftBagData.Discount);
            this.ForePrice.text = "[s]"+originalPrice.ToString()+"[-]";
            this.NowPrice.text = foreheadPrice.ToString();

            this.ChongZhiBtn.SetActive(false);
            this.BuyGiftBtn.SetActive(true);
            this.PriceRoot.SetActive(true);
            this.ToBeVipLbl.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// VIP礼包购买
    /// </summary>
    public void Invoke_BuyVipGift()
    {
        // The small epsilon keeps a float product that lands just below a whole number from being
        // truncated one lower.
        int foreheadPrice = (int)(_buyData.GoldCost * _giftBagData.Discount + 0.0001f);
        int leftLimitBuyCount = ProxyVip.Instance.GetVipGiftBagLeftBuyCount(this._giftBagData.Id );

        // The per-gift purchase limit is checked before gold.
        if( leftLimitBuyCount <= 0)
        {
            HudTips.Instance.PlayTip( "已达限购次数", 1f , 0f , false , null );
            return ;
        }

        if( ProxyUser.Instance.RecLogin.UserInfo.Gold < foreheadPrice )
        {
            HudBuyGoldOrSilver  hudBuyGoldOrSilver= HudManager.Instance.OpenHud(HudType.HudBuyGoldOrSilver) as HudBuyGoldOrSilver;
            // Only the shortfall is offered. For example, a price of 800 with 500 gold held opens
            // the buy-gold popup for 300.
            hudBuyGoldOrSilver.SetData(1, foreheadPrice - ProxyUser.Instance.RecLogin.UserInfo.Gold, SystemType.LiBaoSystem, null, string.Empty, false);
            return ;
        }



        // Sends the VIP gift purchase request and then the item exchange. The exchange passes 1f
        // as its discount, because consumeItems already holds the discounted price.
        ProxyVip.Instance.ReqBuyVipGiftBag(this._giftBagData.Id);

        Dictionary<int, int> rewardItems = new Dictionary<int, int>();
        Dictionary<int, int> consumeItems = new Dictionary<int, int>();
        consumeItems.Add(1, foreheadPrice);

        List<Vector2> rewardsBuffer = new List<Vector2>();
        rewardsBuffer = Common.GetRewardItemsByStr(_giftBagData.Reward, '|', ';');

        // Repeated reward ids are added together instead of being rejected.
        for (int i = 0; i < rewardsBuffer.Count; i++)
        {
            if( !rewardItems.ContainsKey((int)rewardsBuffer[i].x) )
            {
                rewardItems.Add((int)rewardsBuffer[i].x, (int)rewardsBuffer[i].y);
            }
            else
            {
                rewardItems[(int)rewardsBuffer[i].x] += (int)rewardsBuffer[i].y;
            }
        }

        ProxyUser.Instance.ExChangeItemTip = "Vip礼包";
        ProxyUser.Instance.ReqExchangeItem(SourceGetChineseType.VIP礼包, SourceGetChineseType.VIP礼包, SourceUseChineseType.VIP礼包, SourceUseChineseType.VIP礼包, consumeItems, rewardItems,1f, false, new Callback( BuyVipGiftSuccessCallback) , null , true,true);
    }

    /// <summary>
    /// Vip购买成功的回调
    /// </summary>
    public void BuyVipGiftSuccessCallback()
    {
        // Runs when the VIP exchange completes. It closes the popup, refreshes the shown VIP
        // level, and announces and records the gift id.
        _buying = false;
        HudManager.Instance.CloseHud(HudType);

        ProxyVip.Instance.RefreshCurShowVipLv();

        BroadcastMsg.Instance.Broadcast<int>(MSG_HUD.VIP_ON_BUY_GIFT_BAG.ToString(),this._giftBagData.Id);
        if (null != _giftBagData)
        {
            ProxyUser.Instance.SetHasBuyGiftBagId(_giftBagData.Id);
        }
    }

    //vip类型礼包原来的东西

    public void CheckUltraCameraLayer()
    {
        // Moves UltraRoot onto the "UltralUI" layer only when it is on a different one.
        int ultralLayer = LayerMask.NameToLayer("UltralUI");
        if (UltraRoot.gameObject.layer != ultralLayer)
        {
            UltraRoot.ChangeLayer(ultralLayer, true);
        }
    }

    public void Invoke_Rmb()
    {
        // Buys the recharge gift that CalculateData picked. BuyItemOverCallback runs when the
        // purchase finishes.
        PGIAPManager.sharedInstance.BuyItemTrigger (targetBuyGoldBuyData.Id, new EventResultWithPayStateInfo (ProxyUser.Instance.BuyByRmbSuccess), new EventResultWithPayStateInfo (ProxyUser.Instance.BuyByRmbFailed), BuyItemOverCallback);
    }

    /// <summary>
    /// 获取相关变量
    /// </summary>
    public void CalculateData()
    {

        //获得预期到达的VIP等级
        int targetVipExp = DataManager.VipData[this._shouldShowVipLv].Exp;
        // Converts the VIP experience still missing for the target level into a gold amount
        // through ProxyVip.
        int targetNeedExp = targetVipExp - ProxyUser.Instance.RecLogin.UserInfo.VipExp;
        int targetNeedGold = ProxyVip.Instance.ConvertVipExpToGold(targetNeedExp);

        bool foundTarget = false;
        IList<GiftBagData> gifts = DataManager.GiftBagData;
        Common.ServerControlSomeGiftBags(ref gifts);
        // Walks the server-filtered gift list in order. Every BuyGold gift with an item id 1
        // reward becomes the candidate, and the search stops at the first one whose amount covers
        // the need. For a need of 250 and gifts giving 60, 300 and 680, the 300 gift is chosen. If
        // none is large enough, the last candidate stays.
        foreach(var giftBagData in gifts)
        {
            if (foundTarget)
            {
                break;
            }
            if (giftBagData.GiftBagType == GiftBagType.BuyGold)
            {
                List<Vector2> rewards = Common.GetRewardItemsByStr(giftBagData.Reward, '|', ';');
                for (int i = 0; i < rewards.Count; i++)
                {
                    if ((int)rewards[i].x == 1)
                    {
                        targetBuyGoldGiftData = giftBagData;

                        if (rewards[i].y >= targetNeedGold)
                        {
                            foundTarget = true;
                            break;
                        }
                    }
                }
            }
        }
        targetBuyGoldBuyData = DataManager.GetBuyDataByID(targetBuyGoldGiftData.BuyId);

        // With no buy record, the m_ values keep whatever they held from an earlier run.
        if( null == targetBuyGoldBuyData)
        {
            return ;
        }



        //获得赠送
        this.m_FirstExtraGoldNum = 0;
        // Each of the three reward strings is searched for the first item id 1 entry, and its
        // count is stored. A string without one leaves the value at 0.
        var firstIts = Singleton<SplitUtils>.Instance.ParseToNewItemStructLst(targetBuyGoldGiftData.FirstBuyRewards,'|',';');
        for(int i = 0,iMax = firstIts.Count ;i<iMax;i++)
        {
            if((int)firstIts[i].id == 1)
            {
                m_FirstExtraGoldNum = (int)firstIts[i].num;
                break;
            }
        }

        this.m_NormalExtraGoldNum = 0;
        var normalIts = Singleton<SplitUtils>.Instance.ParseToNewItemStructLst(targetBuyGoldGiftData.NormalBuyRewards,'|',';');
        for(int i = 0,iMax = normalIts.Count;i<iMax;i++)
        {
            if((int)normalIts[i].id == 1)
            {
                this.m_NormalExtraGoldNum = (int)normalIts[i].num;
                break;
            }
        }

        this.m_RechargeGoldNum = 0;

        var rewardItemizedStructs = Singleton<SplitUtils>.Instance.ParseToNewItemStructLst(targetBuyGoldGiftData.Reward,'|',';');
        for(int i = 0,iMax = rewardItemizedStructs.Count;i<iMax;i++)
        {
            if((int)rewardItemizedStructs[i].id == 1)
            {
                this.m_RechargeGoldNum = (int)rewardItemizedStructs[i].num;
                break;
            }
        }


        this.m_CostPriceUIStr = Singleton<ProxyLocalPay>.Instance.GetPriceUI( targetBuyGoldBuyData );

        // The purchase counts as first when that gift's id is not among the player's bought gift
        // ids.
        this.m_IsFirstBuy = !ProxyUser.Instance.GetHasBuyGiftBagIds().Contains( targetBuyGoldGiftData.Id);
    }
}
