public enum PARAGRAPH_TYPE
{
    /// <summary>
    /// None is explicitly 0, so INTEGRAL is 1 and PVP is 2.
    /// </summary>
    None =0 ,
    INTEGRAL,//带斩
    PVP,//战斗
}
