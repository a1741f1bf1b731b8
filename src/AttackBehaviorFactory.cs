/*
 * Maps an AttackBehaviorType to a new attack behavior and initializes it with the transform
 * behavior that owns it.
 */
using UnityEngine;

/// <summary>
/// 技能攻击表现行为生成器
/// </summary>
public class AttackBehaviorFactory : MonoBehaviour {

    public AttackBehaviorFactory()
    {

    }
    /// <summary>
    /// Each type matches at most one branch. A type with no branch returns null without calling
    /// Init, so callers get either null or an initialized behavior.
    /// </summary>
    public static AttackBehaviorBase CreateAttackBehavior(AttackBehaviorType type, TransBehaviorBase transBehavior)
    {
        AttackBehaviorBase res = null;

        
        if (type == AttackBehaviorType.Bullet)
        {
            res = new AttackBehaviorBullet();
        }

        if(type == AttackBehaviorType.Colliderr)
        {
            res = new AttackBehaviorCollider();
        }
        
        if(type == AttackBehaviorType.Normal)
        {
            res = new AttackBehaviorNormal();
        }

        if(type == AttackBehaviorType.AttackPoint)
        {
            res = new AttackBehaviorPoint();
        } else if(type == AttackBehaviorType.Specify) {
            res = new AttackBehaviorSpecify();
        }

        //根据该技能的类型，生成一种逻辑行为
        if (res != null)
        {
            res.Init(transBehavior);
        }

        return res;
    }
}
