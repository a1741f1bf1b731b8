/*
 * ReadyOver state. Entering it only runs the base state's enter logic.
 */
using UnityEngine;

public class LevelStateReadyOver : LevelStateBase
{
    public override LevelStateType LevelState
    {
        get { return LevelStateType.ReadyOver; }
    }

    public override void OnEnter(LevelModeBase owner)
    {
        base.OnEnter(owner);
    }

}
