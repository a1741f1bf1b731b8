/*
 * Player detail screen that coordinates a left panel and a right panel. Init sets up both panels,
 * fills them once and plays the panel effect. While the screen listens, a VIP upgrade message
 * refreshes both panels. A successful head change refreshes only the left panel.
 */
using UnityEngine;

/// <summary>
/// 玩家详情界面
/// </summary>
public class HudPlayerInfo : HudBase 
{
    public PlayerInfoRightPanel PlayerInfoRightPanel;
    public PlayerInfoLeftPanel PlayerInfoLeftPanel;
    public PanelEffect PanelEffect;

    public override void Init()
    {
        base.Init();
        // The right panel receives this screen. The left panel initialises its experience slider
        // before UpdateUI calls Play on it.
        PlayerInfoRightPanel.Init(this);
        PlayerInfoLeftPanel.Init();
        UpdateUI();
        PanelEffect.Do();
        
    }
    public override void AddListener()
    {
        base.AddListener();
        Broadcast.BroadcastMsg.Instance.AddListener(MSG_HUD.UPDRAGE_USER_VIP.ToString(), UpdateUI);
        Broadcast.BroadcastMsg.Instance.AddListener<int, ItemType>(MSG_HUD.EXCHANGE_HEAD_SUCCESS.ToString(), OnExchangeHead);

        PlayerInfoLeftPanel.AddListener();
    }

    public override void ReleaseListener()
    {
        base.ReleaseListener();
        // Each release uses the same message name and the same method as its AddListener call, so
        // both listeners are detached.
        Broadcast.BroadcastMsg.Instance.ReleaseListener(MSG_HUD.UPDRAGE_USER_VIP.ToString(), UpdateUI);
        Broadcast.BroadcastMsg.Instance.ReleaseListener<int, ItemType>(MSG_HUD.EXCHANGE_HEAD_SUCCESS.ToString(), OnExchangeHead);

        PlayerInfoLeftPanel.ReleaseListener();
    }

    public void UpdateUI()
    {
        PlayerInfoRightPanel.UpdateUI();
        PlayerInfoLeftPanel.UpdateUI();

        
    }


    public void OnExchangeHead(int id, ItemType type)
    {
        PlayerInfoLeftPanel.UpdateUI();
    }

    public void Invoke_Head()
    {
        // The result is cast with `as` and used straight away, so the opened screen must be a
        // HudHeadManager. SetData puts it in head-icon mode.
        HudHeadManager hud = HudManager.Instance.OpenHud(HudType.HudHeadManager, false) as HudHeadManager;
        hud.SetData(HeadHudType.HeadIcon);
    }
    
}
