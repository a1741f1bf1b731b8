public class HuoDongTab : TabBase
{
    /// <summary>
    /// 活动类型
    /// </summary>
    public HuoDongType HuoDongType;
}
