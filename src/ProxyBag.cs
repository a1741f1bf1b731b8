/*
 * A singleton bag module that answers capacity questions and applies item use and treasure-box
 * grants. Each page's limit comes from StorageData.UpperlimitNum, where -1 means unlimited.
 * Occupancy is the number of distinct IDs that GetBagItemsByPageType collects and filters by
 * NewItemData.TabId. CheckBagFull, IsBagFull and GetCanUseItemCount all build on
 * GetBagEmptyPlaceCountByPageType. Changes are applied separately to the web copy from
 * WebServerMonitor and the local copy from ProxyUser, and then _Save flags the login data for
 * saving. Treasure boxes keep a seed and an opened count, so successive openings continue one
 * reproducible random sequence.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
//背包模块
public class ProxyBag : Singleton<ProxyBag>
{
    private TreasureBag webSaveInfo;

    public TreasureBag WebSaveInfo
    {
        // Read lazily and then cached: once set, this keeps returning the same TreasureBag object
        // even if LoginData.UserInfo is later replaced.
        get { return webSaveInfo ?? (webSaveInfo = WebServerMonitor.Instance.LoginData.UserInfo.TreasureSaveInfo); }
    }
    private TreasureBag localSaveInfo;

    public TreasureBag LocalSaveInfo
    {
        get { return localSaveInfo ?? (localSaveInfo = ProxyUser.Instance.RecLogin.UserInfo.TreasureSaveInfo); }
    }

    /// <summary>
    /// When a box's HasOpenedNum goes past this value, _OpenTreasureBox draws a new seed and resets
    /// the count. This bounds how many discarded Next() calls the replay loop has to make.
    /// </summary>
    private const int RENEW_RAND_SEED_NUM = 10000;
    //保存
    private void _Save()
    {
        // Writes nothing itself; it only raises WebServerMonitor's SaveLoginMsgPerFrame flag.
        WebServerMonitor.Instance.SaveLoginMsgPerFrame = true;
    }
    #region 消息监听
    public void AddListener()
    {
        // To unsubscribe, ReleaseListener must pass this same handler and the same message key.
        BroadcastMsg.Instance.AddListener<List<NewItemStruct>>(MSG_HUD.BAG_GET_MULTI_REWARDS.ToString(), _OnGetMultiRewards);
    }

    public void ReleaseListener()
    {
        BroadcastMsg.Instance.ReleaseListener<List<NewItemStruct>>(MSG_HUD.BAG_GET_MULTI_REWARDS.ToString(), _OnGetMultiRewards);
    }

    private void _OnGetMultiRewards(List<NewItemStruct> rewardsLst)
    {
        // Opens the multi-award HUD and hands it the reward list exactly as broadcast.
        HudMultiAwards _hud = HudManager.Instance.OpenHud( HudType.HudMultiAwards, false, null, true ) as HudMultiAwards;
        _hud.SetData(rewardsLst);
    }

    /// <summary>
    /// 检测bag是否满了
    /// </summary>
    /// <param name="bagPageType"></param>
    /// <returns></returns>
    private bool _IsBagFull(BagPageType bagPageType)
    {
        // A result of -1 (unlimited page, or a page type with no StorageData) counts as not full.
        // Any value of 0 or less counts as full.
        int cnt = GetBagEmptyPlaceCountByPageType(bagPageType);

        if (cnt == -1)
        {
            return false;
        }
        else if (cnt <= 0)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// 检查背包是否有满的，弹出提示
    /// </summary>
    /// <returns></returns>
    public bool CheckBagFull(out BagPageType fullBagType, bool withTip = true)
    {
        fullBagType = BagPageType.None;
        BagPageType bagType = BagPageType.None;

        // Tries page types 1 through StorageData.Count in order and stops at the first full one.
        // Only that page is reported and shown in the tip.
        for (int i = 0, max = DataManager.StorageData.Count; i < max; i++)
        {
            bagType = (BagPageType)(i + 1);
            if (_IsBagFull(bagType))
            {
                fullBagType = bagType;
                if (withTip)
                {
                    HudTips.Instance.PlayTip(string.Format("{0}背包已满", DataManager.StorageData.GetObject((int)bagType).TabName));
                }
                return true;
            }
        }
        return false;
    }

    public bool CheckBagFull()
    {
        BagPageType fullBagType;
        // withTip defaults to true, so this overload shows the tip and discards which page was
        // full.
        return CheckBagFull(out fullBagType);
    }

    public bool IsBagFull(Dictionary<int, int> getItemsDic, out BagPageType fullBagType)
    {
        fullBagType = BagPageType.None;
        // Groups the incoming items by the page their NewItemData.TabId names, skipping TabId 0.
        // Each page is then checked on its own, and the first page found short of room is returned
        // through fullBagType.
        Dictionary<BagPageType, Dictionary<int, int>> _dic = new Dictionary<BagPageType, Dictionary<int, int>>();

        foreach (KeyValuePair<int, int> pair in getItemsDic)
        {
            NewItemData _itemData = DataManager.NewItemData.GetObject(pair.Key);
            if (_itemData.TabId == 0)
            {   //sys中的物品
                continue;
            }
            BagPageType _pageType = (BagPageType)_itemData.TabId;
            if (!_dic.ContainsKey(_pageType))
            {
                _dic.Add(_pageType, new Dictionary<int, int>());
            }
            if (!_dic[_pageType].ContainsKey(pair.Key))
            {
                _dic[_pageType].Add(pair.Key, 0);
            }
            _dic[_pageType][pair.Key] += pair.Value;
        }

        //遍历判断是否在某一个包体中有个数不够的
        foreach (KeyValuePair<BagPageType, Dictionary<int, int>> pair in _dic)
        {
            BagPageType _bagType = pair.Key;
            Dictionary<int, int> _items = pair.Value;
            // Accessory slots are keyed per instance, so every incoming unit needs its own empty
            // slot. For example, 3 units of one ID with 2 empty slots reports full.
            if (_bagType == BagPageType.Accessory)
            {   //配饰背包
                int _cnt = 0;
                foreach (KeyValuePair<int, int> _p in _items)
                {
                    _cnt += _p.Value;
                }
                int _emptyCnt = GetBagEmptyPlaceCountByPageType(_bagType);
                if (_emptyCnt == -1)
                {   //无限
                    continue;
                }
                else if (_emptyCnt < _cnt)
                {
                    fullBagType = _bagType;
                    return true;
                }
            }
            else
            {
                // Other pages stack by item ID, so the limit is compared directly against distinct
                // IDs. IDs the page already holds need no new slot.
                StorageData storageData = DataManager.StorageData.GetObject((int)_bagType);
                int _upnum = storageData.UpperlimitNum;
                if (_upnum == -1)
                {
                    continue;
                }

                int _newItemCnt = 0;
                Dictionary<int, int> _bagItems = GetBagItemsByPageType(_bagType);
                foreach (KeyValuePair<int, int> _p in _items)
                {
                    if (!_bagItems.ContainsKey(_p.Key))
                    {
                        _newItemCnt += 1;
                    }
                }
                // Example: limit 50, 48 distinct IDs held, 3 incoming IDs of which one is already
                // owned. That gives 48 + 2 = 50, which is not over 50, so the page is not full.
                if (_newItemCnt + _bagItems.Count > _upnum)
                {
                    fullBagType = _bagType;
                    return true;
                }
            }
        }
        return false;
    }
    #endregion

    /// <summary>
    /// 获取物体属于哪个主背包
    /// </summary>
    public BagPageType GetBagPageTypeByItemId(int _itemId)
    {
        BagPageType pageType = BagPageType.None;
        NewItemData _data = DataManager.NewItemData.GetObject(_itemId);
        // TabCellNum is a '|'-separated list of "tab;count" pairs, and only the first pair's tab
        // is used. For example, "3;2|5;1" gives page 3. A malformed first pair is logged and
        // returns None.
        string[] _list = _data.TabCellNum.Split('|');
        string[] strList = _list[0].Split(';');    //第一种方案
        if (strList.Length != 2)
        {
            Debug.LogError(string.Format("配置出错NewItemData:{0}  MaterilaNum:{1}", _itemId, _data.TabCellNum));
            return pageType;
        }
        int _tabId = int.Parse(strList[0]);
        pageType = (BagPageType)_tabId;
        return pageType;
    }

    /// <summary>
    /// 获取可以使用的个数
    /// </summary>
    public int GetCanUseItemCount(int itemID, out BagPageType bagType)
    {
        bagType = BagPageType.None;
        NewItemData _itemData = DataManager.NewItemData.GetObject(itemID);
        if (_itemData == null)
        {
            Debug.LogError(string.Format("没有这个物体: {0}", itemID));
            return 0;
        }
        if (string.IsNullOrEmpty(_itemData.TabCellNum))
        {
            return -1;
        }

        // For each "tab;count" pair, the usable count is the page's empty slots divided by count,
        // and the smallest result wins, with its tab reported through bagType. Example: "3;2|5;1"
        // with 7 empty on page 3 and 4 on page 5 gives 3 and 4, so the method returns 3 with page
        // 3. If every pair is skipped, it returns -1. Missing item data returns 0, and an empty
        // TabCellNum returns -1.
        int firstNum = -1;
        string[] _list = _itemData.TabCellNum.Split('|');
        for (int i = 0, max = _list.Length; i < max; i++)
        {
            string[] strList = _list[i].Split(';');    //第一种方案
            if (strList.Length != 2)
            {
                Debug.LogError(string.Format("配置出错NewItemData:{0}  MaterilaNum:{1}", itemID, _itemData.TabCellNum));
                continue;
            }

            int _tabId = int.Parse(strList[0]);
            int _cnt = int.Parse(strList[1]);

            int _emptyCnt = -1;
            // Gift boxes use the overload that also checks the gift's positionstate, which can
            // override the page limit.
            if (_itemData.ItemType == (int)ItemType.GiftBox)
            {
                _emptyCnt = GetBagEmptyPlaceCountByPageType((BagPageType)_tabId, _itemData.Id);
            }
            else
            {
                _emptyCnt = GetBagEmptyPlaceCountByPageType((BagPageType)_tabId);
            }
            // Unlimited pages and zero counts put no bound on usage, and skipping zero counts also
            // avoids dividing by zero.
            if (_emptyCnt == -1 || _cnt==0)
            {
                continue;
            }
            int _useCnt = _emptyCnt / _cnt;
            if (firstNum == -1 || firstNum > _useCnt)
            {
                bagType = (BagPageType)_tabId;
                firstNum = _useCnt;
            }
        }
        return firstNum;
    }

    /// <summary>
    /// 获取背包页中的物品
    /// </summary>
    public Dictionary<int, int> GetBagItemsByPageType(BagPageType bagType)
    {
        // Returns item ID to count for the page. For the Accessory page, it returns instance ID to
        // accessory ID instead.
        Dictionary<int, int> _dic = new Dictionary<int, int>();
        Dictionary<int, int> _trueDic = new Dictionary<int, int>(); ;
        NewItemData data = null;
        switch (bagType)
        {
            case BagPageType.Accessory:
                List<AccessorySavaInfo> _accessoryLst = ProxyAccessoryUser.Instance.GetBagAccessorysData();
                for (int i = 0, max = _accessoryLst.Count; i < max; i++)
                {
                    // If an instance ID appears twice, the first entry is kept.
                    if (!_dic.ContainsKey(_accessoryLst[i].InstanceID))
                    {
                        _dic.Add(_accessoryLst[i].InstanceID, _accessoryLst[i].AccessoryID);
                    }
                }
                return _dic;
            case BagPageType.AccessoryFragment:
                _dic = ProxyAccessoryUser.Instance.GetAccessoryFragmentData();
                return _dic;
            default:
                #region 解析信息数据
                // The default case merges sources in this order: user bag, treasure-box records,
                // refine stones, then WuMuCoin under item ID 20. A later source never overwrites
                // an ID an earlier source added, and zero counts are skipped.
                Dictionary<int, EncryptInt>.Enumerator k = ProxyUser.Instance.RecLogin.UserInfo.Bag.GetEnumerator();
                while (k.MoveNext())
                {
                    KeyValuePair<int, EncryptInt> _p = k.Current;
                    if ((int)_p.Value != 0)
                    {
                        _dic.Add(_p.Key, _p.Value);
                    }
                }
                #endregion

                #region 先解析宝箱数据
                Dictionary<int, TreasureBoxData2 > _treasureBoxDic = LocalSaveInfo.TreasureBoxSaveInfo2;
                Dictionary<int, TreasureBoxData2>.Enumerator d = _treasureBoxDic.GetEnumerator();
                while (d.MoveNext())
                {
                    KeyValuePair<int, TreasureBoxData2 > _p = d.Current;
                    if (!_dic.ContainsKey(_p.Key) && (int)_p.Value.Num != 0)
                    {
                        _dic.Add(_p.Key, _p.Value.Num);
                    }
                }
                #endregion

                #region 晶体信息
                //计算6个晶体信息
                Dictionary<RefineType, EncryptInt>.Enumerator _enumerator = ProxyAccessoryUser.Instance.GetProxyUserSummaryData()
                    .RefineStoneDic.GetEnumerator();
                while (_enumerator.MoveNext())
                {
                    if (!_dic.ContainsKey((int)_enumerator.Current.Key))
                    {
                        if ((int)_enumerator.Current.Value != 0)
                        {
                            _dic.Add((int)_enumerator.Current.Key, _enumerator.Current.Value);
                        }
                    }
                }
                #endregion

                #region 大晶体信息
                int _crystal = ProxyUser.Instance.RecLogin.UserInfo.WuMuCoin;
                if (!_dic.ContainsKey(20) && _crystal != 0)
                {
                    _dic.Add(20, _crystal);
                }
                #endregion

                // The merged map is then narrowed to IDs whose NewItemData.TabId equals the
                // requested page.
                Dictionary<int, int>.Enumerator e = _dic.GetEnumerator();
                while (e.MoveNext())
                {
                    KeyValuePair<int, int> _p = e.Current;
                    data = DataManager.NewItemData.GetObject(_p.Key);
                    // IDs with no NewItemData entry are dropped here instead of failing the whole
                    // lookup.
                    if (data == null)
                    {   //新增道具回退存储需要过滤这种情况
                        continue;
                    }
                    if (data.TabId == (int)bagType && _p.Value != 0)
                    {
                        _trueDic.Add(_p.Key, _p.Value);
                    }
                }
                return _trueDic;
        }
    }

    /// <summary>
    /// 获取背包容量
    /// </summary>
    /// <param name="bagType"></param>
    /// <returns></returns>
    public int GetBagEmptyPlaceCountByPageType(BagPageType bagType, int id)
    {
        //背包的上限是写在策划配置的storage
        int _upnum = 0;

        StorageData _storageData = DataManager.StorageData.GetObject((int)bagType);
        if (_storageData == null)
        {
            Debug.LogError(string.Format("没有这种类型的背包: {0}", bagType.ToString()));
            return -1;
        }
        //得到背包的容量
       int _cur = GetBagItemsByPageType(bagType).Count;
        _upnum = _storageData.UpperlimitNum;
        bool _state = DataManager.GetSelectGiftData(id).positionstate;

        // When the gift's positionstate is true, the storage limit is ignored. The method returns
        // -1 (no limit) while the page holds 99 or fewer distinct IDs, and 0 once it holds more;
        // for example, a count of 100 returns 0.
        if ( _state)
        {
            if (_cur > 99)
            {
                return 0;
            }
            return -1;
        }

        if (_upnum == -1)
        {
            return _upnum;
        }
        return Mathf.Max(0, _upnum - _cur);
    }

    /// <summary>
    /// 获取背包容量
    /// </summary>
    /// <param name="bagType"></param>
    /// <returns></returns>
    public int GetBagEmptyPlaceCountByPageType(BagPageType bagType)
    {
        //背包的上限是写在策划配置的storage
        int _upnum = 0;
        StorageData _storageData = DataManager.StorageData.GetObject((int)bagType);
        // An unknown page type is logged and returns -1, which every caller in this class treats
        // as unlimited.
        if (_storageData == null)
        {
            Debug.LogError(string.Format("没有这种类型的背包: {0}", bagType.ToString()));
            return -1;
        }
        //得到背包的容量


        _upnum = _storageData.UpperlimitNum;
        if (_upnum == -1)
        {
            return _upnum;
        }

        // Items are counted only for limited pages, and the result is floored at 0. For example, a
        // limit of 40 with 42 items held returns 0.
        int _cur = GetBagItemsByPageType(bagType).Count;
        return Mathf.Max(0, _upnum - _cur);
    }

    /// <summary>
    /// Returns dropped item ID mapped to total count. If the item has no reward ID, only the two
    /// card types grant fixed amounts, and nothing is deducted or saved. boxRewardsLst is left null
    /// on that path for other types, and also on the default path below.
    /// </summary>
    public Dictionary<int, int> UseItem(int itemID, int ItemNum, out List<NewItemStruct> boxRewardsLst)
    {
        boxRewardsLst = null;
        Dictionary<int, int> _dropDic = new Dictionary<int, int>();
        NewItemData data = DataManager.NewItemData.GetObject(itemID);
        if (data.RewrdDataID == 0)
        {
            switch ((ItemType)data.ItemType)
            {
                case ItemType.Vip15Card:
                    boxRewardsLst = new List<NewItemStruct>();
                    boxRewardsLst.Add(new NewItemStruct(18, 50000));
                     _dropDic.Add(18, 50000);
                    break;
                case ItemType.Vip18Card:
                    boxRewardsLst = new List<NewItemStruct>();
                    boxRewardsLst.Add(new NewItemStruct(18, 500000));
                    _dropDic.Add(18, 500000);
                    break;
                default:
                    break;
            }
            return _dropDic;
        }
        switch ((ItemType)data.ItemType)
        {
            case ItemType.RandomBox:
                // RandomBox opens with getFinalRewards false, while TreasureBox uses the default
                // of true. Both update box records through _OpenTreasureBox rather than the bag
                // dictionaries.
                List<NewItemStruct> _rewardsLst = _OpenTreasureBox(itemID, ItemNum, false);
                boxRewardsLst = _rewardsLst;
                for (int i = 0, max = _rewardsLst.Count; i < max; i++)
                {
                    if (!_dropDic.ContainsKey((int)_rewardsLst[i].id))
                    {
                        _dropDic.Add((int)_rewardsLst[i].id, 0);
                    }
                    _dropDic[(int)_rewardsLst[i].id] += _rewardsLst[i].num;
                }
                break;
            case ItemType.TreasureBox:
                List<NewItemStruct> _moneyLst = _OpenTreasureBox(itemID, ItemNum);
                boxRewardsLst = _moneyLst;
                for (int i = 0, max = _moneyLst.Count; i < max; i++)
                {
                    if (!_dropDic.ContainsKey((int)_moneyLst[i].id))
                    {
                        _dropDic.Add((int)_moneyLst[i].id, 0);
                    }
                    _dropDic[(int)_moneyLst[i].id] += _moneyLst[i].num;
                }
                break;
            default:
                // Rolls GetRewardsByID once per unit used, so using 3 units sums three separate
                // rolls.
                for (int i = 0; i < ItemNum; i++)
                {
                    List<NewItemStruct> _rewardLst = Common.GetRewardsByID(itemID);
                    for (int j = 0, max = _rewardLst.Count; j < max; j++)
                    {
                        if (!_dropDic.ContainsKey((int)_rewardLst[j].id))
                        {
                            _dropDic.Add((int)_rewardLst[j].id, 0);
                        }
                        _dropDic[(int)_rewardLst[j].id] += _rewardLst[j].num;
                    }
                }
                //web本体进行扣除
                if (WebServerMonitor.Instance.LoginData.UserInfo.Bag.ContainsKey(itemID))
                {
                    WebServerMonitor.Instance.LoginData.UserInfo.Bag[itemID] -= ItemNum;
                }
                if (WebServerMonitor.Instance.LoginData.UserInfo.Bag.ContainsKey(itemID) && (int)WebServerMonitor.Instance.LoginData.UserInfo.Bag[itemID] <= 0)
                {
                    WebServerMonitor.Instance.LoginData.UserInfo.Bag.Remove(itemID);
                }
                //本地服务器记录扣除
                if (ProxyUser.Instance.RecLogin.UserInfo.Bag.ContainsKey(itemID))
                {
                    ProxyUser.Instance.RecLogin.UserInfo.Bag[itemID] -= ItemNum;
                }
                if (ProxyUser.Instance.RecLogin.UserInfo.Bag.ContainsKey(itemID) && (int)ProxyUser.Instance.RecLogin.UserInfo.Bag[itemID] <= 0)
                {
                    ProxyUser.Instance.RecLogin.UserInfo.Bag.Remove(itemID);
                }
                break;
        }
        // Only items with a reward ID reach this point, so only they flag a save.
        _Save();

        return _dropDic;
    }

    public void GetTreasureBox(int itemID, int itemNum)
    {
        int _initSeed = 0;
        // A new record is seeded from the user's Uid parsed as an int, clamped to non-negative, or
        // 0 if it does not parse. The opened count starts at 0; an existing record only has its
        // Num increased.
        if (!WebSaveInfo.TreasureBoxSaveInfo2.ContainsKey(itemID))
        {
            int localUid = 0;
            int.TryParse(ProxyUser.Instance.RecLogin.UserInfo.Uid, out localUid);
            _initSeed = Mathf.Clamp(localUid, 0, Int32.MaxValue);
            TreasureBoxData2 box = new TreasureBoxData2();
            box.ID = itemID;
            box.Num = itemNum;
            box.Seed = _initSeed;
            box.HasOpenedNum = 0;
            WebSaveInfo.TreasureBoxSaveInfo2.Add(itemID, box);
        }
        else
        {
            webSaveInfo.TreasureBoxSaveInfo2[itemID].Num += itemNum;
        }
        // The local copy gets the same treatment so the two copies agree on Num and Seed.
        if (!LocalSaveInfo.TreasureBoxSaveInfo2.ContainsKey(itemID))
        {
            TreasureBoxData2 box = new TreasureBoxData2();
            box.ID = itemID;
            box.Num = itemNum;
            box.Seed = _initSeed;
            box.HasOpenedNum = 0;
            LocalSaveInfo.TreasureBoxSaveInfo2.Add(itemID, box);
        }
        else
        {
            LocalSaveInfo.TreasureBoxSaveInfo2[itemID].Num += itemNum;
        }
        _Save();
    }

    private List<NewItemStruct> _OpenTreasureBox(int itemID, int itemNum, bool getFinalRewards = true)
    {
        List<NewItemStruct> _lst = new List<NewItemStruct>();
        // Validation reads only the web copy. On any failure it returns an empty list and changes
        // nothing.
        if (!WebSaveInfo.TreasureBoxSaveInfo2.ContainsKey(itemID))
        {
            Debug.LogError(string.Format("不存在ID为{0}的宝箱", itemID.ToString()));
            return _lst;
        }
        if ((int)WebSaveInfo.TreasureBoxSaveInfo2[itemID].Num < itemNum)
        {
            Debug.LogError(string.Format("没有{0}个{1}的宝箱", itemNum.ToString(), itemID.ToString()));
            return _lst;
        }
        NewItemData _itemData = DataManager.NewItemData.GetObject(itemID);
        if (_itemData == null)
        {
            Debug.LogError(string.Format("不存在这个NewItemData配置:{0}", itemID));
            return _lst;
        }
        int rewardID = _itemData.RewrdDataID;
        // Rebuilds the generator from the stored seed and discards HasOpenedNum draws, so results
        // pick up where earlier openings stopped. Example: with HasOpenedNum 3, opening 2 boxes
        // discards 3 draws, uses draws 4 and 5, and leaves HasOpenedNum at 5.
        System.Random _random = new System.Random(WebSaveInfo.TreasureBoxSaveInfo2[itemID].Seed);
        for (int i = 0, max = WebSaveInfo.TreasureBoxSaveInfo2[itemID].HasOpenedNum; i < max; i++)
        {
            _random.Next();
        }
        for (int i = 0; i < itemNum; i++)
        {
            // Each box uses one draw as the seed for its own reward roll.
            _lst.AddRange(Common.GetRewardsByID(rewardID, getFinalRewards, _random.Next()));
        }
        // _newSeed stays 0 unless the reseed below happens. The local update checks it to decide
        // whether to copy the new seed and reset the count.
        int _newSeed = 0;
        WebSaveInfo.TreasureBoxSaveInfo2[itemID].Num -= itemNum;
        WebSaveInfo.TreasureBoxSaveInfo2[itemID].HasOpenedNum += itemNum;
        if (WebSaveInfo.TreasureBoxSaveInfo2[itemID].HasOpenedNum > RENEW_RAND_SEED_NUM)
        {
            _newSeed = UnityEngine.Random.Range(0, Int32.MaxValue);
            WebSaveInfo.TreasureBoxSaveInfo2[itemID].Seed = _newSeed;
            WebSaveInfo.TreasureBoxSaveInfo2[itemID].HasOpenedNum = 0;
        }
        LocalSaveInfo.TreasureBoxSaveInfo2[itemID].Num -= itemNum;
        LocalSaveInfo.TreasureBoxSaveInfo2[itemID].HasOpenedNum += itemNum;
        if (_newSeed != 0)
        {
            LocalSaveInfo.TreasureBoxSaveInfo2[itemID].Seed = _newSeed;
            LocalSaveInfo.TreasureBoxSaveInfo2[itemID].HasOpenedNum = 0;
        }
        return _lst;
    }
}
