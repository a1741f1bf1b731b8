/*
 * Shows one PvP reward tier: a count line, the reward items, and a state that is claimed,
 * claimable or still in progress. Init stores the tier data and calls UpdateUI. UpdateUI reads the
 * player's fight count and claim flags from ProxyUser, sets the state through UpdataMessage, then
 * rebuilds the item icons from the pool through UpdateItems. ReceiveButton sends the claim request
 * only when the row is claimable and no request from any row is pending. ReturnResource gives the
 * pooled icons back and has to run before the row itself is returned.
 */
#region

using System.Collections.Generic;
using UnityEngine;

#endregion

public class AwardItem : MonoBehaviour
{
    #region Public Fields

    /// <summary>
    /// Static, so it is shared by every AwardItem. Once one row sends a claim request,
    /// ReceiveButton on all rows only shows the waiting tip until this flag is set back to false.
    /// </summary>
    public static bool buttonhasdown = false;

    public UILabel m_num;

    public UIGrid m_grid;

    public UILabel m_Confirm;

    public UILabel Process;

    public GameObject BtnRoot;

    public GameObject YiLing;

    /// <summary>
    /// Set by the owner before Init, because UpdataMessage uses it to pick which fight count to
    /// compare against the tier's Num.
    /// </summary>
    public PVP_AWARD_TYPE m_type;

    #endregion

    #region Private Fields

    private PVPAwardsData m_data;

    /// <summary>
    /// Both flags are recomputed by UpdataMessage. ReceiveButton checks m_hasget before
    /// m_canreceive, so a claimed row never requests again, even though the claimed branch leaves
    /// m_canreceive untouched.
    /// </summary>
    private bool m_canreceive;

    private bool m_hasget;

    private readonly List<NewItem> m_newitemlists = new List<NewItem>();

    #endregion

    #region Public Methods

    public void Init(HudPvpAward manager, PVPAwardsData data)
    {
        m_data = data;
        UpdateUI();
        // AddListener comes after UpdateUI because UpdateItems calls ReturnResource, which calls
        // ReleaseListener; in this order, listeners added here are not released by that pass.
        AddListener();
    }

    public void ReceiveButton()
    {
        // The checks run in order: pending, then claimed, then claimable. Only the last one sends
        // ReqPvpAward and raises the shared flag.
        if (buttonhasdown)
        {
            HudTips.Instance.PlayTip("等待领取中", 1f);
            return;
        }

        if (m_hasget)
        {
            HudTips.Instance.PlayTip("已领取请勿重复领取", 1f);
            return;
        }

        if (m_canreceive)
        {
            ProxyUser.Instance.ReqPvpAward(m_data.Id);
            buttonhasdown = true;
        }
        else
        {
            HudTips.Instance.PlayTip("次数不足,请打满次数再来领取", 1f);
            return;
        }
    }

    public void ReturnResource()
    {
        ReleaseListener();
        for (var i = 0; i < m_newitemlists.Count; i++)
        {
            Singleton<PoolManager>.Instance.ReturnResource(ResourceType.Hud + "/$Items/Item", m_newitemlists[i].gameObject);
        }
        m_newitemlists.Clear();
    }

    #endregion

    #region Private Methods

    private void AddListener()
    {
    }

    private bool HasGet(Dictionary<int, int> awardlists,int id)
    {
        // True only when the id is present with the value 1. With {5:1}, id 5 counts as claimed;
        // with {5:0} or no key 5, it does not.
        if (awardlists.ContainsKey(id) && awardlists[id] == 1)
        {
            return true;
        }
        return false;
    }

    private void ReleaseListener()
    {
    }

