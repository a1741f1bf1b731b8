using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;
using Xunit;

// The cave rush's HP and floors, in-process: the fights keep the hero's HP and the boss's blood; each path holds one of
// the floor's entries (one door at most, an empty room when they are used up); a vial heals and a trap hurts by a share
// of the hero's health, within 0..1; the door leads down to the level's last floor, laid out as five chests, and no
// further than the floors there are. Both the client's save and the one WebServerMonitor keeps are checked.
public class CaveRushRulesTest : InProcessTest
{
	static CaveRushInfo[] Both()
	{
		return new[] { ProxyUser.Instance.RecLogin.UserInfo.CaveRushInfo, WebServerMonitor.Instance.LoginData.UserInfo.CaveRushInfo };
	}

	static float HP(CaveRushInfo info)
	{
		return info.BattleList.Single(h => h.ID == 101).CurHPPercent;
	}

	[Fact]
	public void FightsAndPathsKeepTheHeroesHPAndTheDoorLeadsDownToTheLastFloorsChests()
	{
		// a player on floor 1 of level 1 (as the level's choice leaves it): the hero sent at full HP, the boss at full blood
		long boss = CaveRushUtils.GetBossConfigBattleInfo(1).MaxHP;
		Assert.True(boss > 0);
		Login(info =>
		{
			info["NetWorkPlayerTags"]["CaveRushVersion"] = ConfigManager.Instance.CaveRushVersion.ToString();
			info["CaveRushInfo"] = new JObject
			{
				["CurrentLayer"] = 1, ["MaxReachLayer"] = 0, ["ResetTimes"] = 0, ["m_CostCount"] = 1, ["CurBossHP"] = boss,
				["BattleList"] = new JArray(new JObject { ["ID"] = 101, ["CurHPPercent"] = 1f }), ["CurBattleXiaKeIDList"] = new JArray(101),
				["BattleListConfirmed"] = true, ["HasConvertToHPPercent"] = true, ["ExploreDataList"] = new JArray(), ["PackageDic"] = new JObject(),
			};
		});
		// the cave's screen takes the level's last floor when it opens
		CaveRushUtils.UpdateCurLevelMaxLayer();

		// a lost fight leaves the boss wounded; the won one leaves it dead; the hero keeps what the fight left
		CaveRushReqUtils.Instance.ReqCaveRushSaveLevelBattleInfo(101, -1, 0.7f, boss / 2);
		Assert.All(Both(), info => Assert.Equal(boss / 2, info.CurBossHP));
		CaveRushReqUtils.Instance.ReqCaveRushSaveLevelBattleInfo(101, -1, 0.5f, 0);
		Assert.All(Both(), info => { Assert.Equal(0, info.CurBossHP); Assert.Equal(0.5f, HP(info)); });

		// five paths: the floor's four entries once each (one of them the door), then an empty room; a path is explored once
		for (int path = 0; path < 5; path++)
			CaveRushReqUtils.Instance.ReqCaveRushExploreDoor(path);
		CaveRushReqUtils.Instance.ReqCaveRushExploreDoor(0);
		foreach (CaveRushInfo info in Both())
			Assert.Equal(new[] { ExploreItemType.Empty, ExploreItemType.Treasure, ExploreItemType.Trap, ExploreItemType.HP_Vial, ExploreItemType.Door },
				info.ExploreDataList.Select(e => (ExploreItemType)e.ExploreItemType).OrderBy(t => (int)t));
		// the vial heals 20% of the hero's health and the trap takes 10% (as the paths' screen asks when they are found)
		List<CaveRushExploreSaveInfo> paths = Both()[0].ExploreDataList;
		CaveRushExploreSaveInfo vial = paths.Single(e => e.ExploreItemType == (int)ExploreItemType.HP_Vial);
		CaveRushReqUtils.Instance.ReqCaveRushChangeHP(vial);
		CaveRushReqUtils.Instance.ReqCaveRushChangeHP(paths.Single(e => e.ExploreItemType == (int)ExploreItemType.Trap));
		Assert.All(Both(), info => Assert.Equal(0.6f, HP(info), 3));
		// a vial on 90% stops at full health
		CaveRushReqUtils.Instance.ReqCaveRushSaveLevelBattleInfo(101, -1, 0.9f, int.MinValue);
		CaveRushReqUtils.Instance.ReqCaveRushChangeHP(vial);
		Assert.All(Both(), info => Assert.Equal(1f, HP(info)));

		// down the door: floor 2 is the level's last, five unopened chests and no boss; the hero's HP goes along
		CaveRushReqUtils.Instance.ReqCaveRushGotoNextLayer();
		foreach (CaveRushInfo info in Both())
		{
			Assert.Equal(2, (int)info.CurrentLayer);
			Assert.Equal(1, info.MaxReachLayer);
			Assert.Equal(0, info.CurBossHP);
			Assert.Equal(new[] { 0, 1, 2, 3, 4 }, info.ExploreDataList.Select(e => e.PathIndex));
			Assert.All(info.ExploreDataList, e => Assert.True(e.ExploreItemType == (int)ExploreItemType.Treasure && e.Explored && !e.Opened));
			Assert.Equal(1f, HP(info));
		}
		// there is no floor below the last one
		CaveRushReqUtils.Instance.ReqCaveRushGotoNextLayer();
		Assert.All(Both(), info => Assert.Equal(2, (int)info.CurrentLayer));
	}

