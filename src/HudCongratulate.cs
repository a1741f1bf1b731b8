/*
 * Shows a congratulation panel over a mask, and Instance returns the open HUD or opens one. The
 * mask alpha is captured on the first Init and restored on each Init. PlayTips can override that
 * alpha and store a close callback, which End invokes once and then clears.
 */
using UnityEngine;

public class HudCongratulate : HudBase
{
    public CongratulatePanel CongratulatePanel;

    private float _defaultAlpha;
    /// <summary>
    /// Ensures the prefab's mask alpha is captured only on the first Init, before PlayTips can
    /// change it.
    /// </summary>
    private bool _once;

    private System.Action _closeCallback;

    public static HudCongratulate Instance
    {
        get
        {
            HudCongratulate hud = HudManager.Instance.GetHud(HudType.HudCongratulate) as HudCongratulate;

            if (hud == null)
            {
                hud = HudManager.Instance.OpenHud(HudType.HudCongratulate, true) as HudCongratulate;
            }
            return hud;
        }
    }

    public override void Init1()
    {
        base.Init1();
        
        // Drops any callback left from a previous showing.
        _closeCallback = null;
    }

    public override void Init()
    {
        if (!_once)
        {
            _defaultAlpha = AutoMaskAlpha;
            _once = true;
        }
        AutoMaskAlpha = _defaultAlpha;
        base.Init();
        CongratulatePanel.Init();
       CongratulatePanel.gameObject.SetActive(false);
    }

    public void PlayTips(string str, bool autoClose = false, float alpha = 1f, System.Action closeCallback = null)
    {
        // This alpha lasts until the next Init restores the captured default.
        AutoMaskAlpha = alpha;
        _closeCallback = closeCallback;

        SetMaskActiveTrue();
        CongratulatePanel.gameObject.SetActive(true);
        CongratulatePanel.OpenPanel(str, autoClose);
    }

    public override void AddListener()
    {
        base.AddListener();
    }

    public override void ReleaseListener()
    {
        base.ReleaseListener();
    }

    public override void End()
    {
        base.End();

        if (_closeCallback != null)
        {
            // Cleared after the call so it runs once per PlayTips.
            _closeCallback();
            _closeCallback = null;
        }
    }
}
