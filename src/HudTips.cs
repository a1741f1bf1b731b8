using System.Collections.Generic;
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

    /// <summary>
    /// 排队等待显示的提示
    /// </summary>
    private class TipInfo
    {
        public string Text;
        public float Duration;
        public Vector3 Pos;
        public Callback Callback;
    }

    private List<TipInfo> _waitingTips = new List<TipInfo>();
    private TipInfo _curTip;
    private float _remainTime;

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
        if (_curTip == null)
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
        PlayTip(text, duration, new Vector3(0, posY, 0), queue, callback);
    }

    /// <summary>
    /// 在指定位置显示一条提示
    /// </summary>
    public void PlayTip(string text, float duration, Vector3 pos, bool queue = false, Callback callback = null)
    {
        Debug.Log("[HudTips] " + text);

        TipInfo tip = new TipInfo();
        tip.Text = text;
        tip.Duration = duration;
        tip.Pos = pos;
        tip.Callback = callback;

        if (queue && _curTip != null)
        {
            _waitingTips.Add(tip);
            return;
        }
        _showTip(tip);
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
        GuideTipLbl.text = string.Empty;
        GuideTipRoot.SetActive(false);
        HudManager.Instance.CloseHud(HudType.HudTips, true);
    }

    private void _showTip(TipInfo tip)
    {
        _curTip = tip;
        _remainTime = tip.Duration;
        TipLbl.text = tip.Text;
        TipRoot.transform.localPosition = tip.Pos;
        TipRoot.SetActive(true);
    }

    public override void Update()
    {
        base.Update();
        if (_curTip == null)
        {
            return;
        }
        // 按真实时间计时，暂停战斗时提示也会消失
        _remainTime -= Time.unscaledDeltaTime;
        if (_remainTime > 0)
        {
            return;
        }

        TipInfo endTip = _curTip;
        _curTip = null;
        TipLbl.text = string.Empty;
        TipRoot.SetActive(false);
        if (endTip.Callback != null)
        {
            endTip.Callback();
        }

        if (_waitingTips.Count > 0)
        {
            TipInfo next = _waitingTips[0];
            _waitingTips.RemoveAt(0);
            _showTip(next);
        }
    }
}
