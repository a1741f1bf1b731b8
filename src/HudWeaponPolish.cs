/*
 * Shows one weapon fashion item's polishing state and lets the player polish it, compound it from
 * fragments, swap in WanNeng fragments, or jump to ways of getting materials. AddListener hooks
 * tab clicks and the WeaponsPolish broadcast. Init builds the item view and resets effects, and
 * SetData stores the _fashionData that every later method reads, so Init and SetData must run
 * before UpdateUI or any Invoke_ method. UpdateUI reads the owned polish level from
 * UserInfo.WeaponsDic and the bag counts, then redraws stats, materials and fragment progress.
 * Invoke_PoLish and Invoke_HeCheng check requirements in order and, if fragments alone fall short,
 * route through WeaponTipsPanel with themselves as the retry callback.
 */
using System.Collections.Generic;
using Broadcast;
using DG.Tweening;
using UnityEngine;

public class HudWeaponPolish : HudGoodsGetPathBase
{
    public Transform PanelRoot;
    public GameObject ItemRoot;
    public UIGrid CaiLiaoRoot;

    /// <summary>
    /// Hidden in the inspector because Init instantiates it from a prefab when nothing is assigned.
    /// </summary>
    [HideInInspector]
    public FashionItem FashionItem;

    public UILabel Level;
    public UILabel Level2;

    public UILabel TitleLbl;

    /// <summary>
    /// Cur labels show the stats at the owned polish level. Next labels show the stats one level
    /// up, or "--" when no further level is available.
    /// </summary>
    public UILabel CurAttackProperty, NextAttackProperty;
    public UILabel CurDefanseProperty, NextDefanseProperty;
    public UILabel CurLifeProperty, NextLifeProperty;

    public UILabel CostPrice;
    /// <summary>
    /// The index in this list is the tab id: 0 is the polish panel and 1 is the get-path panel.
    /// SetData highlights the index equal to (int)_type, and OnButtonClick receives the same index
    /// as ID.
    /// </summary>
    [SerializeField]
    public List<MainButton> _tabBtns;

    public GameObject PolishPanel;
    public GameObject GetPanel;
    public WeaponTipsPanel WeaponTipsPanel;
    public GoodsPathRightPanel EquipDiaRightPanel;
    public UISlider Slider;
    public UILabel FragmentJdLbl;
    public Transform PathRoot;

    public UI2DSprite HeChengBtn; //炼制按钮
    /// <summary>
    /// Hint shown until the WeaponPolishBtn preference key exists. The first press of the polish
    /// button sets that key.
    /// </summary>
    public GameObject Finger;

    /// <summary>
    /// Hidden in Init and re-activated and replayed by OnPolish each time a polish succeeds.
    /// </summary>
    [SerializeField]
    public List<Animation> FxList;

    public Animator PolishFx;

    [SerializeField]
    public  List<int> YangChengIds;
    public UIGrid YangChengRoot;
    private List<NewItem> YangChengList = new List<NewItem>();
    private FashionData _fashionData;
    private ItemType _fashionType;
    /// <summary>
    /// Both material views are created lazily in UpdateUI under CaiLiaoRoot, and only once the
    /// weapon is owned.
    /// </summary>
    private NewItem _itemFrag;
    private NewItem _itemDishi;
    /// <summary>
    /// Passed to HudGoodsGetPath when Invoke_PoLish opens it for a missing material.
    /// </summary>
    private HudType _SourceHud;
    /// <summary>
    /// The extra "exchange with WanNeng fragments" entry in the right panel, created once by
    /// UpdateSpacielGoods.
    /// </summary>
    private GoodsGetItemBase itemGoodsPath;

    /// <summary>
    /// MainButton.OnGroupButtonClick is a static event and holds a reference to this instance, so
    /// every AddListener must be matched by ReleaseListener.
    /// </summary>
    public override void AddListener()
    {
        base.AddListener();
        MainButton.OnGroupButtonClick += OnButtonClick;
        BroadcastMsg.Instance.AddListener(MSG_HUD.WeaponsPolish.ToString(), OnPolish);
        BroadcastMsg.Instance.AddListener(MSG_HUD.Weapons_Polish_SUCCESS.ToString(), OnPolishFx);
    }

