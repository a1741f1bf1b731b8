using System.Collections.Generic;
using Xunit;

// The royal duel's rules, in-process: a won layer's stars (its star conditions times the group's difficulty), the next
// layer and the buff offer every third layer; a buff bought with stars, or an encounter's choice, raises the attributes
// the next fight takes; a lost battle keeps the enemy's wound and, with no hero left, ends the run; a fast battle's
// strike takes the damage of its own power ratio.
// Both the client's save and the one WebServerMonitor keeps are checked.
public class RoyalDuelRulesTest : InProcessTest
{
	static readonly List<LevelStarConditionType> ThreeStars = new List<LevelStarConditionType>
	{
		LevelStarConditionType.BeatEnemy, LevelStarConditionType.NoXiaKeDead, LevelStarConditionType.TimeRemind30Second,
	};

	// a player logs in and the server time is synced: the day's royal duel is set up (layer 1, one run, the heroes)
	static ProxyRoyalDuel NewDay()
	{
		LevelRulesTest.Login();
		bool synced = ServerTime.Instance.syncTimeFlag;
		ServerTime.Instance.syncTimeFlag = true;
		try
		{
			WebServerMonitor.Instance.HandleServerTime();
		}
		finally
		{
			ServerTime.Instance.syncTimeFlag = synced;
		}
		return ProxyRoyalDuel.Instance;
	}

	[Fact]
	public void AWonLayerAddsItsStarsTimesTheDifficultyAndEveryThirdOffersABuff()
	{
		ProxyRoyalDuel duel = NewDay();
		Assert.Equal(1, duel.LocalRoyalDuelSaveInfo.CurrentLayer);
		for (int layer = 1; layer <= 3; layer++)
		{
			// the normal group (difficulty 2): three stars count twice
			duel.ReqPassOneLayer(ThreeStars, (int)RoyalDuelStageDiffculty.Normal, 100, new List<int>());
			foreach (RoyalDuelSaveInfo info in new[] { duel.LocalRoyalDuelSaveInfo, duel.WebRoyalDuelSaveInfo })
			{
				Assert.Equal(layer + 1, info.CurrentLayer);
				Assert.Equal(layer, info.MaxLayerAllTime);
				Assert.Equal(layer * 6, (int)info.CanUseStarNums);
				Assert.Equal(layer * 6, info.TotalStarNums);
				Assert.Equal(layer == 3, info.NeedPopBuffUI);
				Assert.Equal(layer + 1, info.CurLayerInfo.Layer);
			}
		}
	}

	[Fact]
	public void ABoughtBuffSpendsItsStarsAndRaisesTheNextFightsAttack()
	{
		ProxyRoyalDuel duel = NewDay();
		foreach (RoyalDuelSaveInfo info in new[] { duel.LocalRoyalDuelSaveInfo, duel.WebRoyalDuelSaveInfo })
			info.CanUseStarNums = 9;
		// the attributes a royal duel fight takes its heroes' strength from (as the battle's level does), and the normal ones
		float attack = ProxyAttr.Instance.CalculateTotalAttr(ProxyUser.Instance.UserId, TotalAttrType.RoyalDuel)[AttrType.Attack];
		float normal = ProxyAttr.Instance.CalculateTotalAttr(ProxyUser.Instance.UserId, TotalAttrType.Normal)[AttrType.Attack];

		// the buff offer's first (attack +10% of the heroes') for 3 stars
		duel.GetBuff(3, new Dictionary<int, float> { { 2102, 0.1f } });
		foreach (RoyalDuelSaveInfo info in new[] { duel.LocalRoyalDuelSaveInfo, duel.WebRoyalDuelSaveInfo })
		{
			Assert.Equal(6, (int)info.CanUseStarNums);
			Assert.Equal(0.1f, info.CurBuffDatas[2102]);
		}
		// the next royal duel fight is stronger; outside the royal duel nothing changes
		Assert.True(ProxyAttr.Instance.CalculateTotalAttr(ProxyUser.Instance.UserId, TotalAttrType.RoyalDuel)[AttrType.Attack] > attack);
		Assert.Equal(normal, ProxyAttr.Instance.CalculateTotalAttr(ProxyUser.Instance.UserId, TotalAttrType.Normal)[AttrType.Attack]);
	}

