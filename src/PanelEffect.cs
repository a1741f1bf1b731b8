/*
 * Describes a serializable tween for one Transform that can animate local position, scale and UI
 * alpha, each only when its duration is positive. Do plays the animations forward from the start
 * values or, with rewind, back to the start values, all with one shared delay. CalMaxDurationType
 * picks the longest animation, so the caller's callback fires once, on its completion. SetColor
 * applies alpha to a UIPanel, UI2DSprite, UITexture or UILabel found on the Transform. Clone
 * returns a memberwise copy.
 */
using UnityEngine;
using DG.Tweening;


[System.Serializable]
public class PanelEffect : System.ICloneable
{
    /// <summary>
    /// Names the channel that finishes last; None means that no duration is positive.
    /// </summary>
    public enum PanelEffectType
    {
        None,
        PositionChange,
        ScaleChange,
        AlphaChange
    }

    public Transform Trans;
    public Vector3 StartPosition;
    public Vector3 EndPosition;
    /// <summary>
    /// The default of -1 disables each channel, because only values above zero start a tween.
    /// </summary>
    public float PositionDuration = -1f;
    public Ease PositionEaseType = Ease.Linear;

    public Vector3 StartScale;
    public Vector3 EndScale;
    public float ScaleDuration = -1f;
    public Ease ScaleEaseType = Ease.Linear;

    public float StartAlpha = 1;
    public float EndAlpha = 1f;
    public float AlphaDuration = -1f;
    public Ease AlphaEaseType = Ease.Linear;

    /// <summary>
    /// SetColor uses only one of these four, in this order of priority.
    /// </summary>
    private UIPanel _uiPanel;
    private UI2DSprite _ui2dSprite;
    private UITexture _uiTexture;
    private UILabel _uiLabel;
    /// <summary>
    /// Holds the animated colour. The alpha tween writes here, and ColorUpdate copies it onto the
    /// component on every update.
    /// </summary>
    private Color _color = Color.white;
    private float _panelEffectDelay = 0;
    public PanelEffectType MaxDurationType;


    /// <summary>
    /// Sound path played on forward runs.
    /// </summary>
    private string _hudOpenSoundPath = "Sounds/UI/Hud/";



    /// <summary>
    /// Held until the longest tween completes, then cleared after one call so it fires at most
    /// once.
    /// </summary>
    private TweenCallback _callback = null;


