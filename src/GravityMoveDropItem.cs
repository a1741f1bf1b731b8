/*
 * Gravity mover that reports the DropItem strategy and adds nothing else.
 */
using UnityEngine;

public sealed class GravityMoveDropItem : GravityMoveBase
{
    public sealed override GravityMoveStrategy GravityStrategy
    {
        get { return GravityMoveStrategy.DropItem; }
    }
}
