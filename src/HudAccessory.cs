/*
 * Drives the accessory screen. It has three tabbed grids (owned accessories in the bag, accessory
 * fragments, and accessories that can be advanced) plus the equipped-slot display, and keeps
 * instantiated item views in step with the data held by ProxyAccessoryUser. Tab clicks arrive
 * through the static MainButton.OnGroupButtonClick event and build each grid the first time it is
 * needed, padding it with placeholder cells. After that, broadcast handlers registered in
 * AddListener react to equip, unequip, exchange, sell, synthesis, smelt and renewal results. They
 * create, move or destroy item views keyed by id and recycle freed cells as placeholders. Most of
 * them finish with _UpdateUI, which redraws the summed bonuses and capacity labels.
 */
using UnityEngine;
using System.Collections.Generic;
using Broadcast;
using System;


public class HudAccessory : HudBase
{
    /// <summary>
    /// Root objects of the three tab pages; each OnButtonClick case activates exactly one of them
    /// and deactivates the other two.
    /// </summary>
    public GameObject AccessoryPanel;
    public GameObject FragmentPanel;
    public GameObject JingJiePanel;

    /// <summary>
    /// Parents of the item views. The two bag grid roots also carry the UIPanel and UIScrollView
    /// components that OnButtonClick resets, while EquipItemRoot holds the equipped views at the
    /// slot marker positions.
    /// </summary>
    public Transform BagAccessoryItemRoot;
    public Transform EquipItemRoot;
    public Transform BagFragmentItemRoot;

    public Transform BagJingJieItemRoot;
    /// <summary>
    /// Sub-panels opened by the button handlers and broadcast responses near the end of the class.
    /// </summary>
    public AccessorySynthesisPanel _AccessorySynthesisPanel;
    public AccessoryFragmentSellPanel _AccessoryFragmentSellPanel;
    public AccessorySuitPanel _AccessorySuitPanel;
    public AccessoryGongMing _AccessoryGongMing;
    public AccessoryJingJiePanel _AccessoryJingJiePanel;
    /// <summary>
    /// Capacity labels rewritten by _UpdateUI from the current view counts.
    /// </summary>
    public UILabel AccessoryRongLiang;
    public UILabel FragmentRongLiang;

    /// <summary>
    /// Synthesis effect object: shown by OnNewAccessory, hidden by Init and by the
    /// ACCESSORY_CLOSEHECHENG_SUCCESS broadcast.
    /// </summary>
    public GameObject FxHeCheng;


    /// <summary>
    /// Placeholder cells of each grid, one list per grid. LoadPackageItem and every handler that
    /// frees a cell add to them, and they are handed to Common.FindVaildPosFrombag when a new view
    /// needs a position.
    /// </summary>
    private List<NewItem> _accEmptyItemsList = new List<NewItem>();
    private List<NewItem> _fragEmptyItemsList = new List<NewItem>();
    private List<NewItem> _JingJieEmptyItemsList = new List<NewItem>();

    /// <summary>
    /// Live item views keyed by accessory InstanceID. An equipped accessory sits only in
    /// _EquipAccessoryDic, while a bag accessory that may be advanced has a view in both the bag
    /// and JingJie dictionaries.
    /// </summary>
    private Dictionary<int, AccessoryItem> _BagAccessoryDic = new Dictionary<int, AccessoryItem>();
    private Dictionary<int, AccessoryItem> _EquipAccessoryDic = new Dictionary<int, AccessoryItem>();
    private Dictionary<int, AccessoryItem> _JingJieAccessoryDic = new Dictionary<int, AccessoryItem>();


    /// <summary>
    /// Fragment views keyed by fragment item id rather than instance id, because fragments are
    /// stacked counts read from GetAccessoryFragmentData.
    /// </summary>
    private Dictionary<int, AccessoryItem> _FragmentDic = new Dictionary<int, AccessoryItem>();

    /// <summary>
    /// Seven bonus labels, indices 0 to 6, matched to the same indices of the list returned by
    /// CalculateAllAccessoryAdd in _UpdateUI.
    /// </summary>
    [SerializeField]
    public List<UILabel> TotalList;
    /// <summary>
    /// One slot marker per accessory type, indexed by AccessoryType minus 1. An equipped view is
    /// placed at its marker's local position and the marker is hidden; unequipping shows it again.
    /// </summary>
    [SerializeField]
    public List<AccessoryItem> AccessoryList;

    /// <summary>
    /// Tab buttons whose list index equals the integer value of HudAccessoryType, which SetData
    /// relies on to pick the selected tab.
    /// </summary>
    [SerializeField]
    public List<MainButton> _tabBtns;
    /// <summary>
    /// The four handlers released here are removed only by ReleaseSpecialListener, never by
    /// ReleaseListener. Dropping them before the HUD sets itself up again keeps each from being
    /// registered a second time. The synthesis panel and its effect start hidden, and SetData then
    /// selects the Accessory tab.
    /// </summary>
    public override void Init()
    {
        BroadcastMsg.Instance.ReleaseListener<List<int>, Dictionary<int, int>>(MSG_HUD.ACCESSORY_SMELT_SUCCESS.ToString(), OnSmeltAccessory);
        BroadcastMsg.Instance.ReleaseListener<List<int>, Dictionary<int, int>>(MSG_HUD.ACCESSORY_RENEWAL_SUCCESS.ToString(), OnRenewalAccessory);
        BroadcastMsg.Instance.ReleaseListener<int>(MSG_HUD.ACCESSORY_GET_SUCCESS.ToString(), OnNewAccessory);
        BroadcastMsg.Instance.ReleaseListener<int>(MSG_HUD.ACCESSORYFRAGMET_GET_SUCCESS.ToString(), OnNewAccessoryFragment);
        _AccessorySynthesisPanel.gameObject.SetActive(false);
        FxHeCheng.SetActive(false);
        base.Init();
        SetData(HudAccessoryType.Accessory);
    }

