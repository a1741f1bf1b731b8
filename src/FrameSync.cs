using UnityEngine;
using PG;

/// <summary>
/// 帧同步
/// </summary>
public class FrameSync
{

}
