/*
 * Turns a GravityMoveStrategy value into a new instance of the matching GravityMoveBase subclass,
 * creating a new object on each call.
 */
using UnityEngine;

public sealed class GravityStrategyFactory
{
    public static GravityMoveBase Create(GravityMoveStrategy strategy)
    {
        GravityMoveBase result = null;
        switch (strategy)
        {
            case GravityMoveStrategy.Character:
                result = new GravityMoveCharacter();
                break;
            case GravityMoveStrategy.DropItem:
                result = new GravityMoveDropItem();
                break;
            case GravityMoveStrategy.DamagePS:
                result = new GravityMoveDamagePS();
                break;
            default:
                // Any other value is only logged and null is returned, so callers have to check
                // the result.
                Debug.LogError("没有这种类型的重力移动策略: " + strategy.ToString());
                break;
        }
        return result;
    }
}
