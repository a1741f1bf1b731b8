/*
 * Shakes this transform's position with DOTween's DOShakePosition. The _shaking flag blocks a new
 * shake while one is running. A finite shake clears it on completion, and Stop clears it and kills
 * the tweens. The inspector fields feed Shake1 and the L key check in Update.
 */
using DG.Tweening;
using UnityEngine;

/// <summary>
/// 抖动工具
/// </summary>
public class TransformShake : MonoBehaviour
{
    public float Duration = 0.5f;
    public float Strength = 0.05f;
    public int Vibrato = 20;
    public float Randomness = 90;
    public bool Snapping = false;
    public bool Loop = false;

    private bool _init;
    private bool _shaking;

    /// <summary>
    /// 初始化
    /// </summary>
    public void Init()
    {
        if (_init)
        {
            return;
        }
        _init = true;
    }

    /// <summary>
    /// 抖动
    /// </summary>
    /// <param name="duration">时间</param>
    /// <param name="strength">强度</param>
    /// <param name="vibrato">频率</param>
    /// <param name="randomness">角度</param>
    /// <param name="snapping">是否对齐到整数值</param>
    public void Shake(float duration = 0.5f, float strength = 0.05f, int vibrato = 20, float randomness = 90, bool snapping = false)
    {
        // A request made while shaking is dropped rather than queued or restarted.
        if (_shaking)
        {
            return;
        }
        _shaking = true;
        if (Loop)
        {
            // An infinite loop never completes, so _shaking stays true until Stop is called.
            transform.DOShakePosition(duration, strength, vibrato, randomness, snapping).SetEase(Ease.Linear).SetLoops(-1).OnComplete(() => { _shaking = false; });
        }
        else
        {
            transform.DOShakePosition(duration, strength, vibrato, randomness, snapping).SetEase(Ease.Linear).OnComplete(() => { _shaking = false; });
        }
    }

    /// <summary>
    /// 停止摇动
    /// </summary>
    public void Stop()
    {
        _shaking = false;
        // DOKill removes every tween targeting this transform, not only the shake.
        transform.DOKill();
    }

    public void Shake1()
    {
        Shake(Duration, Strength, Vibrato, Randomness, Snapping);
    }

    void Update()
    {
        // Pressing L uses the inspector values; a press during a shake is ignored by the _shaking
        // gate.
        if (Input.GetKeyDown(KeyCode.L))
        {
            Shake(Duration, Strength, Vibrato, Randomness, Snapping);
        }
    }
}
