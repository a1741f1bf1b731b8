using System.Collections.Generic;

/// <summary>
/// Web返回的基类：Result为0表示成功，Attach/LimitsAttach是服务器返回的物品数量（由ReqWebBase.OnRequestFinished同步到背包）
/// </summary>
public class RecWebBase
{
    /// <summary>
    ///     结果码，0成功
    /// </summary>
    public int Result;

    /// <summary>
    ///     错误信息
    /// </summary>
    public string ErrMsg;

    /// <summary>
    ///     物品ID -> 当前数量
    /// </summary>
    public Dictionary<int, int> Attach = new Dictionary<int, int>();

    /// <summary>
    ///     时限物品ID -> 当前拥有的时限物品
    /// </summary>
    public Dictionary<int, List<LimitedGoods>> LimitsAttach = new Dictionary<int, List<LimitedGoods>>();
}
