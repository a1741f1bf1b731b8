/*
 * Runs a single-player level fight. Init resets the per-run flags, builds the LevelManager before
 * base.Init, builds the start-battle record from the room and calls GameStart. GameStart opens the
 * battle HUDs, places every character at the level's start position and then goes straight into
 * ReallyGameStart. During the fight, Update and each battle event (death, disappear, damage,
 * health setup, damage modifiers) go to the LevelManager. This class also adds card passive
 * skills, records the player side's damage on enemies, and handles potions and revives.
 */
using System.Collections.Generic;
using UnityEngine;
using PG;

/// <summary>
/// 单机关卡战斗模式（冒险/精英/资源关、新手关 0、侠客试玩、洞中冲刺、血魔塔、世界Boss）。
/// 玩家的出战角色来自房间数据（ProxyRoom.RoomState，由 StartMatchInfoPanel 建好），
/// 波次、刷怪、胜负交给 LevelManager；本类把战斗事件转给关卡，并处理药瓶、复活和伤害统计。
/// </summary>
public class FightModeSingleTest : FightModeBase
{
    /// <summary>
    /// Stays null until Init runs, so the forwarding methods check it and fall back to base
    /// behaviour while it is missing.
    /// </summary>
    private LevelManager _levelManager;

    // 本关是否用过药瓶（影响星级）
    public bool UseMedical;

    // 玩家一方对敌人造成的总伤害（世界 Boss 上传）
    public double RecordDamageValue;

    public LevelManager LevelManager
    {
        get { return _levelManager; }
    }

    public override ChallengeMode ChallengeType
    {
        get { return ChallengeMode.PVE; }
    }

    public override void Init()
    {
        ConnectNetwork = false;
        SelfCharacterType = CharacterType.Role;
        OtherCharsSameUserCharaType = CharacterType.Partner;
        // Both values are reset on every Init, so a new run never keeps the potion flag or damage
        // total from the last one.
        UseMedical = false;
        RecordDamageValue = 0;

        // 关卡先初始化：角色创建时要用到关卡的移动范围、血量规则和属性
        _levelManager = new LevelManager();
        _levelManager.Init(this, ConfigManager.Instance.TestLevel);

        base.Init();

        InitSOundCtrl = false;
        SetCharacterSoundActive(true);

        ProxyRoom.Instance.RecStartBattle = CreateStartBattle();
        GameStart();
    }

    // 房间里所有出战角色都上场
    private RecStartBattle CreateStartBattle()
    {
        List<int> userIds = new List<int>();
        List<int> charIds = new List<int>();
        List<int> weaponIds = new List<int>();
        List<int> skinIds = new List<int>();
        // Builds four parallel arrays with one entry per fielded character. Index j of WeaponIds
        // and SkinIds belongs to CharacterId[j].
        RoomUserInfo[] infos = ProxyRoom.Instance.RoomState.RoomUserInfos;
        for (int i = 0; i < infos.Length; i++)
        {
            // A room user with no character list puts nothing into the record.
            if (infos[i].CharacterId == null)
            {
                continue;
            }
            for (int j = 0; j < infos[i].CharacterId.Count; j++)
            {
                userIds.Add(infos[i].UserId);
                charIds.Add(infos[i].CharacterId[j]);
                // A weapon or skin list that is short or null gives 0 for that slot. For example,
                // user 7 with characters [101,102] and weapons [5] gives UserIds [7,7], CharIds
                // [101,102] and WeaponIds [5,0].
                weaponIds.Add(infos[i].WeaponIds != null && j < infos[i].WeaponIds.Count ? infos[i].WeaponIds[j] : 0);
                skinIds.Add(infos[i].SkinIds != null && j < infos[i].SkinIds.Count ? infos[i].SkinIds[j] : 0);
            }
        }
        RecStartBattle recStartBattle = new RecStartBattle();
        recStartBattle.UserIds = userIds.ToArray();
        recStartBattle.CharIds = charIds.ToArray();
        recStartBattle.WeaponIds = weaponIds.ToArray();
        recStartBattle.SkinIds = skinIds.ToArray();
        return recStartBattle;
    }

