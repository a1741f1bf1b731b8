/// <summary>
/// 当前场景是否有木门：场景中是否还有没被打坏的障碍物角色，与期望结果比较。
/// </summary>
public class ConditionHasMuMenInScene : ConditionBase
{
    public override bool Pass()
    {
        bool has = false;
        foreach (var pair in CharacterManager.Instance.AllCharacters)
        {
            foreach (CharacterBase c in pair.Value)
            {
                // An obstacle counts if its CharacterData marks it as an obstacle and
                // AIBehaviorUtil.IsAlive accepts it. Any user's group is searched.
                if (c != null && c.CharacterData != null && c.CharacterData.IsObstacle && AIBehaviorUtil.IsAlive(c))
                {
                    has = true;
                    break;
                }
            }
            // The inner break only leaves one group, so this check stops the outer loop as well.
            if (has)
            {
                break;
            }
        }
        return has == (_param as ConditionHasMuMenInSceneParam).Has;
    }
}
