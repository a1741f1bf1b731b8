/*
 * Lists the fashion entries of one item type (for example weapon or skin) for a single character
 * in a horizontal NGUI scroll view, and drives the equip, buy and trial buttons for whichever
 * entry is centered. SetData filters and sorts the entries, fills a reusable pool of item objects
 * and then sets a flag. The next Update clears that flag and centers a starting entry. Centering
 * fires OnCenterCallback, which stores the current item, refreshes the buttons and attribute
 * panel, and notifies the HudXiaKe manager. The button handlers rely on the equip state that
 * UpdateBtnDisplay computed for the centered item.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;

public class XiaKeFashionPanel:MonoBehaviour
{
    #region Variables
    public LANSALIXPanel LANSALIXPanel;
    public UILabel Title;
    public Transform DoTweenTrans;

    public UIScrollView ScrollView;
    public Transform ItemRoot;

    public GameObject NoHasCharTips;

    public UICenterOnChild UICenter;

    public UILabel LeftBtnLbl;

    public GameObject BtnRoot;
    public GameObject LeftBtn;
    public GameObject RightBtn;

    public GameObject SomethingFlag;
    public GameObject NothingFlag;

    public RedPoint RedPoint_ZhuLin;

    public GameObject QiHunBtn;

    private CardData _cardData;
    private ItemType _itemType;

    //限时时装活动是否开启
    private bool _xianShiHuoDongOpen = false;

    //时装选中状态相关
    //当前选中的时装Item
    private FashionItem _curFashionItem = null;
    //当前选中的并完成DoTween的时装Item
    private FashionItem _curFinishFashionItem = null;

    /// <summary>
    /// Active subset of the pool, in the same sorted order as _fashionDatas, so index i shows
    /// _fashionDatas[i].
    /// </summary>
    private List<FashionItem> _fashionItems = new List<FashionItem>();
    /// <summary>
    /// Pool of item objects, created once on the first SetData with entries and reused for every
    /// later character.
    /// </summary>
    private List<FashionItem> _allFashionItems = new List<FashionItem>();

    private HudXiaKe _manager;

    //是否已经load了武器按钮的格子
    private bool _init;

    /// <summary>
    /// Set by UpdateBtnDisplay for the centered item. Invoke_LeftBtn reads it to choose between
    /// equipping and buying.
    /// </summary>
    private FashionEquipType _fashionEquipType;

    private List<FashionData> _fashionDatas = new List<FashionData>();

    //是否选中装备启动时背包中的装备
    private bool _selectEquiped;

    //初始选中武器Id
    private int _initSelectFashionId = 0;

    /// <summary>
    /// Type given to OpenPanel. OnCenterCallback ignores centering while this differs from the
    /// _itemType set by SetData.
    /// </summary>
    private ItemType _openPanelItemType;
    #endregion
    #region Funcitons

    public ItemType ItemType
    {
        get { return _itemType; }
    }

    public FashionItem CurFashionItem
    {
        get { return _curFashionItem; }
    }

    public FashionItem CurFinishFashionItem
    {
        get { return _curFinishFashionItem; }
    }

    public int InitSelectFashionId
    {
        get { return _initSelectFashionId; }
    }

    /// <summary>
    /// Clears any requested starting entry, so the next selection falls back to the equipped or
    /// default fashion.
    /// </summary>
    public void Init1()
    {
        _initSelectFashionId = 0;
    }

    public void Init(HudXiaKe manager)
    {
        _manager = manager;

        UICenter.onCenter = new UICenterOnChild.OnCenterCallback(OnCenterCallback);
        UICenter.onFinished = new SpringPanel.OnFinished(OnCenterCompleteCallback);

        // The attribute panel stays hidden until UpdateLANSALIXPanelDisplay runs with a centered
        // item.
        LANSALIXPanel.gameObject.SetActive(false);

        _InitQiHunRedPoint();
    }

    /// <summary>
    /// Clearing the selection makes OnCenterCallback treat the next centered item as new, even if
    /// it is the same object as before.
    /// </summary>
    void OnDisable()
    {
        _curFashionItem = null;
        _curFinishFashionItem = null;
    }

    public void SetData(CardData cardData, ItemType itemType)
    {
        _cardData = cardData;
        _itemType = itemType;

        // The event flag is read once here and used later by UpdateBtnDisplay.
        _xianShiHuoDongOpen = FashionUtil.XianShiHuoDongOpen;

        _fashionDatas.Clear();

        var shenZhuangFashionDatas = DataManager.GetFashionDatas(_itemType);
        for (int i = 0; i < shenZhuangFashionDatas.Count; ++i)
        {
            if (shenZhuangFashionDatas[i].CharacterId == _cardData.Id)
            {
                // Entries with ItemId 0 are never listed.
                if (shenZhuangFashionDatas[i].ItemId == 0)
                    continue;

                _fashionDatas.Add(shenZhuangFashionDatas[i]);
            }
        }

        // With no entries, only the flags and title change. The method returns before the pool or
        // the deferred selection is touched.
        if (_fashionDatas.Count == 0)
        {
            SomethingFlag.SetActive(false);
            NothingFlag.SetActive(true);

            UpdateTitleDisplay();
            return;
        }
        else
        {
            SomethingFlag.SetActive(true);
            NothingFlag.SetActive(false);
        }

        if (!_init)
        {
            _allFashionItems.Clear();
            // The pool has ten slots, so only the first ten sorted entries ever get an item.
            for (int i = 0; i < 10; ++i)
            {
                GameObject gm = GameRunningData.Instance.Load(ResourceType.Hud + "/$Items/FashionItem", CacheResType.None) as GameObject;
                FashionItem item = GameObject.Instantiate(gm).GetComponent<FashionItem>();

                item.transform.parent = ItemRoot.transform;
                item.transform.localScale = Vector3.one;
                item.gameObject.SetActive(false);

                _allFashionItems.Add(item);
            }
            _init = true;
        }

        // Ordered by ShowLevelInXiaKe, then by Id.
        _fashionDatas.Sort(_CompareFunc);

        _fashionItems.Clear();
        for (int i = 0; i < _allFashionItems.Count; ++i)
        {
            if (i < _fashionDatas.Count)
            {
                _allFashionItems[i].transform.parent = ItemRoot.transform;
                _allFashionItems[i].transform.localScale = Vector3.one;

                _allFashionItems[i].Init(_manager, _fashionDatas[i], 1.4f, ScrollView);
                // Slot i sits at x = i*128, so the third entry is at 256.
                _allFashionItems[i].transform.localPosition = new Vector3(i * 128, 0f, 0f);
                _allFashionItems[i].gameObject.SetActive(true);

                _fashionItems.Add(_allFashionItems[i]);
            }
            else
            {
                _allFashionItems[i].gameObject.SetActive(false);
            }
        }

        // The selection is cleared and centering is deferred to Update. UpdateUI therefore runs
        // with no current item, and its button and attribute updates return early until
        // OnCenterCallback sets one.
        _curFashionItem = null;
        _selectEquiped = true;
        UpdateUI();

    }

    int _CompareFunc(FashionData lhs, FashionData rhs)
    {
        // Example: levels 2 and 1 give a positive result, so the level-1 entry comes first. At
        // equal levels, the lower Id comes first.
        if (lhs.ShowLevelInXiaKe != rhs.ShowLevelInXiaKe)
        {
            return lhs.ShowLevelInXiaKe - rhs.ShowLevelInXiaKe;
        }

        return lhs.Id - rhs.Id;
    }

    private void SelectInitEquip()
    {
        int fashionId = 0;
        // Priority: an explicitly requested id, then the currently equipped fashion, then the
        // default fashion for this character and type.
        if (_initSelectFashionId == 0)
        {
            fashionId = ProxyUser.Instance.GetCurrectFashionId(_cardData.Id, _itemType);
            if (fashionId == 0)
            {
                fashionId = FashionUtil.GetDefaultFashionId(_cardData.Id, _itemType);
            }
        }
        else
        {
            fashionId = _initSelectFashionId;
            // A requested id is used only once and then reset.
            _initSelectFashionId = 0;
        }


        // Falls back to the first entry. Update only calls this after a SetData that found at
        // least one entry, so index 0 exists.
        FashionItem item = _fashionItems[0];
        if (fashionId != 0)
        {
            for (int i = 0; i < _fashionItems.Count; ++i)
            {
                if (_fashionItems[i].Data.Id == fashionId)
                {
                    item = _fashionItems[i];
                    break;
                }
            }
        }

        // Items tagged earlier keep their GuideBtn. Only this item's id is set here.
        GuideBtn guideBtn = item.GetComponent<GuideBtn>();
        if (guideBtn == null)
        {
            guideBtn = item.gameObject.AddComponent<GuideBtn>();
        }
        guideBtn.GuideBtnId = 4104;

        // Selection actually happens through the onCenter callback registered in Init.
        CenterOnItem(item);
    }

    private void CenterOnItem(FashionItem item)
    {
        if (item != null)
        {
            UICenter.CenterOn(item.transform);
        }
    }

    void Update()
    {
        // Runs the starting selection once after each SetData that reaches its end.
        if (_selectEquiped)
        {
            SelectInitEquip();
            _selectEquiped = false;
        }
    }

    void _InitQiHunRedPoint()
    {
        if (RedPoint_ZhuLin != null)
        {
            // The red point shows only when the base check passes and the user has no weapon souls
            // at all.
            RedPoint_ZhuLin.OnUpdateUICallback = ((isPass) =>
            {
                if (isPass && ProxyUser.Instance.RecLogin.UserInfo.WeaponsSoul.Count == 0)
                {
                    return true;
                }

                return false;
            });

            RedPoint_ZhuLin.UpdateUI();
        }
    }

    public void Invoke_ZhuanShu()
    {
        // Opens the weapon forge view for this character and records HudXiaKe as the former hud.
        var hudFashionForg = HudManager.Instance.OpenHud(HudType.HudWeaponForg) as HudWeaponForg;
        hudFashionForg.SetData(_cardData.Id);

        HudMain.Instance.NestCommonPanel.formerHud = HudType.HudXiaKe;
    }

    private void UpdateUI()
    {
        RedPointManager.Instance.SetRedPoint(RedPoint_ZhuLin, RedPointType.注灵, _cardData.Id, 0);
        //更新标题
        UpdateTitleDisplay();

        //更新Item
        for (int i = 0; i < _fashionItems.Count; ++i)
        {
            // Each item is refreshed with its own data.
            _fashionItems[i].SetData(_fashionItems[i].Data, false, false);
        }

        //更新按钮文字显示与位置
        UpdateBtnDisplay();

        //更新功法面板
        UpdateLANSALIXPanelDisplay();

        //更新是否拥有角色提示
        UpdateHasCharTips();
    }

	//更新标题
    public void UpdateTitleDisplay()
    {
        Title.text = FashionUtil.GetFashionName(_itemType);
    }

    public bool NeedQiHun()
    {
        // Returns true only if a WeaponSoul template exists for the card, its Weapon string has at
        // least three colon-separated parts, the forge system is unlocked, and the user owns the
        // manager's selected card.
        var weaponSoulTemplate = Ex.GetObject(DataManager.WeaponSoul, _cardData.WeaponSoulId);
        if (weaponSoulTemplate == null)
        {
            return false;
        }

        // For example, "a:b:c" gives three parts and passes, while "a:b" returns false.
        string[] split = weaponSoulTemplate.Weapon.Split(':');
        if (split.Length < 3)
        {
            return false;
        }

        if (SystemUtil.IsUnlockSystem(SystemType.WeaponForg) && ProxyUser.Instance.RecLogin.UserInfo.Cards.ContainsKey(_manager.SelectCardInfo.CardId))
        {
            return true;
        }

        return false;
    }

	//更新按扭文字显示与位置
    public void UpdateBtnDisplay()
    {
        // The QiHun button is updated even when no item is centered.
        QiHunBtn.SetActive(NeedQiHun());

        if (_curFashionItem == null)
            return;

        _fashionEquipType = FashionUtil.GetFashionEquipType(_curFashionItem.Data, _itemType);

        //是否有左按钮
        if (_fashionEquipType == FashionEquipType.NoEquip && ((_curFashionItem.Data.FixedTimeGet == 1 && !_xianShiHuoDongOpen) || (_curFashionItem.Data.GetBySpecialPath > 0)))
        {
            // Unowned entries that are time-limited while the event is closed, or that come from a
            // special path, get no left button. The right button is centered, and the method
            // returns without changing the label.
            LeftBtn.SetActive(false);
            RightBtn.transform.localPosition = new Vector3(0, 0, 0);
            return;
        }
        else if (_itemType == ItemType.Weapon && _fashionEquipType == FashionEquipType.NoEquip)
        {
            // Other unowned weapons also hide the left button. Unlike the branch above, this one
            // falls through, so the label is still set to buy.
            LeftBtn.SetActive(false);
            RightBtn.transform.localPosition = new Vector3(0, 0, 0);
        }
        else
        {
            LeftBtn.SetActive(true);
            // With both buttons shown, they sit symmetrically: left at +80 and right at -80.
            LeftBtn.transform.localPosition = new Vector3(80, 0, 0);

            RightBtn.SetActive(true);
            RightBtn.transform.localPosition = new Vector3(-80, 0, 0);
        }

        //按钮显示文字与按钮功能
        if (_fashionEquipType == FashionEquipType.HasEquip)
        {
            LeftBtnLbl.text = "已装备";
        }
        else if (_fashionEquipType == FashionEquipType.CanEquip)
        {
            LeftBtnLbl.text = "装  备";
        }
        else if (_fashionEquipType == FashionEquipType.NoEquip)
        {
            LeftBtnLbl.text = "购  买";
        }
    }

	//更新功法面板
    public void UpdateLANSALIXPanelDisplay()
    {
        if (_curFashionItem == null)
            return;

        LANSALIXPanel.gameObject.SetActive(true);

        //获取出生潜力修炼得到的属性与时装本身属性的和
        Vector3 vTemp3 = Singleton<ProxyWeapon>.Instance.GetPolishGXFOfWeapons(_itemType, _curFashionItem.Data.Id);
        //获取装备强化获得的属性
        Vector3 vTemp = Singleton<ProxyWeapon>.Instance.GetForgGXFOfWeapons(_itemType, _curFashionItem.Data.Id);

        // Each stat is the entry's own value plus the polish and forge bonuses, each bonus
        // truncated to an int. For example, 100 + 20.6 + 5 shows 125.
        LANSALIXPanel.UpdateUI(_curFashionItem.Data.AddAttack + (int)vTemp3.x + (int)vTemp.x,
            _curFashionItem.Data.AddDefence + (int)vTemp3.y + (int)vTemp.y,
            _curFashionItem.Data.AddHealth + (int)vTemp3.z + (int)vTemp.z);
    }

	//更新是否拥有角色提示
	public void UpdateHasCharTips()
	{
        // A missing card entry or a count of 0 both count as not owning the character. The tip is
        // shown and the buttons are hidden.
        if (!ProxyUser.Instance.RecLogin.UserInfo.Cards.ContainsKey(_cardData.Id)
            || ProxyUser.Instance.RecLogin.UserInfo.Cards[_cardData.Id] == 0)
        {
            NoHasCharTips.SetActive(true);
            BtnRoot.SetActive(false);
        }
        else
        {
            NoHasCharTips.SetActive(false);
            BtnRoot.SetActive(true);
        }
	}

    //获得新武器回调
    public void OnGainFashion(int fashionId)
    {
        if (gameObject.activeSelf == false)
            return;

        for (int i = 0; i < _fashionItems.Count; ++i)
        {
            if (_fashionItems[i].Data.Id == fashionId)
            {
                // Only items whose Id matches the gained fashion are refreshed, but the buttons
                // are recomputed for the centered one.
                _fashionItems[i].SetData(_fashionItems[i].Data, false, false);
            }
        }
        UpdateBtnDisplay();
    }

    //装备武器回调
    public void OnEquipFashion(int fashionId)
    {
        if (gameObject.activeSelf == false)
            return;

        for (int i = 0; i < _fashionItems.Count; ++i)
        {
            // Every item is refreshed, not only fashionId.
            _fashionItems[i].SetData(_fashionItems[i].Data, false, false);
        }
        UpdateBtnDisplay();
    }

	//武将升级回调
    public void OnUpgradeStar()
    {
        if (gameObject.activeSelf == false)
            return;

        UpdateHasCharTips();
    }

    //选中角色Item回调
    public void OnSelectCardItem(CardData cardData)
    {
        if (gameObject.activeSelf == false)
            return;

        // Reloads the list for the new character, keeping the current item type.
        SetData(cardData, _itemType);
    }

    #region UI特效回调

    //时装中心项回调
    private void OnCenterCallback(GameObject centeredObject)
    {
        if (_openPanelItemType != _itemType)
        {
            return;
        }

        if (gameObject.activeSelf == false)
            return;

        if (centeredObject == null)
            return;

        FashionItem curTempItem = centeredObject.GetComponent<FashionItem>();
        // Re-centering the already current item does nothing.
        if (curTempItem.Equals(_curFashionItem))
        {
            return;
        }
        else
        {
            _curFashionItem = curTempItem;

            if (_itemType == ItemType.Weapon)
            {
                // The centered id is recorded in ConfigManager's test fields according to the item
                // type.
                ConfigManager.Instance.TestWeaponId = _curFashionItem.Data.Id;
            }
            else if (_itemType == ItemType.Skin)
            {
                ConfigManager.Instance.TestSkinId = _curFashionItem.Data.Id;
            }

            //更新按钮文字显示与位置
            UpdateBtnDisplay();

            //更新功法面板
            UpdateLANSALIXPanelDisplay();

            // The manager is told about each newly centered item and its type.
            _manager.OnCenterItem(_curFashionItem, _itemType);
        }
    }

    //缓动完成回调
    private void OnCenterCompleteCallback()
    {
        // Lags behind _curFashionItem until the spring movement finishes.
        _curFinishFashionItem = _curFashionItem;
    }
    #endregion

    #region 按钮回调
    public void Invoke_LeftBtn()
    {
        // Uses the state from the last UpdateBtnDisplay. HasEquip does nothing here.
        if (_fashionEquipType == FashionEquipType.CanEquip)
        {
            ProxyUser.Instance.ReqEquipFashion(_cardData.Id, _curFashionItem.Data.Id, _itemType);
        }
        else if (_fashionEquipType == FashionEquipType.NoEquip)
        {
            HudBuyFashion hudBuyFashion = HudManager.Instance.OpenHud(HudType.HudBuyFashion) as HudBuyFashion;
            if (hudBuyFashion != null)
            {
                hudBuyFashion.SetData(_curFashionItem.Data, _itemType);
            }
        }
    }

    public void Invoke_RightBtn()
    {
        // Trials are blocked while a guide is running.
        if (GuideManager.Instance.Guiding)
        {
            HudTips.Instance.PlayTip("教学引导不能试用", 1f, 0f);
            return;
        }

        // Trial setup runs in this order: record the hud to return to, set the character, set the
        // level and clear the room state, pick single-test mode, then load the Test scene.
        GameRunningData.Instance.BattleToMainHud = _manager.HudType;

        //进入试用武将关卡
        if (_cardData != null)
        {
            ConfigManager.Instance.TestCharacterId = _cardData.Id;
        }

        ConfigManager.Instance.TestLevel = -2;

        ProxyRoom.Instance.RoomState = null;

        GameRunningData.Instance.ClickBattleFightModeType = FightModeType.SingleTest;

        // If _cardData is null, the previously stored TestCharacterId is passed.
        HudLoading.Instance.ApplicationLoadLevel(SceneName.Test, false, true, ConfigManager.Instance.TestCharacterId, false);

        //添加时装试穿统计
        if (_cardData != null)
        {
            // A try-use statistic is counted only when a character is set.
            ProxyUser.Instance.UserStatistics.AddStatistics(UserStatisticsType.XiaKeTryUse, 1, 0, TaskAchieveType.Normal, false, null, string.Empty);
        }
    }

    #endregion

	//转换时装界面豆豆动画
    public void DoChangeFashionType()
    {
        // Slides the content from x = 500 to 0 over 0.3 seconds at constant speed.
        DoTweenTrans.localPosition = new Vector3(500, 0, 0);
        DoTweenTrans.DOLocalMoveX(0, 0.3f).SetEase(Ease.Linear);
    }

    //打开面板
    public void OpenPanel(ItemType itemType)
    {
        // Recorded before activation, so centering callbacks are accepted only while SetData uses
        // this same type.
        _openPanelItemType = itemType;
        gameObject.SetActive(true);
    }

    public void SetInitSelectFashionId(int fashionId)
    {
        // Consumed once by the next SelectInitEquip, then reset to 0.
        _initSelectFashionId = fashionId;
    }
    #endregion
}
