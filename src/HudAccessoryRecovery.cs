/*
 * Runs the accessory recovery screen: a bag grid of accessory cells, a smelt tab and a renewal
 * tab, and an award grid that previews what comes back. Each selection message sends a preview
 * request through ProxyAccessoryUser, and the preview reply fills _AwardItems. The later success
 * reply destroys the chosen bag cells, plays break effects and animates those same award cells
 * with count labels. Broadcast handlers keep _BagAccessoryDic in step with equips, unequips,
 * exchanges and upgrades. On the renewal tab, accessories with no growth are hidden, and their ids
 * wait in _fiterAccessoryList until the smelt tab or an unfilter message rebuilds them.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class HudAccessoryRecovery : HudBase
{
    public Transform BagAccessoryItemRoot;
    public Transform FxPanel;
    public Transform AwardRoot;
    /// <summary>
    /// Visible bag cells keyed by accessory instance id. The smelt, renewal, equip and exchange
    /// handlers index it directly, so any id they receive must have a cell here or the indexer
    /// throws.
    /// </summary>
    Dictionary<int, AccessoryItem> _BagAccessoryDic = new Dictionary<int, AccessoryItem>();
    /// <summary>
    /// Placeholder cells for free grid slots; the Common helpers receive this list whenever a cell
    /// is removed or a new cell needs a position.
    /// </summary>
    private List<NewItem> _accEmptyItemsList = new List<NewItem>();
    public AccessorySelectPanel _AccessorySelectPanel;
    [SerializeField]
    public List<MainButton> _tabBtns;
    public GameObject SmeltPanel;
    public GameObject ReNewPanel;
	public UILabel TitleLabel;
	public UILabel AwardDesc;
	public UILabel GoldCost;
    public UI2DSprite HeadIcon;

    /// <summary>
    /// Instance ids gathered by the last Smelt, ReNew or preview call. The confirm callbacks read
    /// this field at confirm time, so they send whichever list was built most recently.
    /// </summary>
    List<int> _SelectList;
    /// <summary>
    /// True while tab ID 0 (smelt) is shown; PreViewRecovery uses it to choose which preview to
    /// request.
    /// </summary>
    bool isSmeltPanel = false;
    /// <summary>
    /// Sum of CoinNum over the accessories in the last renewal preview, which ReNew compares with
    /// the player's gold. Example: two selected accessories with CoinNum 50 and 30 give 80.
    /// </summary>
    int _goldCost;

    /// <summary>
    /// Award cells built by the latest preview; the success handlers animate these cells rather
    /// than building new ones.
    /// </summary>
    List<AccessoryItem> _AwardItems = new List<AccessoryItem>();

    /// <summary>
    /// Instance ids hidden from the grid on the renewal tab, plus ids just renewed. Their cells are
    /// destroyed, and UnFilterItems rebuilds them from summary data and then empties the list.
    /// </summary>
    List<int> _fiterAccessoryList = new List<int>();

    /// <summary>
    /// Drops the eight bag-sync handlers that ReleaseSpecialListener also drops, then calls
    /// base.Init, then selects the smelt tab through SetData.
    /// </summary>
    public override void Init()
    {
        Broadcast.BroadcastMsg.Instance.ReleaseListener<int>(MSG_HUD.ACCESSORY_GET_SUCCESS.ToString(), OnNewAccessory);
        Broadcast.BroadcastMsg.Instance.ReleaseListener<int>(MSG_HUD.ACCESSORY_EQUIP_SUCCESS.ToString(), OnEquipAccessory);
        Broadcast.BroadcastMsg.Instance.ReleaseListener<int>(MSG_HUD.ACCESSORY_UNEQUIP_SUCCESS.ToString(), OnUnEquipAccessory);
        Broadcast.BroadcastMsg.Instance.ReleaseListener<int, int>(MSG_HUD.ACCESSORY_EXCHANGE_SUCCESS.ToString(), OnExChangeAccessory);
        Broadcast.BroadcastMsg.Instance.ReleaseListener<int, int>(MSG_HUD.ACCESSORY_UPGRADE_LEVEL_SUCCESS.ToString(), OnUpgradeLevel);
        Broadcast.BroadcastMsg.Instance.ReleaseListener(MSG_HUD.ACCESSORY_UNFILTER_SUCCESS.ToString(), OnRreshBatItems);
        Broadcast.BroadcastMsg.Instance.ReleaseListener<int>(MSG_HUD.ACCESSORY_AWAKE_SUCCESS.ToString(), OnAwakeSuccess);
        Broadcast.BroadcastMsg.Instance.ReleaseListener<int>(MSG_HUD.ACCESSORY_JINGJIE_SUCCESS.ToString(), OnJingJieNewAccessory);
        base.Init();
        SetData(RecoveryType.Smelt);
    }

    /// <summary>
    /// Handles the recovery tab group. Either tab first clears selections, effects and award cells,
    /// shows the head icon and resets the bag scroll view, then applies its own filter.
    /// </summary>
    void OnButtonClick(MainButton.MainButton_Type ButtonType, int ID)
    {
        switch (ButtonType)
        {
            case MainButton.MainButton_Type.AccessoryRecovery:
                ClearAllSign();
                ClearFxObj();
                AwardRoot.DestroyAllChild();
                HeadIcon.gameObject.SetActive(true);
                BagAccessoryItemRoot.localPosition = new Vector3(81f, 113f, 0f);
                BagAccessoryItemRoot.GetComponent<UIPanel>().clipOffset = new Vector2(BagAccessoryItemRoot.GetComponent<UIPanel>().clipOffset.x, -4.6f);
                BagAccessoryItemRoot.GetComponent<UIScrollView>().ResetPosition();
                switch (ID)
                {
                    // Smelt tab: rebuilds every hidden accessory, then realigns and sorts the
                    // grid. On the first visit there are neither cells nor placeholders, so the
                    // grid is loaded from bag data and sorted again.
                    case 0:
                        GoldCost.gameObject.SetActive(false);
                        // Runs first so the rebuilt cells are already in _BagAccessoryDic when
                        // AlignmentItems and OrderAccessoryItems process it.
                        UnFilterItems(_BagAccessoryDic);
                        Common.AlignmentItems(_BagAccessoryDic, _accEmptyItemsList, BagAccessoryItemRoot);
                        Common.OrderAccessoryItems(_BagAccessoryDic, false);
                        SmeltPanel.SetActive(true);
                        ReNewPanel.SetActive(false);
                        TitleLabel.text = "熔炼返还";
                        // NGUI colour markup: each [RRGGBB] run ends at [-].
                        AwardDesc.text = "[634037]熔炼返还[-]" + "[A12828]" + "大量材料" + "[-]" + "[634037]" +  "和全部" + "[-]" + "[A12828]" + "养成资源" + "[-]";
                        isSmeltPanel = true;
                        if (_BagAccessoryDic.Count == 0 && _accEmptyItemsList.Count==0)
                        {
                            LoadAccessoryItems();
                            Common.OrderAccessoryItems(_BagAccessoryDic, false);
                        }
                        break;

                    // Renewal tab: hides accessories with no growth and leaves placeholders in
                    // their slots, then realigns and sorts the cells that remain.
                    case 1:
                        FilterItems(_BagAccessoryDic);
                        Common.AlignmentItems(_BagAccessoryDic, _accEmptyItemsList, BagAccessoryItemRoot);
                        Common.OrderAccessoryItems(_BagAccessoryDic, false);
                        SmeltPanel.SetActive(false);
                        ReNewPanel.SetActive(true);
                        TitleLabel.text = "重生返还";
                        AwardDesc.text = "[634037]重生返还[-]" + "[A12828]" + "原始饰品" + "[-]" + "[634037]" + "和全部" + "[-]" + "[A12828]" + "养成资源" + "[-]";
                        isSmeltPanel = false;
                        break;
                }
                break;
        }
    }

    /// <summary>
    /// Adds OnButtonClick to the static group click event on every call, and ReleaseListener
    /// removes one subscription. Only the tab whose index equals the enum's integer value is
    /// initialised as selected.
    /// </summary>
    public void SetData(RecoveryType _type)
    {
        MainButton.OnGroupButtonClick += OnButtonClick;
        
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

    /// <summary>
    /// Break effects spawned by the success handlers; ClearFxObj destroys them on a tab click or on
    /// the clear-effects message.
    /// </summary>
    List<GameObject> FxList = new List<GameObject>();

    void ClearFxObj()
    {
        for (int i = 0 ; i < FxList.Count ; i++)
        {
            Destroy(FxList[i].gameObject);
        }
        FxList.Clear();
    }

    /// <summary>
    /// Registers fourteen handlers. ReleaseListener removes only the six tied to results, previews,
    /// selection and effects. The other eight keep the bag in sync and stay registered until
    /// ReleaseSpecialListener or the next Init.
    /// </summary>
    public override void AddListener()
    {
        base.AddListener();
        Broadcast.BroadcastMsg.Instance.AddListener<List<int>,Dictionary<int,int>>(MSG_HUD.ACCESSORY_SMELT_SUCCESS.ToString(), OnSmeltAccessory);
        Broadcast.BroadcastMsg.Instance.AddListener<List<int>, Dictionary<int,int>>(MSG_HUD.ACCESSORY_RENEWAL_SUCCESS.ToString(), OnRenewalAccessory);
        Broadcast.BroadcastMsg.Instance.AddListener<int>(MSG_HUD.ACCESSORY_GET_SUCCESS.ToString(), OnNewAccessory);
        Broadcast.BroadcastMsg.Instance.AddListener<int>(MSG_HUD.ACCESSORY_EQUIP_SUCCESS.ToString(), OnEquipAccessory);
        Broadcast.BroadcastMsg.Instance.AddListener<int>(MSG_HUD.ACCESSORY_UNEQUIP_SUCCESS.ToString(), OnUnEquipAccessory);
        Broadcast.BroadcastMsg.Instance.AddListener<int, int>(MSG_HUD.ACCESSORY_EXCHANGE_SUCCESS.ToString(), OnExChangeAccessory);
        Broadcast.BroadcastMsg.Instance.AddListener<List<int>, Dictionary<int, int>>(MSG_HUD.ACCESSORY_SMELTPREVIEW_SUCCESS.ToString(), OnSmeltAccessoryPreView);
        Broadcast.BroadcastMsg.Instance.AddListener<List<int>, Dictionary<int, int>>(MSG_HUD.ACCESSORY_RENEWALPREVIEW_SUCCESS.ToString(), OnRenewalAccessoryPreView);
        Broadcast.BroadcastMsg.Instance.AddListener<int, int>(MSG_HUD.ACCESSORY_UPGRADE_LEVEL_SUCCESS.ToString(), OnUpgradeLevel);
        Broadcast.BroadcastMsg.Instance.AddListener<int>(MSG_HUD.ACCESSORY_AWAKE_SUCCESS.ToString(), OnAwakeSuccess);
        // Each selection message asks for a fresh preview of the current tab.
        Broadcast.BroadcastMsg.Instance.AddListener(MSG_HUD.ACCESSORY_SELECT_SUCCESS.ToString(), PreViewRecovery);
        Broadcast.BroadcastMsg.Instance.AddListener(MSG_HUD.ACCESSORY_UNFILTER_SUCCESS.ToString(), OnRreshBatItems);
        Broadcast.BroadcastMsg.Instance.AddListener(MSG_HUD.ACCESSORY_CLEARFXOBJ_SUCCESS.ToString(), ClearFxObj);
        Broadcast.BroadcastMsg.Instance.AddListener<int>(MSG_HUD.ACCESSORY_JINGJIE_SUCCESS.ToString(), OnJingJieNewAccessory);
    }

    public override void ReleaseListener()
    {
        base.ReleaseListener();
        Broadcast.BroadcastMsg.Instance.ReleaseListener<List<int>, Dictionary<int, int>>(MSG_HUD.ACCESSORY_SMELT_SUCCESS.ToString(), OnSmeltAccessory);
        Broadcast.BroadcastMsg.Instance.ReleaseListener<List<int>, Dictionary<int, int>>(MSG_HUD.ACCESSORY_RENEWAL_SUCCESS.ToString(), OnRenewalAccessory);
        Broadcast.BroadcastMsg.Instance.ReleaseListener<List<int>, Dictionary<int, int>>(MSG_HUD.ACCESSORY_SMELTPREVIEW_SUCCESS.ToString(), OnSmeltAccessoryPreView);
        Broadcast.BroadcastMsg.Instance.ReleaseListener<List<int>, Dictionary<int, int>>(MSG_HUD.ACCESSORY_RENEWALPREVIEW_SUCCESS.ToString(), OnRenewalAccessoryPreView);
        Broadcast.BroadcastMsg.Instance.ReleaseListener(MSG_HUD.ACCESSORY_SELECT_SUCCESS.ToString(), PreViewRecovery);
        Broadcast.BroadcastMsg.Instance.ReleaseListener(MSG_HUD.ACCESSORY_CLEARFXOBJ_SUCCESS.ToString(), ClearFxObj);
        MainButton.OnGroupButtonClick -= OnButtonClick;
    }

    /// <summary>
    /// Lays out placeholders first for the slots past the bag count, then one cell per bag
    /// accessory; both use the same four-column grid.
    /// </summary>
    public void LoadAccessoryItems()
    {
        LoadPackageItem();
        LoadBagAccessoryItems();
    }

    /// <summary>
    /// Ids come from _dic, but cells are removed from _BagAccessoryDic; every caller here passes
    /// _BagAccessoryDic. Each key must exist in the summary AccessorysDic, or the indexer throws.
    /// </summary>
    public void FilterItems(Dictionary<int, AccessoryItem> _dic)
    {


        foreach (KeyValuePair<int, AccessoryItem> item in _dic)
        {
            AccessorySavaInfo tmp = ProxyAccessoryUser.Instance.GetProxyUserSummaryData().AccessorysDic[item.Key];
            // An accessory is hidden only if it has no growth: exp truncated to int is 0, and
            // quench count, awake level and developed entries are all zero.
            if ((int)tmp.CurExp == 0 && tmp.QuenchCostNum == 0 && tmp.AwakeLevel == 0 && tmp.DevelopedConstDic.Count == 0)
            {
                _fiterAccessoryList.Add(item.Key);
            }

        }
        for (int i = 0; i < _fiterAccessoryList.Count; i++)
        {

            // The guard skips ids whose cells are already gone, such as ids hidden by an earlier
            // pass.
            if (_BagAccessoryDic.ContainsKey(_fiterAccessoryList[i]))
            {
                // The placeholder goes at the cell's position before the cell is destroyed,
                // because the position is read from the cell.
                Common.SetDefaultPackageItem(_accEmptyItemsList, BagAccessoryItemRoot, _BagAccessoryDic[_fiterAccessoryList[i]].transform.localPosition);
                Destroy(_BagAccessoryDic[_fiterAccessoryList[i]].gameObject);
                _BagAccessoryDic.Remove(_fiterAccessoryList[i]);
            }

        }
    }

    /// <summary>
    /// Rebuilds a cell for each hidden id from current summary data, then empties the hidden list.
    /// The position comes from Common.FindVaildPosFrombag, using the placeholders and the count of
    /// _BagAccessoryDic, which grows with each new cell. _dic itself is not read.
    /// </summary>
    public void UnFilterItems(Dictionary<int, AccessoryItem> _dic)
    {
        for (int i = 0; i < _fiterAccessoryList.Count; i++)
        {
            NewOneAccessory(ProxyAccessoryUser.Instance.GetProxyUserSummaryData().AccessorysDic[_fiterAccessoryList[i]], Common.FindVaildPosFrombag(_accEmptyItemsList, BagAccessoryItemRoot, _BagAccessoryDic.Count));
        }
        _fiterAccessoryList.Clear();
    }

    /// <summary>
    /// Places cells four per row, 74 apart horizontally and 71 down per row. Example: index 5 is
    /// column 1, row 1, so (74, -71, 0).
    /// </summary>
    public void LoadBagAccessoryItems()
    {
        List<AccessorySavaInfo> _tmp = ProxyAccessoryUser.Instance.GetBagAccessorysData();
        if (_tmp.Count == 0)
            return;
        for (int i = 0; i < _tmp.Count; i++)
        {
            NewOneAccessory(_tmp[i], new Vector3((i % 4) * 74, (i / 4) * -71, 0));
        }
    }

    /// <summary>
    /// Creates a cell under the bag root at _pos, scaled 1.15 with its red point hidden, and
    /// initialises it with the refine level derived from its exp. Dictionary.Add throws if the
    /// instance id already has a cell, so callers may only add accessories that are not shown yet.
    /// </summary>
    void NewOneAccessory(AccessorySavaInfo _info, Vector3 _pos)
    {
        AccessoryItem tmp = GameObject.Instantiate(PrefabLoader.Instance.NewAccessoryItemPrefab);
        tmp.m_alignment = AlignMentType.OnlyPicAndNum;
        tmp.transform.parent = BagAccessoryItemRoot;
        tmp.transform.localPosition = _pos;
        tmp.RedPoint.gameObject.SetActive(false);
        tmp.transform.localScale = Vector3.one * 1.15f;
        tmp.Init(_info, ProxyAccessoryUser.Instance.GetRefineLevelByExp((int)_info.CurExp, _info.AccessoryID), false, true);

        _BagAccessoryDic.Add(_info.InstanceID, tmp);
    }
    /// <summary>
    /// Returns true at the first entry whose configured AccessoryType equals _type; an empty list
    /// returns false.
    /// </summary>
    public bool CheckIsHadEquiped(List<AccessorySavaInfo> _tmp, AccessoryType _type)
    {
        for (int i = 0; i < _tmp.Count; i++)
        {
            if (DataManager.GetAccessoryDataById(_tmp[i].AccessoryID).AccessoryType == _type)
                return true;
        }
        return false;
    }
    /// <summary>
    /// Fills the slots from the bag count up to the grid size with placeholders. Example: 10
    /// accessories give a grid of 16, so placeholders go at indices 10 to 15; 17 accessories give
    /// 20, so placeholders go at indices 17 to 19.
    /// </summary>
    public void LoadPackageItem()
    {
        int accessoryCout = ProxyAccessoryUser.Instance.GetBagAccessorysData().Count;
        int Num = CalculationNeedBagNum();
        int needNum = Num - accessoryCout;
        for (int i = accessoryCout; i < Num; i++)
        {
            Common.SetDefaultPackageItem(_accEmptyItemsList, BagAccessoryItemRoot, new Vector3((i % 4) * 74, (i / 4) * -71, 0));
        }
        _UpdateUI();
    }

    /// <summary>
    /// Grid size is at least 16; above that, the count is rounded up to a multiple of four.
    /// Example: 17 gives (17/4)*4+4 = 20, 20 stays 20, and 3 gives 16.
    /// </summary>
    int CalculationNeedBagNum()
    {
        int accessoryCout = ProxyAccessoryUser.Instance.GetBagAccessorysData().Count;
        if (accessoryCout <= 16)
            return 16;
        if (accessoryCout % 4 != 0)
            return (accessoryCout / 4) * 4 + 4;
        else
            return accessoryCout;
    }

    void _UpdateUI()
    {

    }

    /// <summary>
    /// Unselects every flagged bag cell and hides its mark; unflagged cells are left alone.
    /// </summary>
    void ClearAllSign()
    {
        foreach (KeyValuePair<int, AccessoryItem> item in _BagAccessoryDic)
        {
            if (item.Value.IsSelectFlag == true)
            {
                item.Value.IsSelectFlag = false;
                item.Value.IsSelect.gameObject.SetActive(false);
            }
        }
    }
    /// <summary>
    /// Removes the eight bag-sync handlers that ReleaseListener leaves registered.
    /// </summary>
    public override void ReleaseSpecialListener()
    {
        base.ReleaseSpecialListener();
        Broadcast.BroadcastMsg.Instance.ReleaseListener<int>(MSG_HUD.ACCESSORY_GET_SUCCESS.ToString(), OnNewAccessory);
        Broadcast.BroadcastMsg.Instance.ReleaseListener<int>(MSG_HUD.ACCESSORY_EQUIP_SUCCESS.ToString(), OnEquipAccessory);
        Broadcast.BroadcastMsg.Instance.ReleaseListener<int>(MSG_HUD.ACCESSORY_UNEQUIP_SUCCESS.ToString(), OnUnEquipAccessory);
        Broadcast.BroadcastMsg.Instance.ReleaseListener<int, int>(MSG_HUD.ACCESSORY_EXCHANGE_SUCCESS.ToString(), OnExChangeAccessory);
        Broadcast.BroadcastMsg.Instance.ReleaseListener<int, int>(MSG_HUD.ACCESSORY_UPGRADE_LEVEL_SUCCESS.ToString(), OnUpgradeLevel);
        Broadcast.BroadcastMsg.Instance.ReleaseListener<int>(MSG_HUD.ACCESSORY_AWAKE_SUCCESS.ToString(), OnAwakeSuccess);
        Broadcast.BroadcastMsg.Instance.ReleaseListener(MSG_HUD.ACCESSORY_UNFILTER_SUCCESS.ToString(), OnRreshBatItems);
        Broadcast.BroadcastMsg.Instance.ReleaseListener<int>(MSG_HUD.ACCESSORY_JINGJIE_SUCCESS.ToString(), OnJingJieNewAccessory);
    }

    /// <summary>
    /// Shows the selection panel and hands it _BagAccessoryDic.
    /// </summary>
    public void AutoSelect()
    {
        _AccessorySelectPanel.gameObject.SetActive(true);
        _AccessorySelectPanel.SetData(_BagAccessoryDic);
    }

    /// <summary>
    /// Collects the flagged ids into _SelectList; with none flagged it shows a tip and stops. If
    /// any selected accessory's configured SuitType is above 2, the dialog uses the second text.
    /// Confirming calls SmeltAccessory, which sends the list with preview false.
    /// </summary>
    public void Smelt()
    {
        _SelectList = new List<int>();
        bool _havaSelected = false;
        foreach (KeyValuePair<int, AccessoryItem> item in _BagAccessoryDic)
        {
            if (item.Value.IsSelectFlag == true)
            {
                _SelectList.Add(item.Key);
                if ((int)DataManager.GetAccessoryDataById(ProxyAccessoryUser.Instance.GetProxyUserSummaryData().AccessorysDic[item.Key].AccessoryID).SuitType > 2)
                    _havaSelected = true;
            }
        }

        if (_SelectList.Count == 0)
        {
            HudTips.Instance.PlayTip("请选择一个或多个饰品", 1f, 0f, false, null);
            return;
        }
        if (_havaSelected == true)
        {
            HudDialog.Instance.ShowDialog(Protocol.HudDialogType.OkCancle, "是否熔炼选中的饰品？选中的饰品中含有高品质的饰品哦~", SmeltAccessory, null, "确定", "取消");
        }
        else
        {
            HudDialog.Instance.ShowDialog(Protocol.HudDialogType.OkCancle, "是否熔炼选中的饰品？", SmeltAccessory, null, "确定", "取消");
        }
    }

    void SmeltAccessory()
    {
        ProxyAccessoryUser.Instance.SmeltAccessory(_SelectList, false);
    }

    /// <summary>
    /// Works like Smelt, but also stops when _goldCost from the latest renewal preview exceeds the
    /// player's gold. Example: _goldCost 80 against 50 gold shows the shortage tip and no dialog.
    /// </summary>
    public void ReNew()
    {
        _SelectList = new List<int>();
        foreach (KeyValuePair<int, AccessoryItem> item in _BagAccessoryDic)
        {
            if (item.Value.IsSelectFlag == true)
            {
                _SelectList.Add(item.Key);
            }
        }

        if (_SelectList.Count == 0)
        {
            HudTips.Instance.PlayTip("请选择一个或多个饰品", 1f, 0f, false, null);
            return;
        }
        if (_goldCost > ProxyUser.Instance.RecLogin.UserInfo.Gold)
        {
            HudTips.Instance.PlayTip("剩余金砖不足", 1f, 0f, false, null);
            return;
        }
        HudDialog.Instance.ShowDialog(Protocol.HudDialogType.OkCancle, "是否重生选中的饰品？", ReNewalAccessory, null, "确定", "取消");
    }

    void ReNewalAccessory()
    {
        ProxyAccessoryUser.Instance.ReNewalAccessory(_SelectList, false);
    }

    /// <summary>
    /// Called on every selection message; the tab flag decides which preview request goes out.
    /// </summary>
    public void PreViewRecovery()
    {
        if (isSmeltPanel)
            PreViewSmelt();
        else
            PreViewRenew();
    }
    
    /// <summary>
    /// Sends the current selection with preview true, even when it is empty;
    /// OnSmeltAccessoryPreView shows the head icon again when its list is empty.
    /// </summary>
    public void PreViewSmelt()
    {
        _SelectList = new List<int>();
        foreach (KeyValuePair<int, AccessoryItem> item in _BagAccessoryDic)
        {
            if (item.Value.IsSelectFlag == true)
            {
                _SelectList.Add(item.Key);
            }
        }
        ProxyAccessoryUser.Instance.SmeltAccessory(_SelectList, true);
    }

    public void PreViewRenew()
    {
        _SelectList = new List<int>();
        foreach (KeyValuePair<int, AccessoryItem> item in _BagAccessoryDic)
        {
            if (item.Value.IsSelectFlag == true)
            {
                _SelectList.Add(item.Key);
            }
        }
        ProxyAccessoryUser.Instance.ReNewalAccessory(_SelectList, true);
    }

    /// <summary>
    /// For each smelted id, spawns a break effect at the cell's world position under FxPanel and
    /// puts a placeholder at the cell's local position. It then destroys the cell and drops it from
    /// the dictionary. Afterwards the award cells from the last preview pop in, each gets a
    /// "+count" label tinted by item quality and flashes through the material's _AddColor for 0.2
    /// s.
    /// </summary>
    void OnSmeltAccessory(List<int> _list, Dictionary<int ,int> _dic)
    {
        for (int i = 0 ; i < _list.Count ; i++)
        {
            var tmp = GameRunningData.Instance.Load("Hud/$Items/AccessoryPoSui2", CacheResType.None) as GameObject;
            var obj = GameObject.Instantiate(tmp);
            obj.transform.parent = FxPanel;
            obj.transform.position = _BagAccessoryDic[_list[i]].transform.position;
            obj.transform.localScale = Vector3.one * 0.7f;
            Common.SetDefaultPackageItem(_accEmptyItemsList, BagAccessoryItemRoot, _BagAccessoryDic[_list[i]].transform.localPosition);
            Destroy(_BagAccessoryDic[_list[i]].gameObject);
            _BagAccessoryDic.Remove(_list[i]);
            FxList.Add(obj);

        }

        bool havaOne = false;
        foreach (AccessoryItem item in _AwardItems)
        {
            var labelPrefab = GameRunningData.Instance.Load("Hud/$Items/AccessoryAwardLabel", CacheResType.None) as GameObject;
            UILabel _tmp = labelPrefab.GetComponent<UILabel>();
            var tmpLabel = GameObject.Instantiate(_tmp);
            // Only the first label's tween end is wired to DelAwards, so the award cells and their
            // labels are destroyed once.
            if (!havaOne)
            {
                tmpLabel.GetComponent<TweenPosition>().onFinished.Clear();
                tmpLabel.GetComponent<TweenPosition>().onFinished.Add(new EventDelegate(DelAwards));
                havaOne = true;
            }

            item.m_icon.transform.localScale = Vector3.zero;
            DG.Tweening.ShortcutExtensions.DOScale(item.m_icon.transform, Vector3.one, 0.3f).SetEase(Ease.OutBack);


            tmpLabel.text = "+" + item.ItemNum.ToString();
            tmpLabel.transform.parent = item.transform;
            tmpLabel.transform.localPosition = Vector3.zero;
            tmpLabel.transform.localScale = Vector3.one;
            tmpLabel.color = Common.GetQualityColor((QUALITY_EMUM)DataManager.NewItemData.GetObject(item.GetItemId()).ItemQuality);
            // The flash needs a dynamic material. The timer callback checks the captured icon
            // again, because the icon can be destroyed before the 0.2 s pass.
            if (item.m_icon.drawCall != null && item.m_icon.drawCall.dynamicMaterial != null)
            {
                item.m_icon.drawCall.dynamicMaterial.SetFloat("_AddColor", 1f);
                UI2DSprite _tmpIcon = item.m_icon;
                GameRunningData.Instance.Timer(0.2f, () =>
                {
                    if (_tmpIcon != null && _tmpIcon.drawCall != null)
                        _tmpIcon.drawCall.dynamicMaterial.SetFloat("_AddColor", 0f);
                }, false);
            }
        }
        AudioManager.PlaySound(AudioManager.AccessorySmelt, 0.1f);
    }

    /// <summary>
    /// Clears the award grid, including the labels parented to its cells, and shows the head icon
    /// again.
    /// </summary>
    void DelAwards()
    {
        AwardRoot.DestroyAllChild();
        HeadIcon.gameObject.SetActive(true);
    }

    /// <summary>
    /// Same flow as OnSmeltAccessory, with two differences. Each renewed id also goes into
    /// _fiterAccessoryList, so the smelt tab or the unfilter message rebuilds it from fresh data.
    /// The gold cost label is also hidden.
    /// </summary>
    void OnRenewalAccessory(List<int> _list, Dictionary<int, int> _dic)
    {
        for (int i = 0; i < _list.Count; i++)
        {
            _fiterAccessoryList.Add(_list[i]);
            var tmp = GameRunningData.Instance.Load("Hud/$Items/AccessoryPoSui2", CacheResType.None) as GameObject;
            var obj = GameObject.Instantiate(tmp);
            obj.transform.parent = FxPanel;
            obj.transform.position = _BagAccessoryDic[_list[i]].transform.position;
            obj.transform.localScale = Vector3.one * 0.7f;
            Common.SetDefaultPackageItem(_accEmptyItemsList, BagAccessoryItemRoot, _BagAccessoryDic[_list[i]].transform.localPosition);
            Destroy(_BagAccessoryDic[_list[i]].gameObject);
            _BagAccessoryDic.Remove(_list[i]);
            FxList.Add(obj);


        }
        bool havaOne = false;
        GoldCost.gameObject.SetActive(false);
        foreach (AccessoryItem item in _AwardItems)
        {
            var labelPrefab = GameRunningData.Instance.Load("Hud/$Items/AccessoryAwardLabel", CacheResType.None) as GameObject;
            UILabel _tmp = labelPrefab.GetComponent<UILabel>();
            var tmpLabel = GameObject.Instantiate(_tmp);
            if (!havaOne)
            {
                tmpLabel.GetComponent<TweenPosition>().onFinished.Clear();
                tmpLabel.GetComponent<TweenPosition>().onFinished.Add(new EventDelegate(DelAwards));
                havaOne = true;
            }
            item.m_icon.transform.localScale = Vector3.zero;
            DG.Tweening.ShortcutExtensions.DOScale(item.m_icon.transform, Vector3.one, 0.3f).SetEase(Ease.OutBack);
            tmpLabel.text = "+" + item.ItemNum.ToString();
            tmpLabel.transform.parent = item.transform;
            tmpLabel.transform.localPosition = Vector3.zero;
            tmpLabel.transform.localScale = Vector3.one;
            tmpLabel.color = Common.GetQualityColor((QUALITY_EMUM)DataManager.NewItemData.GetObject(item.GetItemId()).ItemQuality);
            if (item.m_icon.drawCall != null && item.m_icon.drawCall.dynamicMaterial != null)
            {
                item.m_icon.drawCall.dynamicMaterial.SetFloat("_AddColor", 1f);
                UI2DSprite _tmpIcon = item.m_icon;
                GameRunningData.Instance.Timer(0.2f, () =>
                {
                    if (_tmpIcon != null && _tmpIcon.drawCall != null)
                        _tmpIcon.drawCall.dynamicMaterial.SetFloat("_AddColor", 0f);
                }, false);
            }
        }
        AudioManager.PlaySound(AudioManager.AccessoryReborn, 0.1f);
    }

    /// <summary>
    /// Rebuilds the award grid from _dic, which maps item id to count, four per row, 101 apart and
    /// 85 down. Example: i = 5 goes to (101, -85, 0). The root position and clip offset are reset
    /// so each preview starts from the same scroll position. The head icon is hidden and comes back
    /// only when _list is empty.
    /// </summary>
    void OnSmeltAccessoryPreView(List<int> _list, Dictionary<int,int> _dic)
    {
        AwardRoot.DestroyAllChild();
        AwardRoot.localPosition = new Vector3(-339f, 15f, 0f);
        AwardRoot.GetComponent<UIPanel>().clipOffset = new Vector2(AwardRoot.GetComponent<UIPanel>().clipOffset.x, -65.2f);
        _AwardItems.Clear();
        HeadIcon.gameObject.SetActive(false);
        int i = 0;
        foreach (KeyValuePair<int,int> item in _dic)
        {
            AccessoryItem tmp = GameObject.Instantiate(PrefabLoader.Instance.NewAccessoryItemPrefab);
            tmp.m_alignment = AlignMentType.AccessoryShowItem;
            tmp.InitNormalItem(item.Key, item.Value);
            tmp.m_icon.transform.localScale = Vector3.zero;
            DG.Tweening.ShortcutExtensions.DOScale(tmp.m_icon.transform, Vector3.one, 0.3f).SetEase(Ease.OutBack);
            tmp.transform.parent = AwardRoot;
            tmp.transform.localScale = Vector3.one * 1.15f;
            tmp.transform.localPosition = new Vector3((i % 4) * 101,( i / 4) * -85,0);
            _AwardItems.Add(tmp);
            i++;
        }
        if (_list.Count == 0)
        {
            HeadIcon.gameObject.SetActive(true);
        }

    }

    /// <summary>
    /// Lists the resource rewards from _dic, then one cell per selected accessory for its
    /// configured item. The index i continues, so the originals follow the resources. _goldCost
    /// sums each selected accessory's CoinNum. Example: 3 resources and 2 accessories put the
    /// accessories at i = 3 and 4, that is (303, 0, 0) and (0, -85, 0).
    /// </summary>
    void OnRenewalAccessoryPreView(List<int> _list, Dictionary<int, int> _dic)
    {
        AwardRoot.DestroyAllChild();
        AwardRoot.localPosition = new Vector3(-339f, 15f, 0f);
        AwardRoot.GetComponent<UIPanel>().clipOffset = new Vector2(AwardRoot.GetComponent<UIPanel>().clipOffset.x, -65.2f);
        _AwardItems.Clear();
        HeadIcon.gameObject.SetActive(false);
        int i = 0;
        foreach (KeyValuePair<int ,int> item in _dic)
        {
            AccessoryItem tmp = GameObject.Instantiate(PrefabLoader.Instance.NewAccessoryItemPrefab);
            tmp.m_alignment = AlignMentType.AccessoryShowItem;
            tmp.InitNormalItem(item.Key, item.Value);
            tmp.transform.parent = AwardRoot;
            tmp.m_icon.transform.localScale = Vector3.zero;
            DG.Tweening.ShortcutExtensions.DOScale(tmp.m_icon.transform, Vector3.one, 0.3f).SetEase(Ease.OutBack);
            tmp.transform.localScale = Vector3.one * 1.15f;
            tmp.transform.localPosition = new Vector3((i % 4) * 101, (i / 4) * -85, 0);
            _AwardItems.Add(tmp);
            i++;
        }
        _goldCost = 0;
        if (_list.Count == 0)
        {
            GoldCost.gameObject.SetActive(false);
            HeadIcon.gameObject.SetActive(true);
        }
        else
        {
            GoldCost.gameObject.SetActive(true);
        }
        for (int index = 0; index < _list.Count; index++)
        {
            AccessoryItem awardItem = GameObject.Instantiate(PrefabLoader.Instance.NewAccessoryItemPrefab);
            awardItem.m_alignment = AlignMentType.AccessoryShowItem;
            awardItem.InitNormalItem(DataManager.GetAccessoryDataById(ProxyAccessoryUser.Instance.GetProxyUserSummaryData().AccessorysDic[_list[index]].AccessoryID).ItemId, 1);
            awardItem.transform.parent = AwardRoot;
            awardItem.m_icon.transform.localScale = Vector3.zero;
            DG.Tweening.ShortcutExtensions.DOScale(awardItem.m_icon.transform, Vector3.one, 0.3f);

            awardItem.transform.localScale = Vector3.one * 1.15f;
            awardItem.transform.localPosition = new Vector3((i % 4) * 101, (i / 4) * -85, 0);
            _AwardItems.Add(awardItem);
            _goldCost += (DataManager.GetAccessoryDataById(ProxyAccessoryUser.Instance.GetProxyUserSummaryData().AccessorysDic[_list[index]].AccessoryID).CoinNum);
            i++;
        }
        GoldCost.text = _goldCost.ToString();
    }

    /// <summary>
    /// Gives a newly gained accessory a cell at a position picked from the placeholders; the id
    /// must not have a cell yet, since NewOneAccessory adds by id.
    /// </summary>
    void OnNewAccessory(int _id)
    {
        AccessorySummaryData tmp = ProxyAccessoryUser.Instance.GetProxyUserSummaryData();
        NewOneAccessory(tmp.AccessorysDic[_id], Common.FindVaildPosFrombag(_accEmptyItemsList, BagAccessoryItemRoot,_BagAccessoryDic.Count));
    }

    /// <summary>
    /// An equipped accessory leaves the bag, and its slot becomes a placeholder. The id must have a
    /// cell here, unless the reset tab hides it; then it only leaves the hidden list.
    /// </summary>
    void OnEquipAccessory(int _id)
    {
        if (_fiterAccessoryList.Remove(_id))
            return;
        Common.SetDefaultPackageItem(_accEmptyItemsList, BagAccessoryItemRoot, _BagAccessoryDic[_id].transform.localPosition);
        Destroy(_BagAccessoryDic[_id].gameObject);
        _BagAccessoryDic.Remove(_id);
    }

    /// <summary>
    /// Re-inits a visible cell from current summary data and skips hidden ids, since UnFilterItems
    /// reads fresh data when it rebuilds them. The summary lookup runs first, so _id must exist in
    /// AccessorysDic either way.
    /// </summary>
    void OnUpgradeLevel(int _id, int _exp)
    {
        AccessorySavaInfo tmp = ProxyAccessoryUser.Instance.GetProxyUserSummaryData().AccessorysDic[_id];
        if (_BagAccessoryDic.ContainsKey(_id))
        {
            _BagAccessoryDic[_id].Init(tmp, ProxyAccessoryUser.Instance.GetRefineLevelByExp((int)tmp.CurExp, tmp.AccessoryID));
        }

    }

    /// <summary>
    /// Same refresh as OnUpgradeLevel, run after an awake.
    /// </summary>
    void OnAwakeSuccess(int _id)
    {
        AccessorySavaInfo tmp = ProxyAccessoryUser.Instance.GetProxyUserSummaryData().AccessorysDic[_id];
        if (_BagAccessoryDic.ContainsKey(_id))
        {
            _BagAccessoryDic[_id].Init(tmp, ProxyAccessoryUser.Instance.GetRefineLevelByExp((int)tmp.CurExp, tmp.AccessoryID));
        }
    }

    /// <summary>
    /// The unequipped accessory returns to the bag as a new cell, and its saved data is then pushed
    /// into that cell.
    /// </summary>
    void OnUnEquipAccessory(int _id)
    {
        NewOneAccessory(ProxyAccessoryUser.Instance.GetProxyUserSummaryData().AccessorysDic[_id], Common.FindVaildPosFrombag(_accEmptyItemsList, BagAccessoryItemRoot, _BagAccessoryDic.Count));
        _BagAccessoryDic[_id].RefreshAccessorySavaData(ProxyAccessoryUser.Instance.GetProxyUserSummaryData().AccessorysDic[_id]);
    }

    /// <summary>
    /// _downId enters the bag and _upId leaves. If _upId was hidden, it only leaves the hidden list
    /// and the new cell takes a free position. Otherwise the new cell reuses _upId's position, so
    /// no placeholder changes, and _upId's cell is destroyed only after that position has been
    /// read.
    /// </summary>
    void OnExChangeAccessory(int _downId, int _upId)
    {
        bool _hidden = _fiterAccessoryList.Remove(_upId);
        NewOneAccessory(ProxyAccessoryUser.Instance.GetProxyUserSummaryData().AccessorysDic[_downId], _hidden ? Common.FindVaildPosFrombag(_accEmptyItemsList, BagAccessoryItemRoot, _BagAccessoryDic.Count) : _BagAccessoryDic[_upId].transform.localPosition);
        _BagAccessoryDic[_downId].RefreshAccessorySavaData(ProxyAccessoryUser.Instance.GetProxyUserSummaryData().AccessorysDic[_downId]);
        if (_hidden)
            return;
        Destroy(_BagAccessoryDic[_upId].gameObject);
        _BagAccessoryDic.Remove(_upId);
    }

    /// <summary>
    /// Rebuilds every hidden cell when the unfilter message arrives.
    /// </summary>
    void OnRreshBatItems()
    {
        UnFilterItems(_BagAccessoryDic);
    }

    /// <summary>
    /// Same refresh as OnUpgradeLevel, but passes false for both trailing Init flags.
    /// </summary>
    void OnJingJieNewAccessory(int _id)
    {
        AccessorySavaInfo tmp = ProxyAccessoryUser.Instance.GetProxyUserSummaryData().AccessorysDic[_id];
        if (_BagAccessoryDic.ContainsKey(_id))
        {
            _BagAccessoryDic[_id].Init(tmp, ProxyAccessoryUser.Instance.GetRefineLevelByExp((int)tmp.CurExp, tmp.AccessoryID),false,false);
        }
    }

}
