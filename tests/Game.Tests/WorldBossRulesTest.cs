using System.Collections.Generic;
using Broadcast;
using UnityEngine;
using Xunit;

// The world boss's damage, in-process: what the fight counts as the player's damage (and uploads when it ends) is the
// health the player's heroes take from the enemies; the enemies' blows, heals and another player's blows do not count.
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
}
