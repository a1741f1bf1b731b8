/// <summary>
/// 血量判定：自己（或目标）当前血量百分比与设定值比较。
/// </summary>
public class ConditionHealth : ConditionBase
{
    public override bool Pass()
    {
        ConditionHealthParam param = _param as ConditionHealthParam;
        CharacterBase character = param.CheckTarget ? Target : Character;
        // Fails when the chosen character is missing, has no unit, or has a maximum health of zero
        // or less.
        if (character == null || character.CharacterUnit == null || character.CharacterUnit.MaxHealth <= 0)
        {
            return false;
        }
        // Scales the health fraction to the 0 to 100 range of Percent: 0.35 becomes 35, which
        // passes Less than 50.
        return AIBehaviorUtil.Compare(character.GetCurBloodPercent() * 100f, param.CompareType, param.Percent);
    }
}
