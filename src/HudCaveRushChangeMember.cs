/*
 * Wraps CaveRushChangeCurrentXiaKePanel as a HUD. The two-callback Init disables the mask collider
 * and passes both callbacks to the panel, while Init1 and Init only defer to HudBase.
 */
using UnityEngine;

public class HudCaveRushChangeMember : HudBase {
	public BoxCollider2D m_MaskCol;
	public CaveRushChangeCurrentXiaKePanel m_CaveRushChangeCurrentXiaKePanelPanel;

	public override void Init1()
	{
		base.Init1();
	}

	public override void Init()
	{
		base.Init();
	}

	public void Init(System.Action confirmCallback, System.Action cancelCallback)
	{
		m_MaskCol.enabled = false;
		m_CaveRushChangeCurrentXiaKePanelPanel.Init(confirmCallback, cancelCallback);
	}
}
