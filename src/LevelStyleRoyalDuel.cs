/*
 * Runs a Royal Duel level. It sets enemy buffs, the player's combat power and the difficulty
 * scaling when the level starts, then scales damage and starting health during the fight and
 * reports results to ProxyRoyalDuel. Init must run first, because it fills the static RoyalDuelZDL
 * and RoyalDuelAttrDic that GetRoyalDuelAttr and DmgModify read. When a round is ready to end,
 * OnLevelReadyOver records the fielded heroes and saves enemy health percentages. It then either
 * exits or opens a member-swap HUD, whose confirm path rebuilds the room roster and respawns the
 * team one frame later.
 */
using DG.Tweening;
using Newtonsoft.Json;
using PG;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LevelStyleRoyalDuel : LevelStyleBase
{
    /// <summary>
    /// Set in Init to 1 minus the current group's difficulty factor, and applied as the last
    /// multiplier to every DmgModify result; a group factor of 0.2 leaves 0.8 here.
    /// </summary>
    private float m_CurRoyalDuelDifficultyFactor = 1f;          // 血魔难度系数

    /// <summary>
    /// Taken from the current group's BattlePalaceLevel in Init; DmgModify compares
    /// ProxyAttr.RoyalDuelLevel against this value and against half of it to pick a damage tier.
    /// </summary>
    private int m_LevelRoyalDuelLevel = 1;      // 关卡血魔塔等级限制
    /// <summary>
    /// Counts GetInitPos calls for non-role characters so that each partner gets a different spawn
    /// point; Init resets it to zero.
    /// </summary>
    private int m_initTimes;

    /// <summary>
    /// Rebuilt on every JudgeCondition call from the saved BattleXiake ids before they are merged
    /// into CurBattleDieCharacters.
    /// </summary>
    private List<int> _dieChars;

    /// <summary>
    /// Grows across JudgeCondition calls without duplicates and is never cleared here; it is sent
    /// with ReqRoyalDuelBattleLose and copied into fightParam as DieXieKes.
    /// </summary>
    public List<int> CurBattleDieCharacters = new List<int>();

    /// <summary>
    /// Static, so it is shared by every instance; Init computes it, and the player branch of
    /// GetRoyalDuelAttr and the damage factor in DmgModify both read it.
    /// </summary>
    public static int RoyalDuelZDL = 0;                         // 当前血魔塔的战力
    public static Dictionary<AttrType, float> RoyalDuelAttrDic;

    Vector3 m_initPos = new Vector3(-0.5f, -0.5f, 0);
    Vector3 m_initPosOffset = new Vector3(0.2f, 0.7f, 0);

    /// <summary>
    /// Filled by ReqPassLevel from GetFightResultParam just before the layer-pass request, so it
    /// holds the last computed result.
    /// </summary>
    public RoyalDuelFightParam fightParam;      //由标准战斗进行数据传递

    public LevelStyleRoyalDuel()
    {

    }

    public override void Init(LevelModeBase levelMode)
    {
        // The base setup runs first, and then the spawner data that the level's enemies use is
        // rewritten with the group's buff settings.
        base.Init(levelMode);
        _handleBuff();
        m_initTimes = 0;
        // 血魔塔副本中静态数据也要按照血魔塔相关逻辑计算（攻击，防御，血量）
        ProxyAttr.Instance.UpdateRoyalDuleBattleLevel();
        // The totals are computed only after UpdateRoyalDuleBattleLevel has run; the same
        // dictionary is later read by GetRoyalDuelAttr for the player's crit, block and rate
        // values.
        RoyalDuelAttrDic = ProxyAttr.Instance.CalculateTotalAttr(ProxyUser.Instance.UserId, TotalAttrType.RoyalDuel);
        // 战力计算
        Vector3 totalMeasurements = ProxyAttr.Instance.ParseToMeasurements(RoyalDuelAttrDic);
        // The x, y and z of the measurement vector become the three arguments of the combat-power
        // formula, truncated to int first, so fractional parts are dropped before the calculation.
        RoyalDuelZDL = (int)Common.CalculateFightingCapacity((int)totalMeasurements.x, (int)totalMeasurements.y, (int)totalMeasurements.z);
        float toDurDiffCilty = ProxyRoyalDuel.Instance.GetRoyalDuelDifficultyFactor(ProxyRoyalDuel.Instance.CurFightGroupInfo.Diffcilty);
        // A larger difficulty factor lowers this multiplier. For example, 0.25 from the table
        // gives 0.75, so DmgModify returns three quarters of its tiered damage.
        m_CurRoyalDuelDifficultyFactor = 1.0f - toDurDiffCilty;

        ProxyRoyalDuel.Instance.IsOpenning = false;
        m_LevelRoyalDuelLevel = ProxyRoyalDuel.Instance.CurFightGroupInfo.BattlePalaceLevel;
    }

    /// <summary>
    /// Writes the buff type, buff parameter and the HaveBaTiBroker flag of the group that matches
    /// the current difficulty onto the spawner entry of each enemy in the group. The entries are
    /// objects returned from DataManager, so the change stays on them after this level ends.
    /// </summary>
    private void _handleBuff()
    {
        RoyalDuelGroupInfo curGroupInfo = ProxyRoyalDuel.Instance.CurFightGroupInfo;
        RoyalDuelGroupData royalDuelGroupData = GetRoyalDuelGroupDataByDiff(curGroupInfo.Diffcilty);
        for(int i = 0; i < curGroupInfo.EnemysInfo.Count; i++)
        {
            Ex.GetObject(DataManager.CharacterSpawnerData, curGroupInfo.EnemysInfo[i].CharacterSpawnerID).BuffType1 = royalDuelGroupData.BuffType1;
            Ex.GetObject(DataManager.CharacterSpawnerData, curGroupInfo.EnemysInfo[i].CharacterSpawnerID).BuffParam1 = royalDuelGroupData.BuffParam1;
            Ex.GetObject(DataManager.CharacterSpawnerData, curGroupInfo.EnemysInfo[i].CharacterSpawnerID).HaveBaTiBroker = royalDuelGroupData.HaveBaTiBroker;
        }
    }

    /// <summary>
    /// Looks up the current layer's record and returns the group id for Easy, Normal or Difficult;
    /// None, or any other value, leaves the result null.
    /// </summary>
    private RoyalDuelGroupData GetRoyalDuelGroupDataByDiff(RoyalDuelStageDiffculty diff)
    {
        RoyalDuelLayerData layerData = Ex.GetObject(DataManager.RoyalDuelLayerData, ProxyRoyalDuel.Instance.LocalRoyalDuelSaveInfo.CurrentLayer);
        RoyalDuelGroupData groupData = null;

        switch (diff)
        {
            case RoyalDuelStageDiffculty.None:
                break;
            case RoyalDuelStageDiffculty.Easy:
                groupData = Ex.GetObject(DataManager.RoyalDuelGroupData, layerData.EasyGroupId);
                break;
            case RoyalDuelStageDiffculty.Normal:
                groupData = Ex.GetObject(DataManager.RoyalDuelGroupData, layerData.NormalGroupId);
                break;
            case RoyalDuelStageDiffculty.Difficult:
                groupData = Ex.GetObject(DataManager.RoyalDuelGroupData, layerData.DifficultGroupId);
                break;
        }
        return groupData;
    }

    // 获取血魔塔属性
    public Dictionary<AttrType, float> GetRoyalDuelAttr(int userID, OneCharacterData oneCharData)
    {
        // The per-character JiFenSai ratios scale attack, defence and health, and the quality's
        // RyFactor multiplies all three; it stays 1 when no quality record exists.
        CharacterData localCharData = Ex.GetObject(DataManager.CharacterData, oneCharData.SceneCharacterData.CharacterId);
        float attackFactor = localCharData.JiFenSaiRadioAttack;
        float defenceFactor = localCharData.JiFenSaiRadioDefence;
        float healthFactor = localCharData.JiFenSaiRadioHealth;

        CharacterQualityData charQuality = DataManager.GetCharQualityData(localCharData.CharacterQuality);
        float ratio = 1.0f;
        if (charQuality != null)
        {
            ratio = charQuality.RyFactor;
        }

        int attack;
        int defence;
        int health;

        int critValue;
        int critRes;
        int criticalDamage;
        int criticalDamageCut;
        float dmgAddRate;
        float dmgCutRate;
        int blockValue;
        int counter;
        int block;

        // 敌我双方都可以通过属性计算出战力，但是总属性计算到一定程度最后是保持不变的
        // 这里要计算出固定的属性
        if (ProxyUser.Instance.UserId == userID)
        {
            // Player side: attack, defence and health come from the player's total combat power
            // RoyalDuelZDL, and every secondary stat is read straight from RoyalDuelAttrDic. For
            // example, with ZDL 10000 and all factors 1, attack = (int)(10000 × 0.286) = 2860,
            // defence = (int)(10000 × 0.0833) = 833 and health = 10000.
            float attackPct = Common.GetStaticData(StaticDataEnum.ROYAL_DUEL_ATTACK_FACTOR);
            float defencePct = Common.GetStaticData(StaticDataEnum.ROYAL_DUEL_DEFENCE_FACTOR);
            float healthPct = Common.GetStaticData(StaticDataEnum.ROYAL_DUEL_HEALTH_FACTOR);
            attack = (int)(RoyalDuelZDL * attackPct * 0.286f * attackFactor * ratio); // 权重2/7
            defence = (int)(RoyalDuelZDL * defencePct * 0.0833f * defenceFactor * ratio);  // 权重1/12
            health = (int)(RoyalDuelZDL * healthPct * healthFactor * ratio);
            critValue = ProxyAttr.Instance.GetAttrIntValueByType(RoyalDuelAttrDic, AttrType.Crit);
            critRes = ProxyAttr.Instance.GetAttrIntValueByType(RoyalDuelAttrDic, AttrType.CritRes);
            criticalDamage = ProxyAttr.Instance.GetAttrIntValueByType(RoyalDuelAttrDic, AttrType.BaseCritDmg);
            criticalDamageCut = ProxyAttr.Instance.GetAttrIntValueByType(RoyalDuelAttrDic, AttrType.CritDmgCut);
            dmgAddRate = ProxyAttr.Instance.GetAttrValueByType(RoyalDuelAttrDic, AttrType.DmgAdd_Rate);
            dmgCutRate = ProxyAttr.Instance.GetAttrValueByType(RoyalDuelAttrDic, AttrType.DmgCut_Rate);
            blockValue = ProxyAttr.Instance.GetAttrIntValueByType(RoyalDuelAttrDic, AttrType.BlockValue);
            counter = ProxyAttr.Instance.GetAttrIntValueByType(RoyalDuelAttrDic, AttrType.Counter);
            block = ProxyAttr.Instance.GetAttrIntValueByType(RoyalDuelAttrDic, AttrType.Block);
        }
        else
        {
            // Enemy side: the same formulas use the level's RecommendedFighting in place of the
            // player's power, with enemy-specific static factors.
            float attackPct = Common.GetStaticData(StaticDataEnum.ROYAL_DUEL_ENEMY_ATTACK_FACTOR);
            float defencePct = Common.GetStaticData(StaticDataEnum.ROYAL_DUEL_ENEMY_DEFENCE_FACTOR);
            float healthPct = Common.GetStaticData(StaticDataEnum.ROYAL_DUEL_ENEMY_HEALTH_FACTOR);
            int curZblZDL = _levelMode.Manager.LevelData.RecommendedFighting;
            int curStage = ProxyRoyalDuel.Instance.LocalRoyalDuelSaveInfo.CurrentLayer;

            float levelCritResAdd = Common.GetStaticData(StaticDataEnum.ROYAL_DUEL_LAYER_CRIT_RES_ADD_FACTOR);
            float levelDmgAdd = Common.GetStaticData(StaticDataEnum.ROYAL_DUEL_LAYER_DMG_ADD_FACTOR);
            float levelDmgCut = Common.GetStaticData(StaticDataEnum.ROYAL_DUEL_LAYER_DMG_CUT_FACTOR);

            attack = (int)(curZblZDL * attackPct * 0.286f * attackFactor * ratio);
            defence = (int)(curZblZDL * defencePct * 0.0833f * defenceFactor * ratio);
            health = (int)(curZblZDL * healthPct * healthFactor * ratio);
            // Enemy secondary stats are fixed base values, plus per-layer increments multiplied by
            // the current layer. For example, at layer 5 with a damage-add step of 0.01,
            // dmgAddRate = 0.1 + 0.05 = 0.15.
            critValue = 8;
            critRes = (int)(levelCritResAdd * curStage);
            criticalDamage = 100;
            criticalDamageCut = 0;
            dmgAddRate = 0.1f + levelDmgAdd * curStage;
            dmgCutRate = 0.1f + levelDmgCut * curStage;
            blockValue = 0;
            counter = 0;
            block = 0;
        }

        // A fresh dictionary is built on each call, with one entry for each of the twelve
        // attributes, so callers can change it without touching RoyalDuelAttrDic.
        Dictionary<AttrType, float> ret = new Dictionary<AttrType, float>();
        ret.Add(AttrType.Attack, attack);
        ret.Add(AttrType.Defence, defence);
        ret.Add(AttrType.Health, health);
        ret.Add(AttrType.Crit, critValue);
        ret.Add(AttrType.CritRes, critRes);
        ret.Add(AttrType.BaseCritDmg, criticalDamage);
        ret.Add(AttrType.CritDmgCut, criticalDamageCut);
        ret.Add(AttrType.DmgAdd_Rate, dmgAddRate);
        ret.Add(AttrType.DmgCut_Rate, dmgCutRate);
        ret.Add(AttrType.BlockValue, blockValue);
        ret.Add(AttrType.Counter, counter);
        ret.Add(AttrType.Block, block);
        return ret;
    }

    protected override void ReqPassLevel(int levelId, List<LevelStarConditionType> conditions, Dictionary<int, int> rewardRewards, Callback callback, int count = 1, int costGold = 0, bool isMopping = false, bool isCaveRushLevelPass = false)
    {
        // The passed level id, conditions and rewards are not forwarded. The request is built only
        // from the computed fight result and the current group's difficulty.
        fightParam = GetFightResultParam();

       RoyalDuelGroupInfo info = ProxyRoyalDuel.Instance.CurFightGroupInfo;

        ProxyRoyalDuel.Instance.ReqPassOneLayer(fightParam.Conditions, (int)info.Diffcilty, fightParam.BloodRemianPct, fightParam.DieXieKes, callback);
    }

    public override void OnPassLevelPlotCallback(int levelId, bool firstPassLevel, List<LevelStarConditionType> passLevelStarTypes, Dictionary<int, int> dropItems, Callback callback)
    {
        // Plot completion goes through the same layer-pass request with an empty reward
        // dictionary; the drop items it receives are not used.
        ReqPassLevel(levelId, passLevelStarTypes, new Dictionary<int, int>(), callback);
    }

    public override void OnLevelReadyOver()
    {
        base.OnLevelReadyOver();

        // JudgeCondition has to run before _SaveBattleInfo, because the save ends by sending
        // CurBattleDieCharacters, which JudgeCondition has just filled.
        JudgeCondition();
        _SaveBattleInfo(false);

        // 当前没有血魔战可用侠客(侠客血量都未恢复), 血魔塔挑战失败.(回到主城)
        if (ProxyRoyalDuel.Instance.LocalRoyalDuelSaveInfo.CanUseXiake.Count == 0)
        {
            _ExitRoyalDuelLevel();
            return;
        }
        // With at least one usable hero left, the battle roster is refreshed and trimmed for the
        // current group before the swap HUD shows it. Confirming respawns the team, and cancelling
        // leaves the level.
        ProxyRoyalDuel.Instance.RefreshBattleXiake();
        ProxyRoyalDuel.Instance.RemoveExtraXiake(ProxyRoyalDuel.Instance.CurFightGroupInfo);

        HudRoyalDuelChangeMember hud = HudManager.Instance.OpenHud(HudType.HudRoyalDuelChangeMember) as HudRoyalDuelChangeMember;
        hud.SetData(ProxyRoyalDuel.Instance.CurFightGroupInfo);
        hud.InitXiakePanel(_OnConfirm, _OnCancel);
    }

    public void JudgeCondition()
    {
        // Every id in the saved BattleXiake list is copied into _dieChars and logged, then merged
        // into CurBattleDieCharacters, skipping ids that are already there.
        _dieChars = new List<int>();
        foreach (int item in ProxyRoyalDuel.Instance.LocalRoyalDuelSaveInfo.BattleXiake)
        {
            _dieChars.Add(item);
            PGDebug.LogError("死亡角色：" + item.ToString());
        }


        if (CurBattleDieCharacters == null)
        {
            CurBattleDieCharacters = new List<int>();
        }
        for (int i = 0; i < _dieChars.Count; i++)
        {
            if (!CurBattleDieCharacters.Contains(_dieChars[i]))
            {
                CurBattleDieCharacters.Add(_dieChars[i]);
            }
        }
    }

    private void TestConfirm()
    {
        int goBattleCardNum = ProxyRoyalDuel.Instance.CurFightGroupInfo.GoBattleCardNum;
        for (int i = 0; i < ProxyRoyalDuel.Instance.LocalRoyalDuelSaveInfo.CanUseXiake.Count; i++)
        {
            if (ProxyRoyalDuel.Instance.LocalRoyalDuelSaveInfo.CanUseXiake.Count > ProxyRoyalDuel.Instance.CurFightGroupInfo.GoBattleCardNum)
            {
                if (goBattleCardNum > 0)
                {
                    if (!ProxyRoyalDuel.Instance.LocalRoyalDuelSaveInfo.BattleXiake.Contains(ProxyRoyalDuel.Instance.LocalRoyalDuelSaveInfo.CanUseXiake[i]))
                    {
                        ProxyRoyalDuel.Instance.LocalRoyalDuelSaveInfo.BattleXiake.Add(ProxyRoyalDuel.Instance.LocalRoyalDuelSaveInfo.CanUseXiake[i]);
                        goBattleCardNum -= 1;
                    }
                }
            }
        }
        _OnConfirm();
    }
    private void _OnConfirm()
    {
        // The waiting HUD stays open until the deferred block below closes it after the team has
        // been respawned.
        HudManager.Instance.OpenHud(HudType.HudCaveRushWaitingChangeMember);
        Broadcast.BroadcastMsg.Instance.Broadcast<string>(MSG_HUD.CAVE_RUSH_REFRESH_WAITING_CHANGE_MEMBER_INFO.ToString(), "您的侠客正在赶路，请耐心等待~");

        // The lists are cleared and then kept as references, so the Adds below write straight into
        // the first room user's state. The four lists stay the same length and are matched by
        // index.
        var roomUserInfo = ProxyRoom.Instance.RoomState.RoomUserInfos[0];
        roomUserInfo.CharacterId.Clear();
        roomUserInfo.CharacterStars.Clear();
        roomUserInfo.WeaponIds.Clear();
        roomUserInfo.SkinIds.Clear();
        List<int> characterIds = roomUserInfo.CharacterId;
        List<int> characterStars = roomUserInfo.CharacterStars;
        List<int> weaponIds = roomUserInfo.WeaponIds;
        List<int> skinIds = roomUserInfo.SkinIds;

        int goBattleCardNum = ProxyRoyalDuel.Instance.CurFightGroupInfo.GoBattleCardNum;
        List<int> curFightXiaKeIDList = ProxyRoyalDuel.Instance.LocalRoyalDuelSaveInfo.BattleXiake;
        PGDebug.LogError("curFightXiaKeIDList长度：" + curFightXiaKeIDList.Count.ToString());
        for (int i = 0; i < curFightXiaKeIDList.Count; i++)
        {// 记录出战侠客信息
            int xiakeId = curFightXiaKeIDList[i];
            int cardStar = 1;
            // A hero missing from the user's card dictionary is recorded with star 1.
            if (ProxyUser.Instance.RecLogin.UserInfo.Cards.ContainsKey(xiakeId))
            {
                cardStar = (int)ProxyUser.Instance.RecLogin.UserInfo.Cards[xiakeId];
            }
            int weaponId = ProxyUser.Instance.GetCurrectFashionId(xiakeId, ItemType.Weapon);
            int skinId = ProxyUser.Instance.GetCurrectFashionId(xiakeId, ItemType.Skin);
            // Only positive ids are recorded, and only until GoBattleCardNum slots are used. For
            // example, with three fielded heroes and a limit of 2, the third is skipped, but it is
            // still logged.
            if (xiakeId > 0 && goBattleCardNum > 0)
            {
                characterIds.Add(xiakeId);
                characterStars.Add(cardStar);
                weaponIds.Add(weaponId);
                skinIds.Add(skinId);
                goBattleCardNum--;
            }
            PGDebug.LogError("StartMatchInfoPanel：第" + i.ToString() + "个出站角色：" + xiakeId.ToString());
        }

        // The team is rebuilt one frame later. That block destroys the old role and partners and
        // creates one character per BattleXiake entry: the first as the Role, which becomes the
        // fight mode's current role, and the rest as Partners.
        GameRunningData.Instance.StartCoroutine(WaitFrame_DoLater(1, () =>
        {
            List<int> fightXiaKeIDList = ProxyRoyalDuel.Instance.LocalRoyalDuelSaveInfo.BattleXiake;
            List<CharacterBase> characterBasesList = new List<CharacterBase>();
            CharacterBase characterBase;
            _ClearOldRoleAndPartner();
            for (int i = 0; i < fightXiaKeIDList.Count; i++)
            {// 初始化侠客
                if (i == 0)
                {
                    characterBase = _createCharacter(fightXiaKeIDList[i], (int)ProxyUser.Instance.RecLogin.UserInfo.Cards[fightXiaKeIDList[i]], CharacterType.Role);
                    _levelMode.Manager.FightMode.CurRoleCharacterId = characterBase.CharacterData.Id;
                }
                else
                {
                    characterBase = _createCharacter(fightXiaKeIDList[i], (int)ProxyUser.Instance.RecLogin.UserInfo.Cards[fightXiaKeIDList[i]], CharacterType.Partner);
                }
                if (characterBase != null)
                {
                    characterBasesList.Add(characterBase);
                }
            }
            for (int i = 0; i < characterBasesList.Count; i++)
            {// 初始化侠客血量条
                // A Role gets a green health bar only when the team has more than one member;
                // every Partner gets a blue bar.
                if (characterBasesList[i].OneCharacterData.SceneCharacterData.CharacterType == CharacterType.Role)
                {
                    if (characterBasesList.Count > 1)
                    {
                        characterBasesList[i].CharacterUIController.ShowHealthBar(Common.GreenHealthColor);
                    }
                }
                else
                {
                    characterBasesList[i].CharacterUIController.ShowHealthBar(Common.BlueHealthColor);
                }
            }
            // The fight character info is set up again and the team is revived only after all new
            // characters exist. Unused assets are then unloaded and a GC pass runs before the
            // waiting HUD closes.
            _levelMode.Manager.FightMode.InitFightCharInfos();

            _levelMode.Manager.FightMode.Realive();

            Resources.UnloadUnusedAssets();
            GC.Collect();
            HudManager.Instance.CloseHud(HudType.HudCaveRushWaitingChangeMember);
        }));
    }
    /// <summary>
    /// Yields null once per frame to wait; a count of 0 or less runs the callback on the first
    /// step, and a null callback is skipped.
    /// </summary>
    private IEnumerator WaitFrame_DoLater(int waitFrameCount, Action callback)
    {
        for (int i = 0; i < waitFrameCount; i++)
        {
            yield return null;
        }
        if (callback != null)
        {
            callback();
        }
    }
    /// <summary>
    /// Destroys the current role and the partners in slots 0 and 1; partners in other slots are not
    /// touched here.
    /// </summary>
    private void _ClearOldRoleAndPartner()
    {
        CharacterManager.Instance.DestroyCharacter(CharacterManager.Instance.Role);
        CharacterBase characterBase;
        characterBase = CharacterManager.Instance.GetPartnerCharacter(0);
        if (characterBase != null)
        {
            CharacterManager.Instance.DestroyCharacter(characterBase);
        }
        characterBase = CharacterManager.Instance.GetPartnerCharacter(1);
        if (characterBase != null)
        {
            CharacterManager.Instance.DestroyCharacter(characterBase);
        }
        GameRunningData.Instance.TestClear();
    }
    private CharacterBase _createCharacter(int characterId, int cardStar = 1, CharacterType charType = CharacterType.None)
    {

        OneCharacterData oneCharacterData = null;
        // The user id, level, nickname and fight team are copied from the current Role, so the new
        // character joins the player's side. Position is zero, and the scale is fixed at 0.42.
        oneCharacterData = new OneCharacterData(characterId, charType, CharacterManager.Instance.Role.OneCharacterData.UserLevel);
        oneCharacterData.UserId = CharacterManager.Instance.Role.OneCharacterData.UserId;
        oneCharacterData.ParentUserId = CharacterManager.Instance.Role.OneCharacterData.UserId;
        oneCharacterData.UserLevel = CharacterManager.Instance.Role.OneCharacterData.UserLevel;
        oneCharacterData.NickName = CharacterManager.Instance.Role.OneCharacterData.NickName;
        oneCharacterData.FightTeam = CharacterManager.Instance.Role.OneCharacterData.FightTeam;
        oneCharacterData.CommucationType = MSG_COMMUCATION_TYPE.SINGLE;
        oneCharacterData.InitPos = Vector2.zero;
        oneCharacterData.CharacterState = CharacterState.Fighting;
        oneCharacterData.CardStar = cardStar;
        oneCharacterData.HealthBarCount = 1;

        oneCharacterData.SceneCharacterData.CharacterId = characterId;
        oneCharacterData.SceneCharacterData.CharacterType = charType;
        oneCharacterData.SceneCharacterData.ScaleFactor = 0.42f;
        oneCharacterData.SceneCharacterData.Name = Common.GetNameByIp(characterId);
        int weaponId = ProxyUser.Instance.GetCurrectFashionId(characterId, ItemType.Weapon);
        int skinId = ProxyUser.Instance.GetCurrectFashionId(characterId, ItemType.Skin);
        CharacterBase charBase = _levelMode.Manager.FightMode.CreateCharacter(oneCharacterData, false, false, null, null, false, true, 0, null, weaponId, skinId);
        // Only a created Role is announced over ADD_ROLE_CHARACTER and set as the camera target.
        if (charBase != null && charBase.OneCharacterData.SceneCharacterData.CharacterType == CharacterType.Role)
        {
            Broadcast.BroadcastMsg.Instance.Broadcast<int, int>(MSG_HUD.ADD_ROLE_CHARACTER.ToString(), charBase.OneCharacterData.UserId, charBase.CharacterData.Id);
            CameraManager.Instance.CameraFollower.Init(charBase, false);
        }



        // A failed creation returns null before its skin is read.
        if (charBase == null)
        {
            return null;
        }
        // The model for the default skin is borrowed from the pool, renamed to the skin's short
        // model name, and returned, so the pooled copy carries that name for later users.
        SkinData skinData = DataManager.GetDefaultSkinData(charBase.CharacterData);
        string shortModelNameGo = AssetBundleManager.Convert2AssetBundlePath("Ultral_" + skinData.ShortModelName, ResourceType.UltraUI);
        GameObject modelGo = PoolManager.Instance.BorrowResource(shortModelNameGo);
        if (modelGo)
        {
            modelGo.name = skinData.ShortModelName;
            PoolManager.Instance.ReturnResource(shortModelNameGo, modelGo);
        }
        return charBase;
    }

    private void _OnCancel()
    {
        // The fielded heroes are removed before leaving, so the exit logic below sees the updated
        // save data.
        ProxyRoyalDuel.Instance.RemoveBattleXiake();
        _ExitRoyalDuelLevel();
    }

    private void _ExitRoyalDuelLevel()
    {
        HudManager.Instance.CloseHud(HudType.HudRoyalDuelChangeMember, true);
        _levelMode.GameOver(false);
        // Random.Range with int arguments excludes the upper bound, so the index always falls
        // inside the chosen chat array. An empty usable-hero list picks an end line, and any other
        // count picks a fail line.
        if (ProxyRoyalDuel.Instance.LocalRoyalDuelSaveInfo.CanUseXiake.Count <= 0)// 战斗结束
        {
            ProxyRoyalDuel.Instance.InsertChatAtLast(ProxyRoyalDuel.Instance.ChatEndStr[UnityEngine.Random.Range(0, ProxyRoyalDuel.Instance.ChatEndStr.Length)]);
        }
        else// 战斗逃跑
        {
            ProxyRoyalDuel.Instance.InsertChatAtLast(ProxyRoyalDuel.Instance.ChatFailStr[UnityEngine.Random.Range(0, ProxyRoyalDuel.Instance.ChatFailStr.Length)]);
        }
        // Leaves flags for the next scene: single-test fight mode and showing the duel rank HUD.
        GameRunningData.Instance.ClickBattleFightModeType = FightModeType.SingleTest;
        GameRunningData.Instance.RoyalDuelHudRank = true;
    }

    private void _SaveBattleInfo(bool succeed)
    {
        RoyalDuelGroupInfo info = GetGroupInfoByLevelData(_levelMode.Manager.LevelData);

        List<CharacterBase> characterBases = new List<CharacterBase>();
        Dictionary<int, int> sceneDataDic = new Dictionary<int, int>();

        // Characters of the local role's user id are skipped; from every other user, only Enemy
        // characters that have CSData are kept for saving.
        foreach (KeyValuePair<int, List<CharacterBase>> character in CharacterManager.Instance.AllCharacters)
        {
            if (character.Key == CharacterManager.Instance.Role.OneCharacterData.UserId)
                continue;
            foreach (CharacterBase item in character.Value)
            {
                if (item.CharacterType == CharacterType.Enemy)
                {
                    PGDebug.LogError("关卡中怪物的SceneDataId:" + item.OneCharacterData.SceneCharacterData.Id.ToString() + "cardId: " + item.OneCharacterData.SceneCharacterData.CharacterId);
                    if (item.OneCharacterData.CSData != null)
                    {
                        characterBases.Add(item);
                    }
                }
            }
        }

        if (_levelMode.CurWaveIndex > 0)
        {
            // After the first wave, these three fixed keys are saved with a value of 0.
            // Dictionary.Add needs every key to be unique, so an enemy CSData.Id equal to one of
            // them, or a repeated id, throws.
            sceneDataDic.Add(70004, 0);
            sceneDataDic.Add(70005, 0);
            sceneDataDic.Add(70006, 0);
        }

        foreach (CharacterBase item in characterBases)
        {
            // The percentage is truncated and never stored below 1. For example, 456/1000 gives
            // 45.6 and becomes 45, while 5/1000 (0.5) and a dead enemy at 0 both store 1.
            int hpPct = item.CharacterUnit.CurHealth * 1.0f / item.CharacterUnit.MaxHealth * 100 <= 1.0f ? 1 : (int)(item.CharacterUnit.CurHealth * 1.0f / item.CharacterUnit.MaxHealth * 100);
            sceneDataDic.Add(item.OneCharacterData.CSData.Id, hpPct);
        }

        // Each enemy's percentage goes out as its own request under the group's difficulty, and a
        // single battle-lose request with the recorded heroes follows them all.
        foreach (KeyValuePair<int, int> item in sceneDataDic)
        {
            ProxyRoyalDuel.Instance.ReqSaveRoyalDuelEnemyInfo((int)info.Diffcilty, item.Key, item.Value);
        }

        ProxyRoyalDuel.Instance.ReqRoyalDuelBattleLose(CurBattleDieCharacters);
    }
    private RoyalDuelGroupInfo GetGroupInfoByLevelData(NewLevelData levelData)
    {
        // Returns null when there is no save info or no current layer. Otherwise the level id is
        // checked against the Easy, Normal and Difficult groups in that order, and the first match
        // wins.
        if (ProxyRoyalDuel.Instance.LocalRoyalDuelSaveInfo == null || ProxyRoyalDuel.Instance.LocalRoyalDuelSaveInfo.CurLayerInfo == null)
        {
            return null;
        }

        if (ProxyRoyalDuel.Instance.LocalRoyalDuelSaveInfo.CurLayerInfo.EasyGroupInfo.LevelData().Id == levelData.Id)
        {
            return ProxyRoyalDuel.Instance.LocalRoyalDuelSaveInfo.CurLayerInfo.EasyGroupInfo;
        }
        if (ProxyRoyalDuel.Instance.LocalRoyalDuelSaveInfo.CurLayerInfo.NormalGroupInfo.LevelData().Id == levelData.Id)
        {
            return ProxyRoyalDuel.Instance.LocalRoyalDuelSaveInfo.CurLayerInfo.NormalGroupInfo;
        }
        if (ProxyRoyalDuel.Instance.LocalRoyalDuelSaveInfo.CurLayerInfo.DifficultGroupInfo.LevelData().Id == levelData.Id)
        {
            return ProxyRoyalDuel.Instance.LocalRoyalDuelSaveInfo.CurLayerInfo.DifficultGroupInfo;
        }
        return null;
    }

    public RoyalDuelFightParam GetFightResultParam()
    {
        RoyalDuelFightParam ret = new RoyalDuelFightParam();
        List<LevelStarConditionType> conditions = new List<LevelStarConditionType>();
        // 首杀
        if (ProxyRoyalDuel.Instance.LocalRoyalDuelSaveInfo.IsFirstBattle)
        {
            // 默认消灭所有的敌人
            conditions.Add(LevelStarConditionType.BeatEnemy);
            FightModeSingleTest fightManager = FightManager.Instance.CurFightMode as FightModeSingleTest;
            if (fightManager == null)
            {
                PGDebug.LogError("没有获取到当前的战斗信息~");
                // If the current fight mode is not a FightModeSingleTest, the result is null.
                return null;
            }

            if (fightManager != null)
            {
                int bloodFactor = CalPassRoyalLevelBloodRemain();
                // 如果说没有侠客死亡
                if (CurBattleDieCharacters.Count == 0)
                {
                    conditions.Add(LevelStarConditionType.NoXiaKeDead);
                    if (bloodFactor >= 60)
                    {
                        conditions.Add(LevelStarConditionType.SixtyPctBloodRemain);
                    }
                }
                ret.DieXieKes = CurBattleDieCharacters;
                ret.BloodRemianPct = bloodFactor;
                PGDebug.LogError("通关剩余血量百分比：" + bloodFactor + "%");
            }
        }
        else
        {// 不是首杀默认消灭所有的敌人
            // Later battles only ever carry BeatEnemy, but the dead heroes and remaining health
            // are still reported.
            conditions.Add(LevelStarConditionType.BeatEnemy);
            ret.DieXieKes = CurBattleDieCharacters;
            ret.BloodRemianPct = CalPassRoyalLevelBloodRemain();
        }

        ret.Conditions = conditions;
        return ret;
    }

    public int CalPassRoyalLevelBloodRemain()
    {
        // Current and maximum health of the role and the two partner slots are summed in long, and
        // the percentage is truncated. For example, 300 + 500 out of 1000 + 1000 gives 800/2000 =
        // 40.
        long curBlood = 0;
        long maxBlood = 0;
        CharacterBase role = CharacterManager.Instance.Role;
        if (role != null)
        {
            curBlood += role.CharacterUnit.CurHealth;
            maxBlood += role.CharacterUnit.MaxHealth;
        }
        CharacterBase partner1 = CharacterManager.Instance.GetPartnerCharacter(0);
        if (partner1 != null)
        {
            curBlood += partner1.CharacterUnit.CurHealth;
            maxBlood += partner1.CharacterUnit.MaxHealth;
        }
        CharacterBase partner2 = CharacterManager.Instance.GetPartnerCharacter(1);
        if (partner2 != null)
        {
            curBlood += partner2.CharacterUnit.CurHealth;
            maxBlood += partner2.CharacterUnit.MaxHealth;
        }
        return (int)((curBlood * 1.0f / maxBlood) * 100);
    }

    /// <summary>
    ///  根据战力差剃度增减伤害需求
    /// </summary>
    public override int DmgModify(CharacterBase atkChar, CharacterBase dmgChar, int dmgValue)
    {
        // Damage from the player's Role or Partner is first scaled by the power ratio against the
        // level's recommended power. Every attack then gets a tier multiplier and the difficulty
        // factor. For example, with a level limit of 10, player level 6 (at least 5) and factor
        // 0.8, damage 100 becomes 100 × 1.5 × 0.8 = 120.
        int curZdl = _levelMode.Manager.LevelData.RecommendedFighting;
        if (atkChar.CharacterType == CharacterType.Role || atkChar.CharacterType == CharacterType.Partner)
        {
            dmgValue = (int)(dmgValue * GetZDLDemageFactor(curZdl, RoyalDuelZDL));
        }
        if (ProxyAttr.RoyalDuelLevel >= m_LevelRoyalDuelLevel)
        {
            float factor = Common.GetStaticData(StaticDataEnum.ROYAL_DUEL_DIFFICULTY_FACTOR);
            return (int)(dmgValue * 2 * m_CurRoyalDuelDifficultyFactor);
        }
        else if (ProxyAttr.RoyalDuelLevel >= 0.5 * m_LevelRoyalDuelLevel)
        {
            float factor = Common.GetStaticData(StaticDataEnum.ROYAL_DUEL_NORMAL_FACTOR);
            return (int)(dmgValue * 1.5f * m_CurRoyalDuelDifficultyFactor);
        }
        else
        {
            float factor = Common.GetStaticData(StaticDataEnum.ROYAL_DUEL_DIFFICULTY_FACTOR);
            return (int)(dmgValue * m_CurRoyalDuelDifficultyFactor);
        }
    }

    /// <summary>
    ///  修改战力威慑伤害系数为 敌方/我方  
    /// </summary>
    /// <param name="enemyZdl"></param>
    /// <param name="mZdl"></param>
    /// <returns></returns>
    private float GetZDLDemageFactor(int enemyZdl, int mZdl)
    {
        float factor = 1.0f;
        // The static value is a '|'-separated list of "threshold;factor" pairs. The first
        // threshold below player power divided by enemy power wins, so the list has to be ordered
        // from the highest threshold down, and with no match the factor stays 1. For example, with
        // "1.5;0.8|1;1.1", a ratio of 1.2 skips 1.5 and matches 1, giving 1.1.
        string value = DataManager.GetStatic2DataByType(StaticDataEnum.ROYAL_DUEL_ZDLDAMAGEMODIFYFACTOR).Value;

        string[] dataArr = value.Split('|');

        float bl = mZdl * 1.0f / enemyZdl;
        for (int i = 0; i < dataArr.Length; i++)
        {
            string[] curData = dataArr[i].Split(';');
            if (bl > float.Parse(curData[0]))
            {
                factor = float.Parse(curData[1]);
                break;
            }
        }

        return factor;
    }

    public override void SetCurHealth(CharacterBase character)
    {
        // The local user's characters always start at full health. Enemies without CSData also
        // start full, and enemies with no saved info keep the default of 100 percent.
        if (ProxyUser.Instance.UserId == character.OneCharacterData.UserId)
        {
            character.CharacterUnit.CurHealth = character.CharacterUnit.MaxHealth;
        }
        else
        {
            if (character.OneCharacterData.CSData == null)
            {
                character.CharacterUnit.CurHealth = character.CharacterUnit.MaxHealth;
                return;
            }
            // 敌方血量设置
            float hpPct = 1.0f;
            RoyalDuelEnemyInfo info = ProxyRoyalDuel.Instance.GetEnemyInfo(character.OneCharacterData.CSData.Id, ProxyRoyalDuel.Instance.CurFightGroupInfo);
            if (info != null)
            {
                // The saved percentage is applied to the maximum health and truncated. For
                // example, 45 out of 100 on a max of 2000 gives 900.
                hpPct = info.CurHPPct / 100f;
            }
            character.CharacterUnit.CurHealth = (int)(character.CharacterUnit.MaxHealth * hpPct);
        }
    }

    public override Vector3 GetInitPos(CharacterType charType)
    {
        // The Role always gets m_initPos. The first non-role call gets the first partner point and
        // the second call the second, and the third and later calls fall back to m_initPos until
        // Init resets the counter.
        Vector3 ret = m_initPos;
        if (charType != CharacterType.Role)
        {
            m_initTimes++;
            if (m_initTimes == 1)
            {
                ret = new Vector3(-1.58f, -0.02f, 0);
            }
            else if (m_initTimes == 2)
            {
                ret = new Vector3(-1.26f, -1.4f, 0);
            }
        }
        return ret;
    }

    public override void TriggerCameraFeature(TweenCallback enterCallBack = null, TweenCallback waitingEndCallBack = null, TweenCallback endCallBack = null)
    {
        // The enter and end callbacks are passed on, and waitingEndCallBack is not used here.
        CameraManager.Instance.TriggerCameraFeature(false, 2, 0.3f, 0.3f, 0.3f, null, enterCallBack, endCallBack);
    }
}
