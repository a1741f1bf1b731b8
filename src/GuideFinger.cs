using DG.Tweening;
using UnityEngine;

/// <summary>
/// Controls the guide finger's draw order and its slide animation.
/// </summary>
public class GuideFinger : MonoBehaviour
{
    /// <summary>
    /// Guide手指等特效的可挂载NGUI中的UIPanel组件
    /// </summary>
    public UIPanel UIPanel;
    /// <summary>
    ///  修改层级，避免被扫荡界面的UIPanel挡住.(The Depth of the "Guide Finger" Panel)
    /// </summary>
    /// <param name="depth"></param>
    public void SetDepth(int depth)
    {
        // Depth and sortingOrder are set to the same value so the finger stays above a panel that
        // uses either one.
        UIPanel.depth = depth;
        UIPanel.sortingOrder = depth;
    }

    /// <summary>
    /// 手指移动（Move the "Guide Finger" UIPanel Object）
    /// </summary>
    /// <param name="startPos"></param>
    /// <param name="endPos"></param>
    /// <param name="duration"></param>
    public void Move(Vector2 startPos, Vector2 endPos, float duration)
    {
        // Snaps to the start point first, then tweens in local space, so each call replays the
        // slide from the start.
        transform.localPosition = startPos;
        transform.DOLocalMove(endPos, duration, false);
    }
}
