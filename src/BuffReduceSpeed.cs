/*
 * Slow buff. Trigger sets the move speed and the move animation speed to the character's stored
 * old values, scaled down by ReduceSpeedValue percent, and notifies the animation controller. End
 * puts both back to the old values.
 */
using UnityEngine;

public class BuffReduceSpeed : BuffBase
{
    private BuffReduceSpeedParam _paramB;

    public BuffReduceSpeed()
    {

    }

    public override void Init(CharacterBase character, BuffParamBase buffParam, int level = 1)
    {
        base.Init(character, buffParam, level);
        _buffType = BuffType.BuffReduceSpeed;
        _paramB = buffParam as BuffReduceSpeedParam;
        if (Common.BuffFxs.ContainsKey(_buffType))
        {
            _fxName = Common.BuffFxs[_buffType];
        }
    }

    public override void Start(bool needPlayFx)
    {
        base.Start(needPlayFx);
    }

    public override void Trigger()
    {
        // Example: OldMoveSpeed 5 with ReduceSpeedValue 20 gives 5 * 0.8 = 4. Because the old
        // value is scaled, not the current one, a second slow replaces the first rather than
        // stacking.
        _character.MoveCtrl.DefaultMoveSpeed = _character.OldMoveSpeed * (1f - _paramB.ReduceSpeedValue / 100f);
        _character.MoveCtrl.DefaultMoveAnimSpeed = _character.OldMoveAnimSpeed * (1f - _paramB.ReduceSpeedValue / 100f);
        _character.AnimaCtrl.NotifyChangeAnimaSpeed(false);
        base.Trigger();
    }

    public override void Update()
    {
        base.Update();
    }

    public override void End()
    {
        _character.MoveCtrl.DefaultMoveSpeed = _character.OldMoveSpeed;
        _character.MoveCtrl.DefaultMoveAnimSpeed = _character.OldMoveAnimSpeed;
        _character.AnimaCtrl.NotifyChangeAnimaSpeed(true);
        base.End();
    }
}
