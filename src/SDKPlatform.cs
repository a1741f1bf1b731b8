using UnityEngine;

/// <summary>
/// SDK平台
/// </summary>
public enum SDKPlatform
{
    /// <summary>
    /// None is -1, while 0 is the QQ platform.
    /// </summary>
    None = -1,                               // 无效
    QQ = 0,                                 // QQ平台
    WeiXin = 2,                             // 微信平台
    YouKe = 7,                              // 游客平台
};