    /// <summary>
    /// Reacts to any group button, but only HudAccessory buttons switch tabs; ID is the tab index
    /// cast to HudAccessoryType.
    /// </summary>
    private void OnButtonClick(MainButton.MainButton_Type ButtonType, int ID)
    {
        if (ButtonType == MainButton.MainButton_Type.HudAccessory)
        {

            // The chosen tab is stored on the shared proxy so other code reading HudAccessoryType
            // sees the current page.
            Singleton<ProxyAccessoryUser>.Instance.HudAccessoryType = (HudAccessoryType)ID;
            switch (ID)
            {
                case (int)HudAccessoryType.Accessory:

                    // Both collections empty means this grid was never built. After any build the
                    // placeholder list holds at least one cell, because a grid always has 16 or
                    // more cells. With zero accessories, for example, 16 placeholders are made and
                    // this test stays false afterwards.
                    if (_BagAccessoryDic.Count == 0 && _accEmptyItemsList.Count == 0)
                    {
                        LoadAccessoryItems();
                    }
                    // Only the view dictionary is tested here, so with nothing equipped
                    // LoadEquipAccessoryItems runs on every Accessory click and returns at once on
                    // the empty list.
                    if (_EquipAccessoryDic.Count == 0)
                    {
                        LoadEquipAccessoryItems();
                    }
                    if (_FragmentDic.Count==0 && _fragEmptyItemsList.Count==0)
                    {
                        LoadFragmentItems();
                    }
                    // The Accessory tab also builds the JingJie grid, because the JingJie case
                    // below loads nothing itself.
                    if (_JingJieAccessoryDic.Count == 0 && _JingJieEmptyItemsList.Count == 0)
                    {
                        LoadAccessoryJingJieItems();
                    }
                    //整理背包
                    Common.AlignmentItems(_BagAccessoryDic,_accEmptyItemsList,BagAccessoryItemRoot);
                    Common.OrderAccessoryItems(_BagAccessoryDic,true);
                    // Moves the grid to y 131 and sets the panel clip offset to y -4.3. Together
                    // these scroll the grid back to its top before ResetPosition recalculates the
                    // scroll view; the x values are kept.
                    BagAccessoryItemRoot.transform.localPosition=new Vector3(BagAccessoryItemRoot.transform.localPosition.x,131f,0);
                    BagAccessoryItemRoot.GetComponent<UIPanel>().clipOffset=new Vector2(BagAccessoryItemRoot.GetComponent<UIPanel>().clipOffset.x,-4.3f);
                    BagAccessoryItemRoot.GetComponent<UIScrollView>().ResetPosition();

                    AccessoryPanel.gameObject.SetActive(true);
                    FragmentPanel.gameObject.SetActive(false);
                    JingJiePanel.gameObject.SetActive(false);
                    // Turns the advance mode off on equipped and JingJie views while the plain bag
                    // page is shown.
                    SetEquipCanJingJie(false);

                    // Tells listeners that any filter on the accessory list is cleared.
                    BroadcastMsg.Instance.Broadcast(MSG_HUD.ACCESSORY_UNFILTER_SUCCESS.ToString());
                    break;
                case (int)HudAccessoryType.Fragment:
                    if (_FragmentDic.Count == 0 && _fragEmptyItemsList.Count == 0)
                    {
                        LoadFragmentItems();
                    }
                    // Unlike the Accessory case, the scroll reset here runs before the fragments
                    // are aligned and sorted.
                    BagFragmentItemRoot.transform.localPosition = new Vector3(BagFragmentItemRoot.transform.localPosition.x,131f,0);
                    BagFragmentItemRoot.GetComponent<UIPanel>().clipOffset = new Vector2(BagFragmentItemRoot.GetComponent<UIPanel>().clipOffset.x, -4.3f);
                    BagFragmentItemRoot.GetComponent<UIScrollView>().ResetPosition();
                    //整理背包
                    Common.AlignmentItems(_FragmentDic, _fragEmptyItemsList, BagFragmentItemRoot);
                    Common.OrderAccessoryFragmentItems(_FragmentDic);
                    AccessoryPanel.gameObject.SetActive(false);
                    FragmentPanel.gameObject.SetActive(true);
                    JingJiePanel.gameObject.SetActive(false);
                    break;
                // Only realigns and sorts; the JingJie views and placeholders must already exist
                // from the Accessory case or from the event handlers.
                case (int)HudAccessoryType.JingJie:
                    Common.AlignmentItems(_JingJieAccessoryDic, _JingJieEmptyItemsList, BagJingJieItemRoot);
                    Common.OrderAccessoryItems(_JingJieAccessoryDic, true);
                    BagJingJieItemRoot.transform.localPosition = new Vector3(BagJingJieItemRoot.transform.localPosition.x, 131f, 0);
                    BagJingJieItemRoot.GetComponent<UIPanel>().clipOffset = new Vector2(BagJingJieItemRoot.GetComponent<UIPanel>().clipOffset.x, -4.3f);
                    BagJingJieItemRoot.GetComponent<UIScrollView>().ResetPosition();
        
                    AccessoryPanel.gameObject.SetActive(false);
                    FragmentPanel.gameObject.SetActive(false);
                    JingJiePanel.gameObject.SetActive(true);
                    // Puts equipped and JingJie views into advance mode for this page.
                    SetEquipCanJingJie(true);
                    break;
            }
        }
        // Runs for every group button click, including clicks on buttons of other types.
        _UpdateUI();
    }

    /// <summary>
    /// 添加引导的按钮
    /// </summary>
    /// <param name="Item"></param>
    public void AddGuideBtn(AccessoryItem Item, int guideBtnId)
    {
        // A null item is ignored. An existing GuideBtn component is reused, so repeated calls only
        // overwrite its id instead of stacking components.
        if (Item == null)
            return;

        GuideBtn _btn = Item.GetComponent<GuideBtn>();
        if (_btn == null)
            _btn = Item.gameObject.AddComponent<GuideBtn>();

        _btn.GuideBtnId = guideBtnId;
    }

    /// <summary>
    /// Hooks OnButtonClick to the static group-button event and initialises the tab buttons so that
    /// only the one at index (int)_type starts selected. This subscription is undone by the removal
    /// at the end of ReleaseListener.
    /// </summary>
    public void SetData(HudAccessoryType _type)
    {
        MainButton.OnGroupButtonClick += this.OnButtonClick;
        for (int i = 0; i < _tabBtns.Count; i++)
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

    }
    #region 监听
    /// <summary>
    /// Registers the broadcast handlers after the base class's own listeners. The AWAKEFXNOTIFY
    /// message goes straight to the JingJie panel rather than through this class.
    /// </summary>
    public override void AddListener()
    {
        base.AddListener();
        BroadcastMsg.Instance.AddListener<int>(MSG_HUD.ACCESSORY_EQUIP_SUCCESS.ToString(), OnEquipAccessory);
        BroadcastMsg.Instance.AddListener<int>(MSG_HUD.ACCESSORY_UNEQUIP_SUCCESS.ToString(), OnUnEquipAccessory);
        BroadcastMsg.Instance.AddListener<int, int>(MSG_HUD.ACCESSORY_EXCHANGE_SUCCESS.ToString(), OnExChangeAccessory);
        // GET_SUCCESS, FRAGMET_GET, SMELT and RENEWAL are also registered here, but are released
        // in Init and ReleaseSpecialListener instead of ReleaseListener.
        BroadcastMsg.Instance.AddListener<int>(MSG_HUD.ACCESSORY_GET_SUCCESS.ToString(), OnNewAccessory);
        BroadcastMsg.Instance.AddListener<Dictionary<int, int>, int>(MSG_HUD.ACCESSORY_SELL_SUCCESS.ToString(), OnFragmentSell);
        BroadcastMsg.Instance.AddListener<Dictionary<int, int>, int>(MSG_HUD.ACCESSORY_SELLPREVIEW_SUCCESS.ToString(), OnFragmentSellPreView);
        BroadcastMsg.Instance.AddListener<int>(MSG_HUD.ACCESSORY_SYNTHESIS_SUCCESS.ToString(), OnSynthesisAccessory);
        BroadcastMsg.Instance.AddListener<int>(MSG_HUD.ACCESSORYFRAGMET_GET_SUCCESS.ToString(), OnNewAccessoryFragment);
        BroadcastMsg.Instance.AddListener<List<int>, Dictionary<int, int>>(MSG_HUD.ACCESSORY_SMELT_SUCCESS.ToString(), OnSmeltAccessory);
        BroadcastMsg.Instance.AddListener<List<int>, Dictionary<int, int>>(MSG_HUD.ACCESSORY_RENEWAL_SUCCESS.ToString(), OnRenewalAccessory);
        BroadcastMsg.Instance.AddListener(MSG_HUD.ACCESSORY_SHOWSYNPANEL_SUCCESS.ToString(), OnShowSynthesisPanel);
        BroadcastMsg.Instance.AddListener(MSG_HUD.ACCESSORY_CLOSEHECHENG_SUCCESS.ToString(), OnCloseFxHeCheng);
        BroadcastMsg.Instance.AddListener(MSG_HUD.ACCESSORY_UPDATAZDL_SUCCESS.ToString(), _UpdateUI);
        
        
        BroadcastMsg.Instance.AddListener<int>(MSG_HUD.ACCESSORY_JINGJIE_SUCCESS.ToString(), OnJingJieNewAccessory);
        BroadcastMsg.Instance.AddListener(MSG_HUD.ACCESSORY_AWAKEFXNOTIFY_SUCCESS.ToString(), _AccessoryJingJiePanel.OnAwakeFxEndSuccess);
        BroadcastMsg.Instance.AddListener<int>(MSG_HUD.ACCESSORY_SELECTJINGJIE_SUCCESS.ToString(),OnAccessoryJingJieSelectSuccess);

    }

