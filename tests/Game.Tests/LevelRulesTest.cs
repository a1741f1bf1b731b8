using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

// The rules a level rests on, in-process: the fighting power and damage, a buff's effect and end, a skill's cool-down
// and invincibility, and WebServerMonitor.OnPassLevel on a pass, a repeated pass and one without the TiLi.
public class LevelRulesTest : InProcessTest
{
	public override void Dispose()
	{
		FightManager.Instance.CurFightMode = null;
		// the characters put on the field leave it, so that they do not fight on in the next test's frames
		foreach (List<CharacterBase> chars in CharacterManager.Instance.AllCharacters.Values)
			foreach (CharacterBase c in chars)
				UnityEngine.Object.Destroy(c.gameObject);
		CharacterManager.Instance.ClearCharacter();
		// and the battle's camera a test put up
		if (CameraManager.Instance != null)
			UnityEngine.Object.Destroy(CameraManager.Instance.gameObject);
		CameraManager.Instance = null;
		EngineHost.RunFrames(1);
		// a pause screen's pop-in still running, and the time it froze, do not carry into the next test
		DG.Tweening.DOTween.Clear();
		Time.timeScale = 1;
		base.Dispose();
	}

	// a single-player fight running, without a level (what the battle's rules ask of the mode)
	internal static FightModeSingleTest Fight()
	{
		FightModeSingleTest fight = new FightModeSingleTest();
		fight.FightModeType = FightModeType.SingleTest;
		fight.SetFightRunningType(FightRunningType.Running);
		FightManager.Instance.CurFightMode = fight;
		return fight;
	}

	// a character of the table on the field (CharacterManager's rule; no attributes given: the player's own totals)
	internal static CharacterBase OnField(int characterId, CharacterType type, int userId, Dictionary<AttrType, float> attr)
	{
		OneCharacterData data = new OneCharacterData(characterId, type);
		data.UserId = userId;
		data.ParentUserId = userId;
		data.CharacterState = CharacterState.Fighting;
		data.CommucationType = MSG_COMMUCATION_TYPE.SINGLE;
		CharacterBase c = CharacterManager.Instance.CreateCharacter(data, false, false, attr);
		Assert.True(c != null, "no character " + characterId);
		return c;
	}

	internal static Dictionary<AttrType, float> Attr(int attack, int defence, int health)
	{
		return new Dictionary<AttrType, float> { { AttrType.Attack, attack }, { AttrType.Defence, defence }, { AttrType.Health, health } };
	}

	[Fact]
	public void PlayersHeroFightsWithTheTotalsOfTheFightingCapacity()
	{
		UserInfo user = Login();
		Fight();
		Dictionary<AttrType, float> total = Singleton<ProxyAttr>.Instance.CalculateAttrDic(ProxyUser.Instance.UserId, user.Lv);
		Vector3 m = Singleton<ProxyAttr>.Instance.ParseToMeasurements(total);

		// the town's fighting power (NestCommonPanel's ZDL) is that of the login's attack, defence and health: the
		// totals, which the hero takes into the fight
		Assert.Equal(new[] { (int)m.x, (int)m.y, (int)m.z }, new[] { user.Attack, user.Defence, user.Health });
		CharacterBase hero = OnField(101, CharacterType.Role, ProxyUser.Instance.UserId, null);
		Assert.Equal(new[] { user.Attack, user.Defence, user.Health }, new[] { hero.CharacterUnit.Attack, hero.CharacterUnit.Defence, (int)hero.CharacterUnit.MaxHealth });
		Assert.Equal(hero.CharacterUnit.MaxHealth, hero.CharacterUnit.CurHealth);
	}

	[Fact]
	public void HitTakesAttackOverDefenceTimesTheSkillWithinTheFloat()
	{
		Login();
		FightModeSingleTest fight = Fight();
		CharacterBase hero = OnField(101, CharacterType.Role, 9101, Attr(200, 50, 1000));
		CharacterBase bandit = OnField(201, CharacterType.Enemy, 9102, Attr(50, 100, 1000));
		List<PassiveSkillType> passives = new List<PassiveSkillType>();

		// normal damage: (max(1 % of attack, 10) + max(attack - defence, 1) x skill factor) x 0.9..1.1, a loss of health
		SkillData cut = DataManager.SkillData.GetObject(10121);      // factor 1.6
		int d = fight.GetDamageValue(hero, cut, DataManager.SkillCompData.GetObject(1012101), bandit, ref passives);
		Assert.InRange(-d, (int)((10 + 100 * 1.6f) * 0.9f), (int)((10 + 100 * 1.6f) * 1.1f) + 1);

		// defence above attack: the 10 and one point remain
		SkillData chop = DataManager.SkillData.GetObject(20111);     // factor 1
		d = fight.GetDamageValue(bandit, chop, DataManager.SkillCompData.GetObject(2011101), hero, ref passives);
		Assert.InRange(-d, 9, 13);
	}

	[Fact]
	public void HeroWithDamageAddTakesFromTheEnemyTheDamageItDeals()
	{
		Login();
		Fight();
		Dictionary<AttrType, float> attr = Attr(200, 50, 1000);
		attr[AttrType.DmgAdd_Rate] = 0.5f;
		CharacterBase hero = OnField(101, CharacterType.Role, 9301, attr);
		CharacterBase bandit = OnField(201, CharacterType.Enemy, 9302, Attr(50, 100, 1000));
		EngineHost.CreateObject("CameraManager", typeof(CameraManager));     // the battle's camera, which a blow shakes

		// a hero with +50 % damage cuts the bandit beside him: the health lost is the damage the hit counts
		hero.SkillCtrl.TriggerSkill(10121, false);
		EngineHost.RunSeconds(2f);
		Assert.True(hero.StatisticsCtrl.GetAllDamage() > 0);
		Assert.Equal(hero.StatisticsCtrl.GetAllDamage(), (int)(bandit.CharacterUnit.MaxHealth - bandit.CharacterUnit.CurHealth));
	}

