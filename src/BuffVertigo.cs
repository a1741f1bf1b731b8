/*
 * Stun buff. Trigger sets Vertigo, ends current movement and pauses movement. TriggerEffect ends
 * movement again and disables the character's AI. End unpauses movement, clears the flag and calls
 * ResetStateAI. Start plays no effect for buffs shorter than one second.
 */
using UnityEngine;

public class BuffVertigo : BuffBase
{
    /// <summary>
    /// The buff's parameters (BuffTime ...), as given to Init.
    /// </summary>
    private BuffParamBase rx
    {
        get { return _param; }
    }

    public BuffVertigo()
    {

    }

    public override void Init(CharacterBase character, BuffParamBase buffParam, int level = 1)
    {
        base.Init(character, buffParam, level);
        _buffType = BuffType.BuffVertigo;
        if (Common.BuffFxs.ContainsKey(_buffType))
        {
            _fxName = Common.BuffFxs[_buffType];
        }
    }

    public override void Trigger()
    {
        _character.Vertigo = true;
        _character.MoveCtrl.ChangeMoveState(MoveState.EndMove, false);
        _character.MoveCtrl.PauseMove(true);
        base.Trigger();
    }

    public override void Start(bool needPlayFx)
    {
        if (this.rx.BuffTime < 1.0)
        {
            needPlayFx = false;
        }
        base.Start(needPlayFx);
    }
    public override void TriggerEffect()
    {
        base.TriggerEffect();
        _character.MoveCtrl.ChangeMoveState(MoveState.EndMove, false);
        _character.CharAICtrl.Enable = false;
    }

    public override void Update()
    {
        base.Update();
    }

    public override void End()
    {
        // End skips these steps when no character is set, but still runs the base End.
        if (_character != null)
        {
            _character.MoveCtrl.PauseMove(false);
            _character.Vertigo = false;
            _character.CharAICtrl.ResetStateAI();
        }
        base.End();
    }
}
