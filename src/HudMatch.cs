/*
 * Keeps the matching panel in step with the room, re-checking it on Init and whenever a room-state
 * change or PvP-start broadcast arrives. Each check reads the room through ProxyRoom and opens
 * MatchingPanel only when the room exists, is not playing, and holds exactly one user who is
 * Waiting. CancelMatch closes this hud and then disconnects the Photon socket.
 */
using Broadcast;
using PG;
using UnityEngine;


#region 说明0

//  以Hud开头的模块是独立模块（如装备界面）。

//  每个独立模块中包含许多面板（如装备界面下有装备属性面板，装备强化面板等）

//  所有独立模块由HudManager管理。

//  Matching意为匹配，是一个独立模块，管理匹配相关面板

#endregion

public class HudMatch : HudBase
{
    public MatchingPanel MatchingPanel;
    private RoomUserState _selfLastUserRoomState;

    public override void AddListener()
    {
        base.AddListener();
        BroadcastMsg.Instance.AddListener(MSG_HUD.CHANGE_ROOM_STATE.ToString(), OnChangeRoomState);
        BroadcastMsg.Instance.AddListener(MSG_HUD.ON_START_PVP.ToString(), UpdateUI);
    }

    public override void ReleaseListener()
    {
        base.ReleaseListener();
        // Release passes the same handlers that AddListener registered, so those exact
        // subscriptions are removed.
        BroadcastMsg.Instance.ReleaseListener(MSG_HUD.CHANGE_ROOM_STATE.ToString(), OnChangeRoomState);
        BroadcastMsg.Instance.ReleaseListener(MSG_HUD.ON_START_PVP.ToString(), UpdateUI);
    }

    public override void Init()
    {
        base.Init();
        UpdateUI();
    } 

    public void UpdateUI()
    {
        PGDebug.Log("HudMatchUpdateUI");
        // Return early with no room state, no users, or a room already playing (IsPlaying == 1),
        // so the index below never reads an empty user list.
        if (ProxyRoom.Instance.RoomState == null || ProxyRoom.Instance.GetUserInfoLength() == 0 || ProxyRoom.Instance.RoomState.IsPlaying == 1)
        {
            return;
        }

        // A lone Waiting user means matching is still running; with two or more users this method
        // does nothing.
        if (ProxyRoom.Instance.GetUserInfoLength() == 1 && ProxyRoom.Instance.RoomState.RoomUserInfos[0].UserState == RoomUserState.Waiting)
        {
            MatchingPanel.OpenPanel();
        }
    } 

    private void OnChangeRoomState()
    {
        UpdateUI();
    }

    public void CancelMatch()
    {
        PGDebug.Log("取消匹配");
        //  关断Socket
        HudManager.Instance.CloseHud(HudType, false, null, false);

        PhotonSocket.Instance.Disconnect();
    }
}
