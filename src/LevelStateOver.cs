/*
 * Marks the level as over and adds no behaviour of its own.
 */
using UnityEngine;

public class LevelStateOver : LevelStateBase
{
    public override LevelStateType LevelState
    {
        get { return LevelStateType.Over; }
    }

}