    /// <summary>
    /// Mirrors AddListener for every message except the four left to ReleaseSpecialListener. It
    /// also detaches the tab-click handler that SetData attached.
    /// </summary>
    public override void ReleaseListener()
    {
        base.ReleaseListener();
        BroadcastMsg.Instance.ReleaseListener<int>(MSG_HUD.ACCESSORY_EQUIP_SUCCESS.ToString(), OnEquipAccessory);
        BroadcastMsg.Instance.ReleaseListener<int>(MSG_HUD.ACCESSORY_UNEQUIP_SUCCESS.ToString(), OnUnEquipAccessory);
        BroadcastMsg.Instance.ReleaseListener<int, int>(MSG_HUD.ACCESSORY_EXCHANGE_SUCCESS.ToString(), OnExChangeAccessory);
        BroadcastMsg.Instance.ReleaseListener<Dictionary<int, int>, int>(MSG_HUD.ACCESSORY_SELL_SUCCESS.ToString(), OnFragmentSell);
        BroadcastMsg.Instance.ReleaseListener<Dictionary<int, int>, int>(MSG_HUD.ACCESSORY_SELLPREVIEW_SUCCESS.ToString(), OnFragmentSellPreView);
        BroadcastMsg.Instance.ReleaseListener<int>(MSG_HUD.ACCESSORY_SYNTHESIS_SUCCESS.ToString(), OnSynthesisAccessory);
        BroadcastMsg.Instance.ReleaseListener(MSG_HUD.ACCESSORY_SHOWSYNPANEL_SUCCESS.ToString(), OnShowSynthesisPanel);
        BroadcastMsg.Instance.ReleaseListener(MSG_HUD.ACCESSORY_CLOSEHECHENG_SUCCESS.ToString(), OnCloseFxHeCheng);
        BroadcastMsg.Instance.ReleaseListener(MSG_HUD.ACCESSORY_UPDATAZDL_SUCCESS.ToString(), _UpdateUI);
        
        
        BroadcastMsg.Instance.ReleaseListener<int>(MSG_HUD.ACCESSORY_JINGJIE_SUCCESS.ToString(), OnJingJieNewAccessory);
        BroadcastMsg.Instance.ReleaseListener(MSG_HUD.ACCESSORY_AWAKEFXNOTIFY_SUCCESS.ToString(), _AccessoryJingJiePanel.OnAwakeFxEndSuccess);
        BroadcastMsg.Instance.ReleaseListener<int>(MSG_HUD.ACCESSORY_SELECTJINGJIE_SUCCESS.ToString(), OnAccessoryJingJieSelectSuccess);
        
        MainButton.OnGroupButtonClick -= this.OnButtonClick;
    }
    /// <summary>
    /// Removes the four handlers that ReleaseListener keeps. It also removes, by name, three
    /// handlers belonging to _AccessoryFragmentSellPanel, which FragmentSell registers through that
    /// panel's AddListener.
    /// </summary>
    public override void ReleaseSpecialListener()
    {
        BroadcastMsg.Instance.ReleaseListener<List<int>, Dictionary<int, int>>(MSG_HUD.ACCESSORY_SMELT_SUCCESS.ToString(), OnSmeltAccessory);
        BroadcastMsg.Instance.ReleaseListener<List<int>, Dictionary<int, int>>(MSG_HUD.ACCESSORY_RENEWAL_SUCCESS.ToString(), OnRenewalAccessory);
        BroadcastMsg.Instance.ReleaseListener<int>(MSG_HUD.ACCESSORY_GET_SUCCESS.ToString(), OnNewAccessory);
        BroadcastMsg.Instance.ReleaseListener<int>(MSG_HUD.ACCESSORYFRAGMET_GET_SUCCESS.ToString(), OnNewAccessoryFragment);
        BroadcastMsg.Instance.ReleaseListener<int>(MSG_HUD.ACCESSORY_SYNTHESIS_SUCCESS.ToString(), _AccessoryFragmentSellPanel.OnSynthesisAccessory);
        BroadcastMsg.Instance.ReleaseListener(MSG_HUD.ACCESSORYFRAGMET_SELECT_SUCCESS.ToString(), _AccessoryFragmentSellPanel.PreViewSell);
        BroadcastMsg.Instance.ReleaseListener<int>(MSG_HUD.ACCESSORYFRAGMET_GET_SUCCESS.ToString(), _AccessoryFragmentSellPanel.OnNewAccessoryFragment);

    }
    #endregion

    #region LoadAccessoryItem

    /// <summary>
    /// Real items fill cells 0 to n-1 first; LoadPackageItem then adds placeholders from index n,
    /// so both must read the same proxy list.
    /// </summary>
    public void LoadAccessoryItems()
    {
        LoadBagAccessoryItems();
        LoadPackageItem(ItemType.Accessory, _accEmptyItemsList, BagAccessoryItemRoot);
    }

    /// <summary>
    /// Same two-step build for the advance grid, with the JingJie flag selecting the JingJie data
    /// in both count helpers.
    /// </summary>
    public void LoadAccessoryJingJieItems()
    {
        LoadBagAccessoryJingJieItems();
        LoadPackageItem(ItemType.Accessory, _JingJieEmptyItemsList, BagJingJieItemRoot, true);
    }

    /// <summary>
    /// Same two-step build for the fragment grid.
    /// </summary>
    public void LoadFragmentItems()
    {
        LoadFragmentAccessoryItems();
        LoadPackageItem(ItemType.AccessoryFragment, _fragEmptyItemsList, BagFragmentItemRoot);
    }

    /// <summary>
    /// Lays bag accessories out in a four-column grid, 74 units apart horizontally and 71 downward.
    /// Integer division picks the row, so item 5 lands at (74, -71), second column of the second
    /// row.
    /// </summary>
    public void LoadBagAccessoryItems()
    {
        List<AccessorySavaInfo> _list = Singleton<ProxyAccessoryUser>.Instance.GetBagAccessorysData();

        if (_list.Count == 0)
        {
            return;
        }
        for (int i = 0; i < _list.Count; i++)
        {
            AccessoryItem Item = NewOneAccessory(_list[i], new Vector3(i % 4 * 74, i / 4 * -71, 0));
            // Dictionary.Add throws on an existing key, so this must only run while
            // _BagAccessoryDic is empty, which the first-build test in OnButtonClick ensures.
            _BagAccessoryDic.Add(_list[i].InstanceID, Item);
        }
    }
    
    public void LoadBagAccessoryJingJieItems()
    {
        List<AccessorySavaInfo> _list = Singleton<ProxyAccessoryUser>.Instance.GetBagAccessorysJingJieData();
        
        if (_list.Count == 0)
        {
            return;
        }
        for (int i = 0; i < _list.Count; i++)
        {
            // Same grid formula, but the view is created in JingJie mode under BagJingJieItemRoot.
            AccessoryItem Item = NewOneAccessory(_list[i], new Vector3(i % 4 * 74, i / 4 * -71, 0),false,true);
            _JingJieAccessoryDic.Add(_list[i].InstanceID, Item);
        }
    }

