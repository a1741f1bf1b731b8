/*
 * Places the town screen's character award items and an extra character figure, and rebuilds them
 * when certain broadcasts arrive. Init creates six award items once, picks LimitedItemNum random
 * anchors and draws six card ids. It then attaches and fills the first items while hiding the
 * rest, shows the anchors only when the love system is unlocked, and sets up the extra figure.
 * AddListener and ReleaseListener add and remove the same handlers; two of the broadcasts run
 * Refresh, which refills the items with the same card ids and repositions them. Card ids come from
 * a pool drawn without replacement and refilled when empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;
using Debug = PG.DebugEx;


using DG.Tweening;

public class TownPopAwardPanel : MonoBehaviour
{
    /// <summary>
    /// Candidate anchor objects; LimitedItemNum of them are chosen each time the positions are
    /// randomised.
    /// </summary>
    public List<GameObject> _townPopAwardItemsPoss;
    List<TownPopAwardItem> _townPopAwardItems;
    /// <summary>
    /// Rebuilt by RandomInitPos. Item i is attached to _poss[i], and items beyond its count are
    /// hidden.
    /// </summary>
    public List<Transform> _poss;

    public GameObject SX_QRole;
    public GameObject HongBao_QRole;

    private bool _firstInit;
    private HudMain _manager;

    public Transform QYangGuoPos;
    private QYangGuoItem _YangGuoItem;

    private List<GameObject> _templist = new List<GameObject>();

    /// <summary>
    /// Number of ids drawn per RanIds call. It matches the six items created in Init, and item i
    /// reads RanQIdLst[i].
    /// </summary>
    private const int _maxNum = 6;
    public int LimitedItemNum = 3;

    /// <summary>
    /// Persists between calls, so no id repeats until all ten in OriginCardIds have been drawn.
    /// </summary>
    private List<int> QCardIdsRemainPool = new List<int>();

    private List<int> OriginCardIds = new List<int>() {
        101, 103, 105, 106,123,134,
        136, 137,139,140
    };

    private List<int> RanQIdLst = new List<int>();

    #region

    public void Init(HudMain manager)
    {
        _manager = manager;
        _firstInit = true;
        if (_townPopAwardItems == null)
        {
            _townPopAwardItems = new List<TownPopAwardItem>();
            // Creation order fixes each slot's award type: slots 1 and 4 are lottery and the rest
            // give no gift. With LimitedItemNum at 3, only slots 0 to 2 are shown.
            TownPopAwardItem item = InstantiateItem();
            item.TownPopAwardType = TownPopAwardType.NoGift;
            _townPopAwardItems.Add(item);

            item = InstantiateItem();
            item.TownPopAwardType = TownPopAwardType.Lottery;
            _townPopAwardItems.Add(item);

            item = InstantiateItem();
            item.TownPopAwardType = TownPopAwardType.NoGift;
            _townPopAwardItems.Add(item);

            item = InstantiateItem();
            item.TownPopAwardType = TownPopAwardType.NoGift;
            _townPopAwardItems.Add(item);

            item = InstantiateItem();
            item.TownPopAwardType = TownPopAwardType.Lottery;
            _townPopAwardItems.Add(item);

            item = InstantiateItem();
            item.TownPopAwardType = TownPopAwardType.NoGift;
            _townPopAwardItems.Add(item);
        }

        // Both must run before the loop below, which reads _poss and RanQIdLst.
        RandomInitPos();
        RanIds();

        for (int i = 0; i < _townPopAwardItems.Count; i++)
        {
            if (i < _poss.Count)
            {
                _townPopAwardItems[i].transform.parent = _poss[i];
                _townPopAwardItems[i].transform.localPosition = Vector3.zero;
                _townPopAwardItems[i].transform.localScale = Vector3.one;
                _townPopAwardItems[i].SetData(RanQIdLst[i]);
                _townPopAwardItems[i].gameObject.SetActive(true);
            }
            else
            {
                _townPopAwardItems[i].gameObject.SetActive(false);
            }
        }
        for (int i = 0; i < _townPopAwardItemsPoss.Count; i++)
        {
            if (SystemUtil.IsUnlockSystem(SystemType.LoveSystem))
            {
                _townPopAwardItemsPoss[i].SetActive(true);
            }
            else
            {
                _townPopAwardItemsPoss[i].SetActive(false);
            }
        }

        InitQYangGuo();

        SX_QRole.SetActive(false);
        HongBao_QRole.SetActive(Common.IsOpenHongBao());

    }

    public void AddListener()
    {
        Broadcast.BroadcastMsg.Instance.AddListener(MSG_HUD.REC_SERVER_CONTROL_SUCCESS.ToString(), Refresh);
        Broadcast.BroadcastMsg.Instance.AddListener(MSG_HUD.OPEN_NEST_COMMON_PANEL.ToString(), Refresh);
        Broadcast.BroadcastMsg.Instance.AddListener(MSG_HUD.ONLY_SHOW_MAIN.ToString(), UpdateUI);
        Broadcast.BroadcastMsg.Instance.AddListener<int>(MSG_HUD.GET_NEW_CARD.ToString(), OnGetNewCard);
        Broadcast.BroadcastMsg.Instance.AddListener(MSG_HUD.OPEN_HONGBAO_SUCCESS.ToString(), OnOpenHongBaoSuccess);
    }

    public void ReleaseListener()
    {
        Broadcast.BroadcastMsg.Instance.ReleaseListener(MSG_HUD.REC_SERVER_CONTROL_SUCCESS.ToString(), Refresh);
        Broadcast.BroadcastMsg.Instance.ReleaseListener(MSG_HUD.OPEN_NEST_COMMON_PANEL.ToString(), Refresh);
        Broadcast.BroadcastMsg.Instance.ReleaseListener(MSG_HUD.ONLY_SHOW_MAIN.ToString(), UpdateUI);
        Broadcast.BroadcastMsg.Instance.ReleaseListener<int>(MSG_HUD.GET_NEW_CARD.ToString(), OnGetNewCard);
        Broadcast.BroadcastMsg.Instance.ReleaseListener(MSG_HUD.OPEN_HONGBAO_SUCCESS.ToString(), OnOpenHongBaoSuccess);
    }

    public void UpdateUI()
    {
        if (_firstInit)
        {
            Refresh();
        }
    }

    public TownPopAwardItem InstantiateItem()
    {
        // Loads the prefab and creates a new instance on every call.
        return (Instantiate(GameRunningData.Instance.Load(ResourceType.Hud.ToString() 
            + "/$Items/TownPopAwardItem", CacheResType.None) as GameObject)).GetComponent<TownPopAwardItem>();
    } 
     

    public List<Transform> RandomInitPos()
    {
        _templist.Clear();
        _poss.Clear();

        foreach (var item in _townPopAwardItemsPoss)
        {
            _templist.Add(item);
        }

        // Each pick is removed from the copy, so the anchors are distinct. Example: five anchors
        // and a LimitedItemNum of 3 give three different anchors in random order. LimitedItemNum
        // must not exceed the anchor count, or indexing the emptied copy throws.
        for(int i = 0; i < LimitedItemNum; i++)
        {
            int index = UnityEngine.Random.Range(0, _templist.Count);
            _poss.Add(_templist[index].transform);
            _templist.RemoveAt(index);
        }
        return _poss;
    }

    private void OnGetNewCard(int cardId) {
        for (int i = 0; i < _townPopAwardItems.Count; i++)
        {
            // Reapplies the existing ids, so each item keeps its card but re-reads its daily claim
            // state.
            _townPopAwardItems[i].SetData(RanQIdLst[i]);
        }
    }

    private void Refresh()
    {
        if (_townPopAwardItems != null)
        {
            for (int i = 0; i < _townPopAwardItems.Count; i++)
            {
                // These calls reach every item, hidden ones included; ResetItemPos then calls
                // SetData again on the items it shows.
                _townPopAwardItems[i].SetData(RanQIdLst[i]);
            }
        }
        ResetItemPos();
        InitQYangGuo();
        // The SX figure is shown only while the love system is locked, the reverse of the anchors.
        if (SystemUtil.IsUnlockSystem(SystemType.LoveSystem))
        {
            SX_QRole.SetActive(false);
        }
        else
        {
            SX_QRole.SetActive(true);
        }
        HongBao_QRole.SetActive(Common.IsOpenHongBao());
    }


    private void ResetItemPos()
    {
        if (_townPopAwardItems == null) return;
        RandomInitPos();
        for (int i = 0; i < _townPopAwardItems.Count; i++)
        {
            if (i < _poss.Count)
            {
                _townPopAwardItems[i].transform.parent = _poss[i];
                _townPopAwardItems[i].transform.localPosition = Vector3.zero;
                _townPopAwardItems[i].transform.localScale = Vector3.one;
                _townPopAwardItems[i].SetData(RanQIdLst[i]);
                _townPopAwardItems[i].gameObject.SetActive(true);
            }
            else
            {
                _townPopAwardItems[i].gameObject.SetActive(false);
            }
        }

        for (int i = 0; i < _townPopAwardItemsPoss.Count; i++)
        {
            if (SystemUtil.IsUnlockSystem(SystemType.LoveSystem))
            {
                _townPopAwardItemsPoss[i].SetActive(true);
            }
            else
            {
                _townPopAwardItemsPoss[i].SetActive(false);
            }
        }
    }

    public void Invoke_SX_QROLE() {
        // Random.Range(4, 7) yields 4 to 6, so the plot id is 91234, 91235 or 91236; once the plot
        // finishes, its callback opens the love panel.
        string plotId = "9123" + UnityEngine.Random.Range(4, 7);
        PlotManager.Instance.TriggerPlot(int.Parse(plotId), ClickSXPlotCallback);
    }

    public void ClickSXPlotCallback()
    {
        HudManager.Instance.OpenHudAsync(HudType.HudLove, false);
    }

    private void OnOpenHongBaoSuccess()
    {
        HongBao_QRole.SetActive(Common.IsOpenHongBao());
    }

    //QYangGuoItem
    public void InitQYangGuo()
    {
        if (_firstInit)
        {
            // Creates the figure under QYangGuoPos at 0.6 scale while _firstInit is set; otherwise
            // it only re-rolls the existing figure's look through Init.
            _YangGuoItem = (Instantiate(GameRunningData.Instance.Load(ResourceType.Hud.ToString() + 
                "/$Items/Q_YangGuo", CacheResType.None) as GameObject)).GetComponent<QYangGuoItem>();
            _YangGuoItem.transform.parent = QYangGuoPos;
            _YangGuoItem.transform.localScale = new Vector3(0.6f, 0.6f, 0.6f);
            _YangGuoItem.transform.localPosition = Vector3.zero;
            _YangGuoItem.Init();
            _firstInit = false;
        }
        else
        {
            if (_YangGuoItem != null)
                _YangGuoItem.Init();
        }
    }
    #endregion

    #region 摧毁重建逻辑
    public List<int> RanIds()
    {
        if (RanQIdLst == null)
        {
            RanQIdLst = new List<int>();
        }
        else
        {
            RanQIdLst.Clear();
        }
        // Example: from a fresh pool of ten, six distinct ids are drawn, leaving four. The next
        // call takes those four, refills the pool, and its last two draws may repeat ids from the
        // same call.
        for (int i = 0; i < _maxNum; i++)
        {
            RanQIdLst.Add(RandomCardId());
        }

        return RanQIdLst;
    }

    public int RandomCardId() {
        int ranCardId = -1;
        if (QCardIdsRemainPool == null) {
            QCardIdsRemainPool = new List<int>();
        }

        if (QCardIdsRemainPool.Count == 0){
            QCardIdsRemainPool = new List<int>(OriginCardIds);
        }

        ranCardId = QCardIdsRemainPool[UnityEngine.Random.Range(0, QCardIdsRemainPool.Count)];
        // Remove drops the first match; OriginCardIds has no duplicates, so each id leaves the
        // pool once per cycle.
        QCardIdsRemainPool.Remove(ranCardId);

        return ranCardId;
    }

    #endregion

}
