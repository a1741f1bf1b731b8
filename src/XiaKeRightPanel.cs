/*
 * Drives the right-hand detail panel for one selected hero card. SetData stores the card, looks up
 * its static CardData and works out the star count to display, then UpdateUI redraws everything
 * from that state. UpdateUI runs the hero model, fragment progress bar, status flags, red points,
 * side buttons, combat power and star row. The Invoke_ methods are button handlers that open other
 * HUDs or send requests through ProxyUser. Init1 must supply the manager and SetData must run
 * before any redraw or handler, because nearly every method dereferences _manager, _selectCardInfo
 * or _selectCardData.
 */
using System.Collections.Generic;
using Broadcast;
using UnityEngine;

public class XiaKeRightPanel : MonoBehaviour
{
    public HeroCard Hero;
    public Card DisplayCard;
    public Transform CardPos;
    public UI2DSprite BigCardLevel;
    public Transform StarsRoot;
    public List<GameObject> Stars;
    public GameObject RoleDetailPanel;
    public GameObject RightBtnsPanel;
    public XiaKeTianFuPanel XiaKeTianFuPanel;
    public XiaKeCardStepPanel XiaKeCardStepPanel;
    public CharLANSALIXPanel CharLANSALIXPanel;
    public RedPoint RedPoint;
    public RedPoint RedPoint_BaoYi;
    public RedPoint RedPoint_XiaYuan;
    public RedPoint RedPoint_ZhuLin;

    /// <summary>
    /// The selected card's runtime record and its static table row, both assigned together in
    /// SetData.
    /// </summary>
    private CardInfo _selectCardInfo;
    private CardData _selectCardData;
    /// <summary>
    /// Stars shown on the panel: the card's own star count plus the table's CardStarShowAdd, but
    /// left at 0 for a card with no stars.
    /// </summary>
    private int _showStarLevel;
    private HudXiaKe _manager;

    // 按钮
    // 图鉴
    public GameObject TuJianBtn;
    // 爆衣
    public GameObject BaoYiBtn;
    public GameObject QiHunBtn;


    public UILabel RoleZhanLi;
    public GameObject ArrowRoot;

    public CardInfo SelectCardInfo
    {
        get { return _selectCardInfo; }
    }

    public CardData SelectCardData
    {
        get { return _selectCardData; }
    }

    public HudXiaKe Manager
    {
        get { return _manager; }
    }

    /// <summary>
    /// Must run before anything that reads _manager, such as OnUnlockBaoYiSuccess,
    /// PlayUpgradeStarFx, Invoke_Use or the gift button check.
    /// </summary>
    public void Init1(HudXiaKe manager)
    {
        _manager = manager;
        CharLANSALIXPanel.ClosePanel();
        ArrowRoot.SetActive(false);
    }

    /// <summary>
    /// Installs the callback that RedPoint_XiaYuan.UpdateUI evaluates, then evaluates it once. The
    /// dot lights only when isPass holds and the user's HasGetXiaYuanIDList is null or empty.
    /// </summary>
    void _InitXiaYuanRedPoint()
    {
        if (RedPoint_XiaYuan != null)
        {
            RedPoint_XiaYuan.OnUpdateUICallback = (bool isPass) =>
            {
                if (isPass)
                {
                    if (null == ProxyUser.Instance.RecLogin.UserInfo.HasGetXiaYuanIDList || 0 == ProxyUser.Instance.RecLogin.UserInfo.HasGetXiaYuanIDList.Count)
                    {
                        return true;
                    }
                }
                return false;
            };
            RedPoint_XiaYuan.UpdateUI();
        }
    }

    /// <summary>
    /// Uses the opposite list test to the XiaYuan dot. This dot lights only when isPass holds,
    /// HasGetXiaYuanIDList has at least one entry and the user's WeaponsSoul collection is empty.
    /// </summary>
    void _InitQiHunRedPoint()
    {
        if (RedPoint_ZhuLin != null)
        {
            RedPoint_ZhuLin.OnUpdateUICallback = (bool isPass) =>
            {
                if (isPass)
                {
                    if (null != ProxyUser.Instance.RecLogin.UserInfo.HasGetXiaYuanIDList && 0 != ProxyUser.Instance.RecLogin.UserInfo.HasGetXiaYuanIDList.Count
                        && ProxyUser.Instance.RecLogin.UserInfo.WeaponsSoul.Count == 0)
                    {
                        return true;
                    }
                }
                return false;
            };
            RedPoint_ZhuLin.UpdateUI();
        }
    }

