using UnityEngine;

/// <summary>
/// 寻找对手或主角：朝对手（或主角）移动，走到距离以内或超时结束，并把它记为目标。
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
        Vector2 targetPos = target.GetPlanePosition2D();
        if (Vector2.Distance(character.GetPlanePosition2D(), targetPos) <= param.Distance)
        {
            AIBehaviorUtil.FaceTo(character, target);
            End();
            return;
        }
        AIBehaviorUtil.MoveToward(character, targetPos);
    }

    public override void End(bool forceNotJudge = false, bool isEventTrigger = false)
    {
        AIBehaviorUtil.StopMove(AIBehaviorUtil.GetCharacter(this));
        base.End(forceNotJudge, isEventTrigger);
    }
}
