/*
 * Trigger asks the character's MoveCtrl to walk to Destination at SpeedRate, and the OnArrive
 * callback sets _arrived. Update ends the state on arrival or once _timing reaches TimeLimit. End
 * stops the tween and the movement only when the character has not arrived. Subclasses supply
 * Destination and TimeLimit and may extend OnArrive.
 */
using UnityEngine;

/// <summary>
/// 走到一个点的行为：到达或超过时限（TimeLimit）结束；没走到就结束时停下。
/// </summary>
public abstract class AIBehaviorMoveTo : StateBase
{
    protected bool _arrived;

    /// <summary>
    /// 要走到的平面坐标
    /// </summary>
    protected abstract Vector2 Destination(CharacterBase character);

    protected abstract float TimeLimit { get; }

    protected virtual float SpeedRate
    {
        get { return 1; }
    }

    public override bool Trigger(Callback endCallback = null, bool isEventTrigger = false)
    {
        base.Trigger(endCallback, isEventTrigger);
        _arrived = false;
        CharacterBase character = AIBehaviorUtil.GetCharacter(this);
        // Without a character or MoveCtrl no move starts, and the state runs until TimeLimit.
        if (character != null && character.MoveCtrl != null)
        {
            Vector2 pos = Destination(character);
            character.MoveCtrl.MovingTo(new Vector3(pos.x, pos.y, 0), OnArrive, null, null, SpeedRate, true);
        }
        return true;
    }

    protected virtual void OnArrive(object param1, object param2)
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
        if (_arrived || _timing >= TimeLimit)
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