    /// <summary>
    /// Hands this panel to both sub-panels so they can read the selection, then hides the talent,
    /// step and LANSALIX panels. It sets the atlas button from the current server switches and
    /// wires the two callback-driven red points.
    /// </summary>
    public void Init()
    {
        XiaKeTianFuPanel.Init(this);
        XiaKeCardStepPanel.Init(this);
        Hero.Init(false);
        XiaKeTianFuPanel.gameObject.SetActive(false);
        XiaKeCardStepPanel.ClosePanel();
        CharLANSALIXPanel.gameObject.SetActive(false);
        OnServerControl();
        _InitXiaYuanRedPoint();
        _InitQiHunRedPoint();
    }

    // 换装
    public void ChangeFashion(FashionData fashionData, ItemType itemType)
    {
        // The model is only restyled when the fashion belongs to the card on display, but the test
        // weapon or skin id below is overwritten either way.
        if (_selectCardInfo != null && fashionData.CharacterId == _selectCardInfo.CardId)
        {
            Hero.ChangeFashion(fashionData, itemType);
        }

        //临时武器和皮肤
        if (itemType == ItemType.Weapon)
        {
            ConfigManager.Instance.TestWeaponId = fashionData.Id;
        }
        else if (itemType == ItemType.Skin)
        {
            ConfigManager.Instance.TestSkinId = fashionData.Id;
        }
    }
    
    /// <summary>
    /// Entry point for a new selection. With CardStar 3 and CardStarShowAdd 1 the row shows 4
    /// stars, while CardStar 0 shows none, because the offset is skipped.
    /// </summary>
    public void SetData(CardInfo cardInfo)
    {
        _selectCardInfo = cardInfo;
        _selectCardData = DataManager.CardData.GetObject(_selectCardInfo.CardId);
        _showStarLevel = _selectCardInfo.CardStar;
        if (_selectCardInfo.CardStar != 0)
        {
            _showStarLevel = _selectCardInfo.CardStar + _selectCardData.CardStarShowAdd;
        }

        UpdateUI();
    }

    /// <summary>
    /// Subscribes to server-control refreshes and unlock results. ReleaseListener removes the same
    /// two handlers and should be paired with this call.
    /// </summary>
    public void AddListener()
    {
        BroadcastMsg.Instance.AddListener(MSG_HUD.REC_SERVER_CONTROL_SUCCESS.ToString(), OnServerControl);
        BroadcastMsg.Instance.AddListener(MSG_HUD.UNLOCK_BAOYI_SUCCESS.ToString(), OnUnlockBaoYiSuccess);
    }

    public void ReleaseListener()
    {
        BroadcastMsg.Instance.ReleaseListener(MSG_HUD.REC_SERVER_CONTROL_SUCCESS.ToString(), OnServerControl);
        BroadcastMsg.Instance.ReleaseListener(MSG_HUD.UNLOCK_BAOYI_SUCCESS.ToString(), OnUnlockBaoYiSuccess);
    }

    /// <summary>
    /// UpdateBottomPanelDisplay must run before the first SetRedPoint, because it recomputes
    /// needStep, which decides whether that dot tracks step-up or star-up. Hiding UpgradeStarFx
    /// here also cancels an effect started by PlayUpgradeStarFx.
    /// </summary>
    public void UpdateUI()
    {
        //星升动画
        UpgradeStarFx.gameObject.SetActive(false);

        //英雄
        Hero.UpdateUI(_selectCardInfo,false);
        //使用临时武器和皮肤
        ConfigManager.Instance.TestWeaponId = _selectCardInfo.WeaponId;
        ConfigManager.Instance.TestSkinId = _selectCardInfo.SkinId;
        Hero.SetBigEffect();
        //界面底部
        UpdateBottomPanelDisplay();
        //刷红点
        RedPointManager.Instance.SetRedPoint(RedPoint, needStep ? RedPointType.侠客_可升阶 : RedPointType.侠客_可升星_镜像, _selectCardInfo.CardId);
        RedPointManager.Instance.SetRedPoint(RedPoint_ZhuLin, RedPointType.注灵, _selectCardInfo.CardId);
        UpdateRightBtnDisplay();

        // A card absent from the user's Cards dictionary is not owned, so a placeholder is shown
        // instead of computing combat power.
        if (ProxyUser.Instance.RecLogin.UserInfo.Cards.ContainsKey(_selectCardInfo.CardId) == false)
        {
            RoleZhanLi.text = "战力: --";
        }
        else
        {
            // The three components of the returned vector are truncated to int and passed as the
            // three inputs of the combat power formula.
            Vector3 singleCardValue = ProxyUser.Instance.CalculateSingleCardValue(_selectCardData);
            RoleZhanLi.text = "战力: " +  Common.CalculateFightingCapacity((int)singleCardValue.x, (int)singleCardValue.y, (int)singleCardValue.z);
        }
        UpdateHeroDisplay();
        RedPointManager.Instance.SetRedPoint(RedPoint_BaoYi, RedPointType.侠客_爆衣, SelectCardInfo.CardId);
    }

