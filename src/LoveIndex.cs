/// <summary>
/// Lover ids (LoveData.Id); BeautyInfo numbers the lovers from 1.
/// </summary>
public enum LoveIndex
{
    黄蓉 = 1,
    何仙姑 = 2,
}