    /// <summary>
    /// With a null Trans the callback runs immediately and nothing animates.
    /// </summary>
    public void Do(float panelEffectDelay = 0f, bool rewind = false, TweenCallback callback = null, bool doKill = true
        , bool ignoreTimeScale = false)
    {
        _panelEffectDelay = panelEffectDelay;
        _callback = callback;
        if (Trans == null)
        {
            if (_callback != null)
            {
                _callback();
                _callback = null;
            }
            return;
        }

        //doKill 默认是true 表示杀掉之前没有播放完的效果。最后走到时间最长的效果后会触发回调。
        //如果是false 的话 默认是 执行完这个效果 并不能触发这个效果的回调。如外部需要调用这个效果到回调 可直接调用 效果中的回调
        if (doKill) Trans.DOKill();

        // Computed before any tween starts, so only the longest channel gets the OnComplete
        // callback.
        CalMaxDurationType();

        //独立一种情况 特殊处理
        if (MaxDurationType == PanelEffectType.None)
        {
            // When every duration is zero or negative there is no tween to wait for, so the
            // callback fires right away.
            DoTweenCallback();
        }



        if (this.PositionDuration > 0)
        {
            // Forward runs snap to the start value first. Rewinds animate from wherever the
            // Transform currently is back to the start value.
            if (rewind == false) Trans.localPosition = this.StartPosition;
            if (rewind == false)
            {
                // Only the channel chosen by CalMaxDurationType attaches DoTweenCallback; the
                // other tweens run without a completion handler.
                if (MaxDurationType == PanelEffectType.PositionChange)
                {
                     Trans.DOLocalMove(this.EndPosition, this.PositionDuration).SetEase(this.PositionEaseType).SetDelay(_panelEffectDelay)
                        .OnComplete(DoTweenCallback).SetUpdate(ignoreTimeScale);
                }
                else
                {
                    Trans.DOLocalMove(this.EndPosition, this.PositionDuration).SetEase(this.PositionEaseType).SetDelay(_panelEffectDelay)
                        .SetUpdate(ignoreTimeScale);
                }
               
            }
            else
            {


                if (MaxDurationType == PanelEffectType.PositionChange)
                {
                    Trans.DOLocalMove(this.StartPosition, this.PositionDuration).SetEase(this.PositionEaseType).SetDelay(_panelEffectDelay)
                        .OnComplete(DoTweenCallback).SetUpdate(ignoreTimeScale);
                }
                else
                {
                    Trans.DOLocalMove(this.StartPosition, this.PositionDuration).SetEase(this.PositionEaseType).SetDelay(_panelEffectDelay)
                        .SetUpdate(ignoreTimeScale);
                }
               
            }
        }

        if (this.ScaleDuration > 0)
        {
            if (rewind == false) Trans.localScale = this.StartScale;
            if (rewind == false)
            {
                
                if (MaxDurationType == PanelEffectType.ScaleChange)
                {
                    Trans.DOScale(this.EndScale, this.ScaleDuration).SetEase(this.ScaleEaseType).SetDelay(_panelEffectDelay)
                        .OnComplete(DoTweenCallback).SetUpdate(ignoreTimeScale);
                }
                else
                {
                    Trans.DOScale(this.EndScale, this.ScaleDuration).SetEase(this.ScaleEaseType).SetDelay(_panelEffectDelay)
                        .SetUpdate(ignoreTimeScale);
                }
            }
            else
            {
                

                if (MaxDurationType == PanelEffectType.ScaleChange)
                {
                    Trans.DOScale(this.StartScale, this.ScaleDuration).SetEase(this.ScaleEaseType).SetDelay(_panelEffectDelay)
                        .OnComplete(DoTweenCallback).SetUpdate(ignoreTimeScale);
                }
                else
                {
                    Trans.DOScale(this.StartScale, this.ScaleDuration).SetEase(this.ScaleEaseType).SetDelay(_panelEffectDelay)
                        .SetUpdate(ignoreTimeScale);
                }
            } 
        }

        if (this.AlphaDuration > 0)
        {
            Color color = Color.white;
            // The search order is UIPanel, UI2DSprite, UITexture, UILabel. color starts as white
            // and takes the rgb of the sprite, texture or label found; for a UIPanel only alpha is
            // applied.
            _uiPanel = Trans.GetComponent<UIPanel>();
            if (_uiPanel == null)
            {
                _ui2dSprite = Trans.GetComponent<UI2DSprite>();
                if (_ui2dSprite != null)
                {
                    color = _ui2dSprite.color;
                }
            }

            if (_ui2dSprite == null)
            {
                _uiTexture = Trans.GetComponent<UITexture>();
                if (_uiTexture != null)
                {
                    color = _uiTexture.color;
                }
            }

            if (_uiTexture == null)
            {
                _uiLabel = Trans.GetComponent<UILabel>();
                if (_uiLabel != null)
                {
                    color = _uiLabel.color;
                }
            }

            // 如果是之前是0 那么现在会没洗更新 从0 直接变为1
            //从0变换到1
            if (this.EndAlpha == 0)
            {
                // The 0.02 is written back into the field, so later runs and rewinds also use it.
                EndAlpha = 0.02f;
            }
          

            if (rewind == false)
            {
                // The component is set to the start alpha before the delay, so it shows that alpha
                // while waiting.
                SetColor(new Color(color.r, color.g, color.b, this.StartAlpha));
                _color = new Color(color.r, color.g, color.b, this.StartAlpha);

                if (MaxDurationType == PanelEffectType.AlphaChange)
                {
                    // ToAlpha tweens only the alpha of _color. SetTarget(Trans) ties the tween to
                    // the Transform, so Trans.DOKill and Stop also kill it.
                    DOTween.ToAlpha(() => _color, 
                        x => _color = x, this.EndAlpha, this.AlphaDuration).SetTarget(Trans)
                        .OnUpdate(ColorUpdate)
                        .SetEase(this.AlphaEaseType).SetDelay(_panelEffectDelay)
                        .OnComplete(DoTweenCallback).SetUpdate(ignoreTimeScale);
                }

                else
                {
                    DOTween.ToAlpha(() => _color, x => _color = x, this.EndAlpha, this.AlphaDuration).SetTarget(Trans)
                    .OnUpdate(ColorUpdate)
                    .SetEase(this.AlphaEaseType).SetDelay(_panelEffectDelay).SetUpdate(ignoreTimeScale);
                }
                
            }
            else
            {
                // A rewind starts from EndAlpha and tweens back to StartAlpha.
                SetColor(new Color(color.r, color.g, color.b, this.EndAlpha));
                _color = new Color(color.r, color.g, color.b, this.EndAlpha);

                if (MaxDurationType == PanelEffectType.AlphaChange)
                {
                    DOTween.ToAlpha(() => _color, x => _color = x, this.StartAlpha, this.AlphaDuration).SetTarget(Trans)
                        .OnUpdate(ColorUpdate)

                    .SetEase(this.AlphaEaseType).SetDelay(_panelEffectDelay).
                        OnComplete(DoTweenCallback).SetUpdate(ignoreTimeScale);
                }

                DOTween.ToAlpha(() => _color, x => _color = x, this.StartAlpha, this.AlphaDuration).SetTarget(Trans)
                    .OnUpdate(ColorUpdate)

                .SetEase(this.AlphaEaseType).SetDelay(_panelEffectDelay).SetUpdate(ignoreTimeScale);
            }
        }

        if (rewind == false)
        {
            // The open sound waits for the same delay as the tweens; rewinds play no sound.
            AudioManager.Instance.PlaySoundDealyTime(_hudOpenSoundPath, _panelEffectDelay, 0.1f);
        }

    }