    //切换当前角色，重置其他角色当前选择的武器和皮肤
    public void OnResetFashion()
    {
        // Without a selection there is no card to resolve fashions for, so nothing is reset.
        if (_selectCardInfo == null)
        {
            return;
        }

        //武器
        ItemType itemType = ItemType.Weapon;
        // A current id of 0 means no fashion is chosen, so the card's default id is used. The test
        // id is then set even when no fashion data is found for it.
        int currectFashionId = ProxyUser.Instance.GetCurrectFashionId(_selectCardInfo.CardId, itemType);
        if (currectFashionId == 0)
        {
            currectFashionId = FashionUtil.GetDefaultFashionId(_selectCardInfo.CardId, itemType);
        }
        FashionData fashionData = DataManager.GetFashionDataByFashionId(itemType, currectFashionId);
        if (fashionData != null)
        {
            Hero.ChangeFashion(fashionData, itemType);
        }        
        ConfigManager.Instance.TestWeaponId = currectFashionId;

        //时装
        itemType = ItemType.Skin;
        currectFashionId = ProxyUser.Instance.GetCurrectFashionId(_selectCardInfo.CardId, itemType);
        if (currectFashionId == 0)
        {
            currectFashionId = FashionUtil.GetDefaultFashionId(_selectCardInfo.CardId, itemType);
        }
        fashionData = DataManager.GetFashionDataByFashionId(itemType, currectFashionId);
        if (fashionData != null)
        {
            Hero.ChangeFashion(fashionData, itemType);
        }
        ConfigManager.Instance.TestSkinId = currectFashionId;
    }

    
    //不同的星级，Prefab上的UI显示不同
    public void UpdateHeroDisplay()
    {
        // Integer ratio of the name label's height to its font size. For example, height 100 and
        // size 24 give 4, which leaves the star row at the origin. Each step below 4 moves it up
        // 26 units, and each step above moves it down 26 units. Ratios outside 1 to 6 leave the
        // previous position unchanged.
        if (Hero.cardname.height / Hero.cardname.fontSize == 6)
        {
            StarsRoot.localPosition = new Vector3(0f, -52f, 0f);
        }
        if (Hero.cardname.height / Hero.cardname.fontSize == 5)
        {
            StarsRoot.localPosition = new Vector3(0f, -26f, 0f);
        }
        if (Hero.cardname.height / Hero.cardname.fontSize == 4)
        {
            StarsRoot.localPosition = new Vector3(0f, 0f, 0f);
        }
        if (Hero.cardname.height / Hero.cardname.fontSize == 3)
        {
            StarsRoot.localPosition = new Vector3(0f, 26f, 0f);
        }
        if (Hero.cardname.height / Hero.cardname.fontSize == 2)
        {
            StarsRoot.localPosition = new Vector3(0f, 52f, 0f);
        }
        if (Hero.cardname.height / Hero.cardname.fontSize == 1)
        {
            StarsRoot.localPosition = new Vector3(0f, 78f, 0f);
        }

        CardData cardData = DataManager.CardData.GetObject(_selectCardInfo.CardId);
        // Double-S cards use a fixed SS level sprite. All other cards map their table Level to a
        // CARD_LEVEL sprite.
        if (!cardData.DoubleSCard)
        {
            BigCardLevel.sprite2D = Common.LoadCardLevelSprite((CARD_LEVEL) cardData.Level);
        }
        else
        {
            BigCardLevel.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures + "/Card/$CardLevel/CardLevel_SS");
        }

        // Resizes the widget to the new sprite's native size, since level sprites may differ in
        // dimensions.
        BigCardLevel.MakePixelPerfect();

        // Shows the first _showStarLevel stars and hides the rest. For example, 4 with a 5-star
        // list lights indices 0 to 3.
        for (int i = 0; i < Stars.Count; i++)
        {
            if (i < _showStarLevel && _selectCardInfo != null)
            {
                Stars[i].SetActive(true);
            }
            else
            {
                Stars[i].SetActive(false);
            }
        }

        // The preview card is instantiated only once and reused, so later calls only re-Init it
        // under CardPos at 1.35 scale.
        if (DisplayCard == null)
        {
            DisplayCard =
                Object.Instantiate(
                    GameRunningData.Instance.Load(ResourceType.Hud + "/$Items/Card", CacheResType.None) as GameObject)
                    .GetComponent<Card>();

            DisplayCard.transform.parent = CardPos.transform;
            DisplayCard.transform.localPosition = Vector3.zero;
            DisplayCard.transform.localScale = new Vector3(1.35f, 1.35f, 1.35f);
        }

