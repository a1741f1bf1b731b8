/*
 * State passive that, when triggered, raises the owner's maximum health by rate percent through
 * the current fight mode and then lets the mode reset current health.
 */
using PG;
using UnityEngine;

public class PassiveSkillStateAddHealth : PassiveSkillState
{
    public PassiveSkillStateAddHealth() : base()
    {

    }

    public override void Init(PassiveSkillController manager, string param)
    {
        base.Init(manager, param);

        _passiveSkillType = PassiveSkillType.AddHealth;
    }

    public override void Trigger()
    {
        base.Trigger();
        if (FightManager.Instance.CurFightMode != null)
        {
            // Uses GetMaxHealth truncated to int; e.g. 1000 with rate 20 gives MaxOldHealth 1200,
            // which GetReallyMaxHealth turns into MaxHealth. Nothing changes without a fight mode.
            _manager.Character.CharacterUnit.MaxOldHealth = (int)(FightManager.Instance.CurFightMode.GetMaxHealth(_manager.Character) * (1 + (float)this._rate / 100));
            _manager.Character.CharacterUnit.MaxHealth = FightManager.Instance.CurFightMode.GetReallyMaxHealth(_manager.Character, _manager.Character.CharacterUnit.MaxOldHealth);
            FightManager.Instance.CurFightMode.SetCurHealth(_manager.Character);
        }
    }
}
