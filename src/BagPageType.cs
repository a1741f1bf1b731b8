/// <summary>
/// Six bag pages valued 0 through 5, with None first.
/// </summary>
public enum BagPageType
{
    None = 0,
    GiftBag = 1,
    Material = 2,
    Activity = 3,
    Accessory = 4,      //帅气绝伦的配件可以展示在背包中
    AccessoryFragment = 5       //晶界石相关
}