    private AccessoryItem NewOneAccessory(AccessorySavaInfo _info, Vector3 _pos, bool isEquip = false,bool isJingJie = false)
    {
        // Builds one accessory view. isEquip takes precedence over isJingJie: equipped views use
        // the equip alignment at scale 1.3, while bag and JingJie views show only picture and
        // number at scale 1.15.
        AccessoryItem Item = Instantiate(PrefabLoader.Instance.NewAccessoryItemPrefab);
        if (isEquip)
        {
            Item.transform.parent = EquipItemRoot;
            Item.m_alignment= AlignMentType.AccessoryEquipItem;
            Item.transform.localScale=Vector3.one*1.3f;
        }
        else if(isJingJie)
        {
            Item.transform.parent = BagJingJieItemRoot;
            Item.m_alignment= AlignMentType.OnlyPicAndNum;
            Item.transform.localScale = Vector3.one * 1.15f;
        }
        else
        {
            Item.transform.parent = BagAccessoryItemRoot;
            Item.m_alignment= AlignMentType.OnlyPicAndNum;
            Item.transform.localScale = Vector3.one * 1.15f;
        }
        // Set after reparenting, so the position is local to whichever root was chosen above.
        Item.transform.localPosition = _pos;

        // The refine level shown is derived from the saved experience, truncated to int, for this
        // accessory id.
        Item.Init(_info, Singleton<ProxyAccessoryUser>.Instance.GetRefineLevelByExp((int)_info.CurExp,_info.AccessoryID),false,false,isJingJie);
        return Item;
    }

    /// <summary>
    /// Equipped views are not gridded. Each goes to the marker of its own type, so at most one view
    /// per type is expected here.
    /// </summary>
    public void LoadEquipAccessoryItems()
    {
        List<AccessorySavaInfo> _list = Singleton<ProxyAccessoryUser>.Instance.GetEquipAccessorysData();

        if (_list.Count == 0)
        {
            return;
        }
        for (int i = 0; i < _list.Count; i++)
        {
            AccessoryData _data = DataManager.GetAccessoryDataById(_list[i].AccessoryID);
            AccessoryItem Item = Instantiate(PrefabLoader.Instance.NewAccessoryItemPrefab);
            Item.m_alignment = AlignMentType.AccessoryEquipItem;
            Item.Init(_list[i], Singleton<ProxyAccessoryUser>.Instance.GetRefineLevelByExp((int)_list[i].CurExp, _list[i].AccessoryID), false, false, false);

            Item.transform.parent = EquipItemRoot;
            // AccessoryType values are used as 1-based indices into AccessoryList; type 1 maps to
            // element 0.
            Item.transform.localPosition = AccessoryList[(int)_data.AccessoryType - 1].transform.localPosition;
            AccessoryList[(int)_data.AccessoryType - 1].gameObject.SetActive(false);
            Item.transform.localScale = Vector3.one*1.3f;
            _EquipAccessoryDic.Add(_list[i].InstanceID, Item);
        }

    }

    /// <summary>
    /// Fragments are placed in the dictionary's enumeration order, using the same four-column
    /// formula with a manual counter.
    /// </summary>
    public void LoadFragmentAccessoryItems()
    {
        Dictionary<int, int> _dic = Singleton<ProxyAccessoryUser>.Instance.GetAccessoryFragmentData();

        int i = 0;
        foreach (KeyValuePair<int, int> var in _dic)
        {
            NewOneFragmentItem(var.Key, var.Value, new Vector3(i % 4 * 74, i / 4 * -71, 0));
            i++;
        }
    }

    /// <summary>
    /// Creates a fragment view showing item id and stack count, and records it under the item id.
    /// </summary>
    private void NewOneFragmentItem(int _itemId, int _num, Vector3 _pos)
    {
        AccessoryItem Item = Instantiate(PrefabLoader.Instance.NewAccessoryItemPrefab);
        Item.m_alignment = AlignMentType.OnlyPicAndNum;
        Item.Init(_itemId, _num, false);

        Item.transform.parent = BagFragmentItemRoot;
        Item.transform.localScale = Vector3.one * 1.15f;
        Item.transform.localPosition = _pos;
        _FragmentDic.Add(_itemId, Item);
    }


    /// <summary>
    /// Pads a grid from itemNum up to needNum with placeholder cells. With 10 items, cells 10 to 15
    /// become placeholders; with 17 items, cells 17 to 19 do, completing the fifth row.
    /// </summary>
    public void LoadPackageItem(ItemType _type, List<NewItem> _list, Transform _parent ,bool _isJingJie = false)
    {
        int itemNum = CalculationItemgNum(_type,_isJingJie);
        int needNum = CalculationNeedBagNum(_type, _isJingJie);

        for (int i = itemNum; i < needNum; i++)
        {
            Common.SetDefaultPackageItem(_list, _parent,new Vector3((i) % 4 * 74, (i) / 4 * -71, 0));
        }
    }
    /// <summary>
    /// 进阶按钮状态
    /// </summary>
    /// <param name="_isJj"></param>
    private void SetEquipCanJingJie(bool _isJj)
    {
        // Applies the flag to equipped and JingJie views only; bag views are never switched.
        foreach (var var in _EquipAccessoryDic)
        {
            var.Value.SetItemJingJie(_isJj);
        }
        foreach (var var in _JingJieAccessoryDic)
        {
            var.Value.SetItemJingJie(_isJj);
        }
    }
    #endregion


    /// <summary>
    /// 饰品背包需要的格子数量
    /// </summary>
    /// <param name="_type"></param>
    /// <returns></returns>
    private int CalculationNeedBagNum(ItemType _type,bool _isJingJie = false)
    {
        // isJingJie selects the JingJie data whatever _type is, and any type other than Accessory
        // without the flag counts fragments.
        int _count = 0;
        if (_type == ItemType.Accessory && !_isJingJie)
        {
            _count = Singleton<ProxyAccessoryUser>.Instance.GetBagAccessorysData().Count;
        }
        else if (_isJingJie)
        {
            _count = Singleton<ProxyAccessoryUser>.Instance.GetBagAccessorysJingJieData().Count;
        }
        else
        {
            _count = Singleton<ProxyAccessoryUser>.Instance.GetAccessoryFragmentData().Count;
        }

        // A grid never has fewer than 16 cells (four full rows). Above that the count is rounded
        // up to a whole row: 17 gives 17 / 4 * 4 + 4 = 20, while 20 stays 20.
        if (_count <= 16)
        {
            return 16;
        }
        else
        {
            if (_count % 4 != 0)
            {
                return _count / 4 * 4 + 4;
            }
            else
            {
                return _count;
            }
        }
    }


    /// <summary>
    /// Uses the same branch order as CalculationNeedBagNum, so LoadPackageItem pads exactly the gap
    /// between real items and grid size.
    /// </summary>
    private int CalculationItemgNum(ItemType _item, bool _isJingJie = false)
    {
        if (_item == ItemType.Accessory && !_isJingJie)
        {
            return Singleton<ProxyAccessoryUser>.Instance.GetBagAccessorysData().Count;
        }
        else if (_isJingJie)
        {
            return Singleton<ProxyAccessoryUser>.Instance.GetBagAccessorysJingJieData().Count;
        }
        else
        {
            return Singleton<ProxyAccessoryUser>.Instance.GetAccessoryFragmentData().Count;
        }
    }

    #region UIUpdateAndRedPoint
    #region UIUpdate

