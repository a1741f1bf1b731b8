/// <summary>
/// 是否有敌人：场景中是否还有活着的敌人，与期望结果比较。
/// </summary>
public class ConditionHasEnemyInScene : ConditionBase
{
    public override bool Pass()
    {
        CharacterBase character = Character;
        // The nearest-enemy query serves as the existence test, and off-screen enemies count.
        // Without a character, no enemy exists, so Has false passes.
        bool has = character != null && CharacterManager.Instance.GetNearestCharacter(character, false) != null;
        return has == (_param as ConditionHasEnemyInSceneParam).Has;
    }
}
