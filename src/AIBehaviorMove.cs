using UnityEngine;

/// <summary>
/// 移动：走到指定的点，到达或超时结束。
/// </summary>
public class AIBehaviorMove : StateBase
{
    private bool _arrived;

    public override bool Trigger(Callback endCallback = null, bool isEventTrigger = false)
    {
        base.Trigger(endCallback, isEventTrigger);
        _arrived = false;
        AIBehaviorParamMove param = _stateParam as AIBehaviorParamMove;
        CharacterBase character = AIBehaviorUtil.GetCharacter(this);
        if (character != null && character.MoveCtrl != null)
        {
            Vector2 pos = new Vector2(param.PosX, param.PosY);
            if (param.Relative)
            {
                pos += character.GetPlanePosition2D();
            }
            character.MoveCtrl.MovingTo(new Vector3(pos.x, pos.y, 0), OnArrive, null, null, param.SpeedRate, true);
        }
        return true;
    }

    private void OnArrive(object param1, object param2)
    {
        _arrived = true;
    }

    public override void Update()
    {
        if (!Using)
        {
            return;
        }
        base.Update();
        if (_arrived || _timing >= (_stateParam as AIBehaviorParamMove).Time)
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
