/// <summary>
/// 对话剧情：由HudPlotDialog逐句播放
/// </summary>
public class PlotDialog : PlotBase
{
    public PlotDialog()
    {
    }

    /// <summary>
    /// Sets the type that base.Trigger uses to load PlotDialog rows.
    /// </summary>
    public override void Init(string param = "")
    {
        base.Init(param);
        _plotType = PlotType.PlotDialog;
    }

    public override bool Trigger(int plotId, Callback endCallback)
    {
        if (base.Trigger(plotId, endCallback))
        {
            // The HUD opens only after the rows are loaded, and it is given this plot.
            HudPlotDialog hudPlotDialog = HudManager.Instance.OpenHud(HudType.HudPlotDialog, true, default(Callback<HudBase>), true, string.Empty) as HudPlotDialog;
            hudPlotDialog.TriggerPlot(this);
            return true;
        }
        return false;
    }

    public override void End()
    {
        // The HUD closes first, then the base resumes the fight and notifies PlotManager.
        HudManager.Instance.CloseHud(HudType.HudPlotDialog, true, null, false);
        base.End();
    }
}