    public override void ReleaseListener()
    {
        base.ReleaseListener();
        MainButton.OnGroupButtonClick -= OnButtonClick;
        BroadcastMsg.Instance.ReleaseListener(MSG_HUD.WeaponsPolish.ToString(), OnPolish);
        BroadcastMsg.Instance.ReleaseListener(MSG_HUD.Weapons_Polish_SUCCESS.ToString(), OnPolishFx);
    }

    /// <summary>
    /// Creates FashionItem only when it is unset, so a reopened panel reuses it. Then it pops
    /// PanelRoot from zero to full scale over 0.2 seconds with OutBack easing. The effects start
    /// hidden so that OnPolish can show and replay them.
    /// </summary>
    public override void Init()
    {
        base.Init();
        if (FashionItem == null)
        {
            FashionItem = (Instantiate(GameRunningData.Instance.Load(ResourceType.Hud.ToString() + "/$Items/FashionItem") as GameObject)).GetComponent<FashionItem>();
            FashionItem.transform.parent = ItemRoot.transform;
            FashionItem.transform.localPosition = Vector3.zero;
            FashionItem.transform.localScale = new Vector3(0.89f, 0.89f, 0.89f);
        }
        EquipDiaRightPanel.Init(this);
        PanelRoot.localScale = Vector3.zero;
        PanelRoot.DOScale(Vector3.one, 0.2f).SetEase(Ease.OutBack);
        for (int i = 0,iMax = FxList.Count;i<iMax; i++)
        {
            FxList[i].gameObject.SetActive(false);
        }
        PolishFx.gameObject.SetActive(false);
		// Finger stays visible until the preference key has been written by Invoke_PoLish.
		if (PlayerPrefsUtil.HasKey(PlayerPrefsEnum.WeaponPolishBtn.ToString(),false))
        {
            Finger.SetActive(false);
        }
        else
        {
            Finger.SetActive(true);
        }
    }

    /// <summary>
    /// Needs Init to have run first, because FashionItem is used here. The base class gets the
    /// weapon's fragment id with a count of 1, so the inherited get-path logic targets the
    /// fragment.
    /// </summary>
    public void SetData(FashionData data, ItemType itemType, PolishHudType _type = PolishHudType.Polish, HudType SourceHud = HudType.HudXiaKe)
    {
        _fashionData = data;
        _fashionType = itemType;
        FashionItem.Init(this, _fashionData, 1.4f);
        FashionItem.SetData(_fashionData, true);
        _SourceHud = SourceHud;
        for (int i = 0;i<_tabBtns.Count;i++)
        {
            if (i == (int)_type)
            {
                _tabBtns[i].Init(true);
            }
            else
            {
                _tabBtns[i].Init(false);
            }
        }
        base.SetData(_fashionData.WeaponFragmentId, 1, SourceHud);
    }

    /// <summary>
    /// Reacts only to WeaponPolish group buttons. Tab 0 is refused while the system is locked or
    /// the weapon is not owned: the highlight goes back to tab 1, a tip plays, and the panels are
    /// left as they were.
    /// </summary>
    public void OnButtonClick(MainButton.MainButton_Type ButtonType,int ID)
    {
        if (ButtonType == MainButton.MainButton_Type.WeaponPolish)
        {
            switch(ID)
            {
                case 0://神兵基础信息
                    //未解锁神兵系统
                    //未购买该神兵
                    if (!SystemUtil.IsUnlockSystem(SystemType.WeaponPolish))
                    {
                        _tabBtns[0].Set(false);
                        _tabBtns[1].Set(true);
                        SystemData _data = DataManager.GetSystemData(SystemType.WeaponPolish);
                        // The unlock level is split into two numbers. For example, UnlockLevel 25
                        // gives 25/10+1 = 3 and 25%10 = 5, so the tip reads "3-5".
                        HudTips.Instance.PlayTip("通过" + (_data.UnlockLevel / 10 + 1) + "-" + _data.UnlockLevel % 10 + "后解锁神兵锻造功能！", 1f);
                        return;
                    }
                    else
                    {
                        if (!FashionUtil.HasThisFashion(_fashionData, ItemType.Weapon)) 
                        {
                            _tabBtns[0].Set(false);
                            _tabBtns[1].Set(true);
                            HudTips.Instance.PlayTip("还未拥有该神兵", 1f);
                            return;
                        }
                    }
                    PolishPanel.SetActive(true);
                    GetPanel.SetActive(false);
                    break;

                case 1://获取途径
                    PolishPanel.SetActive(false);
                    GetPanel.SetActive(true);
                    break;
                default: break;
            }
        }
    }

