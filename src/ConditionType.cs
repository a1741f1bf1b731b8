/// <summary>
/// Condition members run without gaps from 0 to 11, the same values as ConditionChineseType, and
/// two names share 0.
/// </summary>
public enum ConditionType
{
    ConditionNone = 0,
    ConditionHealth = 1,
    ConditionDistance = 2,
    ConditionCoolDown = 3,
    ConditionOutEdge = 4,
    ConditionIsSkillInDis = 5,
    ConditionIsSkillHit = 6,
    ConditionHasEnemyInScene = 7,
    ConditionIsCurWaveOver = 8,
    ConditionHasMuMenInScene = 9,
    ConditionVarCompare = 10,
    ConditionIsFaceTo = 11,
    None = 0,   // 无条件（同ConditionNone）
}
