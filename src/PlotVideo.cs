/*
 * Video plot whose only own step is tagging its type on Init.
 */
using UnityEngine;
public class PlotVideo : PlotBase
{
	public PlotVideo()
	{
	}

	public override void Init(string param = "")
	{
		base.Init(param);
		_plotType = PlotType.PlotVideo;
	}
}
