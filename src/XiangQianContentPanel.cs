/*
 * Fills each hole GameObject with one XiangQianItem and reloads those items for a given small
 * system type. Each item gets its stone id from the user's equip or wuxue inlay dictionary and a
 * display name from the first HunShiData of the hole's stone type. Init must run before SetData,
 * because SetData only iterates items that Init created, and items are created only once however
 * often Init is called. A one-key inlay walks a copy of the items on a 0.3-second timer driven by
 * Update, skipping items whose trigger fails. Guide buttons are attached to the item in hole 0.
 */
using UnityEngine;
using System.Collections.Generic;


/// <summary>
/// 镶嵌内容界面
/// </summary>
public class XiangQianContentPanel : MonoBehaviour
{
    /// <summary>
    /// Set on the component, this chooses both the data lookups and whether the equip or wuxue
    /// inlay dictionary is read.
    /// </summary>
    public SystemType SystemType;
    public List<GameObject> Holes;

    private List<XiangQianItem> _items = new List<XiangQianItem>();
    private XiangQianData _xiangQianData;
  
    /// <summary>
    /// Keeps repeated Init calls from instantiating a second set of items.
    /// </summary>
    private bool _initOnce = false;

    private bool _unlock = true;

    private HudXiangQian _manager;

    public List<XiangQianItem> XiangQianItems { get { return _items; } }

    private string _smallSsytemTypeStr;

    public HudXiangQian Manager { get { return _manager; } }

    /// <summary>
    /// 一键镶嵌
    /// </summary>
    private List<XiangQianItem> _oneKeyXiangQianLst;
    /// <summary>
    /// The one-key run is active while this is true. It is cleared when the queue empties or when
    /// InitOneKeyXiangQian runs.
    /// </summary>
    private bool _oneKeyXiangQianIng;
    private float _oneKeyInterval;
    private float _oneKeyTiming;
    private int _curOneKeyIndex;

    /// <summary>
    /// The manager and the one-key state are reset on every call, while items are built only the
    /// first time. Guide buttons are requested on every call; AddGuideBtn adds them only while
    /// fewer than two exist.
    /// </summary>
    public void Init(HudXiangQian manager)
    {
        _manager = manager;
        InitOneKeyXiangQian();

        if (!_initOnce)
        {
            for (int i = 0; i < Holes.Count; i++)
            {
                // Each item is parented under its hole at unit scale and zero local position, and
                // stays inactive until SetData shows it.
                XiangQianItem item = GameObject.Instantiate((GameObject)GameRunningData.Instance.Load(ResourceType.Hud + "/$Items/XiangQianItem", CacheResType.None)).GetComponent<XiangQianItem>();
                item.transform.parent = Holes[i].transform;
                item.transform.localScale = new Vector3(1, 1, 1);
                item.transform.localPosition = Vector3.zero;
                item.gameObject.SetActive(false);
                _items.Add(item);
            }
            _initOnce = true;
        }

        AddGuideBtn(0, 140);
        AddGuideBtn(0, 141);

    }

	// Update is called once per frame
    void Update()
    {
        OneKeyXiangQianLogic();
    }

    public bool Unlock { get { return _unlock; } }

    /// <summary>
    /// 为了往外抛接口
    /// </summary>
    public string SmallSsytemTypeStr { get { return _smallSsytemTypeStr; } }
    

    /// <summary>
    /// 设置刻印内容(dota code point enterance)
    /// </summary>
    public void SetData(int smallSystemType, bool unlock, string smallSystemTypeStr, bool startOpen = true)
    {
        // The unlock flag and label are stored before the overload below rebuilds the items.
        _unlock = unlock;
        _smallSsytemTypeStr = smallSystemTypeStr;
        SetData(smallSystemType, startOpen);
    }

