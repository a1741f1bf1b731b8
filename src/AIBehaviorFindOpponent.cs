/*
 * Each Update makes the opponent the controller's Target, or the Role when FindRole is set, and
 * steers toward it. The character heads straight for the target until x is within Distance, then
 * moves only vertically onto the target's line. It ends facing the target once y is also within
 * LANE_Y. A dead or missing target, the character as its own target, or a timeout also end it.
 */
using UnityEngine;

/// <summary>
/// 寻找对手或主角：朝对手（或主角）移动，走到它那条线上、横向距离以内或超时结束，并把它记为目标。
/// </summary>
public class AIBehaviorFindOpponent : StateBase
{
    public override void Update()
    {
        if (!Using)
        {
            return;
        }
        base.Update();
        AIBehaviorParamFindOpponent param = _stateParam as AIBehaviorParamFindOpponent;
        CharacterBase character = AIBehaviorUtil.GetCharacter(this);
        CharacterBase target = param.FindRole ? CharacterManager.Instance.Role : AIBehaviorUtil.GetTarget(this);
        if (character == null || !AIBehaviorUtil.IsAlive(target) || target == character || _timing >= param.Time)
        {
            End();
            return;
        }
        AIController controller = AIBehaviorUtil.GetController(this);
        if (controller != null)
        {
            controller.Target = target;
        }
        // 走到对手的同一条线上（纵向差在攻击的深度以内），横向在停下的距离以内
        Vector2 targetPos = target.GetPlanePosition2D();
        Vector2 pos = character.GetPlanePosition2D();
        bool nearX = Mathf.Abs(pos.x - targetPos.x) <= param.Distance;
        if (nearX && Mathf.Abs(pos.y - targetPos.y) <= LANE_Y)
        {
            AIBehaviorUtil.FaceTo(character, target);
            End();
            return;
        }
        // Example: Distance 1.5, self (0,0), target (5,2) aims at (5,2). At (4,0), x is near, so
        // it aims at (4,2).
        AIBehaviorUtil.MoveToward(character, new Vector2(nearX ? pos.x : targetPos.x, targetPos.y));
    }

    // 同一条线：普攻的攻击深度 (AttackBehaviorDepth 65 - 15) / 100 = 0.5 以内，留些余量
    private const float LANE_Y = 0.3f;

    public override void End(bool forceNotJudge = false, bool isEventTrigger = false)
    {
        AIBehaviorUtil.StopMove(AIBehaviorUtil.GetCharacter(this));
        base.End(forceNotJudge, isEventTrigger);
    }
}
