public enum PolishHudType
{
    /// <summary>
    /// Polish is 0 and is the default. GetPath is 1.
    /// </summary>
    Polish,//淬火
    GetPath,//获取途径
}
