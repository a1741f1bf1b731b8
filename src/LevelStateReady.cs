/*
 * Pass-through state: entering it starts wave 0 and immediately switches the level to InProgress,
 * so Ready never lasts.
 */
using UnityEngine;

public class LevelStateReady : LevelStateBase
{  
    public override LevelStateType LevelState
    {
        get { return LevelStateType.Ready; }
    }

    public override void OnEnter(LevelModeBase owner)
    {
        base.OnEnter(owner);

        //默认进入时第一波                       
        m_Owner.ChangeWave(0, true, false);

        m_Owner.ChangeLevelState(LevelStateType.InProgress);
    }
}
