/*
 * Picks and plays a recovery guide after a failure. A fixed, ordered table of FailGuideData
 * entries pairs a system with a red-point type, a plot and a guide button. TriggerFailedGuide
 * walks the table in order and starts the plot of the first unlocked system that either has a red
 * point or uses RedPointType.NONE. When that plot finishes, TriggerPlotCallback parents a shared
 * finger prefab onto the entry's guide button and lifts it above that button's panel. A click on a
 * normal guide button hides the finger again, and _curFailedGuideData carries the chosen entry
 * from the trigger to the callback.
 */
using System.Collections.Generic;
using UnityEngine;

public class FailGuide
{
    private static FailGuide _instance;

    private List<FailGuideData> _failGuideDatas;

    /// <summary>
    /// Entry whose plot was started by the latest TriggerFailedGuide; null when none started, which
    /// makes TriggerPlotCallback return without showing anything.
    /// </summary>
    private FailGuideData _curFailedGuideData;

    /// <summary>
    /// Lazily created singleton; the getter runs Init once, which also registers the guide-button
    /// click listener.
    /// </summary>
    public static FailGuide Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new FailGuide();
                _instance.Init();
            }
            return _instance;
        }
    }

    private GameObject _fingerObj;

    /// <summary>
    /// List order is priority order: TriggerFailedGuide stops at the first entry that qualifies, so
    /// the ranking entry is tried before equipment, equipment before WuXue, and so on.
    /// </summary>
    public void Init()
    {
        AddListener();
        _failGuideDatas = new List<FailGuideData>();

        FailGuideData fgd = null;
        _curFailedGuideData = null;

        fgd = new FailGuideData();
        fgd.SystemType = SystemType.PaiHangBangSystem;
        fgd.RedPointType = RedPointType.主界面_排行榜;
        fgd.PlotId = 30007;
        fgd.GuideBtnId = 12;
        _failGuideDatas.Add(fgd);

        fgd = new FailGuideData();
        fgd.SystemType = SystemType.EquipSystem;
        fgd.RedPointType = RedPointType.主界面_装备;
        fgd.PlotId = 30001;
        fgd.GuideBtnId = 2;
        _failGuideDatas.Add(fgd);

        fgd = new FailGuideData();
        fgd.SystemType = SystemType.WuXueSystem;
        fgd.RedPointType = RedPointType.主界面_武学;
        fgd.PlotId = 30002;
        fgd.GuideBtnId = 3;
        _failGuideDatas.Add(fgd);

        fgd = new FailGuideData();
        fgd.SystemType = SystemType.LoveSystem;
        fgd.RedPointType = RedPointType.主界面_情缘;
        fgd.PlotId = 30003;
        fgd.GuideBtnId = 8;
        _failGuideDatas.Add(fgd);

        fgd = new FailGuideData();
        fgd.SystemType = SystemType.Resource_FuBen;
        fgd.RedPointType = RedPointType.主界面_资源副本;
        fgd.PlotId = 30004;
        fgd.GuideBtnId = 5;
        _failGuideDatas.Add(fgd);

        // The last two entries use RedPointType.NONE, so they qualify as soon as their system is
        // unlocked.
        fgd = new FailGuideData();
        fgd.SystemType = SystemType.JiFenShai;
        fgd.RedPointType = RedPointType.NONE;
        fgd.PlotId = 30005;
        fgd.GuideBtnId = 9;
        _failGuideDatas.Add(fgd);

        fgd = new FailGuideData();
        fgd.SystemType = SystemType.JueDouChang;
        fgd.RedPointType = RedPointType.NONE;
        fgd.PlotId = 30006;
        fgd.GuideBtnId = 10;
        _failGuideDatas.Add(fgd);
    }

    public void AddListener()
    {
        BroadcastMsg.Instance.AddListener<int>(MSG_HUD.ON_CLICK_GUIDE_BTN_NORMAL.ToString(), OnClickGuideBtn);
    }

    public void None()
    {

    }
    public void TriggerFailedGuide()
    {
        // Cleared first so that, when no entry qualifies, the callback sees null and shows no
        // finger.
        _curFailedGuideData = null;

        foreach (FailGuideData failguide in _failGuideDatas)
        {
            if (SystemUtil.IsUnlockSystem(failguide.SystemType))
            {
                // An entry qualifies either because its red point passes or because it has no red
                // point type at all.
                if (RedPointManager.Instance.Pass(failguide.RedPointType, 0) || failguide.RedPointType == RedPointType.NONE)//当前系统没有红点也算
                {
                    // Set before TriggerPlot so the entry is already in place if the callback runs
                    // during that call.
                    _curFailedGuideData = failguide;
                    // A non-null return counts as the plot having started; only then is the nested
                    // HUD closed and the search stopped. On null the entry is dropped and the loop
                    // goes on, e.g. if plot 30007 for ranking does not start, the equipment entry
                    // with plot 30001 is tried next.
                    if (PlotManager.Instance.TriggerPlot(failguide.PlotId, TriggerPlotCallback) != null)
                    {
                        HudManager.Instance.CloseNestHud();
                        break;
                    }
                    else
                    {
                        _curFailedGuideData = null;
                    }
                }
            }
        }
    }

    public void TriggerPlotCallback()
    {
        if (_curFailedGuideData == null)
            return;

        // The button is looked up by the entry's GuideBtnId; if it is not found the finger stays
        // hidden.
        GuideBtn gb = GuideManager.Instance.FindGuideBtn(_curFailedGuideData.GuideBtnId);
        if (gb == null)
        {
            return;
        }
        // Reparenting and then resetting local scale and position puts the finger on the button's
        // origin at unit scale.
        FingerObj.transform.parent = gb.transform;
        FingerObj.transform.localScale = Vector3.one;
        FingerObj.transform.localPosition = Vector3.zero;
        FingerObj.gameObject.SetActive(true);

        // The finger's panel is set one above the button's nearest parent panel so it draws on
        // top; e.g. a panel at depth 5 and sorting order 10 gives the finger depth 6 and order 11,
        // on the same sorting layer.
        UIPanel panel = NGUITools.FindInParents<UIPanel>(gb.gameObject);
        if (panel != null)
        {
            UIPanel fingPanel = FingerObj.GetComponent<UIPanel>();
            if (fingPanel != null)
            {
                fingPanel.depth = panel.depth + 1;
                fingPanel.sortingLayerName = panel.sortingLayerName;
                fingPanel.sortingOrder = panel.sortingOrder + 1;
            }
        }
    }

    /// <summary>
    /// Hides the finger for any button id; it only touches an existing instance and never creates
    /// one.
    /// </summary>
    private void OnClickGuideBtn(int guideBtnId)
    {
        if (_fingerObj != null)
        {
            _fingerObj.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 主UI小手
    /// </summary>
    public GameObject FingerObj
    {
        get
        {
            if (_fingerObj == null)
            {
                // Created on first access and kept inactive until TriggerPlotCallback places and
                // shows it.
                _fingerObj = GameObject.Instantiate(GameRunningData.Instance.Load(ResourceType.Hud + "/$Other/Finger", CacheResType.None) as GameObject);
                _fingerObj.SetActive(false);
            }

            return _fingerObj;
        }
    }
}
/// <summary>
/// One row of the failure-guide table built in FailGuide.Init.
/// </summary>
public class FailGuideData
{
    public SystemType SystemType;
    public RedPointType RedPointType;
    public int PlotId;
    public int GuideBtnId;
}
