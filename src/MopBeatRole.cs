public enum MopBeatRole
{
    /// <summary>
    /// Self is 0 and Enemy is 1. A default-initialised field therefore means Self.
    /// </summary>
    Self,//我
    Enemy,//对方
    XiaKe = 0,//侠客（即我方Self）
}