    /// <summary>
    /// Invokes and clears the stored callback, so repeat calls do nothing until Do stores a new
    /// one.
    /// </summary>
    public void DoTweenCallback()
    {
        if (_callback != null)
        {
            _callback();
            _callback = null;
        }
    }

    void ColorUpdate() { SetColor(_color); }

    /// <summary>
    /// For a UIPanel only alpha is written, and only when it changed; the other components get the
    /// full colour.
    /// </summary>
    void SetColor(Color color)
    {
        if (_uiPanel != null)
        {
            if (_uiPanel.alpha != color.a)
            {
                _uiPanel.alpha = color.a;
            }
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

    //新功能计算最大维度是 位置  scale alpha 各种变化 
    void CalMaxDurationType()
    {
        // The strict greater-than gives ties to the earlier channel. For example, position 0.3,
        // scale 0.3 and alpha 0.2 gives PositionChange; all non-positive durations leave None.
        float maxDuration = 0f;
        MaxDurationType = PanelEffectType.None;
        
        if (PositionDuration > maxDuration)
        {
            MaxDurationType = PanelEffectType.PositionChange;
            maxDuration = PositionDuration;
        }

        if (ScaleDuration > maxDuration)
        {
            MaxDurationType = PanelEffectType.ScaleChange;
            maxDuration = ScaleDuration;
        }

        if (AlphaDuration > maxDuration)
        {
            MaxDurationType = PanelEffectType.AlphaChange;
            maxDuration = AlphaDuration;
        }
    }

    /// <summary>
    /// Kills every tween targeting Trans, including the alpha tweens tied to it; Trans must be set.
    /// </summary>
    public void Stop()
    {
        Trans.DOKill();
    }

    #region ICloneable

    object System.ICloneable.Clone()
    {
        return this.Clone();
    }

    /// <summary>
    /// MemberwiseClone copies field values, so the clone shares Trans, the cached components and
    /// any pending callback with the original.
    /// </summary>
    public PanelEffect Clone()
    {
        return this.MemberwiseClone() as PanelEffect;
    }

    #endregion
}
