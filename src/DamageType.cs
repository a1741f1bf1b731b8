/// <summary>
/// Damage kinds passed as the break direction of UpdateHealth.
/// </summary>
public enum DamageType
{
    /// <summary> 直接伤害: the default break direction, up (Gravity.GravityForceDirection.Dir_Up). </summary>
    直接伤害 = 3,
}
