/// <summary>
/// Four levels valued 1 to 4, declared from the highest value down.
/// </summary>
public enum AccessoryLevel
{
    Tian = 4,
    Di = 3,
    Xuan = 2,
    Huang = 1
}
