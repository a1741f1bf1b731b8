/*
 * Displays a waiting message for cave-rush member changes. While listeners are attached, each
 * string from CAVE_RUSH_REFRESH_WAITING_CHANGE_MEMBER_INFO becomes the content label text.
 * AddListener and ReleaseListener here do not call the base versions.
 */
using UnityEngine;

public class HudCaveRushWaitingChangeMember : HudBase
{
    public UILabel m_ContentLbl;

    public override void Init()
    {
        base.Init();
    }

    public override void AddListener()
    {
        BroadcastMsg.Instance.AddListener<string>(MSG_HUD.CAVE_RUSH_REFRESH_WAITING_CHANGE_MEMBER_INFO.ToString(), _OnRefreshWaitingInfo);
    }

    public override void ReleaseListener()
    {
        BroadcastMsg.Instance.ReleaseListener<string>(MSG_HUD.CAVE_RUSH_REFRESH_WAITING_CHANGE_MEMBER_INFO.ToString(), _OnRefreshWaitingInfo);
    }

    void _OnRefreshWaitingInfo(string content)
    {
        m_ContentLbl.text = content;
    }
}