    private void _UpdateUI()
    {
        // The proxy returns the summed bonuses of the accessories as a list that must have at
        // least seven entries; each index feeds the label of the same index.
        List < float > _testList=Singleton<ProxyAccessoryUser>.Instance.CalculateAllAccessoryAdd();
        // The first three values are truncated to int and shortened by GetEasyNumStr; indices 3
        // and 6 are printed as raw floats.
        TotalList[0].text = "+" + Common.GetEasyNumStr((int)_testList[0]);
        TotalList[1].text = "+" + Common.GetEasyNumStr((int)_testList[1]);
        TotalList[2].text = "+" + Common.GetEasyNumStr((int)_testList[2]);
        TotalList[3].text = "+" + _testList[3];
        // Percent bonuses 4 and 5 hide their whole row (the label's parent) when exactly zero, and
        // otherwise show with a percent sign.
        if (_testList[4] == 0f)
        {
            TotalList[4].transform.parent.gameObject.SetActive(false);
        }
        else
        {
            TotalList[4].transform.parent.gameObject.SetActive(true);
            TotalList[4].text = "+" + _testList[4]+"%";
        }
        
        if (_testList[5] == 0f)
        {
            TotalList[5].transform.parent.gameObject.SetActive(false);
        }
        else
        {
            TotalList[5].transform.parent.gameObject.SetActive(true);
            TotalList[5].text = "+" + _testList[5]+"%";
        }

        TotalList[6].text = "+" + _testList[6];
        string _brown=Common.GetStandardUIColorPrefix(ColorUseType.BROWN_TEXT);
        string _green=Common.GetStandardUIColorPrefix(ColorUseType.GREEN_TEXT);
        // Capacity counts the views in each dictionary against a fixed 100. Equipped accessories
        // are not counted, and "[-]" ends the green colour span that the prefix opens.
        AccessoryRongLiang.text = _brown+"容量" + _green + _BagAccessoryDic.Count.ToString()+"[-]/100";
        FragmentRongLiang.text = _brown+"容量"+_green + _FragmentDic.Count.ToString()+"[-]/100";
    }


    #endregion

    #region 智能装备
    public void AutoEuip()
    {
        // With no bag accessories there is nothing to improve, so a tip is shown and nothing is
        // sent.
        if (_BagAccessoryDic.Count == 0)
        {
            HudTips.Instance.PlayTip("无饰品可以装备", 1f, 0, false, null);
            return;
        }

        // Candidates are bag ids followed by equipped ids. On a full tie the earlier entry wins,
        // so a bag accessory is kept over an equipped one of equal rank.
        List<int> _list = new List<int>(_BagAccessoryDic.Keys);
        List<int> _equipAccessoryId = new List<int>(_EquipAccessoryDic.Keys);
        _list.AddRange(_equipAccessoryId);

        Dictionary<AccessoryType, int> _maxDic = new Dictionary<AccessoryType, int>();
        for (int i = 0, count = _list.Count; i < count; i++)
        {
                AccessorySavaInfo _infoI = Singleton<ProxyAccessoryUser>.Instance.GetProxyUserSummaryData().AccessorysDic[_list[i]];
                AccessoryData _dataI = DataManager.GetAccessoryDataById(_infoI.AccessoryID);
                SuitType _suitTypeI = _dataI.SuitType;
                AccessoryLevel _accessoryLevelI = _dataI.AccessoryLevel;
                int _zdlI = Singleton<ProxyAccessoryUser>.Instance.CalculAccessoryZDL(_infoI);
                // Every later entry of this type is removed from _list in the inner loop, so no
                // later outer step meets this type again and Add never sees a duplicate key.
                _maxDic.Add(_dataI.AccessoryType, _infoI.InstanceID);

                for (int j = i + 1; j < count; j++)
                {
                    AccessorySavaInfo _infoJ = Singleton<ProxyAccessoryUser>.Instance.GetProxyUserSummaryData().AccessorysDic[_list[j]];
                    AccessoryData _dataJ = DataManager.GetAccessoryDataById(_infoJ.AccessoryID);
                    SuitType _suitTypeJ = _dataJ.SuitType;
                    AccessoryLevel _accessoryLevelJ = _dataJ.AccessoryLevel;
                    int _zdlJ = Singleton<ProxyAccessoryUser>.Instance.CalculAccessoryZDL(_infoJ);
                    // Example: bag ring with suit 2, level 1 against equipped ring with suit 2,
                    // level 3. Suits tie, level 1 is below 3, so the equipped ring becomes the
                    // maximum and is removed from the remaining candidates.
                    if (_suitTypeI < _suitTypeJ && _dataI.AccessoryType == _dataJ.AccessoryType)
                    {
                        _maxDic[_dataJ.AccessoryType] = _infoJ.InstanceID;
                        // The post-decrement keeps j on the element that shifted into the removed
                        // place, and count shrinks so the loop bound stays correct.
                        _list.RemoveAt(j--);
                        count--;

                        _suitTypeI = _suitTypeJ;
                        _accessoryLevelI = _accessoryLevelJ;
                        _zdlI = _zdlJ;
                    }
                    else if (_suitTypeI == _suitTypeJ && _accessoryLevelI < _accessoryLevelJ && _dataI.AccessoryType == _dataJ.AccessoryType)
                    {
                        _maxDic[_dataJ.AccessoryType] = _infoJ.InstanceID;
                        _list.RemoveAt(j--);
                        count--;

                        _suitTypeI = _suitTypeJ;
                        _accessoryLevelI = _accessoryLevelJ;
                        _zdlI = _zdlJ;
                    }
                    else if (_suitTypeI == _suitTypeJ && _accessoryLevelI == _accessoryLevelJ && _zdlI < _zdlJ && _dataI.AccessoryType == _dataJ.AccessoryType)
                    {
                        _maxDic[_dataJ.AccessoryType] = _infoJ.InstanceID;
                        _list.RemoveAt(j--);
                        count--;

                        _suitTypeI = _suitTypeJ;
                        _accessoryLevelI = _accessoryLevelJ;
                        _zdlI = _zdlJ;
                    }
                    else
                    {
                        // A same-type loser is dropped too, leaving the outer loop one entry per
                        // type.
                        if (_dataI.AccessoryType == _dataJ.AccessoryType)
                        {
                            _list.RemoveAt(j--);
                            count--;
                        }
                    }
                }
            }
            // Second phase: for each type's winner, counts it if already equipped; otherwise asks
            // the proxy to equip it, swapping out the equipped item of the same type when one
            // exists.
            int MaxCount = 0;
        foreach (KeyValuePair<AccessoryType, int> var in _maxDic)
        {
            if (Singleton<ProxyAccessoryUser>.Instance.GetProxyUserSummaryData().AccessorysDic[var.Value].IsEquipped)
            {
                MaxCount++;
                continue;
            }
            bool _isHas = false;
            int _exChangeId = -1;
            AccessoryType _type =DataManager.GetAccessoryDataById(Singleton<ProxyAccessoryUser>.Instance.GetProxyUserSummaryData().AccessorysDic[var.Value].AccessoryID).AccessoryType;
            List<AccessorySavaInfo> _list1 = Singleton<ProxyAccessoryUser>.Instance.GetEquipAccessorysData();
            // Scans all equipped accessories; if several share the type, the last one found is the
            // one exchanged.
            for (int i = 0; i < _list1.Count; i++)
            {
                if (DataManager.GetAccessoryDataById(_list1[i].AccessoryID).AccessoryType == _type)
                {
                    _isHas = true;
                    _exChangeId = _list1[i].InstanceID;
                }
            }
            if (_isHas)
            {
                Singleton<ProxyAccessoryUser>.Instance.EquipExChangeAccessory(_exChangeId, var.Value);
            }
            else
            {
                Singleton<ProxyAccessoryUser>.Instance.EquipAccessory(var.Value);
            }
        }

        // Only when every winner was already equipped has no request been sent, and the "already
        // best" tip is shown.
        if (MaxCount == _maxDic.Count)
        {
            HudTips.Instance.PlayTip("目前装备已是最佳装备", 1f, 0, false, null);
        }
    }

    #endregion

    #region SignalResponse

