/// <summary>
/// FashionData.GetBySpecialPath values: 0 is the ordinary way, 2 is through an event ("通过活动获得").
/// </summary>
public static class WeaponGetType
{
    public const int VIP = 1;
    public const int Activityl = 2;
    public const int LV = 3;
    public const int ZhuJian = 4;
}
