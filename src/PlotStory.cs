/*
 * Story plot that, once the base trigger succeeds, opens the story HUD and hands itself to it to
 * play; End adds nothing to the base.
 */
using UnityEngine;
public class PlotStory : PlotBase
{
	public PlotStory()
	{
	}

	public override void Init(string param = "")
	{
		base.Init(param);
		_plotType = PlotType.PlotStory;
	}

	public override bool Trigger(int plotId, Callback endCallback)
	{
		if (base.Trigger(plotId, endCallback))
		{
			HudPlotStory hudPlotStory = HudManager.Instance.OpenHud(HudType.HudPlotStory, true, null, true, string.Empty) as HudPlotStory;
			hudPlotStory.TriggerPlot(this);
			return true;
		}
		return false;
	}

	public override void End()
	{
		base.End();
	}
}
