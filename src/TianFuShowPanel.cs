using UnityEngine;

/// <summary>
/// 天赋系统显示面板
/// </summary>
public class TianFuShowPanel : MonoBehaviour
{
}
