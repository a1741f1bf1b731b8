/*
 * Shows a pop-up list of integral-match battle report entries built from pooled item objects. Init
 * plays a scale-in tween, shows the empty-state root, and draws. UpdateUI runs at init and on each
 * update broadcast. It first returns the previous items to the pool. When the history has entries,
 * it switches to the item list and borrows one item per entry. End and every rebuild hand items
 * back through ReturnResource, which also clears the tracked list.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using DG.Tweening;

public class HudIntegralZhanBao :HudBase 
{
    public Transform PanelRoot;
    public Transform ItemRoot;
	public Transform NoZhanBaoRoot;
	

    /// <summary>
    /// Scale applied to each borrowed row.
    /// </summary>
    public Vector3 m_scale = new Vector3(0.8f, 0.8f, 1f);

    RecIntegralZhanBao m_data;

    List<IntegralZhaoBaoItem> m_zhanbaoitemlists = new List<IntegralZhaoBaoItem>();

    public override void Init()
    {
        base.Init();
        PanelRoot.localScale = Vector3.zero;
        PanelRoot.DOScale(Vector3.one, 0.2f).SetEase(Ease.OutBack);
		NoZhanBaoRoot.gameObject.SetActive(true);
		ItemRoot.gameObject.SetActive(false);
        UpdateUI();
    }

    public override void End()
    {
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
        Broadcast.BroadcastMsg.Instance.AddListener(MSG_HUD.INTEGRALZHANBAO_UPDATA.ToString(), UpdateUI);
    }

    public override void ReleaseListener()
    {
        base.ReleaseListener();
        Broadcast.BroadcastMsg.Instance.ReleaseListener(MSG_HUD.INTEGRALZHANBAO_UPDATA.ToString(), UpdateUI);
    }

    public void CloseHud()
    {
         HudManager.Instance.CloseHud(HudType);
    }

    public void UpdateUI()
    {
        if (ProxyUser.Instance.RecIntegralZhanBao == null)
        {
            return;
        }
        // Previous rows go back to the pool before rebuilding, so repeated updates don't stack
        // duplicate rows.
        ReturnResource();

        m_data = ProxyUser.Instance.RecIntegralZhanBao;

        // With no entries the roots stay as they are. Init leaves the empty state visible, but
        // once a later update has shown entries, an empty history does not switch the empty state
        // back on.
        if (m_data == null || m_data.history == null || m_data.history.Count == 0)
        {
            return;
        }

		NoZhanBaoRoot.gameObject.SetActive(false);
		ItemRoot.gameObject.SetActive(true);

        // Server time is the reference handed to each row. If the seconds component of server time
        // minus local time is negative, local time is used instead.
        DateTime dt = ServerTime.Instance.GetTime();

        DateTime nowtime = DateTime.Now;
        if (dt.Subtract(nowtime).Seconds < 0)
        {
            dt = nowtime;
        }
        for (int i = 0; i < m_data.history.Count; i++)
        {
            GameObject go = PoolManager.Instance.BorrowResource("Hud/$HudIntegralZhanBao/IntegralZhanBaoItem", 0, CacheResType.None, true);
            var item = go.GetComponent<IntegralZhaoBaoItem>();
            item.Init(this, m_data.history[i], dt);
           
            m_zhanbaoitemlists.Add(item);
            go.transform.parent = ItemRoot;
            go.transform.localScale = m_scale;
            // Rows stack downward 80 units apart: entry 0 sits at y 0 and entry 2 at y -160.
            go.transform.localPosition = new Vector3(0, -80 * i);
        }

    }

    public override void Invoke_Close()
    {
        base.Invoke_Close();
    }

    public void ReturnResource()
    {
        for (int i = 0; i < m_zhanbaoitemlists.Count; i++)
        {
            PoolManager.Instance.ReturnResource("Hud/$HudIntegralZhanBao/IntegralZhanBaoItem", m_zhanbaoitemlists[i].gameObject, true);
        }
        m_zhanbaoitemlists.Clear();
    }
}
