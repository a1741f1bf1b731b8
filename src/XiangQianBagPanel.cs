/*
 * Shows the player's unused soul stones in a grid of 60-unit cells, four columns wide, for the
 * slot types a piece of gear or martial art can take. SetData builds _hunshiInfoMap from the
 * user's inventory, subtracts stones already placed in the combine panel, then calls UpdateUI to
 * lay out pooled HunShiItem objects. Other panels keep the map in step through AddHunShiInfo,
 * RemoveHunShiInfo and GetHunShiInfo. The one-key and buy buttons pass work to the manager's
 * sibling panels, and after a purchase they rebuild this view. Init must run first, because most
 * methods read _manager.
 */
using System;
using System.Collections.Generic;
using PG;
using UnityEngine;

public class XiangQianBagPanel : MonoBehaviour
{
    public UIScrollView ScrollView;
    public Transform ItemRoot;
    public UILabel TitleLbl;
    public UILabel OneKeyBtnLbl;

    private HudXiangQian _manager;
    /// <summary>
    /// 镶嵌魂石的武学/装备的XinagQianData
    /// </summary>
    private XiangQianData _xiangQianData;
    private NewItemData _itemData;
    /// <summary>
    /// 背包界面目前显示的宝石类型
    /// </summary>
    private List<HunShiType> _hunShiTypes = new List<HunShiType>();
    /// <summary>
    /// 针对某个类型的宝石，存储所有的宝石数据
    /// </summary>
    private Dictionary<HunShiType, Dictionary<int, int>> _hunshiInfoMap = new Dictionary<HunShiType, Dictionary<int, int>>();

    /// <summary>
    /// 魂石Item列表
    /// </summary>
    private List<HunShiItem> _items = new List<HunShiItem>();
    /// <summary>
    /// Items that RecycleAllItems or Recycle has parked for reuse. Provide takes from the front of
    /// this list before it instantiates anything new.
    /// </summary>
    private List<HunShiItem> _itemPool = new List<HunShiItem>();

    public HudXiangQian Manager
    {
        get { return _manager; }
    }

    public void Init(HudXiangQian manager)
    {
        _manager = manager;
        TitleLbl.text = "刻印魂石";
        _hunShiTypes.Clear();
        _hunshiInfoMap.Clear();
    }

    /// <summary>
    /// Collects each non-None type from Hole0 through Hole5 in that order and passes them on. A
    /// type that repeats is added again, and the overload below ignores the repeat.
    /// </summary>
    public void SetData(SystemType systemType, int smallSystemType, bool rePosition = true, string title = "刻印魂石")
    {
        _xiangQianData = DataManager.GetXiangQianDataBySystemType(systemType, smallSystemType);
        List<HunShiType> types = new List<HunShiType>();
        if (_xiangQianData.Hole0 != HunShiType.None)
        {
            types.Add(_xiangQianData.Hole0);
        }
        if (_xiangQianData.Hole1 != HunShiType.None)
        {
            types.Add(_xiangQianData.Hole1);
        }
        if (_xiangQianData.Hole2 != HunShiType.None)
        {
            types.Add(_xiangQianData.Hole2);
        }
        if (_xiangQianData.Hole3 != HunShiType.None)
        {
            types.Add(_xiangQianData.Hole3);
        }
        if (_xiangQianData.Hole4 != HunShiType.None)
        {
            types.Add(_xiangQianData.Hole4);
        }
        if (_xiangQianData.Hole5 != HunShiType.None)
        {
            types.Add(_xiangQianData.Hole5);
        }
        SetData(types, rePosition, title);
    }

