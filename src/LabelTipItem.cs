/*
 * A pooled floating tip label. Play sets the text, restarts the fade and move tweens, and computes
 * an end time. Update then hands the object back to the pool under FloatTipPath once that time has
 * passed.
 */
using UnityEngine;

public class LabelTipItem : MonoBehaviour
{
    public static string FloatTipPath = ResourceType.Hud + "/$Items/LabelTipItem";
    public TweenAlpha m_TweenAlpha;
    public TweenPosition m_TweenPos;
    public UILabel m_Label;

    private bool _isStart;    //动画开始
    private float _endTime;   //动画结束时间

    /// <summary>
    /// 播放效果.
    /// </summary>
    public void Play(string content)
    {
        m_Label.text = content;
        m_TweenAlpha.ResetToBeginning();
        m_TweenPos.ResetToBeginning();
        m_TweenPos.PlayForward();
        m_TweenAlpha.PlayForward();

        _isStart = true;
        float _fdelay = 0;
        float _fduration = 0;

        // The end time uses the larger of the two delays plus the larger of the two durations,
        // plus 0.1 seconds. For example, delays 0.2 and 0.5 with durations 1 and 0.8 give now plus
        // 1.6.
        _fdelay = (m_TweenAlpha.delay > m_TweenPos.delay) ? m_TweenAlpha.delay : m_TweenPos.delay;
        _fduration = (m_TweenAlpha.duration > m_TweenPos.duration) ? m_TweenAlpha.duration : m_TweenPos.duration;
        _endTime = Time.time + _fdelay + _fduration + 0.1f;
    }

    private void Update()
    {
        if (!_isStart)
        {
            return;
        }

        if (Time.time >= _endTime)
        {
            // The flag is cleared before the object goes back to the pool, so each Play returns it
            // once.
            _isStart = false;
            Singleton<PoolManager>.Instance.ReturnResource(FloatTipPath, gameObject);
        }
    }
}
