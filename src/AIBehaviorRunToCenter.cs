/*
 * Walks the character toward the center of the scene's MoveRange, leaving arrival and timeout
 * handling to AIBehaviorMoveTo.
 */
using UnityEngine;

/// <summary>
/// 朝中心移动：走到当前可行走区域的中心，到达或超时结束。
/// </summary>
public class AIBehaviorRunToCenter : AIBehaviorMoveTo
{
    protected override Vector2 Destination(CharacterBase character)
    {
        return SceneManager.Instance.MoveRange.center;
    }

    protected override float TimeLimit
    {
        // The param's Time, default 5 seconds.
        get { return (_stateParam as AIBehaviorParamRunToCenter).Time; }
    }
}
