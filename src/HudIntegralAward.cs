/*
 * Reward HUD with two tabs, ranking rewards and tier rewards, that share one title label. Init
 * sets up both child panels only on the first call, then always switches to the ranking tab.
 * Closing the HUD replays the panel effects of an open HudIntegralMatch HUD.
 */
using PG;
using UnityEngine;


public class HudIntegralAward : HudBase
{
    public IntegralPaiMingPanel m_paimingpanel;
    public DuanWeiPanel m_duanweipanel;
    private bool _initOnce = false;
    public UILabel Title;
    public override void Init()
    {
        base.Init();
        // The guard keeps panel setup from running again when the HUD is reopened.
        if (!_initOnce)
        {
            m_paimingpanel.Init(this);
            m_duanweipanel.Init();
            UpdateUI();
            _initOnce = true;
        }
        //默认打开排名面板
        OpenPaiMingPanel();
    }

    public override void End()
    {        
        base.End();
    }

    public override void AddListener()
    {
        base.AddListener();
    }

    public override void ReleaseListener()
    {
        base.ReleaseListener();
    }

    public void UpdateUI()
    {
        
    }

    public override void Invoke_Close()
    {
        base.Invoke_Close();
        // Runs after the base close. When no HudIntegralMatch HUD is returned, nothing is
        // replayed.
        HudIntegralMatch hud = HudManager.Instance.GetHud(global::HudType.HudIntegralMatch) as HudIntegralMatch;
        if (hud != null)
        {
            for (int i = 0; i < hud.PanelEffects.Count; i++)
            {
                hud.PanelEffects[i].Do(0, false, null, true);
            }
        }
    }

    public override void DoTweenOpenCallback()
    {
        base.DoTweenOpenCallback();
    }
    /// <summary>
    /// 打开排名奖励
    /// </summary>
    public void OpenPaiMingPanel() 
    {
        PG.PGDebug.Log("打开排名面板");
        Title.text = "排名奖励";
        m_paimingpanel.gameObject.SetActive(true);
        m_paimingpanel.SelectIcon.SetActive(true);
        m_duanweipanel.gameObject.SetActive(false);
        m_duanweipanel.SelectIcon.SetActive(false);
    }

    /// <summary>
    /// 打开段位奖励
    /// </summary>
    public void OpenDuanWeiPanel() 
    {
        PG.PGDebug.Log("打开段位面板");
        Title.text = "段位奖励";
        m_paimingpanel.gameObject.SetActive(false);
        m_paimingpanel.SelectIcon.SetActive(false);
        m_duanweipanel.gameObject.SetActive(true);
        m_duanweipanel.SelectIcon.SetActive(true);
    }
}
