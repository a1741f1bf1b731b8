/*
 * Moves the character in a circle around its target. Trigger takes the starting angle from the
 * target-to-character offset, so the orbit begins where the character already stands. Each Update
 * adds Speed degrees per second to that angle and steers toward the matching point at Radius on
 * the circle. The state ends when Time runs out or either character is missing, and End stops the
 * movement.
 */
using UnityEngine;

/// <summary>
/// 围绕：绕着目标以半径转圈移动，时间到或没有目标结束。
/// </summary>
public class AIBehaviorAround : StateBase
{
    private float _angle;

    public override bool Trigger(Callback endCallback = null, bool isEventTrigger = false)
    {
        base.Trigger(endCallback, isEventTrigger);
        CharacterBase character = AIBehaviorUtil.GetCharacter(this);
        CharacterBase target = AIBehaviorUtil.GetTarget(this);
        _angle = 0;
        if (character != null && target != null)
        {
            Vector2 offset = character.GetPlanePosition2D() - target.GetPlanePosition2D();
            // Example: a character at (1,1) relative to the target gives Atan2(1,1) = 45 degrees.
            // With no target the angle stays 0.
            _angle = Mathf.Atan2(offset.y, offset.x) * Mathf.Rad2Deg;
        }
        return true;
    }

    public override void Update()
    {
        if (!Using)
        {
            return;
        }
        base.Update();
        AIBehaviorParamAround param = _stateParam as AIBehaviorParamAround;
        CharacterBase character = AIBehaviorUtil.GetCharacter(this);
        CharacterBase target = AIBehaviorUtil.GetTarget(this);
        if (character == null || target == null || _timing >= param.Time)
        {
            End();
            return;
        }
        _angle += param.Speed * Time.deltaTime;
        float rad = _angle * Mathf.Deg2Rad;
        Vector2 point = target.GetPlanePosition2D() + new Vector2(Mathf.Cos(rad), Mathf.Sin(rad)) * param.Radius;
        AIBehaviorUtil.MoveToward(character, point);
    }

    public override void End(bool forceNotJudge = false, bool isEventTrigger = false)
    {
        AIBehaviorUtil.StopMove(AIBehaviorUtil.GetCharacter(this));
        base.End(forceNotJudge, isEventTrigger);
    }
}
