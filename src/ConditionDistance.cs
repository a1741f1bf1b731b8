/*
 * Passes when the plane distance from the character to the target compares true against the
 * configured value. A missing character or target fails.
 */
using UnityEngine;

/// <summary>
/// 距离：与目标的平面距离（或只算 X）与设定值比较；没有目标不通过。
/// </summary>
public class ConditionDistance : ConditionBase
{
    public override bool Pass()
    {
        ConditionDistanceParam param = _param as ConditionDistanceParam;
        CharacterBase character = Character;
        CharacterBase target = Target;
        if (character == null || target == null)
        {
            return false;
        }
        Vector2 offset = target.GetPlanePosition2D() - character.GetPlanePosition2D();
        // OnlyX ignores the vertical offset: an offset of (3, 4) gives 3 with OnlyX and 5 without.
        float distance = param.OnlyX ? Mathf.Abs(offset.x) : offset.magnitude;
        return AIBehaviorUtil.Compare(distance, param.CompareType, param.Distance);
    }
}
