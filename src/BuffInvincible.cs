/*
 * Makes a character invincible. Trigger sets the flag and, when the effect is played, shows a
 * translucent white color on the character. End clears the flag and resets the sprite color.
 */
using UnityEngine;

public class BuffInvincible : BuffBase
{
    public BuffInvincible()
    {

    }

    public override void Init(CharacterBase character, BuffParamBase buffParam, int level = 1)
    {
        base.Init(character, buffParam, level);
        _buffType = BuffType.BuffInvincible;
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
        _character.Invincible = true;
        if (_needPlayFx)
        {
            _character.AnimaCtrl.ShowColor(0.6f, -1, new Color(1f, 1f, 1f, 0.6f), new Color(1f, 1f, 1f, 0.3f), 0f, null, true);
        }
        base.Trigger();
    }
    
    public override void Update()
    {
        base.Update();
    }
    
    public override void End()
    {
        // The color is reset even when Trigger showed no color.
        _character.Invincible = false;
        
        _character.AnimaCtrl.ResetSpriteColor(0f, true);
        base.End();
    }
}