    /// <summary>
    /// Stats, level and materials are filled only when the weapon is owned, because WeaponsDic is
    /// indexed by _fashionData.Id only in that branch. Fragment progress, button visibility and the
    /// material lists are refreshed in every case.
    /// </summary>
    public override void UpdateUI()
    {
        base.UpdateUI();
        FashionItem.CostItemDisplayRoot.SetActive(false);
        FashionItem.TipText.gameObject.SetActive(false);
        if (FashionUtil.HasThisFashion(_fashionData, ItemType.Weapon))
        {    
            NewItemData _fashionItemProto = Ex.GetObject(DataManager.NewItemData, _fashionData.ItemId);
            //神兵属性加载
            WeaponPolishingData WeaponFolishData_Cus = DataManager.GetWeaponPolishingDataByLevelAndQulity(ProxyUser.Instance.RecLogin.UserInfo.WeaponsDic[_fashionData.Id],_fashionItemProto.ItemQuality);
            WeaponPolishingData WeaponFolishData_Next = DataManager.GetWeaponPolishingDataByLevelAndQulity(ProxyUser.Instance.RecLogin.UserInfo.WeaponsDic[_fashionData.Id] + 1, _fashionItemProto.ItemQuality);
            //锻造等级加成
            CurAttackProperty.text = (_fashionData.AddAttack + ProxyAttr.GetAttrIntValue(WeaponFolishData_Cus.AddAttackAttr)).ToString();
            CurDefanseProperty.text = (_fashionData.AddDefence + ProxyAttr.GetAttrIntValue(WeaponFolishData_Cus.AddDefenceAttr)).ToString();
            CurLifeProperty.text = (_fashionData.AddHealth + ProxyAttr.GetAttrIntValue(WeaponFolishData_Cus.AddHealthAttr)).ToString();

            // A next level is shown only if a row exists for it and the owned level is still below
            // PolishingLevel. For example, with PolishingLevel 10 and owned level 10, the labels
            // show "--" and the cost is hidden.
            if (WeaponFolishData_Next != null && _fashionData.PolishingLevel > ProxyUser.Instance.RecLogin.UserInfo.WeaponsDic[_fashionData.Id])
            {
                NextAttackProperty.text = (ProxyAttr.GetAttrIntValue(WeaponFolishData_Next.AddAttackAttr) + _fashionData.AddAttack).ToString();
                NextDefanseProperty.text = (ProxyAttr.GetAttrIntValue(WeaponFolishData_Next.AddDefenceAttr) + _fashionData.AddDefence).ToString();
                NextLifeProperty.text = (ProxyAttr.GetAttrIntValue(WeaponFolishData_Next.AddHealthAttr) + _fashionData.AddHealth).ToString();
                CostPrice.gameObject.SetActive(true);
            }
            else
            {
                NextAttackProperty.text = "--";
                NextDefanseProperty.text = "--";
                NextLifeProperty.text = "--";
                CostPrice.gameObject.SetActive(false);
            }

            Level.text = "当前等级：" + ProxyUser.Instance.RecLogin.UserInfo.WeaponsDic[_fashionData.Id] + "级";
            Level2.text = "当前等级：" + ProxyUser.Instance.RecLogin.UserInfo.WeaponsDic[_fashionData.Id] + "级";
            // The coin cost comes from the current level's row. That is the same value
            // Invoke_PoLish checks before upgrading.
            CostPrice.text = WeaponFolishData_Cus.CoinConsume.ToString();

            //初始化材料
            if (_itemFrag == null)
            {
                _itemFrag = Instantiate<NewItem>(PrefabLoader.Instance.NewItemPrefab);
                _itemFrag.transform.parent = CaiLiaoRoot.transform;
                _itemFrag.m_alignment = AlignMentType.PolishCaiLiao;
                _itemFrag.transform.localScale = Vector3.one * 0.8f;
                _itemFrag.transform.localPosition = Vector3.zero;
            }
            // The last argument is the required amount, FragmentsNum from the current row, shown
            // next to the owned count.
            _itemFrag.Init(_fashionData.WeaponFragmentId, Common.GetItemNumber(_fashionData.WeaponFragmentId), false, true, false, WeaponFolishData_Cus.FragmentsNum);

            if (_itemDishi == null)
            {
                _itemDishi = Instantiate<NewItem>(PrefabLoader.Instance.NewItemPrefab);
                _itemDishi.transform.parent = CaiLiaoRoot.transform;
                _itemDishi.m_alignment = AlignMentType.PolishCaiLiao;
                _itemDishi.transform.localScale = Vector3.one * 0.8f;
                _itemDishi.transform.localPosition = Vector3.zero;
            }
            // Item 7002's required amount is PolishingNum. Invoke_PoLish checks the same id and
            // amount.
            _itemDishi.Init(7002, Common.GetItemNumber(7002), false, true, false, WeaponFolishData_Cus.PolishingNum);
            // Asks the grid to lay out the two material items again.
            CaiLiaoRoot.repositionNow = true;
        }
        
        //碎片进度加载
        if (ProxyUser.Instance.RecLogin.UserInfo.Bag.ContainsKey(_fashionData.WeaponFragmentId))
        {
            Slider.value = (int)ProxyUser.Instance.RecLogin.UserInfo.Bag[_fashionData.WeaponFragmentId] * 1f / _fashionData.FragmentNum;
            FragmentJdLbl.text = ProxyUser.Instance.RecLogin.UserInfo.Bag[_fashionData.WeaponFragmentId] + "/" + _fashionData.FragmentNum;
        }
        else
        {
            Slider.value = 0;
            FragmentJdLbl.text = "0/" + _fashionData.FragmentNum;
        }

        //神兵炼制
        if (!FashionUtil.HasThisFashion(_fashionData, ItemType.Weapon))
        {
            HeChengBtn.gameObject.SetActive(true);
            Slider.gameObject.SetActive(true);
            Level2.gameObject.SetActive(false);
        }
        else
        {
            HeChengBtn.gameObject.SetActive(false);
            Slider.gameObject.SetActive(false);
            Level2.gameObject.SetActive(true);
        }
        // The black tint matches Invoke_HeCheng, which returns without doing anything when
        // IsWeaponZhuanShu is true.
        if (FashionUtil.IsWeaponZhuanShu(_fashionData.Id))
        {
            SetSpritesColor(Color.black);
        }
        else
        {
            SetSpritesColor(Color.white);
        }
        //养成所得到的材料按钮
        if (YangChengList.Count == 0)
        {
            for (int i = 0,iMax = YangChengIds.Count; i < iMax; ++i)
            {
                NewItem _item = Instantiate<NewItem>(PrefabLoader.Instance.NewItemPrefab);
                _item.transform.parent = YangChengRoot.transform;
                _item.m_alignment = AlignMentType.OnlyPicAndNum;
                _item.transform.localScale = Vector3.one;
                _item.transform.localPosition = Vector3.zero;
                _item.Init(YangChengIds[i], Common.GetItemNumber(YangChengIds[i]), false, true);
                YangChengList.Add(_item);
            }
        }
        else
        {
            for (int i = 0,iMax = YangChengIds.Count; i < iMax; ++i)
            {
                YangChengList[i].Init(YangChengIds[i], Common.GetItemNumber(YangChengIds[i]), false, true);
            }
        }

        //更新锻造石不足没有时，获取途径按钮显示
        UpdateSpacielGoods();

        EquipDiaRightPanel.UpdateUI();
    }

