/// <summary>
/// 是否面对：自己是否朝着目标（翻转时朝左），与期望结果比较；没有目标不通过。
/// </summary>
public class ConditionIsFaceTo : ConditionBase
{
    public override bool Pass()
    {
        CharacterBase character = Character;
        CharacterBase target = Target;
        if (character == null || target == null)
        {
            return false;
        }
        bool targetOnLeft = target.GetPlanePosition2D().x < character.GetPlanePosition2D().x;
        // Flipped means facing left, so facing holds when the flip matches the target's side. A
        // target at the same x counts as on the right side.
        bool faceTo = character.Flipped == targetOnLeft;
        return faceTo == (_param as ConditionIsFaceToParam).IsFaceTo;
    }
}