    /// <summary>
    /// Replaces the shown types and rebuilds the map. For each type it copies the user's stored
    /// type-level table of experience values and counts into a new Dictionary, so later changes
    /// here leave user data alone. It then takes one off the count for every stone already in the
    /// combine panel and drops an entry whose count reaches zero. For example, a count of 2 with
    /// one placed stone shows 1.
    /// </summary>
    public void SetData(List<HunShiType> hunShiTypes, bool rePosition = true, string title = "刻印魂石")
    {
        TitleLbl.text = title;
        _hunShiTypes = hunShiTypes;

        _hunshiInfoMap.Clear();
        // 遍历背包上显示的类型，获取背包信息
        foreach (HunShiType hunShiType in _hunShiTypes)
        {
            // Skips a type that is already in the map, so a type listed twice is loaded only once.
            if (!_hunshiInfoMap.ContainsKey(hunShiType))
            {
                SortedDictionary<int, int> tmp = null;

                // 获取背包中的数据
                if (ProxyUser.Instance.RecLogin.UserInfo.UnUsedHunShiInfosDic.TryGetValue(hunShiType, out tmp))
                {
                    // A type the user has no stones of gets no entry. UpdateUI then shows nothing
                    // for it.
                    _hunshiInfoMap[hunShiType] = new Dictionary<int, int>(tmp);
                }
            }
        }

        // 对于已经放入宝石栏位中的宝石，从背包中移除
        Dictionary<int, UnequipedHunshiInfo> hunShiMaterials = _manager.XiangQianCombinePanel.GetHunShiMaterials();
        if (hunShiMaterials != null)
        {
            foreach (KeyValuePair<int, UnequipedHunshiInfo> usedHunShiPair in hunShiMaterials)
            {
                if (usedHunShiPair.Value == null)
                {
                    continue;
                }
                _hunshiInfoMap[usedHunShiPair.Value.Type][usedHunShiPair.Value.Exp]--;
                if (_hunshiInfoMap[usedHunShiPair.Value.Type][usedHunShiPair.Value.Exp] == 0)
                {
                    _hunshiInfoMap[usedHunShiPair.Value.Type].Remove(usedHunShiPair.Value.Exp);
                }
            }
        }

        if (rePosition)
        {
            Reposition();
        }
        UpdateUI();
    }

    #region Public Methods

    /// <summary>
    /// Places one item for each distinct experience value of each type. Index k goes to (k%4*60,
    /// -(k/4)*60), so index 5 sits at (60, -60). Any new item pulls from the pool first.
    /// </summary>
    public void UpdateUI()
    {
        RecycleAllItems();
        // Starts at -1 so the first item gets index 0. After the loop it holds the last index
        // used, not the item count.
        int itemCount = -1;
        foreach (KeyValuePair<HunShiType, Dictionary<int, int>> hunShis in _hunshiInfoMap)
        {
            foreach (KeyValuePair<int, int> hunShi in hunShis.Value)
            {
                itemCount++;
                HunShiItem item = Provide();
                item.transform.parent = ItemRoot;
                item.transform.localScale = new Vector3(1f, 1f, 1f);
                item.transform.localPosition = new Vector3(itemCount % 4 * 60f, itemCount / 4 * -60f, 0f);
                item.SetData(hunShis.Key, hunShi.Key, hunShi.Value);
            }
        }

        // 如果数量不足，用空的魂石Item对象补足格子
        int differ = 0;
        // Pads the grid with empty cells up to 16 slots, which is four full rows. With 3 real
        // items, itemCount is 2, differ is 13 and the total is 16. With none, it is -1 and all 16
        // cells are empty. With 16 or more, nothing is added.
        if (itemCount < 15)
        {
            differ = 15 - itemCount;
        }
        if (differ > 0)
        {
            for (int i = 0; i < differ; i++)
            {
                itemCount++;
                HunShiItem item = Provide();
                item.transform.parent = ItemRoot;
                item.transform.localScale = new Vector3(1f, 1f, 1f);
                item.transform.localPosition = new Vector3(itemCount % 4 * 60f, itemCount / 4 * -60f, 0f);
                item.SetData(HunShiType.None, 0, 0);
            }
        }

        // The button label follows the mode. "Place" when the combine panel is open, otherwise
        // "inlay".
        if (_manager.XiangQianCombinePanel.gameObject.activeSelf)
        {
            OneKeyBtnLbl.text = "一键放入";
        }
        else
        {
            OneKeyBtnLbl.text = "一键刻印";
        }
    }

    #endregion

    #region Invoke methods

    /// <summary>
    /// Goes to the combine panel's one-key placement while it is open. Otherwise it goes to the
    /// equipment or martial-art content panel, chosen by the manager's current system type. Any
    /// other system type does nothing.
    /// </summary>
    public void Inovke_OneKey()
    {
        if (_manager.XiangQianCombinePanel.gameObject.activeSelf)
        {
            _manager.XiangQianCombinePanel.OneKeyFangRu();
        }
        else if (_manager.CurXiangQianSystemType == SystemType.EquipSystem)
        {
            _manager.XiangQianEquipPanel.XiangQianContentPanel.OneKeyXiangQian();
        }
        else if (_manager.CurXiangQianSystemType == SystemType.WuXueSystem)
        {
            _manager.XiangQianWuxuePanel.XiangQianContentPanel.OneKeyXiangQian();
        }
    }

    #endregion

    #region HunShi Data

