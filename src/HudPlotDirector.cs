/*
 * Places the two backgrounds 40 units above and below center in Init1, and runs each panel effect
 * with 0 in Init.
 */
using System.Collections.Generic;
using UnityEngine;

public class HudPlotDirector : HudBase
{
	public List<PanelEffect> Effects;

	public List<GameObject> Bgs;

	public override void Init1()
	{
		base.Init1();
		Bgs[0].transform.localPosition = new Vector3(0f, 40f, 0f);
		Bgs[1].transform.localPosition = new Vector3(0f, -40f, 0f);
	}

	public override void Init()
	{
		base.Init();
		for (int i = 0; i < Effects.Count; i++)
		{
			Effects[i].Do(0f);
		}
	}
}