    private void UpdateItems()
    {
        // Returns the previous icons first, so repeated UpdateUI calls replace the grid's children
        // instead of adding to them.
        ReturnResource();
        AwardData award = DataManager.GetAwardInfo(m_data.AwardID);
        // Each of the three reward slots is shown only when its count is nonzero, so a tier shows
        // between zero and three icons.
        if (award.ItemNum1 != 0)
        {
            GameObject Award = Singleton<PoolManager>.Instance.BorrowResource(ResourceType.Hud + "/$Items/Item", 0, CacheResType.None, true);
            NewItem item = Award.GetComponent<NewItem>();
            item.m_alignment = AlignMentType.Vertical;

            item.Init(award.ItemID1, award.ItemNum1, false,true);
            m_newitemlists.Add(item);
            Award.transform.parent = m_grid.transform;
            Award.transform.localScale = new Vector3(0.98f, 0.98f, 0.98f);
        }
        if (award.ItemNum2 != 0)
        {
            GameObject Award = Singleton<PoolManager>.Instance.BorrowResource(ResourceType.Hud + "/$Items/Item", 0, CacheResType.None, true);
            NewItem item = Award.GetComponent<NewItem>();
            item.m_alignment = AlignMentType.Vertical;

            item.Init(award.ItemID2, award.ItemNum2, false, true);
            m_newitemlists.Add(item);
            Award.transform.parent = m_grid.transform;
            Award.transform.localScale = new Vector3(0.98f, 0.98f, 0.98f);
        }

        if (award.ItemNum3 != 0)
        {
            GameObject Award = Singleton<PoolManager>.Instance.BorrowResource(ResourceType.Hud + "/$Items/Item", 0, CacheResType.None, true);
            NewItem item = Award.GetComponent<NewItem>();
            item.m_alignment = AlignMentType.Vertical;

            item.Init(award.ItemID3, award.ItemNum3, false, true);
            m_newitemlists.Add(item);
            Award.transform.parent = m_grid.transform;
            Award.transform.localScale = new Vector3(0.98f, 0.98f, 0.98f);
        }
        // Asks the grid to lay out the new children on its next update.
        m_grid.repositionNow = true;
    }

    public void UpdateUI()
    {
        if (m_data == null || ProxyUser.Instance.RecPVPInfo == null)
        {
            return;
        }
        // A null flag map is replaced with an empty one, so HasGet's ContainsKey never runs on
        // null.
        if (ProxyUser.Instance.RecPVPInfo.pvpinfo.flag == null)
        {
            ProxyUser.Instance.RecPVPInfo.pvpinfo.flag = new Dictionary<int, int>();
        }
        UpdataMessage();
        UpdateItems();
    }

    void UpdataMessage()
    {
        m_num.text = string.Format("[0C4530]{0}[-]\n[A12828]{1}[-][0C4530]次[-]", (PvpAwardsNumChineseType)m_data.PvpAwardsNumType, m_data.Num.ToString());
        m_hasget = HasGet(ProxyUser.Instance.RecPVPInfo.pvpinfo.flag, m_data.Id);
        int currentnum = ProxyUser.Instance.RecPVPInfo.pvpinfo.HasFightCount(m_type);

        if (m_hasget)
        {
            Process.gameObject.SetActive(false);
            m_Confirm.gameObject.SetActive(false);
            YiLing.SetActive(true);
            BtnRoot.SetActive(false);
            return;
        }

        // Reaching Num is enough. With Num 10, a count of 10 or more makes the row claimable,
        // while a count of 7 falls through and shows 7/10.
        if (currentnum >= m_data.Num)
        {
            Process.gameObject.SetActive(false);
            m_Confirm.gameObject.SetActive(true);
            m_Confirm.text = "领取";
            m_canreceive = true;
            BtnRoot.SetActive(true);
            YiLing.SetActive(false);
            return;
        }
        m_Confirm.gameObject.SetActive(false);
        Process.gameObject.SetActive(true);
        Process.text = "[A12828]" + currentnum.ToString() + "[-][0C4530]/" + m_data.Num.ToString() + "[-]";
        m_canreceive = false;
        BtnRoot.SetActive(false);
        YiLing.SetActive(false);
    }

    #endregion
}