    /// <summary>
    /// Takes one stone of this type and experience out of the bag. It returns false, with no
    /// change, when there is no such entry or the count is not positive.
    /// </summary>
    public bool RemoveHunShiInfo(UnequipedHunshiInfo hunShiInfo)
    {
        if (_hunshiInfoMap.ContainsKey(hunShiInfo.Type) && _hunshiInfoMap[hunShiInfo.Type].ContainsKey(hunShiInfo.Exp)
            && _hunshiInfoMap[hunShiInfo.Type][hunShiInfo.Exp] > 0)
        {
            _hunshiInfoMap[hunShiInfo.Type][hunShiInfo.Exp]--;
            if (_hunshiInfoMap[hunShiInfo.Type][hunShiInfo.Exp] == 0)
            {
                _hunshiInfoMap[hunShiInfo.Type].Remove(hunShiInfo.Exp);
            }
            return true;
        }
        return false;
    }

    /// <summary>
    /// Puts one stone back, creating the type and experience entries at zero first if they are
    /// missing. A null info is refused with false.
    /// </summary>
    public bool AddHunShiInfo(UnequipedHunshiInfo hunShiInfo)
    {
        if (hunShiInfo == null)
        {
            return false;
        }

        if (!_hunshiInfoMap.ContainsKey(hunShiInfo.Type))
        {
            _hunshiInfoMap[hunShiInfo.Type] = new Dictionary<int, int>();
        }

        if (!_hunshiInfoMap[hunShiInfo.Type].ContainsKey(hunShiInfo.Exp))
        {
            _hunshiInfoMap[hunShiInfo.Type][hunShiInfo.Exp] = 0;
        }
        _hunshiInfoMap[hunShiInfo.Type][hunShiInfo.Exp]++;

        return true;
    }

    /// <summary>
    /// 获取某种类型的宝石
    /// ignoreMaxHunShi: 是否忽略满级魂石
    /// </summary>    
    /// <returns></returns>
    public UnequipedHunshiInfo GetHunShiInfo(HunShiType hunShiType, bool ignoreMaxHunShi = false)
    {
        // Gives back the first entry the dictionary yields. With ignoreMaxHunShi, any entry whose
        // level is already the type's maximum is skipped. Nothing is removed here. The caller must
        // call RemoveHunShiInfo to take the stone.
        if (_hunshiInfoMap.ContainsKey(hunShiType))
        {
            Dictionary<int, int> hunShiInfos = _hunshiInfoMap[hunShiType];
            int maxHunShiLvByType = ignoreMaxHunShi ? DataManager.GetHunShiMaxLevelByType(hunShiType) : 0;
            foreach (KeyValuePair<int, int> hunShiInfo in hunShiInfos)
            {
                if(ignoreMaxHunShi)
                {
                    if (DataManager.GetHunShiDataByTypeAndExp(hunShiType, hunShiInfo.Key).Level < maxHunShiLvByType)
                    {
                        return new UnequipedHunshiInfo(hunShiType, hunShiInfo.Key);
                    }
                }
                else
                {
                    return new UnequipedHunshiInfo(hunShiType, hunShiInfo.Key);
                }
            }
        }
        return null;
    }

    #endregion

    #region HunShiItem pool

    /// <summary>
    /// 回收所有HunShiItem对象
    /// </summary>
    private void RecycleAllItems()
    {
        // Parks items by scaling them to zero, not by deactivating them. Provide scales them back
        // to one.
        for (int i = 0; i < _items.Count; i++)
        {
            _items[i].gameObject.transform.localScale = Vector3.zero;
            _itemPool.Add(_items[i]);
        }
        _items.Clear();
    }

    /// <summary>
    /// 回收某个HunShiItem对象
    /// </summary>
    /// <param name="item"></param>
    private void Recycle(HunShiItem item)
    {
        HunShiItem t = item;
        if (_items.Contains(t))
        {
            _items.Remove(t);
        }
        // Unlike RecycleAllItems, this hides the item by moving it off screen, not by scaling it.
        item.transform.localPosition = Common.OUT_OF_SCREEN_POS;
        _itemPool.Add(t);
    }

