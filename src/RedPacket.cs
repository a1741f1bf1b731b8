/// <summary>
/// Cost together with a Min to Max range, and property bounds given as floats.
/// </summary>
public class RedPacket
{
    /// <summary>
    /// 价格
    /// </summary>
    public int Cost; 
    /// <summary>
    /// 范围
    /// </summary>
    public int Min;
    public int Max;
    /// <summary>
    /// 是数值 还是百分比
    /// </summary>
    public float MinProperty;
    public float MaxProperty;
  
}
