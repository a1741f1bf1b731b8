/*
 * Lets the player choose one reward option from a selectable gift and set how many gifts to open.
 * SetData loads the gift config and the bag and type limits. UpdateUI then fills up to six slots,
 * cloned in Init from a pooled prefab, from itemsInfo. ChangeSelect marks the chosen slot, and the
 * Invoke_ count handlers clamp useCount. Invoke_Use builds reward totals by gift type and sends
 * one exchange request. On success the panel closes, the rewards are broadcast and the count used
 * is reported. UpdateUI does nothing until Init has built the slots.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using DG.Tweening;

/// <summary>
/// Display data for one option. ShowItemId and ShowItemNum come from one ShowItems entry, RewardId
/// is the reward rolled or granted, and ShowName is the option label.
/// </summary>
public struct SelectItemInfo
{
    public int ShowItemId;
    public int ShowItemNum;
    public int RewardId;
    public string ShowName;
    public SelectItemInfo(int _showItemId, int _showItemNum, int _rewardId, string _showName)
    {
        ShowItemId = _showItemId;
        ShowItemNum = _showItemNum;
        RewardId = _rewardId;
        ShowName = _showName;
    }
}

public class HudSelectAward : HudBase
{
    [SerializeField] public Transform PanelRoot;
    SelectGiftData data;
    /// <summary>
    /// Stays CONVENTION until SetData reads the type from the gift config.
    /// </summary>
    GIFT_TYPE giftType = GIFT_TYPE.CONVENTION;
    SelectItem selectPrefab;
    List<SelectItem> selectItems;
    List<SelectItemInfo> itemsInfo = new List<SelectItemInfo>();
    public UIScrollView ScrollView;
    public UIPanel ScrollViewPanel;
    public UIGrid Grid;
    bool getOldPos = false;
    Vector3 scrollViewOldPos;
    /// <summary>
    /// Number of gifts to open. The minus handlers keep it at least 1, and the add handlers cap it
    /// by both the bag limit and the type limit.
    /// </summary>
    EncryptInt useCount = 1;
    public UILabel m_CurUseNumLbl;
    public UILabel m_MultiAddLbl;
    public UILabel m_MultiMinusLbl;
    public UILabel m_ItemUseHintLbl;
    public UILabel TitleLab;
    string titleName;
    System.Action<int> successCallback;
    /// <summary>
    /// Step size for the multi add and minus buttons, and the number shown on them.
    /// </summary>
    EncryptInt multiNum = 10;
    int limitUseCount;  // 类型允许使用个数
    BagPageType noEnoughBagType;
    /// <summary>
    /// Reward lines gathered by randomItem or conventionItem, broadcast only after the exchange
    /// succeeds.
    /// </summary>
    List<NewItemStruct> boxRewardsLst = new List<NewItemStruct>();
    /// <summary>
    /// Holds -1 until SetData runs. SetData turns a -1 from ProxyBag into int.MaxValue, so the bag
    /// then never caps the count.
    /// </summary>
    private int bagLimtiUseCount = -1;

    private bool isInit;
    SpringPanel sp;

    public override void Init()
    {
        base.Init();
        // Each block below has its own null or flag check, so a repeated Init reuses the six slots
        // and the first recorded scroll position.
        if (!isInit)
        {
            if (selectPrefab == null)
            {
                // The borrowed object is kept inactive and used only as a template for the slot
                // clones.
                GameObject borrowObj = Singleton<PoolManager>.Instance.BorrowResource(ResourceType.Hud.ToString() + "/$HudSelectAward/SelectItem", 0);
                selectPrefab = borrowObj.GetComponent<SelectItem>();
                selectPrefab.gameObject.SetActive(false);
            }
            if (selectItems == null)
            {
                selectItems = new List<SelectItem>();
                // Six slots are fixed here, so UpdateUI can show at most six options.
                for (int i = 0; i < 6; ++i)
                {
                    SelectItem item = GameObject.Instantiate(selectPrefab);
                    item.transform.parent = Grid.transform;
                    item.transform.localPosition = Vector3.zero;
                    item.transform.localScale = Vector3.one;
                    selectItems.Add(item);
                }
            }
            if (!getOldPos)
            {
                // Records the starting scroll position so readyReposition can restore it on every
                // refresh.
                scrollViewOldPos = ScrollView.transform.localPosition;
                getOldPos = true;
            }
            for (int i = 0; i < selectItems.Count; ++i)
            {
                selectItems[i].DragScrollView.scrollView = ScrollView;
            }
        }

        //出现动画
        PanelRoot.localScale = Vector3.zero;
        // Scales the panel from zero to full size over 0.2 seconds with OutBack easing, which
        // overshoots slightly before settling. This runs on every Init.
        PanelRoot.DOScale(Vector3.one, 0.2f).SetEase(DG.Tweening.Ease.OutBack);
    }

    /// <summary>
    /// Parses the slot object's name as an index into itemsInfo and re-initializes that slot. A
    /// name that is not an integer makes int.Parse throw, and an index out of range leaves the slot
    /// unchanged.
    /// </summary>
    void OnItemChange(GameObject _scrollItem)
    {
        int index = int.Parse(_scrollItem.name);
        for (int i = 0, count = itemsInfo.Count; i < count; ++i)
        {
            if (i == index)
            {
                _scrollItem.GetComponent<SelectItem>().Init(itemsInfo[i], this);
                break;
            }
        }
    }
    /// <summary>
    /// An unknown gift id logs an error and returns, which leaves all earlier state untouched.
    /// Otherwise it stores the callback, type, step, title and both limits, resets useCount to 1,
    /// clears the selection and redraws.
    /// </summary>
    public void SetData(int _giftId, int _limitUseCount, string _titleName, System.Action<int> _successCallBack = null, int _multiNum = 10)
    {
	    data = DataManager.GetSelectGiftData(_giftId);
        if (data == null)
        {
            Debug.LogError("不存在该Id的礼包");
            return;
        }
        successCallback = _successCallBack;
        giftType = (GIFT_TYPE)data.type;
        multiNum = _multiNum;
        titleName = _titleName;
        // Returns how many of this gift fit in the bag, and reports through noEnoughBagType which
        // bag tab is short of space.
        bagLimtiUseCount = ProxyBag.Instance.GetCanUseItemCount(_giftId, out noEnoughBagType);
        if (bagLimtiUseCount == -1)
            bagLimtiUseCount = int.MaxValue;
        limitUseCount = _limitUseCount;
        useCount = 1;
        hasSelect = false;
        UpdateUI();
    }

    /// <summary>
    /// Each ShowItems entry is a ';'-separated string whose first two numbers are the item id and
    /// amount. For example, "1001;5" gives ShowItemId 1001 and ShowItemNum 5. RewardsArray and
    /// NameArray are read at the same index, so they need at least as many entries.
    /// </summary>
    void refreshItemsInfo()
    {
        itemsInfo.Clear();
        for (int i = 0; i < data.ShowItems.Length; ++i)
        {
            int[] itemList = Util.GetIntArrayFromString(data.ShowItems[i], ';');
            SelectItemInfo info = new SelectItemInfo(itemList[0], itemList[1], data.RewardsArray[i], data.NameArray[i]);
            itemsInfo.Add(info);
        }
    }

    /// <summary>
    /// 更新界面信息
    /// </summary>
    public void UpdateUI()
    {
        // Returns silently if SetData has not supplied data or Init has not built the slots. So
        // SetData before Init shows nothing until UpdateUI runs again.
        if (data == null)
        {
            return;
        }


        if (selectItems == null)
        {
            return;
        }
        refreshItemsInfo();
        // With three or fewer options the grid is pinned to the top and slot dragging is turned
        // off. With more options it is centered and draggable.
        if (itemsInfo.Count <= 3)
        {
            Grid.pivot = UIWidget.Pivot.Top;
            Grid.transform.localPosition = new Vector3(-9, 18, 0);
        }
        else
        {
            Grid.pivot = UIWidget.Pivot.Center;
            Grid.transform.localPosition = new Vector3(-9, -6, 0);
        }
        // Slot i shows option i. For example, with 4 options slots 0 to 3 are active and slots 4
        // and 5 are hidden.
        for (int i = 0; i < selectItems.Count; ++i)
        {
            if (i < itemsInfo.Count)
            {
                if (itemsInfo.Count <= 3)
                {
                    selectItems[i].DragScrollView.enabled = false;
                }
                else
                {
                    selectItems[i].DragScrollView.enabled = true;
                }
                selectItems[i].Init(itemsInfo[i], this);
                selectItems[i].gameObject.SetActive(true);
            }
            else
            {
                selectItems[i].gameObject.SetActive(false);
            }
        }

        readyReposition();
        string brownPrefix = Common.GetStandardUIColorPrefix(ColorUseType.BROWN_TEXT);
        string redPrefix = Common.GetStandardUIColorPrefix(ColorUseType.RED_TEXT);
        m_MultiAddLbl.text = string.Format("+{0}", multiNum.ToString());
        m_MultiMinusLbl.text = string.Format("-{0}", multiNum.ToString());
        TitleLab.text = titleName;
        m_ItemUseHintLbl.text = string.Empty;
        // The hint appears only when the bag, not the type limit, is the tighter cap. For example,
        // a bag limit of 3 against a type limit of 10 shows the tab name and 3. With no storage
        // config the hint stays empty.
        if (bagLimtiUseCount < limitUseCount)
        {
            StorageData storageData = DataManager.StorageData.GetObject((int)noEnoughBagType);
            if (storageData == null)
            {
                m_ItemUseHintLbl.text = string.Empty;
            }
            else
            {
                m_ItemUseHintLbl.text = string.Format("{0}{1}背包空间不足，只能打开{2}{3}[-]个[-]", brownPrefix, storageData.TabName, redPrefix, bagLimtiUseCount);
            }
        }
        _UpdateOnNumChanged();
    }

    void readyReposition()
    {
        // Dragging is off while the position, clip offset and scroll are reset and the grid
        // repositions. It is then turned back on with momentum and spring.
        ScrollView.dragEffect = UIScrollView.DragEffect.None;
        ScrollView.transform.localPosition = scrollViewOldPos;
        ScrollViewPanel.clipOffset = Vector2.zero;
        ScrollView.ResetPosition();
        Grid.repositionNow = true;
        ScrollView.dragEffect = UIScrollView.DragEffect.MomentumAndSpring;
    }

    //选择物品
    bool hasSelect = false;
    /// <summary>
    /// Highlights every slot whose Id matches and clears the others, hidden slots included.
    /// hasSelect becomes true only when some slot matched, and stays true until SetData resets it.
    /// </summary>
    public void ChangeSelect(int _itemID)
    {
        
        for (int i = 0; i < selectItems.Count; ++i)
        {
            if (_itemID == selectItems[i].Id)
            {
                hasSelect = true;
                selectItems[i].ShowSelect(true);
            }
            else
            {
                selectItems[i].ShowSelect(false);
            }
        }
    }

    #region 更新数值界面
    private void _UpdateOnNumChanged()
    {
        m_CurUseNumLbl.text = useCount.ToString();
    }

    public void Invoke_AddItemOnce()
    {
        // The pre-increment raises the count, then the smaller of the two limits caps it. For
        // example, useCount 5 with bag limit 3 and type limit 10 gives 3.
        useCount = (EncryptInt)Mathf.Min(++useCount,Mathf.Min(bagLimtiUseCount,limitUseCount));
        _UpdateOnNumChanged();
    }
    public void Invoke_MinusItemOnce()
    {
        // Lowers the count with a floor of 1 and caps it only by the bag limit. A count already at
        // 1 stays 1.
        useCount = (EncryptInt)Mathf.Min(bagLimtiUseCount, Mathf.Max(--useCount, 1));
        _UpdateOnNumChanged();
    }

    public void Invoke_AddItemMulti()
    {
        // Adds the whole step at once and caps it. For example, useCount 4, step 10, no bag cap
        // and type limit 8 gives 8.
        useCount = (EncryptInt)Mathf.Min(useCount + multiNum, Mathf.Min(bagLimtiUseCount, limitUseCount));
        _UpdateOnNumChanged();
    }
    public void Invoke_MinusItemMulti()
    {
        // Subtracts the step with a floor of 1. For example, useCount 7 with step 10 gives 1.
        useCount = (EncryptInt)Mathf.Min(bagLimtiUseCount, Mathf.Max(useCount - multiNum, 1));
        _UpdateOnNumChanged();
    }
    #endregion 


    #region 使用
    /// <summary>
    /// Counts below 1 and a missing selection stop here. Gift types other than RANDOM and
    /// CONVENTION fall through without sending anything.
    /// </summary>
    public void Invoke_Use()
    {
        if (useCount < 1)
        {
            return;
        }

        if (!hasSelect)
        {
            HudTips.Instance.PlayTip("请选择要领取的奖励！");
            return;
        }
        switch (giftType)
        {
            case GIFT_TYPE.RANDOM:
                randomItem();
                break;
            case GIFT_TYPE.CONVENTION:
                conventionItem();
                break;
            default:
                break;

        }
    }

    /// <summary>
    /// Calls GetRewardsByID once per use, so each gift opened gets its own roll. tempUseCount is
    /// declared outside the slot loop, so the useCount rolls are all spent on the first selected
    /// slot.
    /// </summary>
    void randomItem()
    {
        boxRewardsLst.Clear();
        // itemDic sums amounts per item id for the request, while boxRewardsLst keeps each rolled
        // line. For example, two rolls that each give 2 of id 5 make itemDic {5: 4} plus two list
        // entries.
        Dictionary<int, int> itemDic = new Dictionary<int, int>();
        Dictionary<int, int> reduceCostBag = new Dictionary<int, int>();
        int tempUseCount = 0;
        for (int i = 0; i < selectItems.Count; ++i)
        {
            if (selectItems[i].IsSelect)
            {
                for (; tempUseCount < useCount; ++tempUseCount)
                {
                    List<NewItemStruct> rewardsLst = Common.GetRewardsByID(selectItems[i].RewardId, true);
                    for (int j = 0; j < rewardsLst.Count; ++j)
                    {
                        if (itemDic.ContainsKey(rewardsLst[j].id))
                        {
                            itemDic[rewardsLst[j].id] += rewardsLst[j].num;
                        }
                        else
                        {
                            itemDic.Add(rewardsLst[j].id, rewardsLst[j].num);
                        }
                        boxRewardsLst.Add(new NewItemStruct(rewardsLst[j].id, rewardsLst[j].num));
                    }
                }
            }
        }

        // No rewards gathered means a config problem, so a tip is shown and no request is sent.
        if(itemDic.Count==0)
        {
            HudTips.Instance.PlayTip("读取配置表错误，检查配置表属性");
            return;
        }

        // Charges useCount of the gift's own id from the bag in the same exchange that grants the
        // rewards.
        reduceCostBag.Add(data.Id, useCount);
        
        ProxyUser.Instance.ExChangeItemTip = "使用礼包";
        ProxyUser.Instance.ReqExchangeItem(SourceGetChineseType.NONE, SourceGetChineseType.NONE, SourceUseChineseType.NONE, SourceUseChineseType.NONE, reduceCostBag, itemDic, 1f, false, ExchangeSuccessCallback);
    }

    /// <summary>
    /// Fetches the selected option's rewards once and multiplies each amount by useCount. For
    /// example, 3 of id 7 with useCount 4 becomes 12, in both itemDic and boxRewardsLst.
    /// </summary>
    void conventionItem()
    {
        boxRewardsLst.Clear();
        Dictionary<int, int> itemDic = new Dictionary<int, int>();
        Dictionary<int, int> reduceCostBag = new Dictionary<int, int>();
        for (int i = 0; i < selectItems.Count; ++i)
        {
            if (selectItems[i].IsSelect)
            {
                List<NewItemStruct> rewardsLst = Common.GetRewardsByID(selectItems[i].RewardId, true);
                for (int j = 0; j < rewardsLst.Count; ++j)
                {
                    if (itemDic.ContainsKey(rewardsLst[j].id))
                    {
                        itemDic[rewardsLst[j].id] += rewardsLst[j].num * useCount;
                    }
                    else
                    {
                        itemDic.Add(rewardsLst[j].id, rewardsLst[j].num * useCount);
                    }
                    boxRewardsLst.Add(new NewItemStruct(rewardsLst[j].id, rewardsLst[j].num * useCount));
                }
            }
        }

        if (itemDic.Count == 0)
        {
            HudTips.Instance.PlayTip("读取配置表错误，检查配置表属性");
            return;
        }

        reduceCostBag.Add(data.Id, useCount);
        ProxyUser.Instance.ExChangeItemTip = "使用礼包";
        ProxyUser.Instance.ReqExchangeItem(SourceGetChineseType.NONE, SourceGetChineseType.NONE, SourceUseChineseType.NONE, SourceUseChineseType.NONE, reduceCostBag, itemDic,1f,false,ExchangeSuccessCallback);
    }

    /// <summary>
    /// Closes the panel first. It then broadcasts the collected reward lines if there are any, and
    /// passes the final useCount to the callback given to SetData.
    /// </summary>
    void ExchangeSuccessCallback()
    {
        Invoke_Close();
        if (boxRewardsLst.Count > 0)
        {
            string items = string.Empty;
            for (int i = 0, count = boxRewardsLst.Count; i < count; ++i)
            {
                items += string.Format("{0}{1}{2}{1}", boxRewardsLst[i].id, "\t", boxRewardsLst[i].num, "\t");
            }

            Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.BAG_GET_MULTI_REWARDS.ToString(), boxRewardsLst);
        }
        if (successCallback != null)
            successCallback(useCount);
    }
    #endregion

    public override void Invoke_Close()
    {
        // Snaps the scroll view back inside its bounds at once, before the base close runs.
        ScrollView.RestrictWithinBounds(true);
        base.Invoke_Close();
    }
}
