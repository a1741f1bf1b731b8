/*
 * Builds the level information panel from config. UpdateUI first gives back everything it borrowed
 * last time. It then borrows pooled items for the fixed rewards, festival activity rewards,
 * first-pass rewards and regular drops, and sets the level name, the star conditions and the limit
 * label. Finally it tells both grids to reposition. The three lists record what was borrowed so
 * that ReturnResource can release it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class LevelReadyLeftPanel : MonoBehaviour
{
    public UIGrid RewardDropRoot;
	public GameObject MaybeDropRoot;
    public UIGrid Grid;
    public UILabel LevelNameLbl;
    public GameObject ConditionRoot;
    public List<LevelConditionItem> ConditionItems;
    public UILabel CountLimit;

    /// <summary>
    /// Items placed under RewardDropRoot, one for each fixed reward.
    /// </summary>
    private List<NewItem> _rewardItems = new List<NewItem>();
    /// <summary>
    /// Items placed under MaybeDropRoot from three sources: activity rewards, first-pass rewards
    /// and regular drops.
    /// </summary>
    private List<NewItem> _dropItems = new List<NewItem>();
    /// <summary>
    /// Round effect objects parented under drop items. These are destroyed, not returned to the
    /// pool.
    /// </summary>
    private List<GameObject> _roundItems = new List<GameObject>();

    //-------------------------------------------------
	public void Init(HudLevelReady manager)
    {
    }

    /// <summary>
    /// Calls ReturnResource first, so repeated calls for any level replace the items instead of
    /// stacking new ones on the old.
    /// </summary>
    public void UpdateUI(int levelId)
    {
        ReturnResource();
        //-----------------------------------
        NewLevelData levelData = DataManager.NewLevelData.GetObject(levelId);
		List<LevelRewardItemData> rewardList = Common.GetLevelRewardItems(levelData.Id, false);
		for (int i = 0; i < rewardList.Count; i++)
		{
            GameObject itemRoot = Singleton<PoolManager>.Instance.BorrowResource(ResourceType.Hud + "/$Items/Item", 0);
            NewItem item = itemRoot.GetComponent<NewItem>();
            item.m_alignment = AlignMentType.OnlyPicAndNum;
			item.Init(rewardList[i].ItemId, rewardList[i].ItemNum);
            item.transform.parent = RewardDropRoot.transform;
			// Reward items are spaced 100 units apart on x before the grid repositions. For
			// example, the third item starts at x 200.
			item.transform.localPosition = new Vector3(i * 100f, 0f, 0f);
			item.transform.localScale = Vector3.one;
			_rewardItems.Add(item);
        }
        //--------------------
        string rewardItems = string.Empty;
        string rate = string.Empty;
        // Activity rewards come as a semicolon-separated list of item ids. Entries that are not
        // integers are skipped, and each remaining id is shown with a count of 1 and the activity
        // logo. For example, "101;x;102" yields two items.
        if (Singleton<HuoDongFesDropManager>.Instance.TryGetActRewards(levelData.LevelSystemType, out rewardItems, out rate))
        {
            string[] params1 = rewardItems.Split(new char[] { ';' });
            for (int i = 0, iMax = params1.Length; i < iMax; i++)
            {
                int itemId = 0;
                if (!int.TryParse(params1[i], out itemId))
                {
                    continue;
                }
                GameObject itemRoot = Singleton<PoolManager>.Instance.BorrowResource(ResourceType.Hud + "/$Items/Item", 0);
                // Names follow the running count in _dropItems, so numbering continues across all
                // three drop sources: Item_000, Item_001, and so on.
                itemRoot.name = string.Format("Item_{0}", _dropItems.Count.ToString("D3"));
                NewItemData newItemData = DataManager.NewItemData.GetObject(itemId);
                NewItem item = itemRoot.GetComponent<NewItem>();
                item.m_alignment = AlignMentType.ShowNameAtBottom;
                item.Init(itemId, 1);
                item.m_itemname.color = Common.GetQualityColor((QUALITY_EMUM)newItemData.ItemQuality);
                item.transform.parent = MaybeDropRoot.transform;
                item.transform.localScale = Vector3.one;
                item.SetLogoLbl("活动");
                _dropItems.Add(item);
                // The drag component is added only when missing, so a pooled item that already has
                // one is not given a second.
                if (item.Collider2D.GetComponent<UIDragScrollView>() == null)
                {
                    item.Collider2D.gameObject.AddComponent<UIDragScrollView>();
                }
            }
        }
	    //------------------
		List<Vector2> firstPassRewards = Common.GetRewardItemsByStr(levelData.FirstPassRewardItems, '|', ';');
		// Each Vector2 holds an item id in x and a count in y. Items of type Soul or Game are
		// skipped.
		for (int i = 0; i < firstPassRewards.Count; i++)
        {
            NewItemData newItemData2 = DataManager.NewItemData.GetObject((int)firstPassRewards[i].x);
            if (newItemData2.ItemType == (int)IGMItemType.Soul || newItemData2.ItemType == (int)IGMItemType.Game)
            {
                continue;
            }
            GameObject item2 = Singleton<PoolManager>.Instance.BorrowResource(ResourceType.Hud + "/$Items/Item", 0);
            item2.name = string.Format("Item_{0}", _dropItems.Count.ToString("D3"));
            NewItem newItem2 = item2.GetComponent<NewItem>();
            newItem2.m_alignment = AlignMentType.BottomNameTopFirstPass;
            newItem2.Init((int)firstPassRewards[i].x, (int)firstPassRewards[i].y);
            newItem2.m_itemname.color = Common.GetQualityColor((QUALITY_EMUM)newItemData2.ItemQuality);
            //------------------------------------
            //新品
            newItem2.FirstPassFlag.gameObject.SetActive(true);
            //------------------------------------
            newItem2.transform.parent = MaybeDropRoot.transform;
            newItem2.transform.localScale = Vector3.one;
            _dropItems.Add(newItem2);
            if (newItem2.Collider2D.GetComponent<UIDragScrollView>() == null)
            {
                newItem2.Collider2D.gameObject.AddComponent<UIDragScrollView>();
            }
            //-------------------------------------------------
			if (newItemData2.ItemType == (int)IGMItemType.VitalityCan || newItemData2.ItemType == (int)IGMItemType.VitalityCanPackage)
            {
                // Vitality can items, single or package, get a round effect placed at the item's
                // origin. The effect is tracked in _roundItems for later cleanup.
                GameObject round = Singleton<PoolManager>.Instance.BorrowResource(ResourceType.Hud + "/$Items/RoundEffectItem", 0);
                round.transform.parent = newItem2.transform;
                round.transform.localPosition = Vector3.zero;
                round.transform.localScale = Vector3.one;
                _roundItems.Add(round);
            }
        }
        // Each Vector4 holds an item id in x and a count in y. z and w are not read here.
        List<Vector4> dropItems = Common.GetLevelDropItems(levelData.Id);
		for (int i = 0; i < dropItems.Count; i++)
        {
            GameObject item = Singleton<PoolManager>.Instance.BorrowResource(ResourceType.Hud + "/$Items/Item", 0);
            item.name = string.Format("Item_{0}", _dropItems.Count.ToString("D3"));
            NewItemData newItemData = DataManager.NewItemData.GetObject((int)dropItems[i].x);
            NewItem newItem = item.GetComponent<NewItem>();
            newItem.m_alignment = AlignMentType.ShowNameAtBottom;
            newItem.Init((int)dropItems[i].x, (int)dropItems[i].y);
            newItem.m_itemname.color = Common.GetQualityColor((QUALITY_EMUM)newItemData.ItemQuality);
            newItem.transform.parent = MaybeDropRoot.transform;
            newItem.transform.localScale = Vector3.one;
            if (newItem.Collider2D.GetComponent<UIDragScrollView>() == null)
            {
                newItem.Collider2D.gameObject.AddComponent<UIDragScrollView>();
            }
            _dropItems.Add(newItem);
			if (newItemData.ItemType == (int)IGMItemType.VitalityCan || newItemData.ItemType == (int)IGMItemType.VitalityCanPackage)
            {
                GameObject round = Singleton<PoolManager>.Instance.BorrowResource(ResourceType.Hud + "/$Items/RoundEffectItem", 0);
                round.transform.parent = newItem.transform;
                round.transform.localPosition = Vector3.zero;
                round.transform.localScale = Vector3.one;
                _roundItems.Add(round);
            }
        }
        // When the CardName switch is not None, Name is shown. Otherwise NameNoIp is shown if it
        // is non-empty, falling back to Name.
        if (ProxyUser.Instance.RecServerControl.SwitchControl.CardName != (int)CardNameSwitchType.None)
        {
            LevelNameLbl.text = levelData.Name;
        }
        else
        {
            if (string.IsNullOrEmpty(levelData.NameNoIp))
            {
                LevelNameLbl.text = levelData.Name;
            }
            else
            {
                LevelNameLbl.text = levelData.NameNoIp;
            }
        }
        int[] starConditionsArr = levelData.StarConditionsArr;
        // Places one condition item per star condition, at 0.6 scale and 72 units apart (x 0, 72,
        // 144 for three conditions). This indexes ConditionItems directly, so it needs at least as
        // many items as there are conditions.
        for (int i = 0; i < starConditionsArr.Length; i++)
        {
            LevelConditionItem labelLevelCondition = ConditionItems[i];
            labelLevelCondition.transform.parent = ConditionRoot.transform;
            labelLevelCondition.transform.localScale = new Vector3(0.6f, 0.6f, 0.6f);
            labelLevelCondition.transform.localPosition = new Vector3(i * 72, 0f, 0f);
        }
        if (ConditionItems != null)
        {
            // This loop walks the ConditionItems entries that have a matching starConditionsArr
            // entry, indexing both with the same index.
            for (int i = 0; i < ConditionItems.Count && i < starConditionsArr.Length; i++)
            {
                ConditionItems[i].Init((LevelStarConditionType)starConditionsArr[i], false);
                // A condition shows as met only when StageDic has an entry for this level and that
                // entry contains the condition type. A level with no entry shows every condition
                // as unmet.
                if (ProxyUser.Instance.RecLogin.UserInfo.StageDic.ContainsKey(levelData.Id))
                {
                    if (ProxyUser.Instance.RecLogin.UserInfo.StageDic[levelData.Id].Contains((LevelStarConditionType)starConditionsArr[i]))
                    {
                        ConditionItems[i].UpdateUI(true);
                    }
                    else
                    {
                        ConditionItems[i].UpdateUI(false);
                    }
                }
                else
                {
                    ConditionItems[i].UpdateUI(false);
                }
            }
        }
        // With no appointed characters, the label shows the person limit. Otherwise it lists the
        // appointed characters' names, joined by commas with no comma after the last, resolved
        // through SceneCharacterData and then CharacterData.
        int[] appointCharacterIds = Util.GetIntArrayFromString(levelData.AppointCharacterIds, ';');
        if (appointCharacterIds == null || appointCharacterIds.Length == 0)
        {
            this.CountLimit.text = string.Format("[634037]本关限制[-] [A12828]{0}[-] [634037]人出战[-]", levelData.LevelPersonLimit.ToString());
        }
        else
        {
            string names = string.Empty;
            int j = 0;
            int appointCount = appointCharacterIds.Length;
            while (j < appointCount)
            {
                int characterId = DataManager.SceneCharacterData.GetObject(appointCharacterIds[j]).CharacterId;
                names += Common.GetNameByIp(DataManager.CharacterData.GetObject(characterId).Name);
                if (j != appointCharacterIds.Length - 1 && appointCharacterIds.Length > 1)
                {
                    names += ",";
                }
                j++;
            }
            this.CountLimit.text = string.Format("[634037]本关限制[-] [A12828]{0}[-] [634037] 出战[-]", names);
        }
		// The count covers activity, first-pass and drop items together. More than three gives a
		// left-pivoted grid shifted to x -80; three or fewer gives a centred grid at the origin.
		if (this._dropItems.Count > 3)
        {
            this.Grid.pivot = UIWidget.Pivot.Left;
            this.Grid.transform.localPosition = new Vector3(-80f, 0f, 0f);
        }
        else
        {
            this.Grid.pivot = UIWidget.Pivot.Center;
            this.Grid.transform.localPosition = Vector3.zero;
        }
        Grid.enabled = true;
        Grid.repositionNow = true;
        RewardDropRoot.enabled = true;
        RewardDropRoot.repositionNow = true;
    }

    /// <summary>
    /// Round effects are destroyed before their parent items go back to the pool, so those items
    /// are not reused with effect children still attached. All three lists are emptied afterward,
    /// ready for the next UpdateUI.
    /// </summary>
    public void ReturnResource()
    {
        for (int i = 0; i < this._roundItems.Count; i++)
        {
            UnityEngine.Object.Destroy(this._roundItems[i]);
        }
        _roundItems.Clear();
        //--------------------
        for (int i = 0; i < this._rewardItems.Count; i++)
        {
            Singleton<PoolManager>.Instance.ReturnResource(ResourceType.Hud + "/$Items/Item", this._rewardItems[i].gameObject);
        }
        _rewardItems.Clear();
        //-----------------------
        for (int i = 0; i < this._dropItems.Count; i++)
        {
            Singleton<PoolManager>.Instance.ReturnResource(ResourceType.Hud + "/$Items/Item", this._dropItems[i].gameObject);
        }
        _dropItems.Clear();
    }
}
