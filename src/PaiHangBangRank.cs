/*
 * Fills the leaderboard's looping scroll list from ProxyUser's rank list and tracks which players
 * the user may still praise today. Init builds a pool of 20 row objects, wires their drag to the
 * scroll view and registers OnItemChange. OnItemChange re-binds a recycled row, using the row's
 * object name as its index into the rank list. UpdateUI rebuilds the praise state and the rows
 * whenever the HUD refreshes the data, and UpdateDianZanData refreshes the buttons after a praise.
 * Praised uids are kept in PlayerPrefs as a comma-separated list that is cleared on first use on a
 * new day.
 */
using Newtonsoft.Json;
using PG;
using System.Collections.Generic;
using UnityEngine;

public class PaiHangBangRank : MonoBehaviour
{
    /// <summary>
    /// Scroll view position saved by the first Init; ReadyReposition restores it so each refresh
    /// starts from the same place.
    /// </summary>
    private Vector3 _scrollViewOldPos;
    private bool _getOldPos;
    public LoopScrollView LoopScrollView;
    public UIGrid m_grid;
 
    private RecCombatPowerRankList m_data;
    private GameObject _rankItemPref;
    private List<GameObject> _inss;
    /// <summary>
    /// Maps uid to whether the user may still praise that player; the value is false once the uid
    /// is in today's praised list.
    /// </summary>
    public Dictionary<int, bool> ZanCollection;
    public UILabel MyRank;
    private List<int> _dianZanLst;
    private List<PaiHangBangRankItem> _loopItems;
    public void Init(HudPaiHangBang manager)
    {
        if (_rankItemPref == null)
        {
            // The prefab is borrowed once and kept inactive; it serves only as the template for
            // the pool.
            _rankItemPref = Singleton<PoolManager>.Instance.BorrowResource("Hud/$HudPaiHangBang/ZhanLiRankItem");
            _rankItemPref.gameObject.SetActive(false);
        }
        if (_inss == null)
        {
            _inss = new List<GameObject>();
            for (int i = 0; i < 20; i++)
            {
                GameObject ins = GameObject.Instantiate(_rankItemPref.gameObject);
                ins.transform.parent = LoopScrollView.transform;
                ins.transform.localPosition = Vector3.zero;
                ins.transform.localScale = Vector3.one;
                _inss.Add(ins);
            }
        }
        if (!_getOldPos)
        {
            _scrollViewOldPos = LoopScrollView.m_scrollView.transform.localPosition;
            _getOldPos = true;
        }
        LoopScrollView.Init(false);
        // Row components managed by the loop view. Rows beyond this count are reached through
        // OnItemChange as the list scrolls.
        _loopItems = LoopScrollView.GetItemList<PaiHangBangRankItem>();
        for (int i = 0, imax = _loopItems.Count; i < imax; i++)
        {
            _loopItems[i].GetComponent<UIDragScrollView>().scrollView = LoopScrollView.m_scrollView;
        }
        UpdateUI();
        LoopScrollView.SetDelegate(OnItemChange);
    }

    public void UpdateUI()
    {
        m_data = ProxyUser.Instance.RecCombatPowerRankList;
        if (m_data == null)
            return;
        InitZanCondition();
        RefreshRankItem();
        
        UpdateMyRankInfo();
    }

    public List<int> DianZanLst
    {
        get
        {
            return _dianZanLst;
        }
    }

    /// <summary>
    /// Does nothing for an empty rank list. The praised list is cleared when the stored last praise
    /// time falls on another day, with Common.LongLongTime as the default when no time is stored.
    /// ZanCollection is then rebuilt for every ranked uid.
    /// </summary>
    public void InitZanCondition ()
    {
        if (m_data.ranklist.Count == 0)
            return;
        string lastZanTime = PlayerPrefsUtil.GetString(PlayerPrefsEnum.LastDianZanTime.ToString(),Common.LongLongTime);
        bool isAnotherDay = Common.IsAnotherDay(lastZanTime);
        if (isAnotherDay)
        {
            PlayerPrefsUtil.SetString(PlayerPrefsEnum.DianZanList.ToString(), string.Empty); ;
        }
        string dianZanUids = PlayerPrefsUtil.GetString(PlayerPrefsEnum.DianZanList.ToString(), string.Empty);
        _dianZanLst = Util.GetIntLstFromString(dianZanUids,',');
        ZanCollection = new Dictionary<int, bool>();
        for (int i = 0; i < m_data.ranklist.Count; i++)
        {
            if (_dianZanLst.Contains (m_data.ranklist[i].uid))
            {
                ZanCollection.Add(m_data.ranklist[i].uid,false);
            }
            else
            {
                ZanCollection.Add(m_data.ranklist[i].uid,true);
            }
        }
    }

