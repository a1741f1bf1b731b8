using UnityEngine;

/// <summary>
/// Each string must match a tag defined in the project's Tag Manager exactly.
/// </summary>
public class Tags
{
    /// <summary>
    /// 挂载池管理对象的根节点tag
    /// </summary>
    public const string POOL_OBJ_ROOT = "PoolObjRoot";
    /// <summary>
    /// 特效对象tag
    /// </summary>
    public const string EFFECT = "Effect";
    public const string TOUCH_AREA = "TouchArea";
}
