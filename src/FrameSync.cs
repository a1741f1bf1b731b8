using UnityEngine;
using lq;
using PG;

/// <summary>
/// 帧同步
/// </summary>
public class FrameSync
{

}
