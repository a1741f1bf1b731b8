// 图片使用MainImageControl管理，便于替换
public enum GridItemBtnBgType
{
    /// <summary>
    /// None is -1, so a field left at 0 reads as Grey.
    /// </summary>
    None = -1,
    Grey = 0,   // 灰色
    Green = 1,  // 绿色
    Red = 2     // 红色
}
