/*
 * State passive that, when triggered, raises attack, defence and maximum health by three
 * percentages read from parameters 2, 3 and 4 at Init. Attack scales OldAttack and then derives
 * Attack through the fight mode. Defence scales the current Defence value directly. Maximum health
 * is recomputed from the fight mode's value before current health is reset.
 */
using PG;
using UnityEngine;

public class PassiveSkillStateAddLANSALIX:PassiveSkillState
{
    private int _addGong;
    private int _addFang;
    private int _addXue;

    public PassiveSkillStateAddLANSALIX():base()
    {

    }

    public override void Init(PassiveSkillController manager, string param)
    {
        base.Init(manager, param);

        _passiveSkillType = PassiveSkillType.AddLANSALIX;

        _addGong = 0;
        _addFang = 0;
        _addXue = 0;
        // All three percentages stay 0 unless at least five parameters exist, and a zero leaves
        // its stat unchanged.
        if (_params.Length >= 5)
        {
            int.TryParse(_params[2], out _addGong);
            int.TryParse(_params[3], out _addFang);
            int.TryParse(_params[4], out _addXue);
        }
    }

    public override void Trigger()
    {
        base.Trigger();
        //加攻防血上限
        _manager.Character.CharacterUnit.OldAttack = (int)(_manager.Character.CharacterUnit.OldAttack * (1 + (float)_addGong / 100));
        if (FightManager.Instance.CurFightMode != null)
        {
            _manager.Character.CharacterUnit.Attack = FightManager.Instance.CurFightMode.GetReallyAttack(_manager.Character, _manager.Character.CharacterUnit.OldAttack);
        }
        if (FightManager.Instance.CurFightMode != null)
        {
            // Defence is multiplied in place, so each trigger compounds; e.g. 200 with 10 gives
            // 220, then 242.
            _manager.Character.CharacterUnit.Defence = (int)(_manager.Character.CharacterUnit.Defence * (1 + (float)_addFang / 100));
        }
        if (FightManager.Instance.CurFightMode != null)
        {
            _manager.Character.CharacterUnit.MaxOldHealth = (int)(FightManager.Instance.CurFightMode.GetMaxHealth(_manager.Character) * (1 + (float)_addXue / 100));
            _manager.Character.CharacterUnit.MaxHealth = FightManager.Instance.CurFightMode.GetReallyMaxHealth(_manager.Character, _manager.Character.CharacterUnit.MaxOldHealth);
        
            FightManager.Instance.CurFightMode.SetCurHealth(_manager.Character);
        }
    }
}
