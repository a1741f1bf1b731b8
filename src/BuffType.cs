/// <summary>
/// Values 1 to 11 are contiguous and BuffCount is 15, while NULL and BuffNone both alias None at 0.
/// </summary>
public enum BuffType
{
    None = 0,
    BuffFixedBody = 1,
    BuffInvincible = 2,
    BuffAddSpeed = 3,
    BuffReduceSpeed = 4,
    BuffAddHealth = 5,
    BuffPoison = 6,
    BuffBaTi = 7,
    BuffVertigo = 8,
    BuffAddAttack = 9,
    BuffGanDian = 10,
    BuffAddCrit = 11,
    BuffCount = 15,
    NULL = 0,
    BuffNone = 0,
}
