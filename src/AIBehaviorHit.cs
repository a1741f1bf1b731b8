/// <summary>
/// 击飞状态：受击期间什么也不做；受击结束后按自己的条件转移，没有转移就结束（回到起始状态）。
/// </summary>
public class AIBehaviorHit : StateBase
{
    private bool _hitOver;

    public override bool Trigger(Callback endCallback = null, bool isEventTrigger = false)
    {
        base.Trigger(endCallback, isEventTrigger);
        _hitOver = false;
        return true;
    }

    /// <summary>
    /// Called from outside to mark the hit as finished. Either this call or the character's
    /// CurHitBehavior becoming null lets Update start judging transitions.
    /// </summary>
    public void OnHitOver()
    {
        _hitOver = true;
    }

    public override void Update()
    {
        if (!Using)
        {
            return;
        }
        CharacterBase character = AIBehaviorUtil.GetCharacter(this);
        if (!_hitOver && character != null && character.CurHitBehavior != null)
        {
            return;
        }
        base.Update();
        // If the state is still in use after base.Update and has no transitions, it ends with
        // forceNotJudge set.
        if (Using && ToStates.Count == 0)
        {
            End(true);
        }
    }
}
