/*
 * Base data for a chat row. It holds the row's type, its pin state and timing, and the height
 * offset that layout code reads.
 */
using System;
using UnityEngine;

public class ChatItemBase : MonoBehaviour
{

    /// <summary>
    /// 类型
    /// </summary>
    public ChatItemType ChatItemType;

    /// <summary>
    /// 表示该条是否是置顶的Item
    /// </summary>
    public bool IsTop;

    /// <summary>
    /// 置顶时间
    /// </summary>
    public float TopTime;

    /// <summary>
    /// 置顶开始时间
    /// </summary>
    public DateTime StartTime;

    public int UniId;

    public float Offset;   //有不同高度偏移的ITEM 表示自身高度偏移

    public Vector3 TargetPos;

    /// <summary>
    /// Derived items pass their measured height as _Offset; it defaults to 0 for rows that have no
    /// extra height.
    /// </summary>
    public void SetData(ChatItemType _ChatItemType, bool _isTop, float _tipTime, DateTime _StartTime, float _Offset = 0)
    {
        ChatItemType = _ChatItemType;
        IsTop = _isTop;
        TopTime = _tipTime;
        StartTime = _StartTime;
        Offset = _Offset;
    }
}
