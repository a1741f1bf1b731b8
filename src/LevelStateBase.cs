/*
 * Base for level states, run by the generic state machine with the level mode as owner. It reports
 * None unless overridden.
 */
using UnityEngine;

public class LevelStateBase : StateBase<LevelModeBase>
{
    public virtual LevelStateType LevelState
    {
        get { return LevelStateType.None; }
    }

    public override void OnEnter(LevelModeBase owner)
    {
        base.OnEnter(owner);
    }

    public override void OnExit()
    {
        base.OnExit();
    }
}
