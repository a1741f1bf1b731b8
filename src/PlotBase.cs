/*
 * Base class for plot playback. Init in a subclass sets _plotType, and Trigger then loads that
 * type's rows for the plot id. If there are no rows, Trigger ends the plot at once and returns
 * false. Otherwise it records the type as PlotManager's current one, and the subclass opens a HUD.
 * End resumes a fight that was paused by a character or the fight button, then tells PlotManager
 * the plot is over.
 */
using System.Collections.Generic;
using PG;

/// <summary>
/// 剧情基类：Trigger读出该剧情的数据，End让暂停的战斗继续并通知PlotManager剧情结束；子类负责打开对应的界面播放
/// </summary>
public class PlotBase
{
    /// <summary>
    /// Stays None until a subclass's Init sets it, so Init must run before Trigger or the data
    /// lookup uses None.
    /// </summary>
    protected PlotType _plotType = PlotType.None;
    protected int _plotId;
    protected List<PlotDataBase> _plotDatas;

    /// <summary>
    /// 剧情播完的回调，由播放剧情的界面调用
    /// </summary>
    public Callback EndCallback;

    public PlotType PlotType
    {
        get { return _plotType; }
    }

    public List<PlotDataBase> PlotDatas
    {
        get { return _plotDatas; }
    }

    public virtual void Init(string param = "")
    {
    }

    /// <summary>
    /// 读出剧情数据；没有数据时直接结束剧情并返回false
    /// </summary>
    public virtual bool Trigger(int plotId, Callback endCallback)
    {
        _plotId = plotId;
        EndCallback = endCallback;
        _plotDatas = DataManager.GetPlotData(plotId, _plotType);
        if (_plotDatas == null || _plotDatas.Count == 0)
        {
            PGDebug.LogError("剧情没有数据：" + plotId);
            // The field is cleared before the callback runs, so a Trigger called from inside the
            // callback keeps its new EndCallback; PlotManager is told first.
            Callback callback = EndCallback;
            EndCallback = null;
            PlotManager.Instance.OnEndPlot(plotId);
            if (callback != null)
            {
                callback();
            }
            return false;
        }
        // Set only when data exists, so an empty plot never becomes the current type.
        PlotManager.Instance.CurPlotType = _plotType;
        return true;
    }

    public virtual void Update()
    {
    }

    public virtual void End()
    {
        // 剧情开始时暂停的战斗继续
        FightModeBase fightMode = FightManager.Instance.CurFightMode;
        // Only the two pause states are switched back to Running; any other fight state is left
        // unchanged.
        if (fightMode != null && (fightMode.FightRunningType == FightRunningType.CharPause || fightMode.FightRunningType == FightRunningType.FightBtnPause))
        {
            fightMode.SetFightRunningType(FightRunningType.Running);
        }
        PlotManager.Instance.OnEndPlot(_plotId);
    }
}
