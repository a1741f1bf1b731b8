/*
 * Fades a mask sprite in, holds it, then fades it out, reporting the end of each phase through
 * optional callbacks. ShowMask starts both alpha tweens at once on the shared _color field, with
 * the fade-out delayed by the open time plus the hold time. Each tween pushes the alpha to the
 * sprite through ColorUpdate on every step.
 */
using UnityEngine;
using DG.Tweening;

public class HudMask : HudBase
{

    public UI2DSprite MaskSprite;
    private Color _color;
    private Callback _openFinishCallback;
    private Callback _closeFinishCallback;

    #region implemented abstract members of HudBase

    public override void Init()
    {
        base.Init();
    }

    public override void End()
    {
        base.End();
    }

    /// <summary>
    /// 加载按钮事件监听
    /// </summary>
    public override void AddListener()
    {
        base.AddListener();
    }

    /// <summary>
    /// 移除按钮事件监听
    /// </summary>
    public override void ReleaseListener()
    {
        base.ReleaseListener();
    }

    #endregion

    /// <summary>
    /// Example: openTime 0.3, existTime 1, closeTime 0.5 fades in from endAlpha to 1 over 0.3 s,
    /// holds until 1.3 s, then fades to 0, ending at 1.8 s. Despite its name, endAlpha is the
    /// starting alpha.
    /// </summary>
    public void ShowMask(int depth, float openTime, float existTime, float closeTime, Callback openFinishCallback,
        Callback closeFinishCallback, float endAlpha = 0)
    {
        // The start alpha is applied to the sprite at once, before the first tween update.
        _color = new Color(1, 1, 1, endAlpha);
        ColorUpdate();
        _openFinishCallback = openFinishCallback;
        _closeFinishCallback = closeFinishCallback;

        this.gameObject.GetComponent<UIPanel>().depth = depth;

        DOTween.ToAlpha(() => _color, x => _color = x, 1, openTime).OnUpdate(ColorUpdate)
            .OnComplete(OpenCallback);

        DOTween.ToAlpha(() => _color, x => _color = x, 0, closeTime).SetDelay(openTime + existTime).OnUpdate(ColorUpdate)
            .OnComplete(CloseCallback);
    }

    private void ColorUpdate()
    {
        MaskSprite.alpha = _color.a;
    }

    private void OpenCallback()
    {
        if (_openFinishCallback != null)
        {
            _openFinishCallback();
            // Cleared after it fires, so each callback passed to ShowMask runs at most once.
            _openFinishCallback = null;
        }
    }

    private void CloseCallback()
    {
        if (_closeFinishCallback != null)
        {
            _closeFinishCallback();
            _closeFinishCallback = null;
        }
    }

    public override void Update()
    {
        base.Update();
    }
}