    /// <summary>
    /// Moves an accessory from the bag into its type slot. The bag cell's position must be read for
    /// the new placeholder before the bag view is destroyed and removed.
    /// </summary>
    private void OnEquipAccessory(int _id)
    {
        AccessoryType _type = DataManager.GetAccessoryDataById(Singleton<ProxyAccessoryUser>.Instance.GetProxyUserSummaryData().AccessorysDic[_id].AccessoryID).AccessoryType;
        
        Common.SetDefaultPackageItem(_accEmptyItemsList, BagAccessoryItemRoot, _BagAccessoryDic[_id].transform.localPosition);
        
        // Created at the slot marker of its type with isEquip true; the marker is hidden so the
        // two do not overlap.
        AccessoryItem item = NewOneAccessory(Singleton<ProxyAccessoryUser>.Instance.GetProxyUserSummaryData().AccessorysDic[_id], AccessoryList[(int)_type - 1].transform.localPosition, true);
        AccessoryList[(int)_type - 1].gameObject.SetActive(false);
        _EquipAccessoryDic.Add(_id, item);
        
        _EquipAccessoryDic[_id].RefreshAccessorySavaData(Singleton<ProxyAccessoryUser>.Instance.GetProxyUserSummaryData().AccessorysDic[_id]);
        Destroy(_BagAccessoryDic[_id].gameObject);
        _BagAccessoryDic.Remove(_id);
        
        // An equipped accessory leaves the advance grid too, and its cell becomes a placeholder
        // there.
        if (_JingJieAccessoryDic.ContainsKey(_id))
        {
            Common.SetDefaultPackageItem(_JingJieEmptyItemsList, BagJingJieItemRoot, _JingJieAccessoryDic[_id].transform.localPosition);
            
            Destroy(_JingJieAccessoryDic[_id].gameObject);
            _JingJieAccessoryDic.Remove(_id);
        }
        

        // After refreshing totals and playing the equip sound, shows tips when the proxy reports
        // that a suit or resonance condition now holds.
        _UpdateUI();
        AudioManager.PlaySound(AudioManager.AccessoryEquip, 0.1f, 1f);
        if (Singleton<ProxyAccessoryUser>.Instance.CheckSuiCondition(_id))
        {
            HudTips.Instance.PlayTip("套装效果已激活！", 1f, 0, false, null);
        }
        if (Singleton<ProxyAccessoryUser>.Instance.CheckGongMingCondition())
        {
            HudTips.Instance.PlayTip("共鸣效果已激活！", 1f, 0, false, null);
        }

        // Reports two counts to the seven-day statistics: all equipped accessories, and how many
        // have item quality of blue or above.
        List<AccessorySavaInfo> _infoList = Singleton<ProxyAccessoryUser>.Instance.GetEquipAccessorysData();
        int _pinzhi = _infoList.Count;
        int _LanCount = 0;
        ProxyUser.Instance.UserStatistics.AddSevenDayStatistics(SevenDayCeleType.EquipAccessoryCount, _pinzhi, false, true);
        for (int i = 0,max = _infoList.Count; i < max; i++)
        {
            AccessoryData _data = DataManager.GetAccessoryDataById(_infoList[i].AccessoryID);
            NewItemData _newData = DataManager.NewItemData.GetObject(_data.ItemId);
            if (_newData.ItemQuality >= (int)QUALITY_EMUM.QUALITY_BLUE)
            {
                _LanCount++;
            }
        }
        
        ProxyUser.Instance.UserStatistics.AddSevenDayStatistics(SevenDayCeleType.GetLanAccessoryCount, _LanCount, false, true);
    }

    /// <summary>
    /// Returns an equipped accessory to the bag. Its position comes from
    /// Common.FindVaildPosFrombag, given the bag's placeholder list and current count, and the slot
    /// marker of its type is shown again.
    /// </summary>
    private void OnUnEquipAccessory(int _id)
    {
        AccessoryType _type = DataManager.GetAccessoryDataById(Singleton<ProxyAccessoryUser>.Instance.GetProxyUserSummaryData().AccessorysDic[_id].AccessoryID).AccessoryType;

        AccessoryItem Item = NewOneAccessory(Singleton<ProxyAccessoryUser>.Instance.GetProxyUserSummaryData().AccessorysDic[_id], Common.FindVaildPosFrombag(_accEmptyItemsList, BagAccessoryItemRoot, _BagAccessoryDic.Count));

        _BagAccessoryDic.Add(_id, Item);
        AccessoryList[(int)_type - 1].gameObject.SetActive(true);

        _BagAccessoryDic[_id].RefreshAccessorySavaData(Singleton<ProxyAccessoryUser>.Instance.GetProxyUserSummaryData().AccessorysDic[_id]);
        //如果允许进阶进背包
        if (Singleton<ProxyAccessoryUser>.Instance.CheckAccessoryCanJingJie(Singleton<ProxyAccessoryUser>.Instance.GetProxyUserSummaryData().AccessorysDic[_id].AccessoryID))
        {
            // Only accessories the proxy allows to advance also get a view in the JingJie grid,
            // placed the same way.
            AccessoryItem _itemJingJie = NewOneAccessory(Singleton<ProxyAccessoryUser>.Instance.GetProxyUserSummaryData().AccessorysDic[_id], Common.FindVaildPosFrombag(_JingJieEmptyItemsList, BagJingJieItemRoot, _JingJieAccessoryDic.Count),false,true);
            _JingJieAccessoryDic.Add(_id, _itemJingJie);
            _JingJieAccessoryDic[_id].RefreshAccessorySavaData(Singleton<ProxyAccessoryUser>.Instance.GetProxyUserSummaryData().AccessorysDic[_id]);
        }
        
        // The equipped view is destroyed last, after the bag and JingJie views have been built
        // from the same saved data.
        Destroy(_EquipAccessoryDic[_id].gameObject);
        _EquipAccessoryDic.Remove(_id);

        _UpdateUI();

        AudioManager.PlaySound(AudioManager.AccessoryUnEquip, 0.1f, 1f);
    }

