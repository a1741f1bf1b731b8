/*
 * Makes the character wander. Trigger picks a uniformly random unit direction, and each Update
 * takes one joystick-style step along it. The state ends once _timing reaches the param's Time or
 * the character is gone. End stops movement before the base end runs.
 */
using UnityEngine;

/// <summary>
/// 徘徊：朝一个随机方向走一段时间。
/// </summary>
public class AIBehaviorPatrol : StateBase
{
    private Vector2 _dir;

    public override bool Trigger(Callback endCallback = null, bool isEventTrigger = false)
    {
        base.Trigger(endCallback, isEventTrigger);
        // An angle in [0, 2π) gives a unit vector; for example π/2 yields roughly (0, 1).
        float angle = Random.Range(0f, Mathf.PI * 2);
        _dir = new Vector2(Mathf.Cos(angle), Mathf.Sin(angle));
        return true;
    }

    public override void Update()
    {
        if (!Using)
        {
            return;
        }
        base.Update();
        CharacterBase character = AIBehaviorUtil.GetCharacter(this);
        if (character == null || _timing >= (_stateParam as AIBehaviorParamPatrol).Time)
        {
            End();
            return;
        }
        // Aiming one unit past the current position every frame keeps the heading constant
        // wherever the character has moved.
        AIBehaviorUtil.MoveToward(character, character.GetPlanePosition2D() + _dir);
    }

    public override void End(bool forceNotJudge = false, bool isEventTrigger = false)
    {
        // Movement is stopped before base.End, so a timeout or an external end leaves the
        // character standing.
        AIBehaviorUtil.StopMove(AIBehaviorUtil.GetCharacter(this));
        base.End(forceNotJudge, isEventTrigger);
    }
}