    /// <summary>
    /// The entry is created and placed once, at y -144 inside the right panel's grid. The icon and
    /// click handler are reapplied on every call. Clearing onClick first leaves exactly one
    /// delegate.
    /// </summary>
    public void UpdateSpacielGoods()
    {
        GameObject goodsPathActor = GameRunningData.Instance.Load(ResourceType.Hud + "/$Items/GoodsGetItemSmall") as GameObject;

        if (itemGoodsPath == null)
        {
            itemGoodsPath = Instantiate(goodsPathActor).GetComponent<GoodsGetItemBase>();
            itemGoodsPath.transform.parent = EquipDiaRightPanel.Grid.transform;
            itemGoodsPath.transform.localScale = Vector3.one;
            itemGoodsPath.gameObject.name = goodsPathActor.name;
            itemGoodsPath.DragScrollView.scrollView = EquipDiaRightPanel.ScrollView;
            itemGoodsPath.gameObject.SetActive(true);
            itemGoodsPath.transform.localPosition = new Vector3(0, -144, 0);
            itemGoodsPath.TitleLbl.text = "用万能碎片兑换";
        }
        // The sprite is sized natively with a free aspect ratio, then switched to width-based so
        // the explicit size applies. It ends at 53x53.
        itemGoodsPath.IconSprite.keepAspectRatio = UIWidget.AspectRatioSource.Free;
        itemGoodsPath.IconSprite.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures + "/Hud/$HudIcon/HudWanNeng", false);
        itemGoodsPath.IconSprite.MakePixelPerfect();
        itemGoodsPath.IconSprite.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnWidth;            //这样iconSprite的宽高（width）才能动态改变
        itemGoodsPath.IconSprite.width = 60;
        itemGoodsPath.IconSprite.SetDimensions(53, 53);
        itemGoodsPath.GetComponent<UIEventTrigger>().onClick.Clear();
        itemGoodsPath.GetComponent<UIEventTrigger>().onClick.Add(new EventDelegate(() =>
        {
            // If not owned, the need is FragmentCompoundNum minus owned fragments: for example, 80
            // - 50 = 30. If owned, the need is 1. WeaponTipsPanel clamps values of 0 or below to
            // 1. UpdateUI is passed as the callback so this view refreshes after an exchange.
            int needNum = !FashionUtil.HasThisFashion(_fashionData, ItemType.Weapon) ? (_fashionData.FragmentCompoundNum - Common.GetItemNumber(_fashionData.WeaponFragmentId)) : 1;
            WeaponTipsPanel.OpenPanel(_fashionData.WeaponFragmentId, needNum,UpdateUI);
        }));
    }
    public void SetSpritesColor(Color color)
    {
        HeChengBtn.color = color;
    }
    /// <summary>
    /// The checks run in this order, and the first failure stops: max level, item 7002, item 2
    /// against CoinConsume, fragments plus WanNeng fragments, then player level. A short material
    /// opens HudGoodsGetPath for that item. A short coin or level plays a tip.
    /// </summary>
    public void Invoke_PoLish()
    {
		if (!PlayerPrefsUtil.HasKey(PlayerPrefsEnum.WeaponPolishBtn.ToString(),false))
        {
            PlayerPrefsUtil.SetInt(PlayerPrefsEnum.WeaponPolishBtn.ToString(), 1);
            Finger.SetActive(false);
        }
        NewItemData _fashionItemProto = Ex.GetObject(DataManager.NewItemData, _fashionData.ItemId);
        WeaponPolishingData WeaponFolishData_Cus = DataManager.GetWeaponPolishingDataByLevelAndQulity(ProxyUser.Instance.RecLogin.UserInfo.WeaponsDic[_fashionData.Id], _fashionItemProto.ItemQuality);
        // PolishingLevel is the cap. An owned level at or above it counts as maxed.
        if(_fashionData.PolishingLevel <= ProxyUser.Instance.RecLogin.UserInfo.WeaponsDic[_fashionData.Id])
        {
            HudTips.Instance.PlayTip("神兵已达到最大等级", 1f);
            return;
        }
        if(Common.GetItemNumber(7002) < WeaponFolishData_Cus.PolishingNum)
        {
            HudGoodsGetPath _hudPath = HudManager.Instance.OpenHud(HudType.HudGoodsGetPath) as HudGoodsGetPath;
            _hudPath.SetData(7002, 1, _SourceHud);
            return;
        }
        if (Common.GetItemNumber(2) < WeaponFolishData_Cus.CoinConsume)
        {
            HudTips.Instance.PlayTip("当前银币不足！", 1f);
            return;
        }
        // WanNeng fragments of the fragment's quality count toward FragmentsNum here. Only the
        // combined total has to reach it.
        if (Common.GetItemNumber(_fashionData.WeaponFragmentId) + Common.GetItemNumber(GetWanNengId(Ex.GetObject(DataManager.NewItemData, _fashionData.WeaponFragmentId).ItemQuality)) < WeaponFolishData_Cus.FragmentsNum)
        {
            HudGoodsGetPath _hudPath = HudManager.Instance.OpenHud(HudType.HudGoodsGetPath) as HudGoodsGetPath;
            _hudPath.SetData(_fashionData.WeaponFragmentId, 1, _SourceHud);
            return;
        }

        if(WeaponFolishData_Cus.PlayerLevel > ProxyUser.Instance.RecLogin.UserInfo.Lv)
        {
            HudTips.Instance.PlayTip("没有达到锻造所需等级！", 1f);
            return;
        }
        // Own fragments fall short but the combined total is enough. For example, need 20, own 12
        // and WanNeng 10 gives 22 >= 20, so the exchange panel opens for 8. Invoke_PoLish is its
        // callback, so the checks run again afterwards.
        if (Common.GetItemNumber(_fashionData.WeaponFragmentId) < WeaponFolishData_Cus.FragmentsNum && Common.GetItemNumber(_fashionData.WeaponFragmentId) + Common.GetItemNumber(GetWanNengId(Ex.GetObject(DataManager.NewItemData, _fashionData.WeaponFragmentId).ItemQuality)) >= WeaponFolishData_Cus.FragmentsNum)
        {
            WeaponTipsPanel.OpenPanel(_fashionData.WeaponFragmentId, WeaponFolishData_Cus.FragmentsNum - Common.GetItemNumber(_fashionData.WeaponFragmentId),Invoke_PoLish);
            return;
        }
        ProxyWeapon.Instance.UpGrade(_fashionData.Id);
    }

    /// <summary>
    /// First closes HudXiaKe or HudFashionShop if either is the current nested hud. Weapons then
    /// close this hud and open the lottery with a refreshed list. Skins close this hud and open
    /// HudHuoDong on its ChongZhi panel once it has loaded. Any other type only does the first
    /// step.
    /// </summary>
    public void Invoke_GoTo()
    {
        if (HudMain.Instance != null && HudMain.Instance.NestCommonPanel != null && HudMain.Instance.NestCommonPanel.CurHud != null)
        {
            if (HudMain.Instance.NestCommonPanel.CurHud.HudType == HudType.HudXiaKe)
            {
                HudManager.Instance.CloseHud(HudType.HudXiaKe);
            }
            else if (HudMain.Instance.NestCommonPanel.CurHud.HudType == HudType.HudFashionShop)
            {
                HudManager.Instance.CloseHud(HudType.HudFashionShop);
            }
        }
        switch (_fashionType)
            {
                case ItemType.Weapon:
                    HudManager.Instance.CloseHud(HudType, true); 
                    List<GiftBagData> lotteryList = ProxyUser.Instance.HandleRefreshWeaponLottery();
                    ProxyUser.Instance.OpenHudLotteryByWeaponAndRefresh(lotteryList);
                    break;
                case ItemType.Skin:
                    HudManager.Instance.CloseHud(HudType, true);
                    HudManager.Instance.OpenHudAsync(HudType.HudHuoDong, false, delegate(HudBase hud)
                    {
                        var hudHuoDong = hud as HudHuoDong;
                        hudHuoDong.OpenPanel(HuoDongType.ChongZhi);
                    });
                    break;
            }
    }
    

    /// <summary>
    /// Handles the WeaponsPolish broadcast. It tells other listeners to refresh, redraws with the
    /// new level, replays every effect, and adds 1 to each of three polish counters.
    /// </summary>
    public void OnPolish()
    {
        BroadcastMsg.Instance.Broadcast(MSG_HUD.Weapons_RefreshForg_SUCCESS.ToString());
        UpdateUI();
        for (int i = 0, iMax = FxList.Count; i < iMax; i++)
        {
            FxList[i].gameObject.SetActive(true);
            FxList[i].Play();
        }
        PolishFx.gameObject.SetActive(true);
        PolishFx.Play(0);
        ProxyUser.Instance.UserStatistics.AddSevenDayStatistics(SevenDayCeleType.WeaponPolishCount, 1, true);
        ProxyNewYear.Instance.AddStaticLeiJi(NewYearCeleType.WeaponPolishCount, 1);
        ProxyUser.Instance.UserStatistics.AddStatistics(UserStatisticsType.WeaponPolishCount, 1, 0, TaskAchieveType.Normal);
    }

    public void OnPolishFx()
    {
    }

    public override void Invoke_Close()
    {

        base.Invoke_Close();

    }

    /// <summary>
    /// Returns without a tip when the weapon is ZhuanShu or already owned. A combined shortfall
    /// plays a tip. If own fragments are short but WanNeng fragments cover the gap, the exchange
    /// panel opens with Invoke_HeCheng as the retry. Otherwise WeaponHeCheng is called with
    /// HeChengCallBack.
    /// </summary>
    public void Invoke_HeCheng()
    {
        if (FashionUtil.IsWeaponZhuanShu(_fashionData.Id))
        {
            return;
        }
        NewItemData _itemWantPIece = Ex.GetObject(DataManager.NewItemData, _fashionData.WeaponFragmentId);
        NewItemData _itemWanNeng = Ex.GetObject(DataManager.NewItemData, GetWanNengId(_itemWantPIece.ItemQuality));
        if (FashionUtil.HasThisFashion(_fashionData, ItemType.Weapon))
        {
            return;
        }
        if (Common.GetItemNumber(_fashionData.WeaponFragmentId) + Common.GetItemNumber(GetWanNengId(Ex.GetObject(DataManager.NewItemData, _fashionData.WeaponFragmentId).ItemQuality)) < _fashionData.FragmentCompoundNum)
        {
            HudTips.Instance.PlayTip(Ex.GetObject(DataManager.NewItemData, _fashionData.WeaponFragmentId).Name + "或" + _itemWanNeng.Name + "不足", 1f);
            return;
        }
        if (Common.GetItemNumber(_fashionData.WeaponFragmentId) < _fashionData.FragmentCompoundNum && Common.GetItemNumber(_fashionData.WeaponFragmentId) + Common.GetItemNumber(GetWanNengId(Ex.GetObject(DataManager.NewItemData, _fashionData.WeaponFragmentId).ItemQuality)) >= _fashionData.FragmentCompoundNum)
        {
            WeaponTipsPanel.OpenPanel(_fashionData.WeaponFragmentId, _fashionData.FragmentCompoundNum - Common.GetItemNumber(_fashionData.WeaponFragmentId),Invoke_HeCheng);
            return;
        }
        ProxyWeapon.Instance.WeaponHeCheng(_fashionData, HeChengCallBack);
    }

    /// <summary>
    /// Same refresh as OnPolish, without the effects or counters.
    /// </summary>
    public void HeChengCallBack()
    {
        BroadcastMsg.Instance.Broadcast(MSG_HUD.Weapons_RefreshForg_SUCCESS.ToString());
        UpdateUI();
    }

    /// <summary>
    /// Maps a quality value to its WanNeng fragment id. Any quality outside the four cases returns
    /// 0. WeaponTipsPanel uses the same mapping.
    /// </summary>
    private int GetWanNengId(int _type)
    {
        QUALITY_EMUM quality = (QUALITY_EMUM)_type;
        int wanNengId = 0;
        switch (quality)
        {
            case QUALITY_EMUM.QUALITY_GREEN:
                wanNengId = 7007;
                break;
            case QUALITY_EMUM.QUALITY_BLUE:
                wanNengId = 7008;
                break;
            case QUALITY_EMUM.QUALITY_PUREPLE:
                wanNengId = 7009;
                break;
            case QUALITY_EMUM.QUALITY_ORANGE:
                wanNengId = 7010;
                break;
            default:
                break;
        }
        return wanNengId;
    }
}
