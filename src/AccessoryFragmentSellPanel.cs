/*
 * Manages the accessory-fragment bag. It builds one AccessoryItem per fragment in a four-column
 * grid padded with empty slots. The player selects fragments by hand or through
 * AccessorySelectPanel, and the selection is sent to ProxyAccessoryUser either as a preview or as
 * a real sale. _FragmentDic maps fragment id to its grid item and _fragEmptyItemsList holds the
 * filler slots. Both are built on the first SetData and then kept in step by the broadcast
 * handlers, which AddListener and ReleaseListener subscribe and unsubscribe as a pair.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// 饰品碎片界面
/// 
/// </summary>
public class AccessoryFragmentSellPanel : MonoBehaviour
{
    public Transform BagFragmentItemRoot;
    /// <summary>
    /// 预计获得选择的奖励物品
    /// </summary>
    public Transform AwardItemsRoot;

    /// <summary>
    /// 饰品挑选界面
    /// </summary>
    public AccessorySelectPanel _AccessorySelectPanel;


    private List<NewItem> _fragEmptyItemsList = new List<NewItem>();
    private Dictionary<int, AccessoryItem> _FragmentDic = new Dictionary<int, AccessoryItem>();
    private Dictionary<int, int> _sellDic;

    public void SetData()
    {
        // Items are loaded only when both collections are empty, so showing the panel again reuses
        // the existing grid.
        if (_FragmentDic.Count == 0 && _fragEmptyItemsList.Count == 0)
        {
            LoadFragmentItems();
        }

        Common.AlignmentItems(_FragmentDic, _fragEmptyItemsList, BagFragmentItemRoot);
        Common.OrderAccessoryFragmentItems(_FragmentDic);

        // Puts the root back at a fixed y and clip offset before ResetPosition, so the list starts
        // from the same scrolled spot each time SetData runs.
        BagFragmentItemRoot.transform.localPosition = new Vector3(BagFragmentItemRoot.transform.localPosition.x, 94, 0);
        BagFragmentItemRoot.GetComponent<UIPanel>().clipOffset = new Vector2(BagFragmentItemRoot.GetComponent<UIPanel>().clipOffset.x, 8.6f);
        BagFragmentItemRoot.GetComponent<UIScrollView>().ResetPosition();
    }

    public void AddListener()
    {
        Broadcast.BroadcastMsg.Instance.AddListener<int>(MSG_HUD.ACCESSORY_SYNTHESIS_SUCCESS.ToString(), OnSynthesisAccessory);
        Broadcast.BroadcastMsg.Instance.AddListener(MSG_HUD.ACCESSORYFRAGMET_SELECT_SUCCESS.ToString(), PreViewSell);
        Broadcast.BroadcastMsg.Instance.AddListener<int>(MSG_HUD.ACCESSORYFRAGMET_GET_SUCCESS.ToString(), OnNewAccessoryFragment);
    }

    public void ReleaseListener()
    {
        Broadcast.BroadcastMsg.Instance.ReleaseListener<int>(MSG_HUD.ACCESSORY_SYNTHESIS_SUCCESS.ToString(), OnSynthesisAccessory);
        Broadcast.BroadcastMsg.Instance.ReleaseListener(MSG_HUD.ACCESSORYFRAGMET_SELECT_SUCCESS.ToString(), PreViewSell);
        Broadcast.BroadcastMsg.Instance.ReleaseListener<int>(MSG_HUD.ACCESSORYFRAGMET_GET_SUCCESS.ToString(), OnNewAccessoryFragment);
    }

    public void LoadFragmentItems()
    {
        // Empty slots start at the fragment count and fragment items at index 0, so the two ranges
        // don't overlap.
        LoadPackageItem();
        LoadFragmentAccessoryItems();
    }

    public void LoadFragmentAccessoryItems()
    {
        Dictionary<int, int> dic = Singleton<ProxyAccessoryUser>.Instance.GetAccessoryFragmentData();
        int _index = 0;
        foreach (KeyValuePair<int, int> kvp in dic)
        {
            // Column is index % 4 at 74 units and row is index / 4 at -71 units. For example,
            // index 5 lands at (74, -71).
            NewOneFragmentItem(kvp.Key, kvp.Value, new Vector3(_index % 4 * 74, _index / 4 * (-71), 0));

            _index++;
        }
    }

    private void NewOneFragmentItem(int _itemId, int _num, Vector3 _pos)
    {
        AccessoryItem item = GameObject.Instantiate(PrefabLoader.Instance.NewAccessoryItemPrefab);
        item.m_alignment = AlignMentType.OnlyPicAndNum;
        item.Init(_itemId, _num, true);
        item.transform.parent = BagFragmentItemRoot;
        item.transform.localScale = Vector3.one * 1.15f;
        item.transform.localPosition = _pos;

        // Dictionary.Add throws on a duplicate id, so each id can be created only once.
        // OnNewAccessoryFragment checks ContainsKey before calling here.
        _FragmentDic.Add(_itemId, item);
    }

    public void LoadPackageItem()
    {
        int _itemCount = Singleton<ProxyAccessoryUser>.Instance.GetAccessoryFragmentData().Count;
        int _baseNum = CalculationNeedBagNum();
        int _num = _baseNum - _itemCount;
        // Fills indices from the fragment count up to the padded total. With 6 fragments, indices
        // 6 to 15 become empty placeholders.
        for (int i = _itemCount; i < _baseNum; i++)
        {
            Common.SetDefaultPackageItem(_fragEmptyItemsList, BagFragmentItemRoot,
                new Vector3(i % 4 * 74, i / 4 * -71, 0));
        }
    }

    private int CalculationNeedBagNum()
    {
        int _itemCount = Singleton<ProxyAccessoryUser>.Instance.GetAccessoryFragmentData().Count;
        // Returns at least 16 slots, and above that rounds the count up to a multiple of 4: 17
        // gives 20, and 20 stays 20.
        if (_itemCount <= 16)
        {
            return 16;
        }
        else
        {
            if (_itemCount % 4 != 0)
            {
                return (_itemCount / 4 * 4 + 4);
            }
            else
            {
                return _itemCount;
            }
        }
    }

    //点击碎片分解
    public void Sell()
    {
         // Collects items flagged as selected, taking each count from the proxy data rather than
         // the item. The reward total is count times DecomposeOrders, summed over the selected
         // fragments.
         _sellDic = new Dictionary<int, int>();
        int _totalNum = 0;
        int _totalWumu = 0;
        foreach(KeyValuePair<int,AccessoryItem> kvp in _FragmentDic)
        {
            if (kvp.Value.IsSelectFlag)
            {
                _sellDic.Add(kvp.Key, Singleton<ProxyAccessoryUser>.Instance.GetAccessoryFragmentData()[kvp.Key]);
                _totalNum += _sellDic[kvp.Key];
                _totalWumu += _sellDic[kvp.Key] * DataManager.GetAccessoryFragmentDatayId(kvp.Key).DecomposeOrders;
            }
        }
        // With nothing selected, a tip is shown and no dialog opens, so this path never confirms
        // an empty selection.
        if (_sellDic.Count == 0)
        {
            HudTips.Instance.PlayTip("请至少选择一个碎片", 1.0f,0f,false,null);
            return;
        }
        string _desc = string.Format("可获得武穆令数量：\n{0}", _totalWumu);
        // Confirming runs FragmentSell, which sends whatever _sellDic holds at that moment.
        // PreViewSell also rebuilds that field.
        HudDialog.Instance.ShowDialog(HudDialogType.Ok, _desc, FragmentSell, null, "确定","取消",-5.0f,0.6313726f,0.15686275f,0.15686275f,24,5.0f);
    }
    private void FragmentSell()
    {
        // Same proxy call as PreViewSell, but with the flag false instead of true.
        Singleton<ProxyAccessoryUser>.Instance.FragmentSell(_sellDic, false);
    }

    public void AutoSelect()
    {
        _AccessorySelectPanel.gameObject.SetActive(true);
        // Passes the same dictionary this panel uses. PreViewSell is subscribed to the
        // select-success broadcast.
        _AccessorySelectPanel.SetData(_FragmentDic);
    }

    /// <summary>
    /// //关闭界面
    /// </summary>
    public void ClosePanel()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    ///预览卖出后获取的武穆令
    /// </summary>
    public void PreViewSell()
    {
        // Rebuilds the selection without totals and asks the proxy for a preview. Unlike Sell, an
        // empty selection is still sent.
        _sellDic = new Dictionary<int, int>();
        foreach (KeyValuePair<int, AccessoryItem> kvp in _FragmentDic)
        {
            if (kvp.Value.IsSelectFlag)
            {
                _sellDic.Add(kvp.Key, Singleton<ProxyAccessoryUser>.Instance.GetAccessoryFragmentData()[kvp.Key]);
            }
        }
        Singleton<ProxyAccessoryUser>.Instance.FragmentSell(_sellDic, true);
    }

    #region 数据刷新
    /// <summary>
    /// 碎片合成返回
    /// </summary>
    public void OnSynthesisAccessory(int _id)
    {
        // Does nothing until the grid has been built.
        if (_FragmentDic.Count <= 0) return;
        Dictionary<int, int> _agentDic = Singleton<ProxyAccessoryUser>.Instance.GetAccessoryFragmentData();
        if (_agentDic.ContainsKey(_id))
        {
            // A fragment still present with a positive count is refreshed in place. A zero count
            // leaves the item as it was.
            if (_agentDic[_id] > 0)
            {
                _FragmentDic[_id].Init(_id, _agentDic[_id], true);
            }
        }
        else
        {
            // When the id is gone from the proxy data, an empty slot is placed at the item's
            // position, then the item is destroyed and removed. The indexer throws if the id is
            // not in _FragmentDic.
            Common.SetDefaultPackageItem(_fragEmptyItemsList, BagFragmentItemRoot, _FragmentDic[_id].transform.localPosition);
            GameObject.Destroy(_FragmentDic[_id].gameObject);
            _FragmentDic.Remove(_id);
        }
    }

    public void OnFragmentSell(Dictionary<int, int> _dic, int _wumuCount)
    {
        if (_FragmentDic.Count <= 0) return;
        foreach (KeyValuePair<int, int> kvp in _dic)
        {
            // Each sold id is swapped for an empty slot at its old position. The award preview is
            // cleared once all are removed.
            Common.SetDefaultPackageItem(_fragEmptyItemsList, BagFragmentItemRoot, _FragmentDic[kvp.Key].transform.localPosition);
            GameObject.Destroy(_FragmentDic[kvp.Key].gameObject);
            _FragmentDic.Remove(kvp.Key);
        }

        TransformExtension.DestroyAllChild(AwardItemsRoot);
    }

    public void OnFragmentSellPreView(Dictionary<int, int> _dic, int _wumuCount)
    {
        // Replaces any earlier preview with a single item showing _wumuCount at the root's origin.
        TransformExtension.DestroyAllChild(AwardItemsRoot);
        NewItem item = GameObject.Instantiate(PrefabLoader.Instance.NewItemPrefab);
        item.m_alignment = AlignMentType.OnlyPicAndNum;
        item.Init(20,_wumuCount,false,true,false,0);
        item.transform.parent = AwardItemsRoot;
        item.transform.localScale = Vector3.one * 1.2f;
        item.transform.localPosition = Vector3.zero;
    }

    public void OnNewAccessoryFragment(int _id)
    {
        // A new id gets an item at the position FindVaildPosFrombag returns for the current item
        // count. A known id is refreshed from the summary data's AccessoryFragmentsDic rather than
        // from GetAccessoryFragmentData.
        if (!_FragmentDic.ContainsKey(_id))
        {
            NewOneFragmentItem(_id, Singleton<ProxyAccessoryUser>.Instance.GetAccessoryFragmentData()[_id],
                Common.FindVaildPosFrombag(_fragEmptyItemsList, BagFragmentItemRoot, _FragmentDic.Count));
        }
        else
        {
            _FragmentDic[_id].Init(_id, (int)Singleton<ProxyAccessoryUser>.Instance.GetProxyUserSummaryData().AccessoryFragmentsDic[_id], true);
        }
    }
    #endregion
}
