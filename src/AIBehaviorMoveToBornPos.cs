using UnityEngine;

/// <summary>
/// 移动到出生位置，到达后恢复出生朝向；到达或超时结束。
/// </summary>
public class AIBehaviorMoveToBornPos : StateBase
{
    private bool _arrived;

    public override bool Trigger(Callback endCallback = null, bool isEventTrigger = false)
    {
        base.Trigger(endCallback, isEventTrigger);
        _arrived = false;
        CharacterBase character = AIBehaviorUtil.GetCharacter(this);
        if (character != null && character.MoveCtrl != null)
        {
            Vector2 bornPos = character.BornPos;
            character.MoveCtrl.MovingTo(new Vector3(bornPos.x, bornPos.y, 0), OnArrive, null, null, 1, true);
        }
        return true;
    }

    private void OnArrive(object param1, object param2)
    {
        _arrived = true;
        CharacterBase character = AIBehaviorUtil.GetCharacter(this);
        if (character != null)
        {
            character.SetCharacterFlipped(character.BornFlipped);
        }
    }

    public override void Update()
    {
        if (!Using)
        {
            return;
        }
        base.Update();
        if (_arrived || _timing >= (_stateParam as AIBehaviorParamMoveToBornPos).Time)
        {
            End();
        }
    }

    public override void End(bool forceNotJudge = false, bool isEventTrigger = false)
    {
        CharacterBase character = AIBehaviorUtil.GetCharacter(this);
        if (!_arrived && character != null && character.MoveCtrl != null)
        {
            character.MoveCtrl.StopTweenMove();
            AIBehaviorUtil.StopMove(character);
        }
        base.End(forceNotJudge, isEventTrigger);
    }
}
