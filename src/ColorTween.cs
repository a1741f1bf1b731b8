/*
 * Animates the colour or alpha of one NGUI widget on Trans, using a DOTween tween that
 * interpolates the private _color field between Start and End. Play finds and caches the target
 * component once. It then builds the tween, whose OnUpdate calls ColorUpdate to push _color
 * through SetColor. When a pass finishes, PlayCallback can start a reverse tween, clears IsPlaying
 * and fires the caller's callback once. Stop only raises a flag. StepComplete acts on that flag at
 * the end of the current loop cycle.
 */
using DG.Tweening;
using UnityEngine;

public class ColorTween : MonoBehaviour
{
    //Awake时是否自动播放动画
    public bool Auto;
    //OnEnable时是否自动播放动画
    public bool PlayAtEnable;

    //当前可见性变化的物体
    public Transform Trans;
    //精灵渲染器
    private UI2DSprite _ui2dSprite;
    private UIPanel _uiPanel;
    private UITexture _uiTexture;
    private UILabel _uiLabel;
    //初始颜色
    public Color Start;
    //结束颜色
    public Color End;
    //持续时间，小于0时不播放
    public float Duration = -1;
    //延时
    public float Delay;
    //是否初始化
    private bool _init;
    public Ease EaseType = Ease.Linear;
    //是否回放
    public bool NeedRewind;
    //循环次数
    public int LoopTimes;
    //完成回调
    private Callback _endCallback;
    //是否正在运行
    public bool IsPlaying;
    /// <summary>
    /// The value the tween reads and writes. It reaches the widget only through ColorUpdate.
    /// </summary>
    private Color _color = Color.black;
    public bool SetStartColorWhenPlay = true;
    private Tween _tween;
    private bool _stepComleteOnce;
    private bool _stop;

    /// <summary>
    /// Awake
    /// </summary>
    private void Awake()
    {
        // Awake runs before OnEnable, so when both Auto and PlayAtEnable are set, Play runs twice
        // on first activation and the second call restarts the tween.
        if (Auto)
        {
            Play();
        }
    }

    private void OnEnable()
    {
        if (PlayAtEnable)
        {
            Play();
        }
    }

    /// <summary>
    /// 播放
    /// </summary>
    /// <param name="callback">播放完成回调</param>
    /// <param name="force">强制播放</param>
    public void Play(Callback callback = null, bool force = true)
    {
        // With force false, a running animation is left untouched and the new callback is
        // discarded.
        if (!force && IsPlaying)
        {
            return;
        }
        // Resets to transparent black; if SetStartColorWhenPlay is false, the tween starts from
        // this value instead of Start.
        _color = new Color(0, 0, 0, 0);
        if (Trans == null)
        {
            Trans = transform;
        }
        _endCallback = callback;
        _stop = false;

        if (!gameObject.activeSelf)
        {
            gameObject.SetActive(true);
        }

        // Only the first component found in the order UIPanel, UI2DSprite, UITexture, UILabel is
        // cached, and SetColor and GetColor follow the same priority. For example, a Trans with
        // both a UIPanel and a UILabel only has its panel alpha animated.
        if (!_init)
        {
            _uiPanel = Trans.GetComponent<UIPanel>();
            if (_uiPanel == null)
            {
                _ui2dSprite = Trans.GetComponent<UI2DSprite>();
                if (_ui2dSprite == null)
                {
                    _uiTexture = Trans.GetComponent<UITexture>();
                    if (_uiTexture == null)
                    {
                        // This lookup uses Trans, like the lookups above.
                        _uiLabel = Trans.GetComponent<UILabel>();
                    }
                }
            }

            _init = true;
        }

        // With Duration below 0 no tween is built and IsPlaying is not set.
        if (Duration >= 0)
        {
            IsPlaying = true;
            if (SetStartColorWhenPlay)
            {
                SetColor(Start);
                _color = Start;
            }
            _tween.Kill(false);
            // -1 loops forever; a positive count alternates direction with Yoyo, so 2 runs Start
            // to End, then End back to Start.
            if (LoopTimes == -1 || LoopTimes > 0)
            {
                _tween = DOTween.To(() => _color, x => _color = x, End, Duration)
                    .OnUpdate(ColorUpdate)
                    .SetEase(EaseType)
                    .SetDelay(Delay)
                    .SetLoops(LoopTimes, LoopType.Yoyo)
                    .OnStepComplete(StepComplete)
                    .OnComplete(PlayCallback);
            }
            else
            {
                _tween = DOTween.To(() => _color, x => _color = x, End, Duration)
                    .OnUpdate(ColorUpdate)
                    .SetEase(EaseType)
                    .SetDelay(Delay)
                    .OnStepComplete(StepComplete)
                    .OnComplete(PlayCallback);
            }
        }
    }
    private void StepComplete()
    {
        // Stop takes effect here, at the end of a cycle rather than mid-cycle. It is the way an
        // endless loop reaches PlayCallback.
        if(_stop)
        {
            _tween.Kill(false);
            PlayCallback();
            _stop = false;
        }
    }
    /// <summary>
    /// 播放完回调
    /// </summary>
    public void PlayCallback()
    {
        // The reverse tween runs End to Start with the same duration, ease and delay but has no
        // callbacks, and IsPlaying is cleared below while it is still running.
        if (NeedRewind)
        {
            if (SetStartColorWhenPlay)
            {
                SetColor(End);
                _color = End;
            }
            _tween.Kill(false);
            _tween = DOTween.To(() => _color, x => _color = x, Start, Duration)
                .OnUpdate(ColorUpdate)
                .SetEase(EaseType)
                .SetDelay(Delay);
        }
        _stop = false;
        IsPlaying = false;

        if (_endCallback != null)
        {
            _endCallback();
            // Cleared after calling so a later completion cannot fire the same callback again.
            _endCallback = null;
        }
    }

    /// <summary>
    /// 颜色更新
    /// </summary>
    private void ColorUpdate()
    {
        SetColor(_color);
    }

    /// <summary>
    /// 设置颜色
    /// </summary>
    /// <param name="color"></param>
    public void SetColor(Color color)
    {
        if (_uiPanel != null)
        {
            // Panels take only the alpha; the RGB channels are ignored.
            _uiPanel.alpha = color.a;
        }
        else if (_ui2dSprite != null)
        {
            _ui2dSprite.color = color;
        }
        else if (_uiTexture != null)
        {
            _uiTexture.color = color;
        }
        else if (_uiLabel != null)
        {
            _uiLabel.color = color;
        }
    }
    public Color GetColor()
    {
        if (_uiPanel != null)
        {
            // Only alpha is stored on a panel, so RGB is reported as white.
            return new Color(1f,1f,1f, _uiPanel.alpha);
        }
        if (_ui2dSprite != null)
        {
            return _ui2dSprite.color;
        }
        if (_uiTexture != null)
        {
            return _uiTexture.color;
        }
        if (_uiLabel != null)
        {
            return _uiLabel.color;
        }
        return Color.white;
    }
    /// <summary>
    /// 强制停止当前动画
    /// 这个函数可能在下一次循环开始之前通过StepComplete回调对动画进行实际的停止操作
    /// </summary>
    public void Stop()
    {
        _stop = true;
    }
}
