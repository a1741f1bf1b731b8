/*
 * Fades a backdrop sprite to a target alpha and lets a click on it close the owning HUD. Show
 * records the fade settings, replaces any running tween with a new linear alpha tween, and blocks
 * clicks for a set time. Hide fades back to 0 over the last duration. Every tween step copies
 * _color onto the sprite.
 */
using UnityEngine;
using DG.Tweening;

/// <summary>
/// UI遮罩
/// </summary>
public class UIMask : MonoBehaviour 
{

    public UI2DSprite Sprite2d;

    /// <summary>
    /// Starts fully transparent; Init applies this colour, so the sprite shows nothing until Show.
    /// </summary>
    private Color _color = new Color(1, 1, 1, 0);

    private HudBase _hud;

    /// <summary>
    /// These defaults are used by Hide if Show has not run.
    /// </summary>
    private float _duration = 1;
    private float _alpha = 0.6f;

    private float _cantClickDuration;
    private float _canClickTime;

    private Tweener tweener;

    /// <summary>
    /// 忽略新手引导组件
    /// </summary>
    public UIIgnoreGuide IgnoreScript;

    public void Init(HudBase hud, bool ignoreGuide = false)
    {
        _hud = hud;
        SetIgnoreGuideActive(ignoreGuide);
        ColorUpdate();
    }

    /// <summary>
    /// 点击
    /// </summary>
    public void Invoke_Click()
    {
        if (Application.loadedLevelName == SceneName.MainMenu.ToString())
        {
            return;
        }

        // Example: Show(0.3, 0.6, 0.5) called at time 10 ignores clicks until 10.5.
        if (_canClickTime > Time.time)
        {
            return;
        }

        // Only HUDs that opt in through AutoMaskCloseWhenClick are closed.
        if (_hud != null && _hud.AutoMaskCloseWhenClick)
        {
            _hud.Invoke_Close();
        }
    }

    /// <summary> 显示遮罩 </summary>
    /// <param name="duration">fade时长</param>
    /// <param name="alphaValue">fade目标值</param>
    /// <param name="cantClickDuration">fade时长内不能点击</param>
    public void Show(float duration, float alphaValue, float cantClickDuration)
    {
        _duration = duration;
        _alpha = alphaValue;
        _cantClickDuration = cantClickDuration;
        _canClickTime = Time.time + _cantClickDuration;

        this.gameObject.SetActive(true);
        if(tweener != null)
        {
            // Killing the running tween stops two tweens from writing _color at the same time.
            tweener.Kill(false);
        }

        tweener = DOTween.ToAlpha(() => _color, x => _color = x, _alpha, _duration).OnUpdate(ColorUpdate).
            SetEase(Ease.Linear);
    }

    public void UpdateCantClickDuration(float duration)
    {
        _cantClickDuration = duration;
        _canClickTime = Time.time + _cantClickDuration;
    }

    private void ColorUpdate()
    {
        SetColor(_color);
    }

    private void SetColor(Color color)
    {
        Sprite2d.color = color;
    }

    /// <summary> 隐藏遮罩 </summary>
    public void Hide()
    {
        DOTween.ToAlpha(() => _color, x => _color = x, 0, _duration).OnUpdate(ColorUpdate).SetEase(Ease.Linear);
    }

    public void SetIgnoreGuideActive(bool ignore = false)
    {
        IgnoreScript.enabled = ignore;
    }

}
