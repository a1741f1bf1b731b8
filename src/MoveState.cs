/// <summary>
/// Four movement states with implicit values 0 to 3, so NotMove is 3.
/// </summary>
public enum MoveState
{
    None,
    Moving,
    EndMove,
    NotMove,//标识释放技能中或其他不可移动的状态
}
