public enum ServerStatusType
{
    /// <summary>
    /// Close is 0, and its members otherwise parallel ServerState.
    /// </summary>
    Close,      //关闭
    Smooth,     //流畅
    Crowded,    //拥挤
    Full,       //爆满
    Closed = 0,     //关闭（同Close）
}
