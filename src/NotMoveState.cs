using UnityEngine;

/// <summary>
/// 不进行移动，用于某些其他行为而暂停移动
/// </summary>
public class NotMoveState : MoveStateBase
{

}
