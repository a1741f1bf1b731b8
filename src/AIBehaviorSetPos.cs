/*
 * Teleports the character to an absolute or relative plane point in a single Act, then ends like
 * any instant behaviour.
 */
using UnityEngine;

/// <summary>
/// 设置位置：把角色直接放到某点，下一帧结束。
/// </summary>
public class AIBehaviorSetPos : AIBehaviorInstant
{
    protected override void Act()
    {
        AIBehaviorParamSetPos param = _stateParam as AIBehaviorParamSetPos;
        CharacterBase character = AIBehaviorUtil.GetCharacter(this);
        if (character != null)
        {
            Vector2 pos = new Vector2(param.PosX, param.PosY);
            if (param.Relative)
            {
                // Relative example: param (2, -1) with the character at (5, 3) moves it to (7, 2).
                pos += character.GetPlanePosition2D();
            }
            if (character.MoveCtrl != null)
            {
                // Any running tween move is stopped before the jump, so it does not continue from
                // the old position.
                character.MoveCtrl.StopTweenMove();
            }
            // The transform's z is kept. PlanePosY is written separately so the plane Y matches
            // the new transform y.
            character.transform.position = new Vector3(pos.x, pos.y, character.transform.position.z);
            character.PlanePosY = pos.y;
        }
    }
}
