/*
 * Shows one accessory's detail view: quality frame, icon, refine level, awakening stars, grade
 * marker, power value with a rise/fall arrow against the equipped piece of the same type, name and
 * description, plus an equip, unequip or exchange button. SetData must run first: it resolves the
 * item row and stores the save record and list cell, and UpdateUI then reloads that record by
 * InstanceID from the accessory proxy each time it runs. AddListener and ReleaseListener pair up
 * broadcast handlers. Success messages for refine, quench and awaken go partly to the left-side
 * sub-panels and partly to this class, whose handlers refresh the panels, the list cell and this
 * view, play the effect and broadcast a power update.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 饰品查看界面
/// </summary>
public class HudAccessoryDetail : HudBase
{
    public UI2DSprite Frame;
    public UI2DSprite Icon;
    public UILabel Name;
    public UILabel Content;
    public UILabel ButtonLabel;
    public UILabel RefineLabel;
    public UILabel ZDL;
    public Animation Fx; 
    public UI2DSprite ZDLUp; 
    public UI2DSprite ZDLDown;
    public RedPoint Redpoint;

    public GameObject Panel;
    public GameObject BtnGreen;//装备
    public GameObject BtnRed;//卸下   更换
    /// <summary>
    /// Left-side host whose refine, quench and awakening sub-panels receive broadcast handlers
    /// directly; it must be assigned before AddListener runs, because that call dereferences its
    /// sub-panels.
    /// </summary>
    public AccessoryDetailLeftPanel _AccessoryDetailLeftPanel;
    [SerializeField]
    public List<UI2DSprite> PinJiList;
    [SerializeField]
    public List<UI2DSprite> StarList;

    //database
    private NewItemData _data;
    private CardData _cardData;

    /// <summary>
    /// Save record of the shown accessory; UpdateUI swaps it for the proxy's current record with
    /// the same InstanceID, so later reads see fresh experience and awakening values.
    /// </summary>
    private AccessorySavaInfo _AccessoryData;
    /// <summary>
    /// List cell passed to SetData; it is re-initialized after refine-level and awakening changes
    /// so the list matches this view.
    /// </summary>
    private AccessoryItem _item;

    /// <summary>
    /// InstanceID of the equipped accessory to take off in an exchange; it is kept in a field so
    /// the confirm-dialog callback EquipExchangeAccessory can still read it after EquipAccessory
    /// has returned.
    /// </summary>
    private int _downId;
    public override void Init()
    {
        base.Init();
        // Keeps the effect hidden until PlayFx activates it.
        Fx.gameObject.SetActive(false);
    }

    #region 事件

    /// <summary>
    /// Each registration here has a matching ReleaseListener call with the same message and
    /// delegate; a removal only matches when both agree, so any change must be made in both places.
    /// </summary>
    public override void AddListener()
    {
        base.AddListener();

        Broadcast.BroadcastMsg.Instance.AddListener<int , int> (MSG_HUD.ACCESSORY_UPGRADE_LEVEL_SUCCESS.ToString(), OnUpgradeLevel);

        Broadcast.BroadcastMsg.Instance.AddListener<int, bool>(MSG_HUD.ACCESSORY_QUENCH_SUCCESS.ToString(), OnQuench);
        Broadcast.BroadcastMsg.Instance.AddListener<int>(MSG_HUD.ACCESSORY_RESTQUENCH_SUCCESS.ToString(), OnRestQuench);
        Broadcast.BroadcastMsg.Instance.AddListener(MSG_HUD.ACCESSORY_SHOWLEVELLABLE_SUCCESS.ToString(), _AccessoryDetailLeftPanel._AccessoryDetailRefinePanel.OnLevelLabelDoScale);

        Broadcast.BroadcastMsg.Instance.AddListener(MSG_HUD.ACCESSORY_DOWNATTACK_SUCCESS.ToString(), _AccessoryDetailLeftPanel._AccessoryDetailQuenchPanel.OnDownAttack);
        Broadcast.BroadcastMsg.Instance.AddListener(MSG_HUD.ACCESSORY_DOWNDEFANSE_SUCCESS.ToString(), _AccessoryDetailLeftPanel._AccessoryDetailQuenchPanel.OnDownDefanse);
        Broadcast.BroadcastMsg.Instance.AddListener(MSG_HUD.ACCESSORY_DOWNLIFE_SUCCESS.ToString(), _AccessoryDetailLeftPanel._AccessoryDetailQuenchPanel.OnDownLife);
        Broadcast.BroadcastMsg.Instance.AddListener(MSG_HUD.ACCESSORY_UPATTACK_SUCCESS.ToString(), _AccessoryDetailLeftPanel._AccessoryDetailQuenchPanel.OnUpAttack);
        Broadcast.BroadcastMsg.Instance.AddListener(MSG_HUD.ACCESSORY_UPDEFANSE_SUCCESS.ToString(), _AccessoryDetailLeftPanel._AccessoryDetailQuenchPanel.OnUpDefanse);
        Broadcast.BroadcastMsg.Instance.AddListener(MSG_HUD.ACCESSORY_UPLIFE_SUCCESS.ToString(), _AccessoryDetailLeftPanel._AccessoryDetailQuenchPanel.OnUpLife);
        Broadcast.BroadcastMsg.Instance.AddListener(MSG_HUD.ACCESSORY_SURE_SUCCESS.ToString(), _AccessoryDetailLeftPanel._AccessoryDetailQuenchPanel.OnSure);

        Broadcast.BroadcastMsg.Instance.AddListener(MSG_HUD.ACCESSORY_REFINESUCCESS_SUCCESS.ToString(), _AccessoryDetailLeftPanel._AccessoryDetailRefinePanel.OnRefineSuccess);
        // The refine success message has two subscribers: the refine panel's own handler and
        // PlayFx on this view.
        Broadcast.BroadcastMsg.Instance.AddListener(MSG_HUD.ACCESSORY_REFINESUCCESS_SUCCESS.ToString(),PlayFx);

        Broadcast.BroadcastMsg.Instance.AddListener<int>(MSG_HUD.ACCESSORY_ADDQUENCH_SUCCESS.ToString(), _AccessoryDetailLeftPanel._AccessoryDetailQuenchPanel.OnAddAccessoryQuench);

        Broadcast.BroadcastMsg.Instance.AddListener<int>(MSG_HUD.ACCESSORY_AWAKE_SUCCESS.ToString(), _AccessoryDetailLeftPanel._AccessoryJueXingPanel.OnAwakeSuccess);
        Broadcast.BroadcastMsg.Instance.AddListener( MSG_HUD.ACCESSORY_AWAKEFXNOTIFY_SUCCESS.ToString(), _AccessoryDetailLeftPanel._AccessoryJueXingPanel.OnAwakeFxEndSuccess) ;
        // The awaken effect notification also has two subscribers: the awakening panel finishes
        // its effect, and OnAwakeSuccess refreshes this view and plays the effect here.
        Broadcast.BroadcastMsg.Instance.AddListener( MSG_HUD.ACCESSORY_AWAKEFXNOTIFY_SUCCESS.ToString(), OnAwakeSuccess) ;
    }

 
    public override void ReleaseListener()
    {
        base.ReleaseListener();

        Broadcast.BroadcastMsg.Instance.ReleaseListener<int , int> (MSG_HUD.ACCESSORY_UPGRADE_LEVEL_SUCCESS.ToString(), OnUpgradeLevel);

        Broadcast.BroadcastMsg.Instance.ReleaseListener<int, bool>(MSG_HUD.ACCESSORY_QUENCH_SUCCESS.ToString(), OnQuench);
        Broadcast.BroadcastMsg.Instance.ReleaseListener<int>(MSG_HUD.ACCESSORY_RESTQUENCH_SUCCESS.ToString(), OnRestQuench);
        Broadcast.BroadcastMsg.Instance.ReleaseListener(MSG_HUD.ACCESSORY_SHOWLEVELLABLE_SUCCESS.ToString(), _AccessoryDetailLeftPanel._AccessoryDetailRefinePanel.OnLevelLabelDoScale);

        Broadcast.BroadcastMsg.Instance.ReleaseListener(MSG_HUD.ACCESSORY_DOWNATTACK_SUCCESS.ToString(), _AccessoryDetailLeftPanel._AccessoryDetailQuenchPanel.OnDownAttack);
        Broadcast.BroadcastMsg.Instance.ReleaseListener(MSG_HUD.ACCESSORY_DOWNDEFANSE_SUCCESS.ToString(), _AccessoryDetailLeftPanel._AccessoryDetailQuenchPanel.OnDownDefanse);
        Broadcast.BroadcastMsg.Instance.ReleaseListener(MSG_HUD.ACCESSORY_DOWNLIFE_SUCCESS.ToString(), _AccessoryDetailLeftPanel._AccessoryDetailQuenchPanel.OnDownLife);
        Broadcast.BroadcastMsg.Instance.ReleaseListener(MSG_HUD.ACCESSORY_UPATTACK_SUCCESS.ToString(), _AccessoryDetailLeftPanel._AccessoryDetailQuenchPanel.OnUpAttack);
        Broadcast.BroadcastMsg.Instance.ReleaseListener(MSG_HUD.ACCESSORY_UPDEFANSE_SUCCESS.ToString(), _AccessoryDetailLeftPanel._AccessoryDetailQuenchPanel.OnUpDefanse);
        Broadcast.BroadcastMsg.Instance.ReleaseListener(MSG_HUD.ACCESSORY_UPLIFE_SUCCESS.ToString(), _AccessoryDetailLeftPanel._AccessoryDetailQuenchPanel.OnUpLife);
        Broadcast.BroadcastMsg.Instance.ReleaseListener(MSG_HUD.ACCESSORY_SURE_SUCCESS.ToString(), _AccessoryDetailLeftPanel._AccessoryDetailQuenchPanel.OnSure);

        Broadcast.BroadcastMsg.Instance.ReleaseListener(MSG_HUD.ACCESSORY_REFINESUCCESS_SUCCESS.ToString(), _AccessoryDetailLeftPanel._AccessoryDetailRefinePanel.OnRefineSuccess);
        Broadcast.BroadcastMsg.Instance.ReleaseListener(MSG_HUD.ACCESSORY_REFINESUCCESS_SUCCESS.ToString(), PlayFx);

        Broadcast.BroadcastMsg.Instance.ReleaseListener<int>(MSG_HUD.ACCESSORY_ADDQUENCH_SUCCESS.ToString(), _AccessoryDetailLeftPanel._AccessoryDetailQuenchPanel.OnAddAccessoryQuench);

        Broadcast.BroadcastMsg.Instance.ReleaseListener<int>(MSG_HUD.ACCESSORY_AWAKE_SUCCESS.ToString(), _AccessoryDetailLeftPanel._AccessoryJueXingPanel.OnAwakeSuccess);
        Broadcast.BroadcastMsg.Instance.ReleaseListener(MSG_HUD.ACCESSORY_AWAKEFXNOTIFY_SUCCESS.ToString(), _AccessoryDetailLeftPanel._AccessoryJueXingPanel.OnAwakeFxEndSuccess);
        Broadcast.BroadcastMsg.Instance.ReleaseListener(MSG_HUD.ACCESSORY_AWAKEFXNOTIFY_SUCCESS.ToString(), OnAwakeSuccess);

        // Also detaches the left panel's OnButtonClick from the MainButton group-click event.
        MainButton.OnGroupButtonClick -= _AccessoryDetailLeftPanel.OnButtonClick;
    }
    #endregion


    #region 基础
    /// <summary>
    /// Null data returns at once, leaving the previous accessory on screen. The item row is found
    /// through the accessory table's ItemId in the NewItemData table.
    /// </summary>
    public void SetData(AccessorySavaInfo data, AccessoryItem Item)
    {
        if (data == null)
        {
            return;
        }
        _data = Ex.GetObject<NewItemData>(DataManager.NewItemData, DataManager.GetAccessoryDataById(data.AccessoryID).ItemId);
        _AccessoryData = data;
        _item = Item;

        // Equip shows the green button; UnEquip and Exchange show the red one with a label naming
        // that action; any other value leaves the buttons as they were.
        switch(CheckAccessoryState())
        {
            case AccessoryState.Equip:
                BtnRed.SetActive(false);
                BtnGreen.SetActive(true);
                break;
            case AccessoryState.UnEquip:
                BtnRed.SetActive(true);
                BtnGreen.SetActive(false);
                ButtonLabel.text = "卸下";
                break;
            case AccessoryState.Exchange:
                BtnRed.SetActive(true);
                BtnGreen.SetActive(false);
                ButtonLabel.text = "更换";
                break;
            default:
                break;
        }
        // The left panel is filled before UpdateUI, which then reloads _AccessoryData from the
        // proxy.
        _AccessoryDetailLeftPanel.SetData(_AccessoryData, HudAccessoryType.Accessory);
        UpdateUI();
    }

    /// <summary>
    /// An equipped accessory gives UnEquip; otherwise any equipped accessory of the same
    /// AccessoryType gives Exchange; with none, Equip. EquipAccessory runs this check again so the
    /// button acts on the current state.
    /// </summary>
    AccessoryState CheckAccessoryState()
    {//检查饰品佩戴状态
        if (_AccessoryData.IsEquipped)
        {
            return AccessoryState.UnEquip;
        }
        AccessoryType _type = DataManager.GetAccessoryDataById(_AccessoryData.AccessoryID).AccessoryType;
        List<AccessorySavaInfo> _list = Singleton<ProxyAccessoryUser>.Instance.GetEquipAccessorysData() ;
        for (int i = 0; i < _list.Count; i++)
        {
            if (DataManager.GetAccessoryDataById(_list[i].AccessoryID).AccessoryType == _type)
            {
                return AccessoryState.Exchange;
            }
        }
        return AccessoryState.Equip;
    }

    public void UpdateUI()
    {
        // Needs SetData to have stored a record; the dictionary lookup by InstanceID replaces it
        // with the proxy's latest copy.
        _AccessoryData = Singleton<ProxyAccessoryUser>.Instance.GetProxyUserSummaryData().AccessorysDic[_AccessoryData.InstanceID];

        #region 17.2.12 提出来的

        QUALITY_EMUM quility = (QUALITY_EMUM)_data.ItemQuality;
        //红点设置
        Sprite tmpFrame = Common.GetSpriteFromResources(ResourceType.Textures + "/$Goods/" + quility.ToString());
        // The red point for the replaceable state is keyed by this accessory's InstanceID.
        RedPointManager.Instance.SetRedPoint(Redpoint, RedPointType.饰品_可替换, _AccessoryData.InstanceID);
        // The frame sprite is looked up by the quality enum's name; when it is not found, the
        // previous frame stays.
        if (tmpFrame != null)
        {
            Frame.sprite2D = tmpFrame;
        } 

        #endregion

        //精炼等级
        int _level = Singleton<ProxyAccessoryUser>.Instance.GetRefineLevelByExp((int)_AccessoryData.CurExp , _AccessoryData.AccessoryID);
        RefineLabel.text = "+" + _level.ToString();
        // Level 0 hides the label; level 3, for example, shows +3.
        if (_level == 0)
        {
            RefineLabel.gameObject.SetActive(false);
        }
        else
        {
            RefineLabel.gameObject.SetActive(true);
        }
        // Integer division: awakening level 25 gives 2 stars and 9 gives none; stars beyond
        // StarList.Count are not shown.
        int _currentStarCount = _AccessoryData.AwakeLevel / 10;
        for (int i = 0; i < StarList.Count; i++)
        {
            if (i < _currentStarCount)
            {
                StarList[i].gameObject.SetActive(true);
            }
            else
            {
                StarList[i].gameObject.SetActive(false);
            }
        }

        AccessoryData _accesssoryData = DataManager.GetAccessoryDataById(_AccessoryData.AccessoryID);
        int _Zdl = Singleton<ProxyAccessoryUser>.Instance.CalculAccessoryZDL(_AccessoryData);
        ZDL.text = "战力:" + _Zdl.ToString();

        // Compares only with the first equipped accessory of the same type, then stops. Higher
        // power shows the up arrow, lower shows the down arrow, equal shows neither; if that first
        // match is this same accessory, the powers are equal and both arrows hide. With no
        // same-type match, the arrows keep their previous state.
        List<AccessorySavaInfo> _AccessoryList = Singleton<ProxyAccessoryUser>.Instance.GetEquipAccessorysData();
        for (int i = 0; i < _AccessoryList.Count; i++)
        {
            AccessoryData _accesssoryData2 = DataManager.GetAccessoryDataById(_AccessoryList[i].AccessoryID);
            int _Zdl2 = Singleton<ProxyAccessoryUser>.Instance.CalculAccessoryZDL(_AccessoryList[i]);

            if (_accesssoryData2.AccessoryType == _accesssoryData.AccessoryType)
            {
                if (_Zdl > _Zdl2)
                {
                    ZDLUp.gameObject.SetActive(true);
                    ZDLDown.gameObject.SetActive(false);
                }
                else if (_Zdl < _Zdl2)
                {
                    ZDLUp.gameObject.SetActive(false);
                    ZDLDown.gameObject.SetActive(true);
                }
                else
                {
                    ZDLUp.gameObject.SetActive(false);
                    ZDLDown.gameObject.SetActive(false);
                }
                break;
            }
        }

        // All grade markers are cleared before one is shown, so a reused view never shows two.
        for (int i = 0; i < PinJiList.Count; i++)
        {
            PinJiList[i].gameObject.SetActive(false);
        }
        PinJiList[(int)DataManager.GetAccessoryDataById(_AccessoryData.AccessoryID).AccessoryLevel - 1].gameObject.SetActive(true);

        Sprite  iconRes = Common.GetSpriteFromResources(ResourceType.Textures + "/$Goods/" + _data.IconName);
        if (iconRes != null)
        {
            // Free aspect lets MakePixelPerfect take the sprite's native size; switching to
            // BasedOnWidth afterwards makes the width assignments below scale the height
            // proportionally.
            Icon.keepAspectRatio = UIWidget.AspectRatioSource.Free;
            Icon.sprite2D = iconRes;
            Icon.MakePixelPerfect();
            Icon.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnWidth;

            // Width rule: gift items get 80; other items get 94 when the native sprite is wider
            // than 90 pixels (128 gives 94), otherwise 66 (64 gives 66).
            if (_data.ItemType == (int)ItemType.Gift)
            {
                Icon.width = 80;
            }
            else if (Icon.sprite2D.rect.width > 90)
            {
                Icon.width = 94;
            }
            else
            {
                Icon.width = 66;
            }
        }
     
        // Non-card items show the plain name tinted by quality; only green, blue, purple and
        // orange set a colour, so other qualities keep whatever colour the label already had.
        if (_data.ItemType != (int)ItemType.Card)
        {
            Name.text = _data.Name;
            switch(quility)
            {
                case QUALITY_EMUM.QUALITY_GREEN:
                    Name.color = Common.GetQualityColor(QUALITY_EMUM.QUALITY_GREEN);
                    break;
                case QUALITY_EMUM.QUALITY_BLUE:
                    Name.color = Common.GetQualityColor(QUALITY_EMUM.QUALITY_BLUE);
                    break;
                case QUALITY_EMUM.QUALITY_PUREPLE:
                    Name.color = Common.GetQualityColor(QUALITY_EMUM.QUALITY_PUREPLE);
                    break;
                case QUALITY_EMUM.QUALITY_ORANGE:
                    Name.color = Common.GetQualityColor(QUALITY_EMUM.QUALITY_ORANGE);
                    break;
            }
        }
        else
        {
            // Card items get the full name from GetHunShiFullName; with the CardName switch at
            // None, NameNoIp is used when it is non-empty, otherwise Name.
            if (ProxyUser.Instance.RecServerControl.SwitchControl.CardName == (int)CardNameSwitchType.None)
            {
                if (string.IsNullOrEmpty(_data.NameNoIp))
                {
                    Name.text = Common.GetHunShiFullName(_data.Id, _data.Name);
                }
                else
                {
                    Name.text = Common.GetHunShiFullName(_data.Id, _data.NameNoIp);
                }
            }
            else
            {
                Name.text = Common.GetHunShiFullName(_data.Id, _data.Name);
            }
        }

        // The description follows the same switch: None prefers CommentNoIp when non-empty, and
        // any other switch value uses Comment.
        if (ProxyUser.Instance.RecServerControl.SwitchControl.CardName == (int)CardNameSwitchType.None)
        {
            if (string.IsNullOrEmpty(_data.CommentNoIp))
            {
                Content.text = _data.Comment;
            }
            else
            {
                Content.text = _data.CommentNoIp;
            }
        }
        else
        {
            Content.text = _data.Comment;
        }       
    }

    /// <summary>
    /// Closes the view, then cancels a pending quench step, stops a running fast quench and
    /// re-enables the awakening panel's collider.
    /// </summary>
    public void CloseDetailPanel()
    {
        Invoke_Close();
        if (_AccessoryDetailLeftPanel._AccessoryDetailQuenchPanel._buttonStep)
        {
            _AccessoryDetailLeftPanel._AccessoryDetailQuenchPanel.Cancle();
        }
        if (_AccessoryDetailLeftPanel._AccessoryDetailQuenchPanel.isFastQuench)
        {
            _AccessoryDetailLeftPanel._AccessoryDetailQuenchPanel.StopQuench();
        }
        _AccessoryDetailLeftPanel._AccessoryJueXingPanel.Collider2D.enabled = true;
    }
    /// <summary>
    /// 装备按钮
    /// </summary>
    public void EquipAccessory()
    {
        // Acts on the state recomputed now. Equip and a successful unequip fall through to
        // CloseHud below; a full bag shows a warning dialog and returns with the view still open.
        switch(CheckAccessoryState())
        {
            case AccessoryState.Equip:
                Singleton<ProxyAccessoryUser>.Instance.EquipAccessory(_AccessoryData.InstanceID);
                break;
            case AccessoryState.UnEquip:
                // Unequipping is refused while the accessory bag is full; the dialog has only an
                // OK action and no callback.
                if (Singleton<ProxyAccessoryUser>.Instance.IsBagFull(ItemType.Accessory))
                {  //弹出提示界面
                    string _colorPrefix = Common.GetStandardUIColorPrefix(ColorUseType.BROWN_TEXT);
                    string _colorPrefixRed = Common.GetStandardUIColorPrefix(ColorUseType.RED_TEXT);
                    var msg = string.Format("{1}{0}背包已满！ [-]大侠请先对包裹中的饰品进行{0}回收[-]操作~", _colorPrefixRed, _colorPrefix);
                    HudDialog.Instance.ShowDialog(HudDialogType.Ok, msg, null, null, "确定", "取消");
                    return;
                }
                Singleton<ProxyAccessoryUser>.Instance.UnEquipAccessory(_AccessoryData.InstanceID);
                break;
            case AccessoryState.Exchange:
                AccessoryType _type = DataManager.GetAccessoryDataById(_AccessoryData.AccessoryID).AccessoryType;
                List<AccessorySavaInfo> _AccessoryList = Singleton<ProxyAccessoryUser>.Instance.GetEquipAccessorysData();
                // The loop does not stop at the first match: when several equipped accessories
                // share the type, the last one becomes _downId.
                for (int i = 0; i < _AccessoryList.Count; i++)
                {
                    if (DataManager.GetAccessoryDataById(_AccessoryList[i].AccessoryID).AccessoryType == _type)
                    {
                        _downId = _AccessoryList[i].InstanceID;
                    }
                }
                // When the swap looks like a downgrade, a confirm dialog runs
                // EquipExchangeAccessory on OK and this method returns without closing; otherwise
                // the swap runs at once.
                if (!CheckEquipVaild(_downId, _AccessoryData.InstanceID))
                {
                    HudDialog.Instance.ShowDialog(HudDialogType.Ok, "是否要替换该饰品\n您选择的饰品品质，品级不如当前饰品哦~", EquipExchangeAccessory, null, "确定", "取消");
                    return;
                }
                EquipExchangeAccessory();
                break;
        }

        HudManager.Instance.CloseHud(HudType, false);
    }

    /// <summary>
    /// Swaps out the _downId accessory for the shown one and closes the view; it is called directly
    /// and also as the dialog callback.
    /// </summary>
    void EquipExchangeAccessory()
    {
        Singleton<ProxyAccessoryUser>.Instance.EquipExChangeAccessory(_downId, _AccessoryData.InstanceID);

        HudManager.Instance.CloseHud(HudType, false);
    }

    /// <summary>
    /// Returns false when the new piece is a downgrade: a lower SuitType value; the same SuitType
    /// with a lower AccessoryLevel; or the same SuitType and level with lower power. Same suit and
    /// level with old power 500 and new 480 gives false. A higher SuitType returns true whatever
    /// the level or power. Both ids must be keys in the proxy's dictionary.
    /// </summary>
    bool CheckEquipVaild(int _downId , int _upId)
    {
        AccessorySavaInfo _downer = Singleton<ProxyAccessoryUser>.Instance.GetProxyUserSummaryData().AccessorysDic[_downId];
        AccessorySavaInfo _upper = Singleton<ProxyAccessoryUser>.Instance.GetProxyUserSummaryData().AccessorysDic[_upId];
        AccessoryData _oldData = DataManager.GetAccessoryDataById(Singleton<ProxyAccessoryUser>.Instance.GetProxyUserSummaryData().AccessorysDic[_downId].AccessoryID);
        AccessoryData _newData = DataManager.GetAccessoryDataById(Singleton<ProxyAccessoryUser>.Instance.GetProxyUserSummaryData().AccessorysDic[_upId].AccessoryID);

        int _oldZdl = Singleton<ProxyAccessoryUser>.Instance.CalculAccessoryZDL(_downer) ;
        int _newZdl = Singleton<ProxyAccessoryUser>.Instance.CalculAccessoryZDL(_upper);
        if ((int)_newData.SuitType < (int)_oldData.SuitType)
        {
            return false;
        }
        if ((int)_oldData.AccessoryLevel > (int)_newData.AccessoryLevel && _newData.SuitType == _oldData.SuitType)
        {
            return false;
        }
        if (_oldData.AccessoryLevel == _newData.AccessoryLevel && _newData.SuitType == _oldData.SuitType && _oldZdl > _newZdl)
        {
            return false;
        }
        return true;
    }

 
    /// <summary>
    /// Both arguments are ignored. The handler refreshes the left, refine and awakening panels,
    /// re-initializes the list cell with the refine level computed from current experience, redraws
    /// this view, broadcasts a power update and records refine statistics.
    /// </summary>
    void OnUpgradeLevel(int _id , int _exp)
    {
        _AccessoryDetailLeftPanel.UpdataUI();
        _AccessoryDetailLeftPanel._AccessoryDetailRefinePanel.UpdataUI();
        _AccessoryDetailLeftPanel._AccessoryJueXingPanel.UpdateUI();

        _item.Init(_AccessoryData, Singleton<ProxyAccessoryUser>.Instance.GetRefineLevelByExp((int)_AccessoryData.CurExp, _AccessoryData.AccessoryID),false ,false, false);

        UpdateUI();

        Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.ACCESSORY_UPDATAZDL_SUCCESS.ToString());
        Singleton<ProxyAccessoryUser>.Instance.AccessoryRefineStatics();
    }

    /// <summary>
    /// Refreshes whatever _isOk is; the effect plays only when _isOk is true, while the seven-day
    /// and new-year quench counters each add 1 on every call.
    /// </summary>
    void OnQuench(int _id , bool _isOk)
    {
        _AccessoryDetailLeftPanel.UpdataUI();
        _AccessoryDetailLeftPanel._AccessoryDetailQuenchPanel.UpdataUI();
        UpdateUI();

        if(_isOk)
        PlayFx();
        Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.ACCESSORY_UPDATAZDL_SUCCESS.ToString());
        ProxyUser.Instance.UserStatistics.AddSevenDayStatistics(SevenDayCeleType.AccessoryXiLianCount, 1); Singleton<ProxyNewYear>.Instance.AddStaticLeiJi(NewYearCeleType.AccessoryXiLian, 1);
    }

    /// <summary>
    /// Same refresh as OnQuench, but it always plays the effect and records no statistics.
    /// </summary>
    void OnRestQuench(int _id)
    {
        _AccessoryDetailLeftPanel.UpdataUI();
        _AccessoryDetailLeftPanel._AccessoryDetailQuenchPanel.UpdataUI();
        UpdateUI();
        PlayFx();
        Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.ACCESSORY_UPDATAZDL_SUCCESS.ToString());
    }

    /// <summary>
    /// UpdateUI runs first, so the list cell is re-initialized from the freshly reloaded record.
    /// </summary>
    void OnAwakeSuccess()
    {
        UpdateUI();
        _AccessoryDetailLeftPanel.UpdataUI();
        _AccessoryDetailLeftPanel._AccessoryDetailRefinePanel.UpdataUI();
        _item.Init(_AccessoryData, Singleton<ProxyAccessoryUser>.Instance.GetRefineLevelByExp((int)_AccessoryData.CurExp, _AccessoryData.AccessoryID), false, false, false);
        PlayFx();
        Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.ACCESSORY_UPDATAZDL_SUCCESS.ToString());
    }
    /// <summary>
    /// Activates the effect object hidden by Init and plays its default clip; nothing in this class
    /// deactivates it again.
    /// </summary>
    public void PlayFx()
    {
        Fx.gameObject.SetActive(true);
        Fx.Play();
    }
    #endregion
}
