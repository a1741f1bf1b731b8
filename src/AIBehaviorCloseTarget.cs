/*
 * Each Update steers the character toward the near side of its target. It ends, stopped and facing
 * the target, once |dx| ≤ DistanceX and |dy| ≤ DistanceY. A timeout or a missing character or
 * target also ends it, and End stops the movement.
 */
using UnityEngine;

/// <summary>
/// 靠近目标：走到目标身前（X、Y 方向都进入距离），面向目标后结束；超时或没有目标也结束。
/// </summary>
public class AIBehaviorCloseTarget : StateBase
{
    public override void Update()
    {
        if (!Using)
        {
            return;
        }
        base.Update();
        AIBehaviorCloseTargetParam param = _stateParam as AIBehaviorCloseTargetParam;
        CharacterBase character = AIBehaviorUtil.GetCharacter(this);
        CharacterBase target = AIBehaviorUtil.GetTarget(this);
        if (character == null || target == null || _timing >= param.Time)
        {
            End();
            return;
        }
        Vector2 selfPos = character.GetPlanePosition2D();
        Vector2 targetPos = target.GetPlanePosition2D();
        float dx = targetPos.x - selfPos.x;
        float dy = targetPos.y - selfPos.y;
        if (Mathf.Abs(dx) <= param.DistanceX && Mathf.Abs(dy) <= param.DistanceY)
        {
            AIBehaviorUtil.StopMove(character);
            AIBehaviorUtil.FaceTo(character, target);
            End();
            return;
        }
        // 停在目标正前方 DistanceX 处
        float side = dx > 0 ? -1 : 1;
        // The aim point is on the character's side of the target, 0.8 × DistanceX away, so it
        // lands inside the stop range. If x is already within range, only y changes. Example:
        // target x 10, character x 4, DistanceX 1 gives side -1 and an aim x of 9.2.
        Vector2 point = new Vector2(Mathf.Abs(dx) > param.DistanceX ? targetPos.x + side * param.DistanceX * 0.8f : selfPos.x, targetPos.y);
        AIBehaviorUtil.MoveToward(character, point);
    }

    public override void End(bool forceNotJudge = false, bool isEventTrigger = false)
    {
        AIBehaviorUtil.StopMove(AIBehaviorUtil.GetCharacter(this));
        base.End(forceNotJudge, isEventTrigger);
    }
}
