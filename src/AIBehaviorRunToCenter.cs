using UnityEngine;

/// <summary>
/// 朝中心移动：走到当前可行走区域的中心，到达或超时结束。
/// </summary>
public class AIBehaviorRunToCenter : StateBase
{
    private bool _arrived;

    public override bool Trigger(Callback endCallback = null, bool isEventTrigger = false)
    {
        base.Trigger(endCallback, isEventTrigger);
        _arrived = false;
        CharacterBase character = AIBehaviorUtil.GetCharacter(this);
        if (character != null && character.MoveCtrl != null)
        {
            Vector2 center = SceneManager.Instance.MoveRange.center;
            character.MoveCtrl.MovingTo(new Vector3(center.x, center.y, 0), OnArrive, null, null, 1, true);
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
        if (_arrived || _timing >= (_stateParam as AIBehaviorParamRunToCenter).Time)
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
