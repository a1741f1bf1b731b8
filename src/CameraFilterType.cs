/// <summary>
/// None is 0, the value a freshly zeroed field holds.
/// </summary>
public enum CameraFilterType
{
    None = 0,
    Invert = 1,  // 反向
    Wave = 2,    // 波动
    BlurRadial = 3,  // 径向模糊
}
