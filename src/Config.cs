using UnityEngine;

public  class Config  {

    /// <summary>
    /// Static fields, not constants, so other code can reassign the endpoint at run time.
    /// </summary>
    public static string ServerIP = "203.0.113.10";
    public static int ServerPort = 22000;
    public static int connectTimeOut = 5000;

    /// <summary>
    /// 三星: the star count of a level cleared with every star.
    /// </summary>
    public static int ThreeStars = 3;
}