        DisplayCard.Init(DataManager.CharacterData.GetObject(_selectCardInfo.CardId), _selectCardInfo.CardStar,
            _selectCardInfo.WeaponId, _selectCardInfo.SkinId);


        // The preview is display only: its click collider is off and its own stars are hidden,
        // because this panel draws stars itself.
        DisplayCard.BoxCollider2d.enabled = false;
        foreach (var star in DisplayCard.m_stars)
        {
            star.SetActive(false);
        }
    }

    /// <summary>
    /// Detail panel visibility is the inverse of the flag. The right buttons are hidden when active
    /// is true but not restored when it is false, since SetRightBtns(true) handles that.
    /// </summary>
    public void SetDetailDisplay(bool active)
    {
        RoleDetailPanel.SetActive(!active);
        if (active)
        {
            RightBtnsPanel.SetActive(false);
        }
    }

    //界面底部的按钮功能
    public void Invoke_BottomBtn()
    {
        // Reads CurSuiPian and NeedSuiPian as left by the last UpdateBottomPanelDisplay, so
        // UpdateUI must have run for this card first. Below 5 displayed stars this is the star-up
        // path, otherwise the step-up panel opens.
        if (_selectCardInfo.CardStar + _selectCardData.CardStarShowAdd < 5)
        {
			int[] cardFragmentNumArr = _selectCardData.CardFragmentNumArr;
			bool bCanStar = false;

			//已满星
			if (ProxyUser.Instance.RecLogin.UserInfo.Cards.ContainsKey(_selectCardData.Id) && ProxyUser.Instance.RecLogin.UserInfo.Cards[_selectCardData.Id] >= cardFragmentNumArr.Length)
			{
				bCanStar = true;
			}
			//碎片不足
			if (CurSuiPian < NeedSuiPian)
			{
				bCanStar = true;
			}
			//已拥有
			else if (ProxyUser.Instance.RecLogin.UserInfo.Cards.ContainsKey(_selectCardData.Id) && ProxyUser.Instance.RecLogin.UserInfo.Cards[_selectCardData.Id] > 0)
			{
				bCanStar = true;
			}
			// If any of the three checks above set the flag, the talent panel opens for this card.
			// Only when none did is a star upgrade requested from the server.
			if (bCanStar)
			{
				var cardData = DataManager.CardData.GetObject(_selectCardData.Id);
				XiaKeTianFuPanel.OpenPanel(cardData);
			}
			else
			{
				//请求升星
				ProxyUser.Instance.ReqCardUpgradeStar(_selectCardData.Id);
			}
        }

        //满星，打开升阶
        else
        {
            XiaKeCardStepPanel.OpenPanel(_selectCardData);
        }
    }

    public void Invoke_TuJian()
    {
		// Opens the preview HUD and starts loading the card's default skin model by its short
		// model name.
		HudCardPreview hudCardPreview =
             HudManager.Instance.OpenHud(HudType.HudCardPreview) as HudCardPreview;
        SkinData skinData = DataManager.GetDefaultSkinData(_selectCardData.Id);
        hudCardPreview.StartDownLoad(skinData.ShortModelName);
    }

    //爆衣
    public void Invoke_BaoYi()
    {
        // Only a card that needs unlocking (positive unlock star level) and is not yet in
        // UnlockedBaoYiCards gets the cost dialog. Every other card goes straight to the HudBaoYi
        // screen below.
        if (_selectCardData.UnlockBaoYiStarLevel > 0 && false == ProxyUser.Instance.RecLogin.UserInfo.UnlockedBaoYiCards.Contains(_selectCardInfo.CardId))
        {
            int[] unLockCost = _selectCardData.UnlockBaoYiCostArr;
            // The cost array is read as [item id, count]. Any other shape shows no dialog, but the
            // method still returns without opening the screen.
            if (null != unLockCost && 2 == unLockCost.Length)
            {
                string itemName = string.Empty;
                _itemId = unLockCost[0];
                _needNum = unLockCost[1];

                // Scans the whole item table without breaking, so the last row with a matching id
                // supplies the name and type.
                foreach (var itemData in DataManager.NewItemData)
                {
                    if (itemData.Id == _itemId)
                    {
                        itemName = itemData.Name;
                        _itemType = (ItemType)itemData.ItemType;
                    }
                }

                string starColor = string.Empty;
                string numColor = string.Empty;

                // Each requirement gets one NGUI color tag when unmet and another when met, and
                // the tag is inserted as argument 3 or 4 of the dialog text.
                if (_selectCardInfo.CardStar + _selectCardData.CardStarShowAdd < _selectCardData.UnlockBaoYiStarLevel)
                {
                    starColor = "[A12828]";
                }
                else
                {
                    starColor = "[1eaf35]";
                }

                // The item count is checked here only to pick the color. The real gate is repeated
                // in _okCallback, which the dialog's OK button invokes.
                if (Common.GetItemNumber(_itemId) < _needNum)
                {
                    numColor = "[A12828]";
                }
                else
                {
                    numColor = "[1eaf35]";
                }
                
                //修改tips颜色
                HudDialog.Instance.ShowDialog(HudDialogType.OkCancle, string.Format("[634037]角色达到[-]{3}{0}星[-][634037]\n消耗[-]{4}{1}[{2}][-][634037]解锁崩坏[-]\n[835d51][sub]一(撕)起(女)玩(神)小(的)游(衣)戏(服)[-][/sub]", _selectCardData.UnlockBaoYiStarLevel, _needNum, itemName, starColor,numColor), _okCallback);
            }
            return;
        }

        // Reached for unlocked cards or cards with no unlock requirement.
        HudBaoYi hudBaoYi = HudManager.Instance.OpenHud(HudType.HudBaoYi) as HudBaoYi;
        hudBaoYi.StartDownLoad(_selectCardData.Id);
    }

    //神兵
    public void Invoke_ZhuanShu()
    {
        // Records HudXiaKe as the former HUD so the common panel can return to this screen.
        HudWeaponForg hudWeaponForg = HudManager.Instance.OpenHud(HudType.HudWeaponForg) as HudWeaponForg;
        hudWeaponForg.SetData(SelectCardData.Id);
        HudMain.Instance.NestCommonPanel.formerHud = HudType.HudXiaKe;
    }

    /// <summary>
    /// Runs from the unlock dialog using the cost saved by Invoke_BaoYi. When gold or silver is
    /// short it opens the purchase HUD for the shortfall and passes itself as the follow-up. For
    /// example, need 100 with 60 held asks to buy 40, then re-enters here.
    /// </summary>
    void _okCallback()
    {
        //先解决资源不足问题
        if (_itemType == ItemType.Gold)
        {
            if (ProxyUser.Instance.RecLogin.UserInfo.Gold < _needNum)
            {
                HudBuyGoldOrSilver hudBuyGoldorsilver = HudManager.Instance.OpenHud(HudType.HudBuyGoldOrSilver) as HudBuyGoldOrSilver;
                hudBuyGoldorsilver.SetData(_itemId, _needNum - (int)ProxyUser.Instance.RecLogin.UserInfo.Gold, SystemType.None, _okCallback);
                return;
            }
        }
        else if (_itemType == ItemType.Silver)
        {
            if (ProxyUser.Instance.RecLogin.UserInfo.Silver < _needNum)
            {
                HudBuyGoldOrSilver hudBuyGoldorsilver = HudManager.Instance.OpenHud(HudType.HudBuyGoldOrSilver) as HudBuyGoldOrSilver;
                hudBuyGoldorsilver.SetData(_itemId, _needNum - (int)ProxyUser.Instance.RecLogin.UserInfo.Silver, SystemType.None, _okCallback);
                return;
            }
        }

        // Both conditions are checked again after any purchase, so the request is only sent when
        // the star level and item count are both met.
        if (_selectCardInfo.CardStar + _selectCardData.CardStarShowAdd < _selectCardData.UnlockBaoYiStarLevel || Common.GetItemNumber(_itemId) < _needNum)
        {
            HudTips.Instance.PlayTip("解锁条件不满足");
            return;
        }
        //有资源了走条件判断
        ProxyUser.Instance.ReqUnlockBaoYiCard(() =>
        {
            //资源打点
            if (_itemType == ItemType.Gold)
            {
                CollectInfoManager.OnSourcesOutputConsumpt(TalkingDataEvent.Gold_Use, SourceUseChineseType.解锁爆衣功能.ToString(), _needNum);
            }

            if (_itemType == ItemType.Silver)
            {
                CollectInfoManager.OnSourcesOutputConsumpt(TalkingDataEvent.Silver_Use, SourceUseChineseType.解锁爆衣功能.ToString(), _needNum);
            }
        }, SelectCardInfo.CardId, _itemId, _needNum);
    }

    /// <summary>
    /// Refreshes both panels, closes the cost dialog and re-enters Invoke_BaoYi. Once the card
    /// appears in UnlockedBaoYiCards, that call opens the HudBaoYi screen instead of the dialog.
    /// </summary>
    public void OnUnlockBaoYiSuccess()
    {
        UpdateUI();
        _manager.XiaKeBottomPanel.UpdateUI();
        HudDialog.Instance.Invoke_Close();
        Invoke_BaoYi();
    }

    /// <summary>
    /// The panel is redrawn before the step panel is told the new level, so it sees the updated
    /// card state.
    /// </summary>
    public void StepSuccessCallback(int stepLv)
    {
        UpdateUI();
        XiaKeCardStepPanel.StepSuccessCallback(stepLv);
    }

    //试用角色，替换卡池
    public void Invoke_Use()
    {
        //战斗结束后返回当前界面
        GameRunningData.Instance.BattleToMainHud = _manager.HudType;
      
        //替换卡池
        ConfigManager.Instance.TestCharacterId = _selectCardData.Id;
        // The try-out battle uses the user's current weapon and skin ids for this card. The room
        // state is cleared before the test scene loads.
        ConfigManager.Instance.TestWeaponId = ProxyUser.Instance.GetCurrectFashionId(_selectCardData.Id, ItemType.Weapon);
        ConfigManager.Instance.TestSkinId = ProxyUser.Instance.GetCurrectFashionId(_selectCardData.Id, ItemType.Skin);
        ConfigManager.Instance.TestLevel = -2;
        ProxyRoom.Instance.RoomState = null;

        //进入测试场景
        GameRunningData.Instance.ClickBattleFightModeType = FightModeType.SingleTest;
        HudLoading.Instance.ApplicationLoadLevel(SceneName.Test, false, true, ConfigManager.Instance.TestCharacterId);

        //成就:每日试用
        ProxyUser.Instance.UserStatistics.AddStatistics(UserStatisticsType.XiaKeTryUse, 1);
    }

    /// <summary>
    /// Normally opens the item-source screen with the fragment requirement computed by
    /// UpdateBottomPanelDisplay. When UnlockCardTest is set, it instead sends an exchange whose
    /// reduce dictionary maps the card id to 10.
    /// </summary>
    public void Invoke_ClickCard()
    {
        //跳转获取途径
        if (ConfigManager.Instance.UnlockCardTest == false)
        {
            Common.OpenItemPathHud(_selectCardInfo.CardId, _needSuiPian, _manager.HudType);
            return;
        }

        Dictionary<int, int> add = new Dictionary<int, int>();
        Dictionary<int, int> reduce = new Dictionary<int, int>();
        reduce.Add(_selectCardData.Id, 10);
        ProxyUser.Instance.ExChangeItemTip = "获得角色碎片_作弊";
        //发给服务器
        ProxyUser.Instance.ReqExchangeItem(SourceGetChineseType.NONE, SourceGetChineseType.NONE, SourceUseChineseType.NONE, SourceUseChineseType.NONE, add, reduce, 1);
    }

    public int NeedSuiPian
    {
        get { return _needSuiPian; }
    }

    public int CurSuiPian
    {
        get { return _curSuiPian; }
    }

    /// <summary>
    /// Fragments needed for the next star come from CardFragmentNumArr indexed by the current star.
    /// For example, stars 2 with {10,20,40} need 40, and 30 held shows "30/40" with bar scale 0.75.
    /// Stars at or beyond the array length count as full: the label reads full and need stays 0.
    /// </summary>
    public void UpdateBottomPanelDisplay()
    {
        _curSuiPian = Common.GetItemNumber(_selectCardInfo.CardId);

        int[] cardFragmentNumArr = _selectCardData.CardFragmentNumArr;
        _needSuiPian = 0;
        bool isFull = false;
        if (_selectCardInfo.CardStar >= cardFragmentNumArr.Length)
        {
            isFull = true;
        }
        else
        {
            _needSuiPian = cardFragmentNumArr[ _selectCardInfo.CardStar];
        }
        
        //字符串
        if (isFull == false)
        {
            CurMaxSuiPianLbl.text = _curSuiPian + "/" + _needSuiPian;
        }
        else
        {
            CurMaxSuiPianLbl.text = "已满星";
        }

        //进度条
        if (_needSuiPian == 0)
        {
            SuiPianProgressSprite.transform.localScale = Vector3.one;
        }
        else
        {
            SuiPianProgressSprite.transform.localScale =
                new Vector3((float) _curSuiPian/_needSuiPian, 1f, 1f);
        }

        //进度条超100%
        if (SuiPianProgressSprite.transform.localScale.x > 1)
        {
            SuiPianProgressSprite.transform.localScale = Vector3.one;
        }

        //Flags
        needStep = false;
        // Exactly one of the three flags is shown: recruit for an unowned card, star-up while
        // owned stars plus CardStarShowAdd stay below 5, otherwise step-up. Only the step-up case
        // sets needStep.
        if (_selectCardInfo.CardStar < 1) //没拥有
        {
            ZhaoMuFlag.SetActive(true);
            UpgradeStarFlag.SetActive(false);
            StepFlag.SetActive(false);
        }
        else if (ProxyUser.Instance.RecLogin.UserInfo.Cards[_selectCardInfo.CardId] + _selectCardData.CardStarShowAdd < 5)
        {
            ZhaoMuFlag.SetActive(false);
            UpgradeStarFlag.SetActive(true);
            StepFlag.SetActive(false);
        }
        else //满星
        {
            ZhaoMuFlag.SetActive(false);
            UpgradeStarFlag.SetActive(false);
            StepFlag.SetActive(true);
            needStep = true;
        }
    }

    /// <summary>
    /// Unlock cost saved by Invoke_BaoYi and read later by _okCallback, possibly after a purchase
    /// HUD has been used in between.
    /// </summary>
    private int _itemId;
    private int _needNum;
    private ItemType _itemType;

    public UILabel CurMaxSuiPianLbl;
    public UI2DSprite SuiPianProgressSprite;
    public GameObject UpgradeStarFlag;
    public GameObject ZhaoMuFlag;
    public GameObject StepFlag;
    public Animator UpgradeStarFx;
    bool _fullStar = false;
    /// <summary>
    /// Fragment figures cached by UpdateBottomPanelDisplay and exposed through NeedSuiPian and
    /// CurSuiPian.
    /// </summary>
    int _needSuiPian;
    int _curSuiPian;
    /// <summary>
    /// Set by UpdateBottomPanelDisplay and read by UpdateUI to choose which red point type to bind.
    /// </summary>
    protected bool needStep;

    /// <summary>
    /// UpdateUI hides this effect, so it should play after any redraw it accompanies. It also
    /// triggers the bottom panel's improvement effect through the manager.
    /// </summary>
    public void PlayUpgradeStarFx()
    {
        UpgradeStarFx.gameObject.SetActive(true);
        UpgradeStarFx.Play("UpgradeStarFx");
        _manager.XiaKeBottomPanel.PlayImprovementFx();
    }

    //右边按钮
    public GameObject GiftBtn;
    public GameObject BaoYiLockRoot;

    /// <summary>
    /// The lock overlay appears only on a visible BaoYi button whose card is still locked and has a
    /// positive unlock star level.
    /// </summary>
    public void UpdateRightBtnDisplay()
    {
        GiftBtn.SetActive(NeedGiftBtn());
        BaoYiBtn.SetActive(NeedBaoYiBtn());
        QiHunBtn.SetActive(NeedQiHun());

        if (BaoYiBtn.activeSelf && false == ProxyUser.Instance.RecLogin.UserInfo.UnlockedBaoYiCards.Contains(SelectCardInfo.CardId) && DataManager.CardData.GetObject(SelectCardInfo.CardId).UnlockBaoYiStarLevel > 0)
        {
            BaoYiLockRoot.SetActive(true);
        }
        else
        {
            BaoYiLockRoot.SetActive(false);
        }
    }

    /// <summary>
    /// Records whether the server gift pack's lottery list matched the selected card. Its value
    /// carries over between calls when no lottery list is available.
    /// </summary>
    bool _useLottery = false;
    public bool NeedGiftBtn()
    {
        if (_selectCardInfo == null)
        {
            return false;
        }

        if (_manager.CanPopGiftBagPanel(_selectCardInfo.CardId) == false)
        {
            return false;
        }

        bool haveLottery = false;
        List<LotteryData> lotteryList = null;
        //先检查 lottery
        if (ProxyUser.Instance.RecServerControl != null && ProxyUser.Instance.HasReqServerControl == true && ProxyUser.Instance.RecServerControl.GiftPack.GiftId != 0)
        {
            lotteryList = DataManager.GetLotteryData(ProxyUser.Instance.RecServerControl.GiftPack.GiftId);
            if (lotteryList == null || lotteryList.Count == 0)
            {
                haveLottery = false;
            }
            else
            {
                haveLottery = true;
            }
        }
        else
        {
            haveLottery = false;
        }
        
        if (haveLottery)
        {
            _useLottery = false;

            //需要判断此礼包上有没有这个英雄
            for (int i = 0; i < lotteryList.Count; i++)
            {
                GiftBagData giftBagData = DataManager.GiftBagData.GetObject(lotteryList[i].GiftBagId);
                List<Vector2> rewardItemArr = Common.GetRewardItemsByStr(giftBagData.Reward, '|', ';');
                if ((int)rewardItemArr[0].x == _selectCardInfo.CardId)
                {
                    _useLottery = true;
                    break;
                }
            }
            if (_useLottery)
            {
                return true;
            }
        }

        // Without a matching lottery entry, the button depends on Common.GetPopGiftId returning a
        // non-zero id for the card.
        if (!_useLottery)
        {
            int id = Common.GetPopGiftId(_selectCardInfo.CardId);
            if (id != 0)
            {
                return true;
            }
            return false;
        }

        return false;
    }

    /// <summary>
    /// The feature must be open, either through SystemAllOpen or the server's BaoYi switch. The
    /// first scene-character row for this card then decides, and a card with no row gets no button.
    /// </summary>
    public bool NeedBaoYiBtn()
    {
        if (ConfigManager.Instance.SystemAllOpen || ProxyUser.Instance.RecServerControl.SwitchControl.BaoYi > 0)
        {
            foreach (var item in DataManager.SceneCharacterData)
            {
                if (item.CharacterId == _selectCardInfo.CardId)
                {
                    return item.TriggerBaoYi;
                }
            }
            return false;
        }
        return false;
    }

    /// <summary>
    /// Needs a weapon soul row whose Weapon string splits on ':' into at least 3 parts, the
    /// WeaponForg system unlocked, and the card owned.
    /// </summary>
    public bool NeedQiHun()
    {
        WeaponSoul weaponSoul = DataManager.WeaponSoul.GetObject(SelectCardData.WeaponSoulId);
        if (weaponSoul == null)
        {
            return false;
        }
        string[] dropStr = weaponSoul.Weapon.Split(':');
        if (dropStr.Length < 3)
        {
            return false;
        }
        return SystemUtil.IsUnlockSystem(SystemType.WeaponForg) && ProxyUser.Instance.RecLogin.UserInfo.Cards.ContainsKey(SelectCardInfo.CardId);
    }

    public void Invoke_GiftButton()
    {
    }

    //天赋
    public void Invoke_TianFu()
    {
        //获取下一星级的天赋
        int curStarLevel = 1;
        // Uses star 1 for unowned cards, otherwise owned stars plus CardStarShowAdd. The passive
        // is read at that level minus one. For example, 2 stars with offset 1 reads
        // PassiveSkillArr[2].
        if (ProxyUser.Instance.RecLogin.UserInfo.Cards.ContainsKey(_selectCardData.Id))
        {
            curStarLevel = ProxyUser.Instance.RecLogin.UserInfo.Cards[_selectCardData.Id] + _selectCardData.CardStarShowAdd;
        }

        PassiveSkillData passiveSkillData = DataManager.PassiveSkillData.GetObject(_selectCardData.PassiveSkillArr[curStarLevel - 1]);
        _manager.TianFuTipsPanel.OpenPanel(_selectCardInfo, passiveSkillData, curStarLevel,TianFuType.TianFu);
    }

    //觉醒
    public void Invoke_JueXing()
    {
        //获取下一星级的天赋
        int curStarLevel = _selectCardData.CardFragmentNumArr.Length + _selectCardData.CardStarShowAdd;
        PassiveSkillData passiveSkillData =
            DataManager.PassiveSkillData.GetObject(_selectCardData.MaxStarPassiveSkill);
        _manager.TianFuTipsPanel.OpenPanel(_selectCardInfo, passiveSkillData, curStarLevel, TianFuType.JueXing);
    }

    //爆衣属性
    public void Invoke_BaoYiAttribute()
    {
        //获取下一星级的天赋
        int curStarLevel = _selectCardData.CardFragmentNumArr.Length + _selectCardData.CardStarShowAdd;
        PassiveSkillData passiveSkillData = 
            DataManager.PassiveSkillData.GetObject(_selectCardData.BaoYiPassiveSkill);
        _manager.TianFuTipsPanel.OpenPanel(_selectCardInfo, passiveSkillData, curStarLevel, TianFuType.BaoYi);
    }

    /// <summary>
    /// Only shows the buttons; hiding them is done through SetDetailDisplay(true).
    /// </summary>
    public void SetRightBtns(bool active)
    {
        if (active)
        {
            RightBtnsPanel.SetActive(true);
        }
    }

    //是否有图鉴
    public void OnServerControl()
    {
        TuJianBtn.gameObject.SetActive(ProxyUser.Instance.RecServerControl.SwitchControl.CG > 0);
    }

    /// <summary>
    /// Asks the left list for the adjacent card (true for one direction, false for the other) and
    /// simulates a click on it, which changes the selection. A null result leaves the selection
    /// unchanged.
    /// </summary>
    public void Invoke_ChangeMemberL()
    {
        Card card = _manager.XiaKeLeftPanel.NextCard(true);
        if (card != null)
        {
            card.Invoke_Click();
        }
    }

    public void Invoke_ChangeMemberR()
    {
        Card card = _manager.XiaKeLeftPanel.NextCard(false);
        if (card != null)
        {
            card.Invoke_Click();
        }
    }
}
