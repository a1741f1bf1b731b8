/// <summary>
/// 技能是否冷却结束：第 SkillIndex 个技能存在且不在冷却中。
/// </summary>
public class ConditionCoolDown : ConditionBase
{
    public override bool Pass()
    {
        CharacterBase character = Character;
        if (character == null || character.SkillCtrl == null)
        {
            return false;
        }
        int index = (_param as ConditionCoolDownParam).SkillIndex;
        // A negative index or one at or beyond Get123SkillCount fails the condition instead of
        // reaching the cooldown lookup.
        return index >= 0 && index < character.SkillCtrl.Get123SkillCount() && !character.SkillCtrl.IsCoolDownByIndex(index);
    }
}
