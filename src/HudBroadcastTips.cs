/*
 * Scrolls a tip's text from the right edge of a background bar to its left edge, and shows the
 * icon and background that match the tip's priority. PlayTip opens the panel through PanelEffect
 * for a first tip, or goes straight to _OnPanelOpened when chaining tips. _OnPanelOpened builds a
 * single tween for one showing, or a sequence of passes whose last pass is watched by
 * OnLabelMoveUpdate. When a tip ends, OnTipEnd plays the next queued tip if its interval is within
 * m_IntervalThreshold; otherwise StopTip closes the panel. m_IsPlaying on the manager is cleared
 * through _ResetData on disable, on destroy, or after the panel closes.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using Object = UnityEngine.Object;

public class HudBroadcastTips : HudBase
{

    private static HudBroadcastTips _hudBroadcastTips = null;
    private float m_CurDuration;
    private int m_BGHalfWidth;
    public float m_StartOffsetX;
    private float m_CurSecondsPerPixel;
    /// <summary>
    /// A parking position far outside the view, used to hide the icons and backgrounds that are not
    /// in use.
    /// </summary>
    private Vector3 m_OutScreenPos = new Vector3(10000, 10000, 10000);

    private bool m_IsPanelOpened;

    private BroadcastTip m_CurPlayingTip;


    public BroadcastShowSpeedType m_ShowSpeedType;
    public UIWidget m_AnchorWidget;
    public UIPanel m_PanelRoot;

    public UILabel m_ContentLbl;
    public UI2DSprite m_BGSprite;
    public PanelEffect m_PanelEffect;

    public List<Animation> m_PriorityIconAnimList;
    public List<Transform> m_PriorityBGList;
    /// <summary>
    /// A queued tip whose intervalTime is above this is not chained; the panel closes instead and
    /// the manager waits for the interval.
    /// </summary>
    public int m_IntervalThreshold = 1;

    /// <summary>
    /// Pause in seconds before each repeat pass after the first one.
    /// </summary>
    public float m_LoopStepDelay = 0.3f;
    public float m_DefaultDuration = 3;

    private Camera m_CahchedCamera;

    public Camera CachedCamera
    {
        get
        {
            // Looks up UICamera.mainCamera on first access and caches it; the lookup is tried
            // again while the result is null.
            return m_CahchedCamera
                ?? (m_CahchedCamera = UICamera.mainCamera);
        }
    }

    public static HudBroadcastTips Instance
    {
        get
        {
            if (_hudBroadcastTips == null)
            {
                // Opens the HUD on first access; if the opened HUD is not a HudBroadcastTips, the
                // as-cast gives null, so the next access tries again.
                _hudBroadcastTips = (HudManager.Instance.OpenHud(global::HudType.HudBroadcastTips, true, null, true, string.Empty) as HudBroadcastTips);
            }
            return _hudBroadcastTips;
        }
    }

    private Transform m_ContentLblCachedTrans;

    private Tweener m_ContentLblTweener;

    private Sequence m_ContentLblSequence;

    public override void Init1()
    {
        _ResetIconPos();
        CheckAndSetAnchor();
        // The text travels from plus this half width (plus m_StartOffsetX) to minus this half
        // width.
        m_BGHalfWidth = Mathf.RoundToInt(m_BGSprite.width * 0.5f);
        // Seconds per pixel. For example, a duration of 3 over a width
        // of 600 gives 0.005 s per pixel, so a 400 px label adds 2 s.
        m_CurSecondsPerPixel = m_DefaultDuration / m_BGSprite.width;
        m_ContentLblCachedTrans = m_ContentLbl.transform;
        base.Init1();
    }

    public override void End()
    {
        base.End();
        StopTip();
    }

    private void _ResetData()
    {
        m_IsPanelOpened = false;
        // Clearing the manager's flag lets its OnUpdate start the next queued tip.
        Singleton<BroadcastTipsManager>.Instance.m_IsPlaying = false;
    }

    public void OnDisable()
    {
        _ResetData();
    }

    public void OnDestroy()
    {
        _ResetData();
    }

    public void PlayTip(BroadcastTip tip)
    {
        m_CurPlayingTip = tip;
        // A tip starts at once when the panel is already open, as when chained from OnTipEnd;
        // otherwise the open effect runs and calls _OnPanelOpened when done.
        if (!m_IsPanelOpened && !Singleton<BroadcastTipsManager>.Instance.m_IsPlaying)
        {
            m_ContentLbl.text = string.Empty;
            m_IsPanelOpened = true;
            _SetTipBG((int)tip.priority);
            _InitIconPos((int)tip.priority);
            m_PanelEffect.Do(0.0f, false, _OnPanelOpened, true, false);
        }
        else
        {
            _OnPanelOpened();
        }
        // The flag is set before the open effect finishes, so the manager does not start another
        // tip in the meantime.
        Singleton<BroadcastTipsManager>.Instance.m_IsPlaying = true;

    }

    private Vector3 m_OriginPos = Vector3.one;

    private void _OnPanelOpened()
    {
        m_IsPanelOpened = true;
        m_ContentLbl.text = m_CurPlayingTip.content;
        m_ContentLbl.pivot = UIWidget.Pivot.Left;
        // The y and z of this origin are reused by _OnStepComplete to put the label back at the
        // start for each repeat pass.
        m_OriginPos = m_ContentLblCachedTrans.localPosition;
        m_ContentLblCachedTrans.localPosition = new Vector3(m_BGHalfWidth + m_StartOffsetX, m_OriginPos.y, m_OriginPos.z);
        m_ContentLbl.pivot = UIWidget.Pivot.Right;
        m_CurDuration = m_DefaultDuration;
        if (m_ShowSpeedType == BroadcastShowSpeedType.PixelSpeed)
        {
            m_ContentLbl.pivot = UIWidget.Pivot.Right;
            // In PixelSpeed mode, longer text scrolls for longer; for example, a 1200 px label
            // adds 6 s to the 3 s default, giving 9 s.
            m_CurDuration += m_CurSecondsPerPixel * m_ContentLbl.width;
        }
        _UpdateUIByPriority();
        // A showTimes of 0 or 1 gives one pass that calls OnTipEnd when it completes.
        if (m_CurPlayingTip.showTimes <= 1)
        {
            m_ContentLblTweener = m_ContentLblCachedTrans.DOLocalMoveX(-m_BGHalfWidth, m_CurDuration).SetEase(Ease.Linear).OnComplete(OnTipEnd);
        }
        else
        {
            var firstFieldTweener =
                m_ContentLblCachedTrans.DOLocalMoveX(-m_BGHalfWidth, m_CurDuration)
                    .SetEase(Ease.Linear)
                    .OnComplete(_OnStepComplete);
            var sequence = DOTween.Sequence();
            m_ContentLblSequence = sequence;
            sequence.Append(firstFieldTweener);
            // Adds the middle passes. For showTimes 3, length is 2 and one middle pass is added,
            // so with the first and final passes there are three in total; for showTimes 2, only
            // the first and final passes are used.
            for (int i = 1, length = m_CurPlayingTip.showTimes - 1; i < length; i++)
            {
                sequence.Append(m_ContentLblCachedTrans.DOLocalMoveX(-m_BGHalfWidth, m_CurDuration)
                    .SetEase(Ease.Linear)
                    .SetDelay(m_LoopStepDelay)
                    .OnComplete(_OnStepComplete));
            }
            // The final pass aims one pixel past the left edge, so the position check below fires
            // as the label reaches the edge, before the tween itself completes; this pass has no
            // OnComplete.
            var thresholdPosX = -m_BGHalfWidth - 1;
            sequence.Append(m_ContentLblCachedTrans.DOLocalMoveX(thresholdPosX, m_CurDuration)
             .SetEase(Ease.Linear)
             .SetDelay(m_LoopStepDelay)
             .OnUpdate(() => { OnLabelMoveUpdate(m_ContentLblCachedTrans, -m_BGHalfWidth); }));
            sequence.Play();
            // Arms OnLabelMoveUpdate so that OnTipEnd fires only once in the final pass.
            m_isChecking = true;
        }

    }

    bool m_isChecking;
    void OnLabelMoveUpdate(Transform lblTrans, int thresholdPosX)
    {
        if (m_isChecking)
        {
            if (lblTrans.localPosition.x <= thresholdPosX)
            {
                // OnTipEnd may already have started the next sequence, which sets the flag;
                // clearing it afterward is undone when that sequence's first pass completes and
                // calls _OnStepComplete.
                OnTipEnd();
                m_isChecking = false;
            }
        }

    }

    /// <summary>
    /// Runs after every pass except the last: it puts the label back at the right-hand start and
    /// re-arms the end check.
    /// </summary>
    private void _OnStepComplete()
    {
        m_isChecking = true;
        m_ContentLbl.pivot = UIWidget.Pivot.Left;
        m_ContentLblCachedTrans.localPosition = new Vector3(m_BGHalfWidth + m_StartOffsetX, m_OriginPos.y, m_OriginPos.z);
        m_ContentLbl.pivot = UIWidget.Pivot.Right;
    }

    private void _ResetIconPos()
    {
        for (int i = 0, imax = m_PriorityIconAnimList.Count; i < imax; i++)
        {
            m_PriorityIconAnimList[i].transform.localPosition = m_OutScreenPos;
        }
    }

    private void _SetTipBG(int index)
    {
        for (int i = 0, imax = m_PriorityBGList.Count; i < imax; i++)
        {
            if (index == i)
            {
                m_PriorityBGList[i].transform.localPosition = Vector3.zero;
            }
            else
            {
                m_PriorityBGList[i].transform.localPosition = m_OutScreenPos;
            }
        }
    }

    private void _InitIconPos(int index)
    {
        for (int i = 0, imax = m_PriorityBGList.Count; i < imax; i++)
        {
            if (index == i)
            {
                m_PriorityIconAnimList[i].transform.localPosition = Vector3.zero;
            }
            else
            {
                m_PriorityIconAnimList[i].transform.localPosition = m_OutScreenPos;
            }
        }
    }

    private void _UpdateUIByPriority()
    {
        var index = 0;
        _ResetIconPos();
        index = (int)m_CurPlayingTip.priority;
        // An out-of-range priority falls back to the last icon; for example, with 3 icons and
        // priority 5, index 2 is shown, and the same index picks the background.
        if (index < 0 || index >= m_PriorityIconAnimList.Count)
        {
            index = m_PriorityIconAnimList.Count - 1;
        }
        m_PriorityIconAnimList[index].transform.localPosition = Vector3.zero;
        _SetTipBG(index);
        m_PriorityIconAnimList[index].Play();
    }

    public void StopTip()
    {
        if (m_ContentLblTweener != null && m_ContentLblTweener.IsActive())
            m_ContentLblTweener.Kill();
        if (m_ContentLblSequence != null && m_ContentLblSequence.IsActive())
            m_ContentLblSequence.Kill();
        // Runs the panel's closing effect and passes _ResetData as its callback.
        m_PanelEffect.Do(0.0f, true, _ResetData, false, false);
    }

    private void OnTipEnd()
    {
        Singleton<BroadcastTipsManager>.Instance.m_TipsPlayIntervalCounter = 0;
        var nextTip = Singleton<BroadcastTipsManager>.Instance.GetNextTip();
        // For example, with the threshold at 1, a next tip with interval 0.5 plays at once; one
        // with interval 4 closes the panel and is left for the manager once its counter reaches 4.
        if (nextTip == null || nextTip.intervalTime > m_IntervalThreshold)
        {
            StopTip();
            return;
        }
        // Dequeued before playing, the same as in the manager, so the following OnTipEnd peeks at
        // the tip after this one.
        Singleton<BroadcastTipsManager>.Instance.RemoveFirstTip();
        PlayTip(nextTip);
    }

    private void CheckAndSetAnchor()
    {
        // Anchors to the UI camera only when no left anchor target is already set in the widget.
        if (m_AnchorWidget.leftAnchor.target != null)
            return;
        m_AnchorWidget.SetAnchor(CachedCamera.gameObject, 25, 0, 25, -50);
    }
}
