/*
 * Walks the character back to BornPos through AIBehaviorMoveTo within the parameter's time. On
 * arrival it restores the facing stored in BornFlipped; a timeout leaves the current facing.
 */
using UnityEngine;

/// <summary>
/// 移动到出生位置，到达后恢复出生朝向；到达或超时结束。
/// </summary>
public class AIBehaviorMoveToBornPos : AIBehaviorMoveTo
{
    protected override Vector2 Destination(CharacterBase character)
    {
        return character.BornPos;
    }

    protected override float TimeLimit
    {
        get { return (_stateParam as AIBehaviorParamMoveToBornPos).Time; }
    }

    protected override void OnArrive(object param1, object param2)
    {
        base.OnArrive(param1, param2);
        CharacterBase character = AIBehaviorUtil.GetCharacter(this);
        if (character != null)
        {
            character.SetCharacterFlipped(character.BornFlipped);
        }
    }
}
