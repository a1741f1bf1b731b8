/*
 * Level mode panel that marks its mode as Challenge and keeps the base Update.
 */
using UnityEngine;

public class ChallengeModeUIPanel : LevelModeUIPanel
{
    public override void Init(HudSingle manager)
    {
        base.Init(manager);
        LevelModeType = LevelModeType.Challenge;
    }

    public override void Update()
    {
        base.Update();
    }
}
