/*
 * Pop-up panel that lists every PvP reward tier of one award type. SetData filters the tier table
 * by type and calls UpdateHud, which reads the player's fight count and then rebuilds one pooled
 * AwardItem row per tier. A broadcast on PVPAWARD_TYPE reruns UpdateHud so the rows refresh. End
 * returns the rows and their icons to the pool.
 */
#region

using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

#endregion

public class HudPvpAward : HudBase
{
    #region Public Fields

    public UILabel m_titlelabel;

    public UILabel m_messagelabel;

    public UIGrid m_grid;

    public Transform PanelRoot;

    #endregion

    #region Private Fields

    private PVP_AWARD_TYPE m_type;

    private List<PVPAwardsData> m_data;

    private int m_num;

    private readonly List<AwardItem> m_itemlists = new List<AwardItem>();

    #endregion

    #region Public Methods
    public override void Init()
    {
        base.Init();
        PanelRoot.localScale = Vector3.zero;
        // Grows the panel from zero to full size over 0.2 s; the OutBack ease overshoots slightly
        // before it settles.
        PanelRoot.DOScale(Vector3.one, 0.2f).SetEase(Ease.OutBack);
    }

    public void SetData(PVP_AWARD_TYPE pvpAwardType)
    {
        m_type = pvpAwardType;
        m_data = new List<PVPAwardsData>();
        foreach (PVPAwardsData item in DataManager.PVPAwardsData)
        {
            if (item.AwardType == (int)m_type)
            {
                m_data.Add(item);
            }
        }
        UpdateHud();
    }

    #endregion

    #region Private Methods

    public override void End()
    {
        // _init comes from HudBase; when it is false, End releases nothing.
        if (!_init)
        {
            return;
        }
        base.End();
        ReturnResource();
    }

    public override void AddListener()
    {
        base.AddListener();
        Broadcast.BroadcastMsg.Instance.AddListener(MSG_HUD.PVPAWARD_TYPE.ToString(), new Broadcast.Callback(UpdateHud));
    }

    public override void ReleaseListener()
    {
        base.ReleaseListener();
        Broadcast.BroadcastMsg.Instance.ReleaseListener(MSG_HUD.PVPAWARD_TYPE.ToString(), new Broadcast.Callback(UpdateHud));
    }

    private void UpdateHud()
    {
        if (ProxyUser.Instance.RecPVPInfo == null)
        {
            return;
        }
        // UpdateData runs first because UpdateAwardData writes m_num into the message.
        UpdateData();
        UpdateAwardData();
    }

    private void UpdateData()
    {

        m_num = ProxyUser.Instance.RecPVPInfo.pvpinfo.HasFightCount(m_type);

        m_titlelabel.text = ((PVP_AWARD_CHINESE_TYPE)m_type).ToString() + "奖励";

    }

    private void UpdateAwardData()
    {
        // m_data stays null until SetData runs, so a broadcast that arrives earlier does nothing.
        if (m_data == null)
        {
            return;
        }
        ReturnResource();
        for (var i = 0; i < m_data.Count; i++)
        {
            GameObject item = Singleton<PoolManager>.Instance.BorrowResource(ResourceType.Hud + "/$HudPvpAward/AwardItem", 0, CacheResType.None, true);
            item.transform.parent = m_grid.transform;
            item.transform.localScale = Vector3.one;
            AwardItem awarditem = item.GetComponent<AwardItem>();
            // The row's type is set before Init because Init reads it to pick the fight count.
            awarditem.m_type = (PVP_AWARD_TYPE)m_data[i].AwardType;
            awarditem.Init(this, m_data[i]);
            m_itemlists.Add(awarditem);
        }
        m_grid.repositionNow = true;
        // Expects at least one tier of this type. The first tier's message is the format string,
        // with {0} as the fight count and {1} as that tier's time.
        m_messagelabel.text = string.Format(m_data[0].message, m_num, m_data[0].time);

    }

    public void ReturnResource()
    {
        for (var i = 0; i < m_itemlists.Count; i++)
        {
            // Each row returns its own item icons before the row goes back to the pool, since the
            // row holds the references to them.
            m_itemlists[i].ReturnResource();
            Singleton<PoolManager>.Instance.ReturnResource(ResourceType.Hud + "/$HudPvpAward/AwardItem", m_itemlists[i].gameObject);
        }
        m_itemlists.Clear();
    }

    #endregion
}