    /// <summary>
    /// Swaps equipped _downId for bag item _upId. The outgoing view takes the exact bag cell _upId
    /// occupied, so the bag grid needs no placeholder change.
    /// </summary>
    private void OnExChangeAccessory(int _downId, int _upId)
    {
        AccessoryItem Item = NewOneAccessory(Singleton<ProxyAccessoryUser>.Instance.GetProxyUserSummaryData().AccessorysDic[_downId], _BagAccessoryDic[_upId].transform.localPosition);
        _BagAccessoryDic.Add(_downId, Item);
        _BagAccessoryDic[_downId].RefreshAccessorySavaData(Singleton<ProxyAccessoryUser>.Instance.GetProxyUserSummaryData().AccessorysDic[_downId]);
        if (Singleton<ProxyAccessoryUser>.Instance.CheckAccessoryCanJingJie(Singleton<ProxyAccessoryUser>.Instance.GetProxyUserSummaryData().AccessorysDic[_downId].AccessoryID))
        {
            AccessoryItem _itemJingJie = NewOneAccessory(Singleton<ProxyAccessoryUser>.Instance.GetProxyUserSummaryData().AccessorysDic[_downId], Common.FindVaildPosFrombag(_JingJieEmptyItemsList, BagJingJieItemRoot, _JingJieAccessoryDic.Count),false,true);
            _JingJieAccessoryDic.Add(_downId, _itemJingJie);
            _JingJieAccessoryDic[_downId].RefreshAccessorySavaData(Singleton<ProxyAccessoryUser>.Instance.GetProxyUserSummaryData().AccessorysDic[_downId]);
        }
        
        // The old equipped view must be removed before _upId's view is added.
        Destroy(_EquipAccessoryDic[_downId].gameObject);
        _EquipAccessoryDic.Remove(_downId);

        AccessoryType _type = DataManager.GetAccessoryDataById(Singleton<ProxyAccessoryUser>.Instance.GetProxyUserSummaryData().AccessorysDic[_upId].AccessoryID).AccessoryType;
        // The new equipped view goes to the marker of _upId's type; the marker is not toggled
        // here.
        AccessoryItem _targetItem = NewOneAccessory(Singleton<ProxyAccessoryUser>.Instance.GetProxyUserSummaryData().AccessorysDic[_upId], AccessoryList[(int)_type - 1].transform.localPosition, true);
        _EquipAccessoryDic.Add(_upId, _targetItem);
        _EquipAccessoryDic[_upId].RefreshAccessorySavaData(Singleton<ProxyAccessoryUser>.Instance.GetProxyUserSummaryData().AccessorysDic[_upId]);
        Destroy(_BagAccessoryDic[_upId].gameObject);
        _BagAccessoryDic.Remove(_upId);
        
        // As in OnEquipAccessory, the incoming accessory leaves the JingJie grid and frees that
        // cell.
        if (_JingJieAccessoryDic.ContainsKey(_upId))
        {
            Common.SetDefaultPackageItem(_JingJieEmptyItemsList, BagJingJieItemRoot, _JingJieAccessoryDic[_upId].transform.localPosition);
            
            Destroy(_JingJieAccessoryDic[_upId].gameObject);
            _JingJieAccessoryDic.Remove(_upId);
        }

        _UpdateUI();
        AudioManager.PlaySound(AudioManager.AccessoryEquip, 0.1f, 1f);
        if (Singleton<ProxyAccessoryUser>.Instance.CheckSuiCondition(_upId))
        {
            HudTips.Instance.PlayTip("套装效果已激活！", 1f, 0, false, null);
        }
        if (Singleton<ProxyAccessoryUser>.Instance.CheckGongMingCondition())
        {
            HudTips.Instance.PlayTip("共鸣效果已激活！", 1f, 0, false, null);
        }
    }

    /// <summary>
    /// Every fragment key in the sold dictionary is removed entirely and its cell becomes a
    /// placeholder; the counts in the dictionary are not used here. The sell panel then receives
    /// the same data to update itself.
    /// </summary>
    private void OnFragmentSell(Dictionary<int, int> _dic, int _wumuCount)
    {
        foreach (KeyValuePair<int, int> var in _dic)
        {
            Common.SetDefaultPackageItem(_fragEmptyItemsList, BagFragmentItemRoot,_FragmentDic[var.Key].transform.localPosition);
            Destroy(_FragmentDic[var.Key].gameObject);
            _FragmentDic.Remove(var.Key);
        }
        _AccessoryFragmentSellPanel.OnFragmentSell(_dic, _wumuCount);
        
        AudioManager.PlaySound(AudioManager.AccessoryFragmentSell, 0.1f, 1f);
    }

    private void OnFragmentSellPreView(Dictionary<int, int> _dic, int _wumuCount)
    {
        _AccessoryFragmentSellPanel.OnFragmentSellPreView(_dic, _wumuCount);
    }

    /// <summary>
    /// After synthesis the proxy's fragment data decides the view. A remaining positive count
    /// refreshes the stack, a missing key frees the cell, and a key with count zero or less leaves
    /// the view unchanged. _FragmentDic must already hold _id.
    /// </summary>
    private void OnSynthesisAccessory(int _id)
    {
        Dictionary<int, int> _dic = Singleton<ProxyAccessoryUser>.Instance.GetAccessoryFragmentData();
        if (_dic.ContainsKey(_id))
        {
            if (_dic[_id] > 0)
            {
                _FragmentDic[_id].Init(_id, _dic[_id], false);
            }
        }
        else
        {
            Common.SetDefaultPackageItem(_fragEmptyItemsList, BagFragmentItemRoot, _FragmentDic[_id].transform.localPosition);
            Destroy(_FragmentDic[_id].gameObject);
            _FragmentDic.Remove(_id);
        }
    }

    /// <summary>
    /// Rewinding the TweenAlpha before playing makes the panel fade in from the start each time,
    /// even if a previous fade finished.
    /// </summary>
    private void OnShowSynthesisPanel()
    {
        _AccessorySynthesisPanel.gameObject.SetActive(true);
        _AccessorySynthesisPanel.GetComponent<TweenAlpha>().ResetToBeginning();
        _AccessorySynthesisPanel.GetComponent<TweenAlpha>().PlayForward();
    }

    private void OnCloseFxHeCheng()
    {
        FxHeCheng.SetActive(false);
    }

    /// <summary>
    /// A newly obtained accessory gets a bag view and, if it may advance, a JingJie view. It then
    /// shows the synthesis effect and fills the synthesis panel with its data.
    /// </summary>
    private void OnNewAccessory(int _id)
    {
        AccessorySummaryData _data = Singleton<ProxyAccessoryUser>.Instance.GetProxyUserSummaryData();
        AccessoryItem Item = NewOneAccessory(_data.AccessorysDic[_id], Common.FindVaildPosFrombag(_accEmptyItemsList, BagAccessoryItemRoot, _BagAccessoryDic.Count));
        _BagAccessoryDic.Add(_id, Item);
        
        //如果允许进阶进背包
        if (Singleton<ProxyAccessoryUser>.Instance.CheckAccessoryCanJingJie(_data.AccessorysDic[_id].AccessoryID))
        {
            AccessoryItem _itemJingJie = NewOneAccessory(_data.AccessorysDic[_id], Common.FindVaildPosFrombag(_JingJieEmptyItemsList, BagJingJieItemRoot, _JingJieAccessoryDic.Count),false,true);
            _JingJieAccessoryDic.Add(_id, _itemJingJie);
        }


        FxHeCheng.SetActive(true);
        _AccessorySynthesisPanel.SetData(Singleton<ProxyAccessoryUser>.Instance.GetProxyUserSummaryData().AccessorysDic[_id]);

    }

    /// <summary>
    /// 装备新饰品进阶
    /// </summary>
    /// <param name="_id"></param>
    private void OnJingJieNewAccessory(int _id)
    {
        // Redraws the advanced accessory wherever it appears in the bag or equipped views. It
        // leaves the JingJie grid, and its cell there becomes a placeholder.
        AccessorySavaInfo _info = Singleton<ProxyAccessoryUser>.Instance.GetProxyUserSummaryData().AccessorysDic[_id];
        //背包
        if (_BagAccessoryDic.ContainsKey(_id))
        {
            _BagAccessoryDic[_id].Init(_info, Singleton<ProxyAccessoryUser>.Instance.GetRefineLevelByExp((int)_info.CurExp, _info.AccessoryID),false,false,false);
        }
        //装备
        if (_EquipAccessoryDic.ContainsKey(_id))
        {
            _EquipAccessoryDic[_id].Init(_info, Singleton<ProxyAccessoryUser>.Instance.GetRefineLevelByExp((int)_info.CurExp, _info.AccessoryID),false,false,false);
        }
        //进阶
        if (_JingJieAccessoryDic.ContainsKey(_id))
        {
            Common.SetDefaultPackageItem(_JingJieEmptyItemsList, BagJingJieItemRoot, _JingJieAccessoryDic[_id].transform.localPosition);
            Destroy(_JingJieAccessoryDic[_id].gameObject);
            _JingJieAccessoryDic.Remove(_id);
        }
    }

