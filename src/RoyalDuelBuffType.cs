/// <summary>
/// Duel buff ids with sparse explicit values from 2102 to 10134, and None implicitly 0; they follow
/// RoyalDuelBuffChineseType in order but not in number.
/// </summary>
public enum RoyalDuelBuffType
{
    None,
    AddAttack                               = 2102,
    AddDefence                             = 2104,
    AddHealth                               = 2106,
    Critical                                    = 10127,
    AddDamage                              = 10133,
    ReduceDamage                        = 10134,
}
