/// <summary>
/// 滚动列表一行的数据
/// </summary>
public class ScollItemInfo
{
}
