/// <summary>
/// None is -1 and FixedDuration is 1, while two names share 0.
/// </summary>
public enum BroadcastShowSpeedType
{
    None = -1,
    FixedSpeed = 0,
    FixedDuration = 1,
    PixelSpeed = 0,     // 按像素速度滚动（同FixedSpeed）
}
