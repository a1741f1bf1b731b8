/*
 * Level mode panel whose Init also marks its mode as Attacking.
 */
using UnityEngine;

public class AttackingModeUIPanel : LevelModeUIPanel
{
    public override void Init(HudSingle manager)
    {
        base.Init(manager);
        LevelModeType = LevelModeType.Attacking;
    }
}
