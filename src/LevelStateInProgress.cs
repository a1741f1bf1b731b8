/*
 * Marks the level as in progress and adds no behaviour of its own.
 */
using UnityEngine;

public class LevelStateInProgress : LevelStateBase
{
    public override LevelStateType LevelState
    {
        get { return LevelStateType.InProgress; }
    }
}