    private void RefreshRankItem()
    {
        if (m_data.ranklist.Count == 0)
            return;
        if (_loopItems == null)
            return;
        // Binds only the first rows that exist in the pool; the loop view binds the rest as the
        // list scrolls.
        LoopScrollView.UpdateListItem(m_data.ranklist.Count);
        for (int i = 0; i < m_data.ranklist.Count; i++)
        {
            if (i <= _loopItems.Count - 1)
            {
                _loopItems[i].Init(this, m_data.ranklist[i], ZanCollection[m_data.ranklist[i].uid]);
            }
        }
        ReadyReposition(true);
    }
    /// <summary>
    /// Moves the scroll view back to its saved position with no clip offset. With resetPosition,
    /// the view and the grid are also laid out again.
    /// </summary>
    private void ReadyReposition(bool resetPosition)
    {
        m_grid.enabled = true;
        LoopScrollView.m_scrollView.transform.localPosition = _scrollViewOldPos;
        LoopScrollView.m_scrollView.GetComponent<UIPanel>().clipOffset = Vector2.zero;
        if (resetPosition)
        {
            LoopScrollView.m_scrollView.ResetPosition();
            m_grid.repositionNow = true;
        }
    }

    private void OnItemChange(GameObject scrollItem)
    {
        // The loop view names each row with its data index, so the name must parse as an integer;
        // a non-numeric name makes int.Parse throw.
        int itemIndex = int.Parse(scrollItem.name);
        int index = 0;
        if (m_data == null)
            return;
        foreach (var item in m_data.ranklist)
        {
            if (index == itemIndex)
            {
                scrollItem.GetComponent<PaiHangBangRankItem>().Init(this, item,ZanCollection[item.uid]);
            }
            index += 1;
        }
    }

    /// <summary>
    /// Rebuilds the praise state from PlayerPrefs, finds the praised player's index in the rank
    /// list, and updates the visible row whose name equals that index. Every pooled row then
    /// re-runs OnPraise, because the day's praise count has changed and may now disable every
    /// button.
    /// </summary>
    public void UpdateDianZanData (int praiseUid)
    {
        InitZanCondition();

        int i = 0;
        for (int j = 0; j < ProxyUser.Instance.RecCombatPowerRankList.ranklist.Count; j++)
        {
            if (ProxyUser.Instance.RecCombatPowerRankList.ranklist[j].uid == praiseUid)
            {
                i = j;
                break;
            }
        }

        for (int j = 0; j < _loopItems.Count; j++)
        {
            if (_loopItems[j].gameObject.name == i.ToString())
            {
                PaiHangBangRankItem item = _loopItems[j];
                if (item != null)
                {
                    if (ZanCollection.ContainsKey(praiseUid))
                    {
                        item.ZZan = ZanCollection[praiseUid];
                        item.Popularity.text = ProxyUser.Instance.Popularity.ToString();
                    }
                    item.OnPraise();
                    break;
                }
            }
        }
        foreach (GameObject item in _inss)
        {
            item.GetComponent<PaiHangBangRankItem>().OnPraise();
        }
    }

    public void UpdateMyRankInfo()
    {
        int myRank = m_data.urank;
        // Uses NGUI inline color tags: [rrggbb] starts a color and [-] ends it.
        MyRank.text = "[634037]我的排名：第[-][A12828]" + myRank.ToString() + "[-][634037]名[-]";
    }
}
