/*
 * Freezes a character in place. Trigger sets FixedBody, stops the Animator and pauses movement.
 * End resumes movement, clears the flag and restores the Animator speed. Start plays no effect
 * when the buff lasts under one second.
 */
using UnityEngine;

public class BuffFixedBody : BuffBase
{
    protected float _oldAnimatorSpeed;

    /// <summary>
    /// The buff's parameters (BuffTime ...), as given to Init.
    /// </summary>
    private BuffParamBase rx
    {
        get { return _param; }
    }

    public BuffFixedBody()
    {

    }

    public override void Init(CharacterBase character, BuffParamBase buffParam, int level = 1)
    {
        base.Init(character, buffParam, level);
        _buffType = BuffType.BuffFixedBody;
        if (Common.BuffFxs.ContainsKey(_buffType))
        {
            _fxName = Common.BuffFxs[_buffType];
        }
    }

    public override void Trigger()
    {
        _character.FixedBody = true;
        // The speed that End restores is always 1, whatever speed the Animator had before Trigger.
        _oldAnimatorSpeed = 1f;
        _character.AnimaCtrl.Animator.speed = 0f;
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

    public override void Update()
    {
        base.Update();
    }

    public override void End()
    {
        // End skips the character steps when no character is set, but still runs the base End.
        if (_character != null)
        {
            _character.MoveCtrl.PauseMove(false);
            _character.FixedBody = false;
            _character.AnimaCtrl.Animator.speed = _oldAnimatorSpeed;
        }
        base.End();
    }
}
