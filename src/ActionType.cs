/// <summary>
/// Action states valued -1 (None) through 19 (ALL), contiguous from Born at 0, with ALL last and
/// largest.
/// </summary>
public enum ActionType
{
    None = -1,
    Born = 0,
    Idle = 1,
    Move = 2,
    BeHitBack = 3,
    BeHitFlyLow = 4,
    BeHitFlyUpper = 5,
    FallToFloor = 6,
    Lay = 7,
    GetUp = 8,
    GetUping = 9,
    BeHitCatch = 10,
    Died = 11,
    NormalAttack = 12,
    SkillAttack = 13,
    UltraSkill = 14,
    WuGong = 15,
    Flaw = 16,
    EndSkill = 17,
    Catch = 18,
    ALL = 19
}