    /// <summary>
    /// 设置刻印内容
    /// </summary>
    public void SetData(int smallSystemType, bool startOpen = true)
    {
        //设置刻印数据
        _xiangQianData = DataManager.GetXiangQianDataBySystemType(SystemType, smallSystemType);
        
        for (int i = 0; i < _items.Count; i++)
        {
            // Each item is bound to its hole index i, which also selects that hole's stone type
            // below.
            _items[i].Init(this, SystemType, smallSystemType, i);

            //计算魂石合成的基础魂石Id，用于取名字
            HunShiType hunShiType = DataManager.GetHunShiTypeByXiangQian(SystemType, smallSystemType, i);
            // The label comes from the item name of the first HunShiData entry for the hole's
            // type.
            HunShiData hunShiDataMin = DataManager.GetHunShiDataByHunShiType(hunShiType)[0];
            string name = DataManager.GetItemInfo(hunShiDataMin.ItemId).Name;

            // When XiangQianDifference reports false for this data, every hole gets an empty
            // label.
            if (!DataManager.XiangQianDifference(_xiangQianData))        
            {
                name = string.Empty;
            }

            // If SystemType is neither equip nor wuxue, this stays empty and every item gets id 0.
            Dictionary<int, List<int>> xiangQianDic = new Dictionary<int, List<int>>();
            if (SystemType == SystemType.EquipSystem)
            {
                xiangQianDic = ProxyUser.Instance.RecLogin.UserInfo.XiangQianInfo.EquipXiangQianDic;
            }
            else if (SystemType == SystemType.WuXueSystem)
            {
                xiangQianDic = ProxyUser.Instance.RecLogin.UserInfo.XiangQianInfo.WuGongXiangQianDic;
            }

            // An item takes the stored id at its index, or 0 when the key is missing or the list
            // is shorter. For example, a two-entry list with four items gives ids to items 0 and 1
            // and 0 to items 2 and 3.
            if (xiangQianDic.ContainsKey(smallSystemType))
            {
                if (xiangQianDic[smallSystemType].Count > i)
                {
                    _items[i].SetData(xiangQianDic[smallSystemType][i], name, startOpen);
                }
                else
                {
                    _items[i].SetData(0, name, startOpen);
                }
            }
            else
            {
                _items[i].SetData(0, name, startOpen);
            }

            _items[i].gameObject.SetActive(true);
        }
    }

    #region 一键镶嵌

    /// <summary>
    /// 初始化一键镶嵌
    /// </summary>
    private void InitOneKeyXiangQian()
    {
        _oneKeyXiangQianIng = false;
        _oneKeyXiangQianLst = null;
        _oneKeyInterval = 0.3f;
    }

    /// <summary>
    /// 一键镶嵌(接口)
    /// </summary>
    public void OneKeyXiangQian()
    {
        // The queue is a copy, so removing from it during the run leaves _items untouched.
        _oneKeyXiangQianLst = new List<XiangQianItem>();

        for (int i = 0; i < _items.Count; i++)
            _oneKeyXiangQianLst.Add(_items[i]);

        _oneKeyXiangQianIng = true;
        // Starting the timer at the interval makes the first attempt happen on the next Update
        // instead of after a 0.3-second wait.
        _oneKeyTiming = _oneKeyInterval;
        _curOneKeyIndex = 0;
    }

    /// <summary>
    /// 连续一键镶嵌
    /// </summary>
    private bool ContinueOneKey()
    {
        if(_oneKeyXiangQianLst.Count == 0)
        {
            _oneKeyXiangQianIng = false;
            return false;
        }

        XiangQianItem item = _oneKeyXiangQianLst[0];
        _oneKeyXiangQianLst.Remove(item);

        bool success = item.TriggerXiangQian(false);

        // Failures recurse within the same frame until one trigger succeeds or the queue is empty.
        // The depth is therefore bounded by the item count.
        if (!success)  //失败则跳入下个镶嵌
            return ContinueOneKey();

        return true;
    }

    /// <summary>
    /// 一键镶嵌逻辑
    /// </summary>
    public void OneKeyXiangQianLogic()
    {
        if (_oneKeyXiangQianIng)
        {
            _oneKeyTiming += Time.deltaTime;

            if (_oneKeyTiming >= _oneKeyInterval)
            {
                // The timer resets only after a success. A false result means the queue emptied
                // and the run has already been switched off.
                if (ContinueOneKey())
                    _oneKeyTiming = 0f;
            }
        }
    }
    #endregion

    #region 引导
    /// <summary>
    /// 添加引导按钮
    /// </summary>
    /// <param name="holeIndex"></param>
    public void AddGuideBtn(int holeIndex, int guideBtnId)
    {
        if (null == _items)
            return;

        // A hole index at or beyond the item count is ignored, for example before Init has created
        // items.
        if (_items == null || _items.Count <= holeIndex)
            return;

        GuideBtn gbItem = null;

        GuideBtn[] gbs = _items[holeIndex].GetComponents<GuideBtn>();
        // A new GuideBtn is added, and its id assigned, only while the item has fewer than two.
        // Once two exist, the call changes nothing.
        if (gbs == null || gbs.Length < 2)
            gbItem = _items[holeIndex].gameObject.AddComponent<GuideBtn>();

        if (gbItem != null)
            gbItem.GuideBtnId = guideBtnId;
    }
    #endregion
}
