/*
 * Shows timed floating tips and a separate guide tip. Timed tips go through a TipQueue that is
 * built on first use with _showTip and _hideTip, and Update advances that queue every frame, so
 * this hud's Update drives their timing. The guide tip is set directly and stays up until
 * CloseHud, which also closes the whole hud.
 */
using UnityEngine;

/// <summary>
/// 飘字提示：PlayTip在屏幕中间显示一条提示，到时自动隐藏；PlayGuideTip显示新手引导的提示，直到CloseHud
/// </summary>
public class HudTips : HudBase
{
    public GameObject TipRoot;
    public UILabel TipLbl;

    public GameObject GuideTipRoot;
    public UILabel GuideTipLbl;

    private class TipInfo
    {
        public string Text;
        public Vector3 Pos;
    }

    private TipQueue<TipInfo> _tips;

    private TipQueue<TipInfo> Tips
    {
        get
        {
            // The queue is built on first use, so Init, PlayTip or Update can each be the first to
            // touch it.
            if (_tips == null)
            {
                _tips = new TipQueue<TipInfo>(_showTip, _hideTip);
            }
            return _tips;
        }
    }

    /// <summary>
    /// 取已显示的提示界面，没有则打开
    /// </summary>
    public static HudTips Instance
    {
        get
        {
            HudTips hud = HudManager.Instance.GetHud(HudType.HudTips) as HudTips;
            if (hud == null)
            {
                hud = HudManager.Instance.OpenHud(HudType.HudTips, true) as HudTips;
            }
            return hud;
        }
    }

    public override void Init()
    {
        base.Init();
        // If the hud is initialised again while a tip is on screen, that tip stays visible instead
        // of being cut off.
        if (!Tips.Showing)
        {
            TipRoot.SetActive(false);
        }
    }

    /// <summary>
    /// 显示一条提示
    /// </summary>
    /// <param name="text">内容</param>
    /// <param name="duration">显示秒数</param>
    /// <param name="posY">提示的高度</param>
    /// <param name="queue">为true时等当前提示显示完再显示，否则立即替换</param>
    /// <param name="callback">这条提示显示完的回调</param>
    public void PlayTip(string text, float duration = 1f, float posY = 0f, bool queue = false, Callback callback = null)
    {
        // A plain height becomes a position at x 0, so posY 120 gives (0, 120, 0).
        PlayTip(text, duration, new Vector3(0, posY, 0), queue, callback);
    }

    /// <summary>
    /// 在指定位置显示一条提示
    /// </summary>
    public void PlayTip(string text, float duration, Vector3 pos, bool queue = false, Callback callback = null)
    {
        Debug.Log("[HudTips] " + text);

        Tips.Play(new TipInfo { Text = text, Pos = pos }, duration, queue, callback);
    }

    /// <summary>
    /// 显示新手引导的提示，一直显示到CloseHud
    /// </summary>
    public void PlayGuideTip(string text)
    {
        Debug.Log("[HudTips] " + text);
        GuideTipLbl.text = text;
        GuideTipRoot.SetActive(true);
    }

    public void CloseHud()
    {
        // The guide text is cleared so a later PlayGuideTip never shows stale text.
        GuideTipLbl.text = string.Empty;
        GuideTipRoot.SetActive(false);
        HudManager.Instance.CloseHud(HudType.HudTips, true);
    }

    private void _showTip(TipInfo tip)
    {
        TipLbl.text = tip.Text;
        TipRoot.transform.localPosition = tip.Pos;
        TipRoot.SetActive(true);
    }

    private void _hideTip()
    {
        TipLbl.text = string.Empty;
        TipRoot.SetActive(false);
    }

    public override void Update()
    {
        base.Update();
        Tips.Update();
    }
}
