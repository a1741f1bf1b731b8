/*
 * Backs the character away from its target, one unit step at a time along the target-to-character
 * direction. It ends once the gap reaches Distance, on timeout, or when either character is
 * missing; End stops the movement.
 */
using UnityEngine;

/// <summary>
/// 远离对手：背着目标移动，拉开到距离或超时结束。
/// </summary>
public class AIBehaviorLeaveOpponent : StateBase
{
    public override void Update()
    {
        if (!Using)
        {
            return;
        }
        base.Update();
        AIBehaviorParamLeaveOpponent param = _stateParam as AIBehaviorParamLeaveOpponent;
        CharacterBase character = AIBehaviorUtil.GetCharacter(this);
        CharacterBase target = AIBehaviorUtil.GetTarget(this);
        if (character == null || target == null || _timing >= param.Time)
        {
            End();
            return;
        }
        Vector2 away = character.GetPlanePosition2D() - target.GetPlanePosition2D();
        if (away.magnitude >= param.Distance)
        {
            End();
            return;
        }
        // Standing on the target gives no direction, so a random left or right step is used
        // instead of normalizing a zero vector.
        if (away.sqrMagnitude < 0.0001f)
        {
            away = new Vector2(Random.value < 0.5f ? -1 : 1, 0);
        }
        AIBehaviorUtil.MoveToward(character, character.GetPlanePosition2D() + away.normalized);
    }

    public override void End(bool forceNotJudge = false, bool isEventTrigger = false)
    {
        AIBehaviorUtil.StopMove(AIBehaviorUtil.GetCharacter(this));
        base.End(forceNotJudge, isEventTrigger);
    }
}
