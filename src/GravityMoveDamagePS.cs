/*
 * Gravity mover that reports the DamagePS strategy and adds nothing else.
 */
using UnityEngine;

public sealed class GravityMoveDamagePS : GravityMoveBase
{
    public sealed override GravityMoveStrategy GravityStrategy
    {
        get { return GravityMoveStrategy.DamagePS; }
    }
}
