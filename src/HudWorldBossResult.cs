/*
 * Shows a player's name and damage after a fight and, when closed, may upload the recorded damage
 * to the server before loading the level scene.
 */
using UnityEngine;

public class HudWorldBossResult : HudBase
{
	public UILabel m_PlayerNameLb;
	public UILabel m_DamageLb;

	public void SetData(string name, string damage)
	{
		m_PlayerNameLb.text = name;
		m_DamageLb.text = damage;
	}

	public void GameOver()
	{
		// The upload happens only for a single-test fight whose level belongs to the world-boss
		// system.
		if(FightManager.Instance.CurFightMode.FightModeType == FightModeType.SingleTest)
		{
			FightModeSingleTest mode = FightManager.Instance.CurFightMode as FightModeSingleTest;
			if(mode!=null && mode.LevelManager.LevelData.LevelSystemType == LevelSystemType.WorldBoss)
			{
				ReqWorldBossUpLoadPlayerDamage req = new ReqWorldBossUpLoadPlayerDamage();
				req.m_BossId = ProxyWorldBoss.Instance.WorldBossActivity.m_BossId;
				req.m_PlayerDamage = System.Convert.ToInt64( mode.RecordDamageValue );
				req.HttpRequest();
			}
		}

		// This runs in every case, so closing always leaves the fight.
		HudLoading.Instance.ApplicationLoadLevel(SceneName.Level, false, true);
	}

	public override void Invoke_Close ()
	{
		GameOver();
		base.Invoke_Close ();
	}
}
