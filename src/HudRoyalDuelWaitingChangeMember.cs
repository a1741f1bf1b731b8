/*
 * A HUD with a content label for the wait during a member change. Its Init does only the base
 * work.
 */
using UnityEngine;

public class HudRoyalDuelWaitingChangeMember : HudBase
{
    public UILabel m_ContentLbl;

    public override void Init()
    {
        base.Init();
    }
}