	[Fact]
	public void AnEncountersChoiceWithABuffRaisesTheNextFightsHealth()
	{
		ProxyRoyalDuel duel = NewDay();
		// the spring met after a layer (its first choice, drinking, gives health +5% of the heroes')
		foreach (RoyalDuelSaveInfo info in new[] { duel.LocalRoyalDuelSaveInfo, duel.WebRoyalDuelSaveInfo })
			info.RoyalDuelEventSaveDic[1] = new RoyalDuelEventInfo(ServerTime.Instance.GetTime(true), 2, 3, 2, 1);
		float health = ProxyAttr.Instance.CalculateTotalAttr(ProxyUser.Instance.UserId, TotalAttrType.RoyalDuel)[AttrType.Health];

		// the tower's encounter panel as its prefab makes it, the first choice taken
		HudRoyalDuel tower = UnityEngine.Object.Instantiate(UnityEngine.Resources.Load<UnityEngine.GameObject>("Hud/HudRoyalDuel")).GetComponent<HudRoyalDuel>();
		tower.RoyalDuelEventPanel.Init(tower);
		tower.RoyalDuelEventPanel.SetData();
		tower.RoyalDuelEventPanel.Invoke_Confirm();
		foreach (RoyalDuelSaveInfo info in new[] { duel.LocalRoyalDuelSaveInfo, duel.WebRoyalDuelSaveInfo })
		{
			Assert.True(info.RoyalDuelEventSaveDic[1].IsFinished);
			Assert.Equal(3, info.RoyalDuelEventSaveDic[1].ChooseID);
			Assert.Equal(0.05f, info.CurBuffDatas[2106]);
		}
		Assert.True(ProxyAttr.Instance.CalculateTotalAttr(ProxyUser.Instance.UserId, TotalAttrType.RoyalDuel)[AttrType.Health] > health);
	}

	[Fact]
	public void ALostBattleKeepsTheEnemysWoundAndWithNoHeroLeftEndsTheRun()
	{
		ProxyRoyalDuel duel = NewDay();
		List<int> heroes = new List<int>(duel.LocalRoyalDuelSaveInfo.CanUseXiake);
		Assert.NotEmpty(heroes);
		// the easy group's first enemy fought from its spawner (as the battle's level sets it)
		foreach (RoyalDuelSaveInfo info in new[] { duel.LocalRoyalDuelSaveInfo, duel.WebRoyalDuelSaveInfo })
			info.CurLayerInfo.EasyGroupInfo.EnemysInfo[0].CharacterSpawnerID = 70004;

		duel.ReqSaveRoyalDuelEnemyInfo((int)RoyalDuelStageDiffculty.Easy, 70004, 40);
		duel.ReqRoyalDuelBattleLose(heroes);
		foreach (RoyalDuelSaveInfo info in new[] { duel.LocalRoyalDuelSaveInfo, duel.WebRoyalDuelSaveInfo })
		{
			Assert.Equal(40, info.CurLayerInfo.EasyGroupInfo.EnemysInfo[0].CurHPPct);
			Assert.Empty(info.CanUseXiake);
			Assert.Equal(0, (int)info.LeftBattleCount);
			Assert.Equal(1, info.CurrentLayer);
		}
	}

	[Fact]
	public void AFastBattlesStrikeAtAnEvenPowerTakesTheBaseDamageAfterAStrongOne()
	{
		ProxyRoyalDuel duel = NewDay();
		duel.CurFightGroupInfo = duel.LocalRoyalDuelSaveInfo.CurLayerInfo.EasyGroupInfo;
		// the first hero has twice the enemies' power (five times the damage, the first enemy falls), the second the same;
		// the second and third enemies' counters end both heroes
		ReqRoyalDuelMopBattle req = new ReqRoyalDuelMopBattle { ForceReq = true };
		req.SelfMopLst.Add(new MopCharSelfData { ZDL = 2000, MaxHP = 1000, CurHP = 1 });
		req.SelfMopLst.Add(new MopCharSelfData { ZDL = 1000, MaxHP = 1000, CurHP = 1 });
		for (int i = 0; i < 3; i++)
			req.EnemyMopLst.Add(new MopCharEnemyData { ZDL = 1000, MaxHP = 1000, CurHP = 1000 });
		req.HttpRequest();
		// the second enemy, struck at an even power, loses the base damage (factor 1), not five times it
		Assert.Equal(1000 - duel.GetBeatHP(1000, 1000, 1000), req.EnemyMopLst[1].CurHP);
	}
}
