using UnityEngine;

/// <summary>
/// 战斗场景的一张地图（街道）
/// </summary>
public class Street : MonoBehaviour
{
    public int StreetId;
}
