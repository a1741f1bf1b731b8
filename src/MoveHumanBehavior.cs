using UnityEngine;

/// <summary>
/// 人类运动器
/// </summary>
public class MoveHumanBehavior : MoveBehaviorBase
{
}
