public enum ServerLocationType
{
    /// <summary>
    /// None is 0, Simplied is 1 and Traditional is 2.
    /// </summary>
    None,           //无
    Simplied,       //简体
    Traditional,    //繁体
}
