/*
 * Walks to the parameter's point through AIBehaviorMoveTo, using its speed rate and time limit.
 * When Relative is set, the point is an offset from the position at Trigger: (2,0) from (3,1)
 * gives (5,1).
 */
using UnityEngine;

/// <summary>
/// 移动：走到指定的点，到达或超时结束。
/// </summary>
public class AIBehaviorMove : AIBehaviorMoveTo
{
    private AIBehaviorParamMove Param
    {
        get { return _stateParam as AIBehaviorParamMove; }
    }

    protected override Vector2 Destination(CharacterBase character)
    {
        Vector2 pos = new Vector2(Param.PosX, Param.PosY);
        if (Param.Relative)
        {
            pos += character.GetPlanePosition2D();
        }
        return pos;
    }

    protected override float SpeedRate
    {
        get { return Param.SpeedRate; }
    }

    protected override float TimeLimit
    {
        get { return Param.Time; }
    }
}