	[Fact]
	public void AHeroSwappedIntoTheLineupStartsAtFullHealthAndAFallenHeroIsRelievedByALivingOne()
	{
		// a player with 萧寒, 柳青 and 石猛, the first two chosen for the run at full HP, the lineup not yet confirmed
		Login(info =>
		{
			info["Cards"]["102"] = 1;
			info["Cards"]["103"] = 1;
			info["NetWorkPlayerTags"]["CaveRushVersion"] = ConfigManager.Instance.CaveRushVersion.ToString();
			info["CaveRushInfo"] = new JObject
			{
				["CurrentLayer"] = 1, ["MaxReachLayer"] = 0, ["ResetTimes"] = 0, ["m_CostCount"] = 1, ["CurBossHP"] = 0,
				["BattleList"] = new JArray(new JObject { ["ID"] = 101, ["CurHPPercent"] = 1f }, new JObject { ["ID"] = 102, ["CurHPPercent"] = 1f }),
				["CurBattleXiaKeIDList"] = new JArray(), ["HasConvertToHPPercent"] = true, ["ExploreDataList"] = new JArray(), ["PackageDic"] = new JObject(),
			};
		});

		// 柳青 swapped for 石猛 in the lineup: 石猛 comes in at full HP
		CaveRushReqUtils.Instance.ReqCaveRushChangeBattleListMember(102, 103, CaveRushUtils.GetCurOnBattleXiaKeDataList(Both()[0]));
		Assert.All(Both(), info => Assert.Equal(1f, info.BattleList.Single(h => h.ID == 103).CurHPPercent));

		// the lineup confirmed, 萧寒 fights first and falls; the hero switch opened from his card puts 石猛 in his place
		CaveRushReqUtils.Instance.ReqCaveRushComfirmBattleMember(CaveRushUtils.GetCurOnBattleXiaKeDataList(Both()[0]));
		CaveRushReqUtils.Instance.ReqCaveRushSaveLevelBattleInfo(101, -1, 0f, int.MinValue);
		CaveRushChangeCurrentXiaKePanel change = UnityEngine.Object.Instantiate(UnityEngine.Resources.Load<UnityEngine.GameObject>("Hud/HudCaveRush")).GetComponent<HudCaveRush>().m_CaveRushChangeCurrentXiaKePanel;
		change.Init(null);
		change.Invoke_Confirm();
		Assert.All(Both(), info => Assert.Equal(new[] { 103 }, info.CurBattleXiaKeIDList));
	}
}