    private void OnNewAccessoryFragment(int _id)
    {
        if (_FragmentDic.ContainsKey(_id))
        {
            // An existing stack only has its count updated from AccessoryFragmentsDic, cast to
            // int. A new fragment gets a view at a free cell found from the fragment placeholders.
            _FragmentDic[_id].Init(_id, (int)Singleton<ProxyAccessoryUser>.Instance.GetProxyUserSummaryData().AccessoryFragmentsDic[_id], false);
        }
        else
        {
            NewOneFragmentItem(_id, Singleton<ProxyAccessoryUser>.Instance.GetAccessoryFragmentData()[_id], Common.FindVaildPosFrombag(_fragEmptyItemsList, BagFragmentItemRoot, _FragmentDic.Count));
        }
    }

    /// <summary>
    /// Each smelted id must be in _BagAccessoryDic. Its cell becomes a placeholder and the view is
    /// destroyed; the same happens in the JingJie grid when present.
    /// </summary>
    private void OnSmeltAccessory(List<int> _list, Dictionary<int, int> _dic)
    {
        for (int i = 0; i < _list.Count; i++)
        {
            Common.SetDefaultPackageItem(_accEmptyItemsList, BagAccessoryItemRoot,_BagAccessoryDic[_list[i]].transform.localPosition);
            Destroy(_BagAccessoryDic[_list[i]].gameObject);
            _BagAccessoryDic.Remove(_list[i]);
            
            if (_JingJieAccessoryDic.ContainsKey(_list[i]))
            {
                Common.SetDefaultPackageItem(_JingJieEmptyItemsList, BagJingJieItemRoot, _JingJieAccessoryDic[_list[i]].transform.localPosition);
            
                Destroy(_JingJieAccessoryDic[_list[i]].gameObject);
                _JingJieAccessoryDic.Remove(_list[i]);
            }
            
        }
    }

    /// <summary>
    /// Re-initialises the bag view, and the JingJie view if any, of each renewed accessory from the
    /// refreshed save data. Each id must be in the bag dictionary.
    /// </summary>
    private void OnRenewalAccessory(List<int> _list, Dictionary<int, int> _dic)
    {
        for (int i = 0; i < _list.Count; i++)
        {
            AccessorySavaInfo _data = Singleton<ProxyAccessoryUser>.Instance.GetProxyUserSummaryData().AccessorysDic[_list[i]];
            _BagAccessoryDic[_list[i]].Init(_data, Singleton<ProxyAccessoryUser>.Instance.GetRefineLevelByExp((int)_data.CurExp, _data.AccessoryID),false,false,false);
            
            if (_JingJieAccessoryDic.ContainsKey(_list[i]))
            {
                _JingJieAccessoryDic[_list[i]].Init(_data,Singleton<ProxyAccessoryUser>.Instance.GetRefineLevelByExp((int)_data.CurExp,_data.AccessoryID),false,false,false);
            }
        }
    }
    #endregion

    #region 其他
    //打开碎片出售界面
    public void FragmentSell()
    {
        // Removing the panel's listeners before adding them again leaves exactly one registration
        // however often the panel is opened.
        _AccessoryFragmentSellPanel.gameObject.SetActive(true);
        _AccessoryFragmentSellPanel.SetData();
        _AccessoryFragmentSellPanel.ReleaseListener();
        _AccessoryFragmentSellPanel.AddListener();
    }

    //打开套装界面
    public void Suit()
    {
       // Opens the suit panel only when CheckSuitCondition passes; otherwise shows a tip.
       if (!CheckSuitCondition())
        {
            HudTips.Instance.PlayTip("套装条件未达成" , 1f, 0, false, null);
            return;
        }
        _AccessorySuitPanel.gameObject.SetActive(true); 
        _AccessorySuitPanel.SetData();

    }

    /// <summary>
    /// 检测套装条件是否达成
    /// </summary>
    /// <returns></returns>
    private bool CheckSuitCondition()
    {
        // Groups equipped accessory types under their suit type.
        List<AccessorySavaInfo> _list = Singleton<ProxyAccessoryUser>.Instance.GetEquipAccessorysData();
        Dictionary<SuitType, List<AccessoryType>> _dic = new Dictionary<SuitType, List<AccessoryType>>();
        for (int i = 0; i < _list.Count; i++)
        {
            AccessoryData _data = DataManager.GetAccessoryDataById(_list[i].AccessoryID);
            if (_dic.ContainsKey(_data.SuitType))
            {
                _dic[_data.SuitType].Add(_data.AccessoryType);
            }
            else
            {
                List<AccessoryType> _accList = new List<AccessoryType>();
                _accList.Add(_data.AccessoryType);
                _dic.Add(_data.SuitType, _accList);
            }
        }


        // Returns true as soon as any suit group has one or more entries, that is whenever at
        // least one accessory is equipped; with nothing equipped it returns false.
        foreach (KeyValuePair<SuitType, List<AccessoryType>> var in _dic)
        {
            if (var.Value.Count >= 1)
            {
                return true;
            }
        }
        return false;
    }

    //打开共鸣界面
    public void GongMin()
    {
        // Resonance needs six equipped accessories; with fewer, a tip explains the requirement and
        // the panel stays closed.
        if (Singleton<ProxyAccessoryUser>.Instance.GetEquipAccessorysData().Count < 6)
        {
            HudTips.Instance.PlayTip("装备6件饰品即可激活共鸣", 1f, 0, false, null);
            return;
        }
        _AccessoryGongMing.gameObject.SetActive(true);
        // The resonance panel is always opened on the JingLian view.
        _AccessoryGongMing.SetData(MartialType.JingLian);
    }

    public void Recovery()
    {
        // Opens the recovery HUD. When it is a nested HUD, this HUD's type is stored as the one to
        // return to.
        HudAccessoryRecovery _rec = HudManager.Instance.OpenHud(HudType.HudAccessoryRecovery,false,null,true,string.Empty) as HudAccessoryRecovery;

        if (_rec.HudLevelType == HudLevelType.Nest)
        {
            HudMain.Instance.NestCommonPanel.formerHud = this.HudType;
        }
    }
    #endregion
    #endregion


    /// <summary>
    /// 交换位置
    /// </summary>
    /// <param name="_list">List of accessory ids</param>
    /// <param name="_maxDic"></param>
    /// <param name="countI">Loop count</param>
    /// <param name="_suitTypeI"></param>
    /// <param name="_accessoryLevelI"></param>
    /// <param name="zdlI"></param>
    /// <param name="j">For loop var J</param>
    /// <param name="_infoJ"></param>
    /// <param name="_dataJ"></param>
    /// <param name="_suitTypeJ"></param>
    /// <param name="_accessoryLevelJ"></param>
    /// <param name="zdlJ"></param>
    private static void SwapAccessoryItems(List<int> _list, Dictionary<AccessoryType, int> _maxDic
      , ref int countI, ref SuitType _suitTypeI, ref AccessoryLevel _accessoryLevelI, ref int zdlI
      , ref int j, AccessorySavaInfo _infoJ, AccessoryData _dataJ, SuitType _suitTypeJ, AccessoryLevel _accessoryLevelJ, int zdlJ)
    {
        // Performs the same steps as each winning branch in AutoEuip. Its ref parameters let it
        // change the caller's loop index, loop bound and current-best values: with j at 3 and
        // countI at 6, both become 2 and 5 after removal.
        _maxDic[_dataJ.AccessoryType] = _infoJ.InstanceID;
        _list.RemoveAt(j--);
        countI--;

        _suitTypeI = _suitTypeJ;
        _accessoryLevelI = _accessoryLevelJ;
        zdlI = zdlJ;
    }

    public void OnAccessoryJingJieSelectSuccess(int _id)
    {
        // Opens the advance panel for the accessory id chosen through the
        // ACCESSORY_SELECTJINGJIE_SUCCESS broadcast.
        _AccessoryJingJiePanel.gameObject.SetActive(true);
        _AccessoryJingJiePanel.SetData(_id);
    }
}
