/// <summary>
/// Attribute members run without gaps from BaseAttack at 0 to Block at 21, with None at -1; Max is
/// 22, the number of values from 0 through 21.
/// </summary>
public enum AttrType
{
    None = -1,
    BaseAttack = 0,
    BaseAttackAdd_Rate = 1,
    BaseDefence = 2,
    BaseDefenceAdd_Rate = 3,
    BaseHealth = 4,
    BaseHealthAdd_Rate = 5,
    BaseCrit = 6,
    BaseCritAdd_Rate = 7,
    BaseCritRes = 8,
    BaseCritResAdd_Rate = 9,
    BaseCritDmg = 10,
    CritDmgCut = 11,
    DmgAdd_Rate = 12,
    DmgCut_Rate = 13,
    Attack = 14,
    Defence = 15,
    Health = 16,
    Crit = 17,
    CritRes = 18,
    BlockValue = 19,
    Counter = 20,    //反击
    Block = 21,    //格挡
    Max = 22
}
