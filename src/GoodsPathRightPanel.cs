/*
 * Right side of the acquisition popup, listing where the manager's item can be obtained as pooled
 * rows under Grid. UpdateUI returns all rows to the pool, then adds one GoodsGetItemSmall per
 * system path from Common.GetItemSystemPath. For some item types it also adds one GoodsGetItem per
 * level whose drop list contains the item, stacking all rows 72 units apart. Character fragments
 * that fail the card check show a hint object instead. Rows come from ProvideItem, which reuses a
 * pooled row of the requested type or loads a new one; ReturnAll hides and pools all rows, and
 * AddGuideBtn marks a level row for the guide.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using Random = UnityEngine.Random;

public class GoodsPathRightPanel : MonoBehaviour
{

    public GameObject Grid;

    public UIPanel ScrollViewUIPanel;

    public UIScrollView ScrollView;

    private HudGoodsGetPathBase _manager;

    public HudGoodsGetPathBase Manager
    {
        get { return _manager; }
    }

    /// <summary>
    /// Every row that ProvideItem hands out stays in _items until ReturnAll moves it here, hidden;
    /// rows are not destroyed.
    /// </summary>
    private List<GoodsGetItemBase> _itemPool = new List<GoodsGetItemBase>();
    /// <summary>
    /// Rows currently shown; AddGuideBtn searches only these.
    /// </summary>
    private List<GoodsGetItemBase> _items = new List<GoodsGetItemBase>();
    //待开启物品
    public GameObject m_NoOpenHintObj;//专属物品未获得时出现的物品
    /// <summary>
    /// Init snaps the scroll view back to a fixed position and a zero clip offset, so a reused
    /// popup opens at its start position.
    /// </summary>
    public void Init(HudGoodsGetPathBase manager)
    {
        _manager = manager;
		//设置原始的偏移值
		ScrollView.transform.localPosition = new Vector3(11,-61,0);
		ScrollView.GetComponent<UIPanel>().clipOffset = Vector2.zero;
		//感性回弹
		SpringPanel dragScrollView = ScrollView.GetComponent<SpringPanel>();
		// Removing a leftover SpringPanel stops any running spring animation that would move the
		// view away from the reset position.
		if (dragScrollView != null)
			Destroy(dragScrollView);
	}

    public void UpdateUI()
    {
        // All rows from the previous item are hidden and pooled first, so nothing stale remains
        // even when the method returns early.
        ReturnAll();
        if (m_NoOpenHintObj != null && m_NoOpenHintObj.activeSelf)
            m_NoOpenHintObj.SetActive(false);
        // Character fragments that fail CheckNeedShowCard show only the hint, with no path rows.
        if ((Common.GetItemType(_manager.ItemId) == ItemType.CharacterFlagment) && !ProxyUser.Instance.CheckNeedShowCard((byte)_manager.ItemId))
        {
            if (m_NoOpenHintObj != null && !m_NoOpenHintObj.activeSelf)
                m_NoOpenHintObj.SetActive(true);
            return;
        }

        // System rows and level rows share one counter: row 0 sits at y 0, row 1 at -72 and row 3
        // at -216.
        int row = 0;
        // Each key is a system and each value is the parameter string passed to the row and later
        // to GoTo.
        Dictionary<SystemType, string> sysDict = Common.GetItemSystemPath(Common.GetItemType(_manager.ItemId), _manager.ItemId);
        foreach (KeyValuePair<SystemType, string> pair in sysDict)
        {
            GoodsGetItemBase item = ProvideItem("GoodsGetItemSmall");
            // Rows are given the scroll view so that dragging on them scrolls the list.
            item.DragScrollView.scrollView = ScrollView;
            item.Init(_manager);
            (item as GoodsGetItemSmall).SetData(pair.Key, pair.Value);
            item.gameObject.SetActive(true);

            item.transform.localPosition = new Vector3(0, -72 * row, 0);
            row++;
        }
        // Equipment materials, kung fu fragments and character fragments also list adventure and
        // elite levels that can drop the item.
        if (Common.GetItemType(_manager.ItemId) == ItemType.EquipMaterials ||
            Common.GetItemType(_manager.ItemId) == ItemType.KungFuFlagmemt ||
            Common.GetItemType(_manager.ItemId) == ItemType.CharacterFlagment)
        {
            List<NewLevelData> levels = new List<NewLevelData>();
            foreach (NewLevelData item in DataManager.NewLevelData)
            {
                if (item.LevelSystemType != LevelSystemType.AdventureLevel && 
                    item.LevelSystemType != LevelSystemType.EliteLevel)
                {
                    continue;
                }
                // MaybeDropItems is a '|'-separated list of ';'-separated integers whose first
                // value is an item id, and entries with fewer than two values are skipped. For
                // example, "101;5|202;3" adds the level when the item is 101 or 202.
                string[] dataArray1 = Util.GetStringArrayFromString(item.MaybeDropItems, '|');
                if (dataArray1 != null && dataArray1.Length > 0)
                {
                    for (int i = 0; i < dataArray1.Length; i++)
                    {
                        int[] dataArray2 = Util.GetIntArrayFromString(dataArray1[i], ';');
                        if (dataArray2 == null || dataArray2.Length < 2)
                        {
                            continue;
                        }
                        int itemId = dataArray2[0];
                        if (itemId == _manager.ItemId)
                        {
                            levels.Add(item);
                            // Stopping at the first match means a level is listed once even if it
                            // names the item twice.
                            break;
                        }
                    }
                }
            }
            for (int i = 0; i < levels.Count; i++)
            {
                GoodsGetItemBase item = ProvideItem("GoodsGetItem");
                item.DragScrollView.scrollView = ScrollView;
                item.Init(_manager);
                (item as GoodsGetItem).SetData(levels[i].Id);
                item.gameObject.SetActive(true);

                item.transform.localPosition = new Vector3(0, -72 * row, 0);
                row++;
            }
        }

        // Card step materials list only hard adventure levels, using the same drop-list scan.
        if (Common.GetItemType(_manager.ItemId) == ItemType.CardStepMaterials)
        {
            List<NewLevelData> levels = new List<NewLevelData>();
            foreach (NewLevelData item in DataManager.NewLevelData)
            {
                if (item.LevelSystemType != LevelSystemType.AdventureLevel_Hard)
                {
                    continue;
                }
                string[] dataArray1 = Util.GetStringArrayFromString(item.MaybeDropItems, '|');
                if (dataArray1 != null && dataArray1.Length > 0)
                {
                    for (int i = 0; i < dataArray1.Length; i++)
                    {
                        int[] dataArray2 = Util.GetIntArrayFromString(dataArray1[i], ';');
                        if (dataArray2 == null || dataArray2.Length < 2)
                        {
                            continue;
                        }
                        int itemId = dataArray2[0];
                        if (itemId == _manager.ItemId)
                        {
                            levels.Add(item);
                            break;
                        }
                    }
                }
            }
            for (int i = 0; i < levels.Count; i++)
            {
                GoodsGetItemBase item = ProvideItem("GoodsGetItem");
                item.DragScrollView.scrollView = ScrollView;
                item.Init(_manager);
                (item as GoodsGetItem).SetData(levels[i].Id);
                item.gameObject.SetActive(true);

                item.transform.localPosition = new Vector3(0, -72 * row, 0);
                row++;
            }
        }

        // Guide button id 220 goes on the row for level id 4, if that level is listed.
        AddGuideBtn(4, 220);
	}
	/// <summary>
	/// Only the two names checked below are looked up in the pool; any other name always loads and
	/// instantiates a new row.
	/// </summary>
	public GoodsGetItemBase ProvideItem(string insItemName = "GoodsGetItem")
    {
        GoodsGetItemBase item = null;
        if (insItemName == "GoodsGetItemSmall")
        {
            for (int i = 0; i < _itemPool.Count; i++)
            {
                // A pooled row is reused only if it casts to the requested component type.
                if (_itemPool[i] as GoodsGetItemSmall != null)
                {
                    item = _itemPool[i];
                    _itemPool.RemoveAt(i);
                    break;
                }
            }
        }
        else if (insItemName == "GoodsGetItem")
        {
            for (int i = 0; i < _itemPool.Count; i++)
            {
                if (_itemPool[i] as GoodsGetItem != null)
                {
                    item = _itemPool[i];
                    _itemPool.RemoveAt(i);
                    break;
                }
            }
        }

        if (item == null)
        {
            // The prefab path is the HUD folder plus /$Items/ and the row name.
            GameObject loadedPrefab = GameRunningData.Instance.Load(ResourceType.Hud + "/$Items/" + insItemName) as GameObject;

            item = Instantiate(loadedPrefab).GetComponent<GoodsGetItemBase>();
            item.transform.parent = Grid.transform;
            item.transform.localScale = Vector3.one;
            // Using the prefab's name drops the (Clone) suffix that Unity adds on Instantiate.
            item.gameObject.name = loadedPrefab.name;
        }
        // Reused and new rows alike are tracked as active until the next ReturnAll.
        _items.Add(item);

        return item;
    }
	public void ReturnAll()
    {
        foreach (var task in _items)
        {
            _itemPool.Add(task);
            task.gameObject.SetActive(false);
        }

        _items.Clear();
    }

    /// <summary>
    /// Pooled rows may already carry a GuideBtn, so an existing one is reused instead of adding a
    /// second.
    /// </summary>
    public void AddGuideBtn(int levelId, int guideBtnId)
    {
        foreach (var item in _items)
        {
            GoodsGetItem goodsGetItem = (item as GoodsGetItem);
            if (goodsGetItem != null && goodsGetItem.LevelData.Id == levelId)
            {
                GuideBtn guideBtn = item.GetComponent<GuideBtn>();
                if (guideBtn == null)
                {
                    guideBtn = item.gameObject.AddComponent<GuideBtn>();
                }
                guideBtn.GuideBtnId = guideBtnId;
            }
        }
    }


}
