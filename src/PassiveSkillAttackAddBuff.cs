/*
 * Attack-triggered passive that, whenever the base attack check fires, builds a buff from a
 * configured type and parameter and applies it to the attacker or the defender. Init reads five
 * pipe-separated fields: probability, rate, target, buff type and buff parameter. It also marks
 * the skill as a Trigger skill of Attack trigger type.
 */
using Broadcast;
using PG;

/// <summary>
/// 攻击附加BUFF
/// </summary>
public class PassiveSkillAttackAddBuff : PassiveSkillAttack
{
    /// <summary>
    /// 0 applies the buff to the owner, 1 to the defender. Any other value applies nothing, but
    /// Trigger still returns true.
    /// </summary>
    int _target;
    BuffType _addBuffType;
    string _addBuffParam;

    public override void Init(PassiveSkillController manager, string param)
    {
        _manager = manager;
        _using = false;
        //参数分别是：触发概率|比例|目标(0自身,1对方)|Buff类型|Buff参数
        _params = Util.GetStringArrayFromString(param, '|');

        if (_params == null || _params.Length < 2)
        {
            PGDebug.LogError("被动技能参数错误 : ");
            return;
        }

        if (!_tryGetCardData)
        {
            _cardData = Ex.GetObject(DataManager.CardData, _manager.Character.OneCharacterData.SceneCharacterData.CharacterId);
            _tryGetCardData = true;
        }

        int.TryParse(_params[0], out _probability);
        int.TryParse(_params[1], out _rate);

        int.TryParse(_params[2], out _target);
        _addBuffType = Ex.Convert2EnumType<BuffType>(_params[3]);
        _addBuffParam = _params[4];

        _passiveSkillGlobalType = PassiveSkillGlobalType.Trigger;
        _passiveSkillTriggerType = PassiveSkillTriggerType.Attack;
        _passiveSkillType = PassiveSkillType.AttackAddBuff;
    }

    public override bool Trigger(CharacterBase defenceCharacter, ref float attackDamage, int deltaProb = 0)
    {
        // The buff is built only after base.Trigger reports that this hit fires. The owner is
        // passed as the buff source in both branches.
        if (base.Trigger(defenceCharacter, ref attackDamage, deltaProb))
        {
            BuffParamBase buffParam = BuffFactory.Instance.CreateBuffParam(_addBuffType, _addBuffParam);
            if (_target == 0)
            {
                _manager.Character.AddBuff(_addBuffType, buffParam, true, 1, _manager.Character);
            }
            else if (_target == 1)
            {
                defenceCharacter.AddBuff(_addBuffType, buffParam, true, 1, _manager.Character);
            }
            return true;
        }
        return false;
    }
}
