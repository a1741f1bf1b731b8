/// <summary>
/// Collider attack kinds (SkillCompData.AttackBehaviorParam); 1 is the immediate hit of
/// AttackBehaviorCollider.
/// </summary>
public enum HitType
{
    /// <summary> Reports each character the collider touches. </summary>
    Kill_Par = 0,
}