	[Fact]
	public void SkillCoolsDownForItsTime()
	{
		Login();
		Fight();
		CharacterBase hero = OnField(101, CharacterType.Role, 9201, Attr(200, 50, 1000));
		SkillBtnBehaviorBase button = hero.SkillCtrl.SkillBtnBehaviors[10121];     // cool-down 5 s
		Assert.False(button.CoolDown);

		hero.SkillCtrl.TriggerSkill(10121, false);
		EngineHost.RunFrames(1);
		Assert.True(button.CoolDown);
		EngineHost.RunSeconds(4.5f);
		Assert.True(button.CoolDown);
		EngineHost.RunSeconds(1f);
		Assert.False(button.CoolDown);
	}

	[Fact]
	public void BuffRaisesAttackAndEndsAfterItsTime()
	{
		Login();
		Fight();
		CharacterBase hero = OnField(101, CharacterType.Role, 9001, Attr(200, 50, 1000));
		Assert.Equal(200, hero.CharacterUnit.Attack);

		// BuffAddAttack "time;delay;rate%": 2 s of +25 %
		hero.AddBuff(BuffType.BuffAddAttack, BuffFactory.Instance.CreateBuffParam(BuffType.BuffAddAttack, "2;0;25"), false, 1, hero);
		EngineHost.RunFrames(3);
		Assert.Equal(250, hero.CharacterUnit.Attack);

		EngineHost.RunSeconds(2.5f);
		Assert.Equal(200, hero.CharacterUnit.Attack);
		Assert.Null(hero.GetBuff(BuffType.BuffAddAttack));
	}

	[Fact]
	public void SkillsInvincibilityEndsWithTheHitsAndTheUltimateNeedsNoFight()
	{
		Login();
		Fight();
		CharacterBase hero = OnField(101, CharacterType.Role, 9401, Attr(200, 50, 1000));
		Assert.False(hero.Invincible);

		// one martial skill cutting into another turns hits off twice: hits on again, the hero is no longer invincible
		hero.SkillCtrl.CanBeHit(false);
		hero.SkillCtrl.CanBeHit(false);
		Assert.True(hero.Invincible);
		hero.SkillCtrl.CanBeHit(true);
		Assert.False(hero.Invincible);

		// the loading screen drops the fight mode (HudLoading) while the hero still lives: his ultimate's screen
		// effect, in and out, is left out
		FightManager.Instance.CurFightMode = null;
		hero.SkillCtrl.UltralSkillEffect(true);
		hero.SkillCtrl.UltralSkillEffect(false, 0f);
	}

	[Fact]
	public void ContinueRightAfterPauseLetsTheFightRunAgain()
	{
		Fight();
		// the pause screen closed by continue before it has popped in: the fight's time runs again
		HudPause pause = (HudPause)HudManager.Instance.OpenHud(HudType.HudPause);
		EngineHost.RunFrames(1);
		pause.Invoke_Close();
		EngineHost.RunFrames(10);
		Assert.Equal(1f, Time.timeScale);
	}

	// a won level sends its pass as the level does (ProxyUser.ReqPassLevel) with the rewards of a pass, answered by
	// WebServerMonitor.OnPassLevel (whether it is a first pass, with its rewards, the level decides: see the level job)
	static void PassLevel(int levelId, params LevelStarConditionType[] stars)
	{
		ProxyUser.Instance.ReqPassLevel(levelId, new List<LevelStarConditionType>(stars), Common.LevelRewardItemDatasToDict(Common.GetLevelRewardItems(levelId, false)), null);
	}

	[Fact]
	public void PassingALevelSpendsTiLiAndRecordsStars()
	{
		UserInfo before = Login();
		int tiLi = before.TiLi, silver = before.Silver;
		UserInfo user = WebServerMonitor.Instance.LoginData.UserInfo;

		// 1-1 (6 TiLi, 360 silver a pass) with three stars
		PassLevel(1, LevelStarConditionType.PassLevel, LevelStarConditionType.TimeRemind30Second, LevelStarConditionType.NotUseMedical);
		Assert.Equal(3, user.StageDic[1].StarCount);
		Assert.Equal(1, user.StageDic[1].PassCount);
		Assert.Equal(tiLi - 6, user.TiLi);
		Assert.Equal(silver + 360, user.Silver);

		// again with two stars: the three stay
		PassLevel(1, LevelStarConditionType.PassLevel, LevelStarConditionType.NotUseMedical);
		Assert.Equal(3, user.StageDic[1].StarCount);
		Assert.Equal(2, user.StageDic[1].PassCount);
		Assert.Equal(tiLi - 12, user.TiLi);
		Assert.Equal(silver + 720, user.Silver);

		// with less TiLi than the level costs the pass is refused and nothing changes
		user.TiLi = 5;
		PassLevel(1, LevelStarConditionType.PassLevel);
		Assert.Equal(2, user.StageDic[1].PassCount);
		Assert.Equal(5, user.TiLi);
		Assert.Equal(silver + 720, user.Silver);
	}
}
