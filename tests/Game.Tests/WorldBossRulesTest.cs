using System.Collections.Generic;
using Broadcast;
using UnityEngine;
using Xunit;

// The world boss's damage, in-process: what the fight counts as the player's damage (and uploads when it ends) is the
// health the player's heroes take from the enemies; the enemies' blows, heals and another player's blows do not count;
// the start of a challenge on a beaten boss (the server's blood at 0) is refused with a tip and the wait panel closed.
public class WorldBossRulesTest : InProcessTest
{
	public override void Dispose()
	{
		FightManager.Instance.CurFightMode = null;
		foreach (List<CharacterBase> chars in CharacterManager.Instance.AllCharacters.Values)
			foreach (CharacterBase c in chars)
				UnityEngine.Object.Destroy(c.gameObject);
		CharacterManager.Instance.ClearCharacter();
		EngineHost.RunFrames(1);
		base.Dispose();
	}

	[Fact]
	public void ThePlayersDamageIsTheHealthItsHeroesTakeFromTheEnemies()
	{
		LevelRulesTest.Login();
		FightModeSingleTest fight = LevelRulesTest.Fight();
		CharacterBase hero = LevelRulesTest.OnField(101, CharacterType.Role, ProxyUser.Instance.UserId, LevelRulesTest.Attr(200, 50, 100000));
		CharacterBase other = LevelRulesTest.OnField(101, CharacterType.Role, ProxyUser.Instance.UserId + 1, LevelRulesTest.Attr(200, 50, 100000));
		CharacterBase boss = LevelRulesTest.OnField(201, CharacterType.Enemy, 9301, LevelRulesTest.Attr(50, 100, 100000));
		double shown = -1;
		Callback<double> onShow = v => shown = v;
		Broadcast.BroadcastMsg.Instance.AddListener(MSG_HUD.UPDATE_RECORDDAMAGEVALUE.ToString(), onShow);
		try
		{
			// the player's hero hits the boss twice: both blows count, and the damage counter shows the sum
			boss.UpdateHealth(boss.CharacterUnit.CurHealth - 150, -150, hero, showDamage: false);
			boss.UpdateHealth(boss.CharacterUnit.CurHealth - 70, -70, hero, showDamage: false);
			Assert.Equal(220, fight.RecordDamageValue);
			Assert.Equal(220, shown);
			// the boss hits the hero, the boss is healed, another player's hero hits it: none counts
			hero.UpdateHealth(hero.CharacterUnit.CurHealth - 90, -90, boss, showDamage: false);
			boss.UpdateHealth(boss.CharacterUnit.CurHealth + 40, 40, hero, showDamage: false);
			boss.UpdateHealth(boss.CharacterUnit.CurHealth - 60, -60, other, showDamage: false);
			Assert.Equal(220, fight.RecordDamageValue);
		}
		finally
		{
			Broadcast.BroadcastMsg.Instance.ReleaseListener(MSG_HUD.UPDATE_RECORDDAMAGEVALUE.ToString(), onShow);
		}
	}

	[Fact]
	public void StartOnABeatenBossIsRefusedWithATipAndClosesTheWaitPanel()
	{
		// the boss's challenge hours whatever the clock (the game's world boss test mode)
		ConfigManager.Instance.m_IsWorldBossTest = true;
		try
		{
			using (new GameServerRun())
			{
				Login();
				// the device's account on the server, as the town's world boss button makes it; the name screen is left
				ProxyUser.Instance.ReqRegDevice();
				EngineHost.RunSeconds(1);
				HudManager.Instance.CloseHud(HudType.HudCreateName, true);
				// the boss screen, then a fight's damage uploaded that takes all the boss's blood
				Singleton<ProxyWorldBoss>.Instance.OpenHudWorldBoss();
				EngineHost.RunSeconds(1);
				HudWorldBoss boss = (HudWorldBoss)AllHuds.Instance.FindHud(HudType.HudWorldBoss);
				new ReqWorldBossUpLoadPlayerDamage { m_BossId = 1, m_PlayerDamage = 10000000 }.HttpRequest();
				EngineHost.RunSeconds(1);

				// start on the heroes' panel: the server's blood is 0, the tip, and the wait panel closed
				boss.OpenChooseBattleCardsPanel();
				boss.m_ChooseBattleCardsPanel.Invoke_Go();
				EngineHost.RunSeconds(1);
				Assert.Contains("[HudTips] Boss已经被击败", _log.ToString());
				Assert.Null(HudManager.Instance.GetHud(HudType.HudWaitLoadPanel));
				boss.Invoke_Close();
				EngineHost.RunSeconds(1);
			}
		}
		finally
		{
			ConfigManager.Instance.m_IsWorldBossTest = false;
			// the next tests' logins are the unregistered player's
			ProxyUser.Instance.UserId = -1;
		}
	}
}
