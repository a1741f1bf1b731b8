/// <summary>
/// The server sends no reply content.
/// </summary>
public class RecSendWeaponData : RecWebBase
{
    // 装备 无回复
}
