/// <summary>
/// 服务器状态
/// </summary>
public enum ServerState
{
    /// <summary>
    /// Error is 0, the default for an unset field.
    /// </summary>
    Error,  //服务器异常
    Normal,//流畅
    Crowded,//拥挤
    Full //爆满
}
