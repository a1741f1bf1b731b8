using UnityEngine;

/// <summary>
/// 设置位置：把角色直接放到某点，下一帧结束。
/// </summary>
public class AIBehaviorSetPos : StateBase
{
    public override bool Trigger(Callback endCallback = null, bool isEventTrigger = false)
    {
        base.Trigger(endCallback, isEventTrigger);
        AIBehaviorParamSetPos param = _stateParam as AIBehaviorParamSetPos;
        CharacterBase character = AIBehaviorUtil.GetCharacter(this);
        if (character != null)
        {
            Vector2 pos = new Vector2(param.PosX, param.PosY);
            if (param.Relative)
            {
                pos += character.GetPlanePosition2D();
            }
            if (character.MoveCtrl != null)
            {
                character.MoveCtrl.StopTweenMove();
            }
            character.transform.position = new Vector3(pos.x, pos.y, character.transform.position.z);
            character.PlanePosY = pos.y;
        }
        if (isEventTrigger)
        {
            End(false, true);
        }
        return true;
    }

    public override void Update()
    {
        if (Using)
        {
            End();
        }
    }
}