    /// <summary>
    /// Only creates, activates and registers the item. The caller must set the parent, scale
    /// context and position.
    /// </summary>
    private HunShiItem Provide()
    {
        HunShiItem hunshiItem = null;

        if (_itemPool.Count > 0)
        {
            hunshiItem = _itemPool[0];
            _itemPool.RemoveAt(0);
        }

        if (hunshiItem == null)
        {
            // A new item is built from the prefab and initialised with the scroll view and
            // manager. A pooled item keeps the setup from when it was first built.
            hunshiItem = Instantiate(GameRunningData.Instance.Load(ResourceType.Hud + "/$Items/HunShiItem", CacheResType.None) as GameObject).GetComponent<HunShiItem>();
            hunshiItem.Init(ScrollView, _manager);
        }

        if (!hunshiItem.gameObject.activeSelf)
        {
            hunshiItem.gameObject.SetActive(true);
        }

        _items.Add(hunshiItem);
        hunshiItem.gameObject.transform.localScale = Vector3.one;
        return hunshiItem;
    }

    #endregion

    #region Scroll Panel

    /// <summary>
    /// 重新定位ScrollPanel
    /// </summary>
    public void Reposition()
    {
        // Moves the scroll view up 13 and sets the clip offset to -13 to match. The two cancel
        // out, so the visible content starts from the top.
        ScrollView.transform.localPosition = new Vector3(ScrollView.transform.localPosition.x, 13f, 0f);
        ScrollView.panel.clipOffset = new Vector2(ScrollView.panel.clipOffset.x, -13f);
        // Unity's Invoke finds the method by its string name, so renaming _reposition would
        // silently stop the delayed reset.
        Invoke("_reposition", 0.08f);

        _reposition();
    }

    private void _reposition()
    {
        ScrollView.ResetPosition();
    }

    #endregion

    #region Invoke methods

    /// <summary>
    /// Buys with the first shown type only. It keeps the item data in _itemData so the success
    /// callback can log the item name.
    /// </summary>
    public void Invoke_BuyHunShi()
    {
        if (_hunShiTypes.Count == 0)
        {
            PGDebug.LogError("没找到对应的魂石类别");
            return;
        }

        int itemId = 0;
        itemId = DataManager.GetItemIdByHunShiData(_hunShiTypes[0], 2);

        _itemData = DataManager.GetItemInfo(itemId);
        HudFastBuyPanel fastBuyPanel = HudManager.Instance.OpenHud(HudType.HudFastBuyPanel, true, null, true, string.Empty) as HudFastBuyPanel;
        fastBuyPanel.SetData(itemId, SourceGetChineseType.魂石, SourceUseChineseType.魂石购买, 10, "魂石",
            new Callback(BuySuccessCallback), 1, SystemType.XiangQian, 1, -1, true, AlignMentType.None, null);
    }

    /// <summary>
    /// Rebuilds whatever view is active after a purchase. With the combine panel open, the bag
    /// shows just the bought type, without repositioning. Otherwise the equipment or martial-art
    /// panel re-selects its current item, but only if there is one.
    /// </summary>
    private void BuySuccessCallback()
    {
        if (_manager.XiangQianCombinePanel.gameObject.activeSelf)
        {
            _manager.XiangQianBagPanel.SetData(new List<HunShiType>() { _hunShiTypes[0] }, false, "放入魂石");
        }
        else if (_manager.CurXiangQianSystemType == SystemType.EquipSystem)
        {
            if (_manager.XiangQianEquipPanel.SelectXiangQianEquipItem != null)
            {
                _manager.XiangQianEquipPanel.OnSelectEquipItem(_manager.XiangQianEquipPanel.SelectXiangQianEquipItem);
            }
        }
        else if (_manager.CurXiangQianSystemType == SystemType.WuXueSystem && _manager.XiangQianWuxuePanel.SelectWugongID != 0)
        {
            _manager.XiangQianWuxuePanel.OnSelectWuXueItem(_manager.XiangQianWuxuePanel.SelectWugongID);
        }
        CollectInfoManager.TalkingDataEvent(TalkingDataEvent.BuyHunShi, _itemData.Name, string.Empty, string.Empty);
    }
    #endregion

    /// <summary>
    /// Puts the guide button id on the first item whose data matches newItemId. It reuses a
    /// GuideBtn that is already there. Padding cells without data are skipped.
    /// </summary>
    public void AddGuideBtn(int newItemId, int guideBtnId)
    {
        if (_items == null)
            return;

        for (int i = 0; i < _items.Count; i++)
        {
            if (_items[i].HunShiData == null)
                continue;

            if (_items[i].HunShiData.ItemId == newItemId)
            {
                GuideBtn guideBtn = _items[i].GetComponent<GuideBtn>();
                if (guideBtn == null)
                {
                    guideBtn = _items[i].gameObject.AddComponent<GuideBtn>();
                }
                guideBtn.GuideBtnId = guideBtnId;
                break;
            }
        }
    }
}
