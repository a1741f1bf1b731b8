/// <summary>
/// Three attribute kinds valued 1, 2 and 3, with no zero member.
/// </summary>
public enum BANDATTRIBUTE_TYPE
{
    ATTACK = 1,
    DEFENCE = 2,
    HEALTH = 3,
}
