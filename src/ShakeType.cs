using UnityEngine;

/// <summary>
///  震动类型
/// </summary>
public enum ShakeType
{
    /// <summary>
    /// The values start at 1, so 0 matches no shake.
    /// </summary>
    ShakePosition = 1,	//镜头震动
    ShakeScale = 2	//缩放震动
};
