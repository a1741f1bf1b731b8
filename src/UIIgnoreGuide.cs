using UnityEngine;

/// <summary>
/// 新手引导时忽略此界面的标记组件（启用即忽略）
/// </summary>
public class UIIgnoreGuide : MonoBehaviour
{
}
