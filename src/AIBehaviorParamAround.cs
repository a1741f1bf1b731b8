/// <summary>
/// 围绕参数："半径;角速度(度/秒);时间"。
/// </summary>
public class AIBehaviorParamAround : StateParamBase
{
    public float Radius = 2;
    /// <summary>
    /// Degrees per second added to the orbit angle: 90 makes a quarter turn each second, and a
    /// negative value turns the other way.
    /// </summary>
    public float Speed = 90;
    /// <summary>
    /// Seconds before the orbit ends.
    /// </summary>
    public float Time = 3;

    public override void Parse(string str)
    {
        string[] arr = AIBehaviorUtil.SplitParam(str);
        Radius = AIBehaviorUtil.GetFloat(arr, 0, 2);
        Speed = AIBehaviorUtil.GetFloat(arr, 1, 90);
        Time = AIBehaviorUtil.GetFloat(arr, 2, 3);
    }

    public override string ToString()
    {
        return AIBehaviorUtil.Join(Radius, Speed, Time);
    }
}
