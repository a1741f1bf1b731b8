/*
 * Runs a local three-versus-three player fight between the two room users, each fielding three
 * characters. Init builds the arena and camera range, marks every room user ready and, two seconds
 * later, broadcasts a start-battle message built from the room data. GameStart then places the six
 * characters, and Update calls ReallyGameStart once the ready countdown has passed, which shows
 * health bars. CharacterDie watches for a user whose characters are all dying, slows time, and
 * reports the winner and loser after a short timer. Other hooks scale attack and health from
 * adversary points and derive starting attributes from team fighting capacity.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public partial class FightMode3vs3 : FightModeBase
{
	private float _attackRate;
	/// <summary>
	/// Winner and loser found by CharacterDie, kept here so CharacterDieDelay can report them when
	/// its timer fires.
	/// </summary>
	private int _winUserId;
	private int _loseUserId;

	/// <summary>
	/// Holds the running damage as a float so both passive-skill triggers in GetDamageValue can
	/// adjust it by reference; it is shared across calls.
	/// </summary>
	private float _tempValue;
	#region dealing

	public FightMode3vs3()
	{
	}

	public override ChallengeMode ChallengeType { get { return ChallengeMode.PVP; } }

	/// <summary>
	/// Mode fields are set before base.Init() runs, and the rest of the scene set-up comes after
	/// it.
	/// </summary>
	public override void Init()
	{
		this.ConnectNetwork = false;

		this.SelfCharacterType = CharacterType.Partner;

		this._sceneStreetId = 1602;
		this._defaultScaleFactor = 0.35f;
		this._defaultAI = 23;

		ShowDamage_Num = true;
		ShowDamage_SpriteFont = true;
		ShowDamageSpriteFontScale = 0.4f;

		base.Init();

		EdgeMoveOffset = 0.5f;

		CameraManager.Instance.SetOrthographicSize(3.25f);

		Street street = StreetControl.Instance.CreateStreet(false, _sceneStreetId, false);

		street.transform.localPosition = new Vector3(7.45f, 0f, 0f);
		street.transform.localScale = new Vector3(1.6f, 1.6f, 1f);
		// Orthographic size is half the view height, so multiplying by the aspect ratio gives half
		// the visible width. At 3.25 and 1920x1080 that is about 5.78, so the X move range becomes
		// roughly 3.22 to 14.78 around the centre at 9.
		var dis = CameraManager.Instance.Camera.orthographicSize * ((float)Screen.width / Screen.height);
		SceneManager.Instance.SetMoveRange(new Vector2(9f - dis, 9f + dis), Common.GetMapRangeY(_sceneStreetId), true);

		CameraManager.Instance.CameraFollower.transform.localPosition = new Vector3(8.75f, 0f, 0f);

		ForceLimitPosition = true;

		NotNeedDisappear = true;

		// Users are marked ready at once, and the start-battle message follows two seconds later.
		ChangeCharReady();
		GameRunningData.Instance.Timer(2f, ChangeStartBattle, false);
		InitSOundCtrl = false;
		SetCharacterSoundActive(true);
	}

	void ChangeCharReady()
	{
		for (int i = 0; i < ProxyRoom.Instance.RoomState.RoomUserInfos.Length; i++)
		{
			ProxyRoom.Instance.RoomState.RoomUserInfos[i].UserState = RoomUserState.Ready;
		}
	}

	/// <summary>
	/// Needs at least two room users, each with at least three character, weapon and skin ids, or
	/// the indexing throws. Slots 0 to 2 belong to user 0 and slots 3 to 5 to user 1, so every
	/// array is parallel by slot.
	/// </summary>
	void ChangeStartBattle()
	{
		RecStartBattle recStartBattle = new RecStartBattle();

		recStartBattle.CharIds = new int[6];
		recStartBattle.CharIds[0] = ProxyRoom.Instance.RoomState.RoomUserInfos[0].CharacterId[0];
		recStartBattle.CharIds[1] = ProxyRoom.Instance.RoomState.RoomUserInfos[0].CharacterId[1];
		recStartBattle.CharIds[2] = ProxyRoom.Instance.RoomState.RoomUserInfos[0].CharacterId[2];
		recStartBattle.CharIds[3] = ProxyRoom.Instance.RoomState.RoomUserInfos[1].CharacterId[0];
		recStartBattle.CharIds[4] = ProxyRoom.Instance.RoomState.RoomUserInfos[1].CharacterId[1];
		recStartBattle.CharIds[5] = ProxyRoom.Instance.RoomState.RoomUserInfos[1].CharacterId[2];

		// Each user id is repeated three times so that UserIds[i] names the owner of CharIds[i].
		recStartBattle.UserIds = new int[]{ProxyRoom.Instance.RoomState.RoomUserInfos[0].UserId,
			ProxyRoom.Instance.RoomState.RoomUserInfos[0].UserId,
			ProxyRoom.Instance.RoomState.RoomUserInfos[0].UserId,
			ProxyRoom.Instance.RoomState.RoomUserInfos[1].UserId,
			ProxyRoom.Instance.RoomState.RoomUserInfos[1].UserId,
			ProxyRoom.Instance.RoomState.RoomUserInfos[1].UserId};

		recStartBattle.WeaponIds = new int[6];
		recStartBattle.WeaponIds[0] = ProxyRoom.Instance.RoomState.RoomUserInfos[0].WeaponIds[0];
		recStartBattle.WeaponIds[1] = ProxyRoom.Instance.RoomState.RoomUserInfos[0].WeaponIds[1];
		recStartBattle.WeaponIds[2] = ProxyRoom.Instance.RoomState.RoomUserInfos[0].WeaponIds[2];
		recStartBattle.WeaponIds[3] = ProxyRoom.Instance.RoomState.RoomUserInfos[1].WeaponIds[0];
		recStartBattle.WeaponIds[4] = ProxyRoom.Instance.RoomState.RoomUserInfos[1].WeaponIds[1];
		recStartBattle.WeaponIds[5] = ProxyRoom.Instance.RoomState.RoomUserInfos[1].WeaponIds[2];

		recStartBattle.SkinIds = new int[6];
		recStartBattle.SkinIds[0] = ProxyRoom.Instance.RoomState.RoomUserInfos[0].SkinIds[0];
		recStartBattle.SkinIds[1] = ProxyRoom.Instance.RoomState.RoomUserInfos[0].SkinIds[1];
		recStartBattle.SkinIds[2] = ProxyRoom.Instance.RoomState.RoomUserInfos[0].SkinIds[2];
		recStartBattle.SkinIds[3] = ProxyRoom.Instance.RoomState.RoomUserInfos[1].SkinIds[0];
		recStartBattle.SkinIds[4] = ProxyRoom.Instance.RoomState.RoomUserInfos[1].SkinIds[1];
		recStartBattle.SkinIds[5] = ProxyRoom.Instance.RoomState.RoomUserInfos[1].SkinIds[2];

		Broadcast.BroadcastMsg.Instance.Broadcast<MsgBase>(MSG_TYPE.REC_START_BATTLE.ToString(), recStartBattle);
	}

	public override void GameStart()
	{
		base.GameStart();

		HudManager.Instance.CloseHud(HudType.HudMatchInfo);
		HudManager.Instance.OpenHud(HudType.Hud3vs3);

		Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.START_BATTLE_COUNT_DOWN.ToString());
		Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.START_BATTLE.ToString());

		#region void

		// A second street is created here, with the first argument true and an X position of 7.0
		// rather than the 7.45 used in Init.
		Street street = StreetControl.Instance.CreateStreet(true, _sceneStreetId, false);

		street.transform.localPosition = new Vector3(7.0f, 0f, 0f);
		street.transform.localScale = new Vector3(1.6f, 1.6f, 1f);

		int[] userId = ProxyRoom.Instance.RecStartBattle.UserIds;
		int[] characterId = ProxyRoom.Instance.RecStartBattle.CharIds;

		List<int> userIdList = new List<int>();
		for (int i = 0; i < userId.Length; i++)
		{
			if (!userIdList.Contains(userId[i]))
			{
				userIdList.Add(userId[i]);
			}
		}

		for (int i = 0; i < userId.Length; i++)
		{
			// Each character is looked up by the (user id, character id) pair at the same slot of
			// the parallel arrays.
			CharacterBase character = CharacterManager.Instance.GetCharacter(userId[i], characterId[i]);

			Vector3 position = new Vector3(0f, 0f, 0f);
			// Slots 0 to 2 step from X 6 down to 4 and Y from -0.1 down to -1.5 on the left. Slots
			// 3 to 5 mirror them at X 11.7 to 13.7 on the right.
			if (i == 0)
			{
				position = new Vector3(6.0f, -0.1f, 0f);
			}
			else if (i == 1)
			{
				position = new Vector3(5.0f, -0.8f, 0f);
			}
			else if (i == 2)
			{
				position = new Vector3(4.0f, -1.5f, 0f);
			}
			else if (i == 3)
			{
				position = new Vector3(11.7f, -0.1f, 0f);
			}
			else if (i == 4)
			{
				position = new Vector3(12.7f, -0.8f, 0f);
			}
			else if (i == 5)
			{
				position = new Vector3(13.7f, -1.5f, 0f);
			}

			// Only X and Y change; the character keeps its own Z.
			character.transform.position = new Vector3(position.x, position.y, character.transform.position.z);

			// Left-side slots face unflipped and right-side slots are flipped, so the two teams
			// face each other.
			if (i < 3)
			{
				character.SetCharacterFlipped(false);
			}
			else
			{
				character.SetCharacterFlipped(true);
			}
			// Every character gets the same AI id from static data, and ResetStateAI is called
			// right after so the AI state is rebuilt with it.
			character.OneCharacterData.SceneCharacterData.AIId = (int)Common.GetStaticData(StaticDataEnum.INTEGRAL_AI);
			character.CharAICtrl.ResetStateAI();
			character.Appear(true);
		}

		#endregion
	}

	public override void ReallyGameStart()
	{
		base.ReallyGameStart();

		int[] userId = ProxyRoom.Instance.RecStartBattle.UserIds;
		int[] characterId = ProxyRoom.Instance.RecStartBattle.CharIds;

		for (int i = 0; i < userId.Length; i++)
		{
			CharacterBase character = CharacterManager.Instance.GetCharacter(userId[i], characterId[i]);

			// Characters of type Enemy get a red health bar; every other type gets a blue one.
			if (character.OneCharacterData.SceneCharacterData.CharacterType == CharacterType.Enemy)
			{
				character.CharacterUIController.ShowHealthBar(Common.RedHealthColor);
			}
			else
			{
				character.CharacterUIController.ShowHealthBar(Common.BlueHealthColor);
			}

			character.BaTiBrokerCtrl.CreateBaTi();
		}

		Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.REALLY_GAME_START.ToString());
	}

	public override void Update()
	{
		base.Update();

		// IsReallyGameStart is set right after the call, so ReallyGameStart runs only once after
		// Timing reaches the ready countdown.
		if (!IsReallyGameStart && IsGameStart && Timing >= FightModeBase.ReadyCountDownTime)
		{
			ReallyGameStart();
			IsReallyGameStart = true;
		}
	}

	/// <summary>
	/// Every character not owned by the local user goes through UpdateHealth with zero values. Any
	/// whose CurHealth is then zero or less is passed to CharacterDie. The local user is reported
	/// as winner and the last other user id seen as loser.
	/// </summary>
	public void TimeOutTest()
	{
		int winId = 0, lostId = 0;

		int[] userId = ProxyRoom.Instance.RecStartBattle.UserIds;
		int[] characterId = ProxyRoom.Instance.RecStartBattle.CharIds;

		for (int i = 0; i < userId.Length; i++)
		{
			CharacterBase character = CharacterManager.Instance.GetCharacter(userId[i], characterId[i]);
			if (userId[i] != ProxyUser.Instance.UserId)
			{
				character.UpdateHealth(0, 0, null, false, (int)DamageType.直接伤害, 1.0f);
				if (character.CharacterUnit.CurHealth <= 0)
				{
					FightManager.Instance.CurFightMode.CharacterDie(null, character);
				}
				lostId = userId[i];
			}
			else
			{
				winId = userId[i];
			}
		}
		ProxyRoom.Instance.ReqJiFenShaiResult(winId, lostId, false, 0);
	}

	public void OverrrrTest()
	{
		// Loads the scene named Level through the loading HUD.
		HudLoading.Instance.ApplicationLoadLevel(SceneName.Level);
	}

	/// <summary>
	/// The base handling always runs first, even when the checks below return early.
	/// </summary>
	public override void CharacterDie(CharacterBase attackCharacter, CharacterBase dieCharacter, bool commitSuicide = false, int breakDir = 3, float breakRate = 1f)
	{
		base.CharacterDie(attackCharacter, dieCharacter, commitSuicide, breakDir, breakRate);

		if (attackCharacter == dieCharacter) 
		{
			// Meet suicide, kill self
			return;
		}

		if (!dieCharacter.CanAddCharacter)
		{
			return;
		}

		int[] userId = ProxyRoom.Instance.RecStartBattle.UserIds;
		int[] characterId = ProxyRoom.Instance.RecStartBattle.CharIds;

		// A loseUserId of 0 means no loser has been found yet, so a user whose id is 0 could never
		// be reported as losing.
		int loseUserId = 0;
		List<int> userIdList = new List<int>();
		// Distinct user ids in order of first appearance. For UserIds {7,7,7,9,9,9} this gives
		// {7,9}.
		for (int i = 0; i < userId.Length; i++)
		{
			if (!userIdList.Contains(userId[i]))
			{
				userIdList.Add(userId[i]);
			}
		}

		// The first user whose characters are all in the Dying state becomes the loser. If user
		// 9's three characters are dying but one of user 7's is not, loseUserId is 9.
		for (int i = 0; i < userIdList.Count; i++) 
		{
			bool isAllDie = true;
			for (int j = 0; j < userId.Length; j++) 
			{
				if (userId[j] == userIdList[i])
				{
					CharacterBase tempC = CharacterManager.Instance.GetCharacter(userId[j], characterId[j]);
					if (tempC.OneCharacterData.CharacterState != CharacterState.Dying)
					{
						isAllDie = false;
						break;
					}
				}
			}

			if (isAllDie)
			{
				loseUserId = userIdList[i];
				break;
			}
		}

		if (loseUserId != 0)
		{
			// Time is slowed to 0.3 while the timer runs, and CharacterDieDelay sets it back to 1
			// before sending the result.
			GameRunningData.Instance.Timer(0.5f, CharacterDieDelay, false);
			Time.timeScale = 0.3f;
			_loseUserId = loseUserId;

			// With no attacker data, the winner is the first user id in the slot order that
			// differs from the loser. In the example above that is 7.
			if (attackCharacter == null || attackCharacter.OneCharacterData == null)
			{
				for (int i = 0; i < userId.Length; i++)
				{
					if (_loseUserId != userId[i])
					{
						_winUserId = userId[i];
						break;
					}
				}
			}
			else
			{
				_winUserId = attackCharacter.OneCharacterData.UserId;
			}
		}
	}

	void CharacterDieDelay()
	{
		Time.timeScale = 1f;
		ProxyRoom.Instance.ReqJiFenShaiResult(_winUserId, _loseUserId, false, 0);
	}

	#endregion

	public override void LoadRoomResources()
	{
		base.LoadRoomResources();

		// Each effect is borrowed from the pool and returned at once, so it passes through the
		// pool's loading path while the room loads.
		string[] abPathStrings = new string[]{
			"EF_Anim_ChuXian",
			"Smoke",
			"EF_Buff_WuDi",
			"EF_Anim_XiaoShi",
			"PoDun",
			"HuiDun"
		};

		for (int i = 0, iMax = abPathStrings.Length; i < iMax; i++)
		{
			string path = AssetBundleManager.Convert2AssetBundlePath(abPathStrings[i], ResourceType.Fx);
			GameObject go = Singleton<PoolManager>.Instance.BorrowResource(path, 0, CacheResType.None);
			Singleton<PoolManager>.Instance.ReturnResource(path, go);
		}
	}

	#region dispose


	public override CacheResType CacheResType
	{
		get { return CacheResType.WuLinDaHui; }
	}

	public override void GameOver()
	{
		base.GameOver();
	}

	public override void End()
	{
		base.End();
	}

	/// <summary>
	/// Returns the range as given, since x and width are copied from the same rectangle.
	/// </summary>
	public override Rect GetReallyMoveRange(Rect moveRange)
	{
		Rect rect = moveRange;
		rect.x = moveRange.xMin;
		rect.width = moveRange.width;
		return rect;
	}

	public override void OnGetUp(CharacterBase character)
	{
		base.OnGetUp(character);

		if (character == null)
		{
			return;
		}

		// Getting up grants 1.3 seconds of invincibility with no delay.
		BuffInvincibleParam buffInvincibleParam = new BuffInvincibleParam();
		buffInvincibleParam.DelayTime = 0f;
		buffInvincibleParam.BuffTime = 1.3f;

		// Add buff invincible
		if (character.OneCharacterData.CommucationType == MSG_COMMUCATION_TYPE.SEND)
		{
			ReqAddBuff msg = new ReqAddBuff();
			msg.UserId = new int[] { character.OneCharacterData.UserId };
			msg.CharacterId = new int[] { character.CharacterData.Id };
			msg.BuffType = (int)BuffType.BuffInvincible;
			msg.BuffParam = buffInvincibleParam.ToString();
			msg.SendMessage();
		}
		else if (character.OneCharacterData.CommucationType == MSG_COMMUCATION_TYPE.SINGLE)
		{
			character.AddBuff(BuffType.BuffInvincible, buffInvincibleParam, character, 1);
		}
	}

	public override int GetDamageValue(CharacterBase attackCharacter, SkillData skillData, SkillCompData compData, CharacterBase damageCharacter, ref List<PassiveSkillType> passiveSkillTypes)
	{
		// The base damage is passed first through the attacker's attack triggers, then through the
		// defender's be-attacked triggers, and is then truncated to int.
		_tempValue = base.GetDamageValue(attackCharacter, skillData, compData, damageCharacter, ref passiveSkillTypes);
		_tempPassiveSkillType.Clear();
		attackCharacter.PassiveSkillCtrl.TriggerAttack(ref _tempValue, ref _tempPassiveSkillType, damageCharacter);
		damageCharacter.PassiveSkillCtrl.TriggerBeAttack(ref _tempValue, ref _tempPassiveSkillType, attackCharacter);
		// The caller gets the shared list itself, which the next call clears.
		passiveSkillTypes = _tempPassiveSkillType;

		return (int)_tempValue;
	}

	public float GetAttackRate()
	{
		// Returns a neutral rate of 1 when there is no adversary data or when the config turns the
		// rate off.
		if (ProxyRoom.Instance.JiFenShaiAdversaryData == null)
		{ 
			return 1.0f;
		}

		if (ConfigManager.Instance.Cancle3vs3AttackRate)
		{
			return 1f;
		}

		// X of the returned point is read as added points and Y as reduced points, and both are
		// truncated to int.
		Vector2 point = Common.GetCPPoints(ProxyRoom.Instance.JiFenShaiAdversaryData);

		int addPoints = (int)point.x;
		int reducePoints = (int)point.y;

		float rate = DataManager.GetJiFenShaiAttackRate(addPoints, reducePoints);

		return rate;
	}
	#endregion

	/// <summary>
	/// Only the local user's characters are scaled. For example, an input of 10000 with a rate of
	/// 1.2 gives 12000, and other users keep their input value.
	/// </summary>
	public override long GetReallyMaxHealth(CharacterBase character, long inputHealth)
	{
		long result = inputHealth;

		Vector2 point = Common.GetCPPoints(ProxyRoom.Instance.JiFenShaiAdversaryData);

		int addPoints = (int)point.x;
		int reducePoints = (int)point.y;

		float rate = 1f;
		if (!ConfigManager.Instance.Cancle3vs3HealthRate)
		{
			rate = DataManager.GetJiFenShaiHealthRate(addPoints, reducePoints);
		}

		if (character.OneCharacterData.UserId == ProxyUser.Instance.UserId)
		{
			// The product is truncated through int, so values beyond the int range do not survive.
			result = (int)(result * rate);
		}
		else
		{

		}

		return result;
	}

	public override int GetReallyAttack(CharacterBase character, int inputAttack)
	{
		int result = inputAttack;

		// As with max health, only the local user's characters have their attack scaled by
		// GetAttackRate.
		if (character.OneCharacterData.UserId == ProxyUser.Instance.UserId)
		{
			float rate = GetAttackRate();
			result = (int)(result * rate);
		}
		else
		{

		}
		return result;
	}

	/// <summary>
	/// Shock-wave and radial-blur effects do nothing in this mode.
	/// </summary>
	public override void OnShockWave(string offset, CharacterBase character)
	{
	}

	public override void OnBlurRadial(string offset, CharacterBase character)
	{
	}

	/// <summary>
	/// Only the character's passive-skill state trigger runs.
	/// </summary>
	public override void TriggerState(CharacterBase character)
	{
		character.PassiveSkillCtrl.TriggerState();
	}

	public override CharacterBase CreateCharacter(OneCharacterData oneCharacterData, bool isBoss, bool isCaveRushBoss, Dictionary<AttrType, float> attrDic, LevelCharSpawner spawner = null, bool editor = false, bool appear = true, int advanceLv = 0, Dictionary<PassiveSkillType, string> passiveSkills = null, int weaponId = 0, int skinId = 0, bool addCharacter = true, int parentCharacterId = 0, CacheResType advTag = CacheResType.None)
	{
		// Any passiveSkills passed in are replaced by the set looked up from the character id and
		// card star. Crit and Block are then added as "0|0" if they are absent, so both keys are
		// always present.
		passiveSkills = Common.GetPassiveSkills(oneCharacterData.SceneCharacterData.CharacterId, oneCharacterData.CardStar);

		if (!passiveSkills.ContainsKey(PassiveSkillType.Crit))
		{
			passiveSkills.Add(PassiveSkillType.Crit, "0|0");
		}

		if (!passiveSkills.ContainsKey(PassiveSkillType.Block))
		{
			passiveSkills.Add(PassiveSkillType.Block, "0|0");
		}

		return CharacterManager.Instance.CreateCharacter(oneCharacterData, isBoss, isCaveRushBoss, attrDic, spawner, editor, appear, advanceLv, passiveSkills, weaponId, skinId, false, addCharacter, parentCharacterId, advTag);
	}

	/// <summary>
	/// Hit feeling applies only to Role and Partner characters.
	/// </summary>
	public override void TriggerHitFeeling(CharacterBase character, float duration)
	{
		if (character.CharacterType == CharacterType.Role || character.CharacterType == CharacterType.Partner)
		{
			character.HitFeelingCtrl.Trigger(duration);
		}
	}

	public override void SetCurHealth(CharacterBase character)
	{
		// Characters start with health set to their maximum.
		character.CharacterUnit.CurHealth = character.CharacterUnit.MaxHealth;
	}

	/// <summary>
	/// Touching the plane never makes a character invincible in this mode.
	/// </summary>
	public override bool TouchPlaneToInvincible(CharacterBase character)
	{
		return false;
	}

	public override Dictionary<AttrType, float> GetCharacterInitAttr(OneCharacterData oneCharacterData, bool isBoss, bool isCaveRushBoss, Dictionary<AttrType, float> attrDic)
	{
		int Attack = 0;
		int Defence = 0;
		int Health = 0;

		if (attrDic != null)
		{
			Attack = (int)Singleton<ProxyAttr>.Instance.GetAttrValueByType(attrDic, AttrType.Attack);
			Defence = (int)Singleton<ProxyAttr>.Instance.GetAttrValueByType(attrDic, AttrType.Defence);
			Health = (int)Singleton<ProxyAttr>.Instance.GetAttrValueByType(attrDic, AttrType.Health);
		}

		if (oneCharacterData.UserId == ProxyUser.Instance.UserId)
		{
			// The test override from config applies only when both its X (attack) and Z (health)
			// are positive; Y (defence) may be zero.
			if (ConfigManager.Instance.Test3vs3MyTeamLANSALIX.x > 0 && ConfigManager.Instance.Test3vs3MyTeamLANSALIX.z > 0)
			{
				Attack = (int)ConfigManager.Instance.Test3vs3MyTeamLANSALIX.x;
				Defence = (int)ConfigManager.Instance.Test3vs3MyTeamLANSALIX.y;
				Health = (int)ConfigManager.Instance.Test3vs3MyTeamLANSALIX.z;
			}
			else
			{
				UserInfo userInfo = ProxyUser.Instance.RecLogin.UserInfo;
				UserIntegralData userIntegralData = ProxyUser.Instance.RecGetUserIntegralData.info;
				int myZDL = Common.CalculateTeamFightingCapacity(userInfo.Attack, userInfo.Defence, userInfo.Health, userIntegralData.Card1, userIntegralData.Card2, userIntegralData.Card3);
				// Attack is capacity/16 × 3.3 and defence is capacity/16, each times a
				// per-character ratio. Health weights the own capacity 1.5 and the opponent's 0.5,
				// then /16 × 11.7. With myZDL 16000, OpponentZDL 8000 and all ratios 1, this gives
				// attack 3300, defence 1000 and health 20475.
				Attack = (int)(myZDL / 16f * 3.3f * DataManager.CharacterData.GetObject(oneCharacterData.SceneCharacterData.CharacterId).JiFenSaiRadioAttack);
				Defence = (int)(myZDL / 16f * 1f * DataManager.CharacterData.GetObject(oneCharacterData.SceneCharacterData.CharacterId).JiFenSaiRadioDefence);
				Health = (int)(((myZDL * 1.5f) + (GameRunningData.Instance.OpponentZDL * 0.5f)) / 16f * 11.7f * DataManager.CharacterData.GetObject(oneCharacterData.SceneCharacterData.CharacterId).JiFenSaiRadioHealth);
			}
		}
		else
		{
			UserInfo userInfo = ProxyUser.Instance.RecLogin.UserInfo;
			UserIntegralData userIntegralData = ProxyUser.Instance.RecGetUserIntegralData.info;
			int myZDL = Common.CalculateTeamFightingCapacity(userInfo.Attack, userInfo.Defence, userInfo.Health, userIntegralData.Card1, userIntegralData.Card2, userIntegralData.Card3);
			// Opponent characters use OpponentZDL, and the health weights swap to 0.5 own and 1.5
			// opponent. With the same numbers this gives attack 1650, defence 500 and health
			// 14625.
			Attack = (int)((GameRunningData.Instance.OpponentZDL) / 16f * 3.3f * DataManager.CharacterData.GetObject(oneCharacterData.SceneCharacterData.CharacterId).JiFenSaiRadioAttack);
			Defence = (int)(GameRunningData.Instance.OpponentZDL / 16f * 1f * DataManager.CharacterData.GetObject(oneCharacterData.SceneCharacterData.CharacterId).JiFenSaiRadioDefence);
			Health = (int)(((myZDL * 0.5f) + (GameRunningData.Instance.OpponentZDL * 1.5f)) / 16f * 11.7f * DataManager.CharacterData.GetObject(oneCharacterData.SceneCharacterData.CharacterId).JiFenSaiRadioHealth);
		}
		return Singleton<ProxyAttr>.Instance.CreateAttrDic(Attack, Defence, Health);
	}
}