    public override void GameStart()
    {
        base.GameStart();

        // 角色登场后再开战斗界面：HudBattleTest.Init 按 CurRoleCharacterId 找主角
        HudManager.Instance.OpenHud(HudType.HudBattleTest);
        HudManager.Instance.OpenHud(HudType.HudSingle);

        // 按关卡规则摆放出战角色
        int ownCount = 0;
        // Counts the characters owned by the local user. The count only decides whether Role
        // characters get a health bar.
        for (int i = 0; i < _tempCharacters.Count; i++)
        {
            if (_tempCharacters[i] != null && _tempCharacters[i].OneCharacterData.UserId == ProxyUser.Instance.UserId)
            {
                ownCount++;
            }
        }
        for (int i = 0; i < _tempCharacters.Count; i++)
        {
            CharacterBase character = _tempCharacters[i];
            if (character == null)
            {
                continue;
            }
            CharacterType charType = character.OneCharacterData.SceneCharacterData.CharacterType;
            // The start position comes from the level by CharacterType. Only its x and y are used;
            // the transform keeps its own z, and PlanePosY and BornPos take the same x and y.
            Vector3 pos = _levelManager.GetInitPos(charType);
            character.OneCharacterData.InitPos = pos;
            character.transform.position = new Vector3(pos.x, pos.y, character.transform.position.z);
            character.PlanePosY = pos.y;
            character.BornPos = new Vector2(pos.x, pos.y);
            character.gameObject.SetActive(true);
            if (charType == CharacterType.Role)
            {
                // A Role gets the green bar only when the player fields more than one own
                // character. Every non-Role character gets the blue bar.
                if (ownCount > 1)
                {
                    character.CharacterUIController.ShowHealthBar(Common.GreenHealthColor);
                }
            }
            else
            {
                character.CharacterUIController.ShowHealthBar(Common.BlueHealthColor);
            }
        }
        // The camera follows the Role only when one exists, so a run without a Role keeps its
        // current camera target.
        if (CharacterManager.Instance.Role != null)
        {
            CameraManager.Instance.CameraFollower.Init(CharacterManager.Instance.Role, true);
        }

        Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.START_BATTLE.ToString());
        // Called at the end of GameStart, so there is no wait between placing characters and
        // starting the level.
        ReallyGameStart();
    }

    public override void ReallyGameStart()
    {
        base.ReallyGameStart();
        // The flag is set after base.ReallyGameStart and before the level starts, so the level's
        // own start already sees it set.
        IsReallyGameStart = true;
        _levelManager.ReallyGameStart();
        Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.REALLY_GAME_START.ToString());
    }

    public override void Update()
    {
        base.Update();
        if (_levelManager != null)
        {
            _levelManager.Update();
        }
    }

    public override void End()
    {
        // Base cleanup runs first, then the level mode's End, and only when a mode was created.
        base.End();
        if (_levelManager != null && _levelManager.LevelMode != null)
        {
            _levelManager.LevelMode.End();
        }
    }

    /// <summary>
    /// 创建左右两道空气墙角色（AirWallController 收到 AIR_WALL_ON_CREATED 后把它们藏起来），刷怪点需要时再竖起来。
    /// </summary>
    protected override void _CreateWallCharacters()
    {
        AirWallController airWall = Singleton<AirWallController>.Instance;
        // No walls are made when the CharacterData table has no row for the wall id, because
        // GetObject then returns null.
        if (Ex.GetObject(DataManager.CharacterData, AirWallController.DEFAULT_WALL_CHARACTER_ID) == null)
        {
            return;
        }
        airWall.LhsWallChar = CreateWallCharacter();
        airWall.RhsWallChar = CreateWallCharacter();
        // AIR_WALL_ON_CREATED is only broadcast when both walls exist.
        if (airWall.LhsWallChar == null || airWall.RhsWallChar == null)
        {
            return;
        }
        Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.AIR_WALL_ON_CREATED.ToString());
    }

    private CharacterBase CreateWallCharacter()
    {
        // Walls use CharacterType.None. GetCharacterInitAttr skips that type, so walls never get
        // royal-duel attributes. They start off screen with no owning user.
        OneCharacterData oneCharacterData = new OneCharacterData(AirWallController.DEFAULT_WALL_CHARACTER_ID, CharacterType.None);
        oneCharacterData.UserId = 0;
        oneCharacterData.ParentUserId = 0;
        oneCharacterData.CommucationType = MSG_COMMUCATION_TYPE.NODEAL;
        oneCharacterData.InitPos = Common.OUT_OF_SCREEN_POS;
        oneCharacterData.CharacterState = CharacterState.Fighting;
        return CharacterManager.Instance.CreateCharacter(oneCharacterData, false, false, null, null, false, false, 0, null, 0, 0, true, false);
    }

    /// <summary>
    /// 玩家的角色带上卡牌星级对应的被动技能（暴击、格挡至少为 0）。
    /// </summary>
    public override CharacterBase CreateCharacter(OneCharacterData oneCharacterData, bool isBoss, bool isCaveRushBoss, Dictionary<AttrType, float> attrDic, LevelCharSpawner spawner = null, bool editor = false, bool appear = true, int advanceLv = 0, Dictionary<PassiveSkillType, string> passiveSkills = null, int weaponId = 0, int skinId = 0, bool addCharacter = true, int parentCharacterId = 0, CacheResType advTag = CacheResType.None)
    {
        // Card passives are only filled in when the caller passes none and the character belongs
        // to the local user. Enemies and other users' characters keep what was passed.
        if (passiveSkills == null && oneCharacterData.UserId == ProxyUser.Instance.UserId)
        {
            passiveSkills = Common.GetPassiveSkills(oneCharacterData.SceneCharacterData.CharacterId, oneCharacterData.CardStar);
            // Makes sure the Crit and Block keys exist by adding "0|0" for each one that is
            // missing, without replacing entries from the card.
            if (!passiveSkills.ContainsKey(PassiveSkillType.Crit))
            {
                passiveSkills.Add(PassiveSkillType.Crit, "0|0");
            }
            if (!passiveSkills.ContainsKey(PassiveSkillType.Block))
            {
                passiveSkills.Add(PassiveSkillType.Block, "0|0");
            }
        }
        return base.CreateCharacter(oneCharacterData, isBoss, isCaveRushBoss, attrDic, spawner, editor, appear, advanceLv, passiveSkills, weaponId, skinId, addCharacter, parentCharacterId, advTag);
    }

    // 血魔塔的属性由关卡算
    public override Dictionary<AttrType, float> GetCharacterInitAttr(OneCharacterData oneCharacterData, bool isBoss, bool isCaveRushBoss, Dictionary<AttrType, float> attrDic)
    {
        // Royal-duel levels take attributes from LevelStyleRoyalDuel for every typed character.
        // All other levels, and None-type characters, use the base calculation.
        if (_levelManager != null && _levelManager.LevelMode != null && oneCharacterData.SceneCharacterData.CharacterType != CharacterType.None)
        {
            LevelStyleRoyalDuel royalDuel = _levelManager.LevelMode.LeveStyle as LevelStyleRoyalDuel;
            if (royalDuel != null)
            {
                return royalDuel.GetRoyalDuelAttr(oneCharacterData.UserId, oneCharacterData);
            }
        }
        return base.GetCharacterInitAttr(oneCharacterData, isBoss, isCaveRushBoss, attrDic);
    }

    #region 战斗事件转给关卡

    public override void CharacterDie(CharacterBase attackCharacter, CharacterBase dieCharacter, bool commitSuicide = false, int breakDir = 3, float breakRate = 1)
    {
        // Base death handling runs before the level hears of the death. The level is not told when
        // dieCharacter is null.
        base.CharacterDie(attackCharacter, dieCharacter, commitSuicide, breakDir, breakRate);
        if (_levelManager != null && dieCharacter != null)
        {
            _levelManager.CharacterDie(attackCharacter, dieCharacter);
        }
    }

    public override void CharacterDisappear(CharacterBase dieCharacter)
    {
        base.CharacterDisappear(dieCharacter);
        if (_levelManager != null)
        {
            _levelManager.CharacterDisappear(dieCharacter);
        }
    }

    public override void CharacterDamage(CharacterBase attackCharacter, CharacterBase dieCharacter)
    {
        base.CharacterDamage(attackCharacter, dieCharacter);
        if (_levelManager != null)
        {
            _levelManager.CharacterDamage(attackCharacter, dieCharacter);
        }
    }

    public override int DmgModify(CharacterBase atkChar, CharacterBase dmgChar, int dmgValue)
    {
        // Without a level mode, damage passes through unchanged.
        if (_levelManager == null || _levelManager.LevelMode == null)
        {
            return dmgValue;
        }
        return _levelManager.DmgModify(atkChar, dmgChar, dmgValue);
    }

    public override void SetCurHealth(CharacterBase character)
    {
        if (_levelManager != null)
        {
            _levelManager.SetCurHealth(character);
        }
        else
        {
            // With no level manager, a character simply starts at full health.
            character.CharacterUnit.CurHealth = character.CharacterUnit.MaxHealth;
        }
    }

    public override void TriggerState(CharacterBase character)
    {
        character.PassiveSkillCtrl.TriggerState();
    }

    public override int GetDamageValue(CharacterBase attackCharacter, SkillData skillData, SkillCompData compData, CharacterBase damageCharacter, ref List<PassiveSkillType> passiveSkillTypes)
    {
        // The base damage becomes a float. The attacker's attack passives adjust it first, then
        // the target's be-attack passives, and the result is cut to int.
        float value = base.GetDamageValue(attackCharacter, skillData, compData, damageCharacter, ref passiveSkillTypes);
        _tempPassiveSkillType.Clear();
        attackCharacter.PassiveSkillCtrl.TriggerAttack(ref value, ref _tempPassiveSkillType, damageCharacter);
        if (damageCharacter != null)
        {
            damageCharacter.PassiveSkillCtrl.TriggerBeAttack(ref value, ref _tempPassiveSkillType, attackCharacter);
        }
        // The list handed back is the shared _tempPassiveSkillType, which is cleared at the start
        // of the next call.
        passiveSkillTypes = _tempPassiveSkillType;
        return (int)value;
    }

    /// <summary>
    /// 记下玩家一方（含召唤物）打在敌人身上的伤害。
    /// </summary>
    public override void RecordDamage(CharacterBase attackCha, CharacterBase defenseCha, long damage)
    {
        // Only negative values count as damage, and they are added as a positive total. For
        // example, damage -120 adds 120, while heals (0 or more) are ignored.
        if (attackCha == null || defenseCha == null || damage >= 0)
        {
            return;
        }
        // The attacker is matched by ParentUserId rather than UserId.
        if (attackCha.OneCharacterData.ParentUserId != ProxyUser.Instance.UserId)
        {
            return;
        }
        // Hits on anything other than an Enemy are not recorded.
        if (defenseCha.OneCharacterData.SceneCharacterData.CharacterType != CharacterType.Enemy)
        {
            return;
        }
        RecordDamageValue += -damage;
        Broadcast.BroadcastMsg.Instance.Broadcast<double>(MSG_HUD.UPDATE_RECORDDAMAGEVALUE.ToString(), RecordDamageValue);
    }

    #endregion

    #region 药瓶、复活

    /// <summary>
    /// 使用药瓶：角色回满血，本关记为用过药瓶。
    /// </summary>
    public void TriggerMedical(CharacterBase character)
    {
        // A null or Dying character cannot use a potion, and then the potion flag stays unset.
        if (character == null || character.OneCharacterData.CharacterState == CharacterState.Dying)
        {
            return;
        }
        UseMedical = true;
        // Heals by the missing amount. For example, with a max of 1000 and 350 current,
        // UpdateHealth gets 1000 and 650.
        long addHealth = character.CharacterUnit.MaxHealth - character.CharacterUnit.CurHealth;
        character.UpdateHealth(character.CharacterUnit.MaxHealth, addHealth);
    }

    /// <summary>
    /// 复活：死去的出战角色原地复活，关卡时间延长，战斗继续。
    /// </summary>
    public override void Realive()
    {
        bool revived = false;
        for (int i = 0; i < FightChars.Count; i++)
        {
            // Characters are looked up under the local user's id, so only the player's fielded
            // characters can revive, and only those in the Dying state.
            CharacterBase character = CharacterManager.Instance.GetCharacter(ProxyUser.Instance.UserId, FightChars[i]);
            if (character != null && character.OneCharacterData.CharacterState == CharacterState.Dying)
            {
                character.Realive(true);
                revived = true;
            }
        }
        // The level mode only hears of a revive when at least one character came back, but the
        // fight is set back to Running either way.
        if (revived && _levelManager != null && _levelManager.LevelMode != null)
        {
            _levelManager.LevelMode.OnUserCharacterRealive();
        }
        SetFightRunningType(FightRunningType.Running, true);
        base.Realive();
    }

    #endregion
}
