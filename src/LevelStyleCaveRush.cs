/*
 * Cave rush level style, where health carries over between battles. Characters start from saved
 * health fractions and bosses from saved HP, and each level end writes the battle state back to
 * the server. At ready-over the run either ends or offers a member change. Confirming destroys the
 * current role and, one frame later, spawns the first listed character with its saved health. A
 * pass rewards the level, or against a fake player rewards that player's level plus the layer's
 * extra reward, and saves the battle as succeeded.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LevelStyleCaveRush : LevelStyleBase
{
    public LevelStyleCaveRush()
    {
    }
    
    public override void OnLevelReadyOver()
    {
        base.OnLevelReadyOver();
        // The current fight is saved as not succeeded before deciding what comes next.
        _SaveBattleInfo(false);

        List<CaveRushXiaKeSaveInfo> saveInfoLisit = CaveRushUtils.GetAliveXiaKeSaveInfoList();
        // With no living saved characters, or against a fake player, the level ends through
        // GameOver(false). Otherwise the member-change dialog opens with confirm and cancel
        // actions.
        if(saveInfoLisit.Count == 0 || (CaveRushUtils.m_CurEnemyData != null && CaveRushUtils.m_CurEnemyData.IsFakePlayer))
        {
            _ExitCaveRushLevel();
        }
        else
        {
            HudCaveRushChangeMember hudCaveRushChangeMember = HudManager.Instance.OpenHud(HudType.HudCaveRushChangeMember, false) as HudCaveRushChangeMember;
            hudCaveRushChangeMember.Init(new System.Action(_OnConfirm), new System.Action(_OnCancel));
        }
    }

    public override void OnPassLevelPlotCallback(int levelId, bool firstPassLevel, List<LevelStarConditionType> passLevelStarTypes, Dictionary<int, int> dropItems, Callback callback)
    {
        if (CaveRushUtils.m_CurEnemyData != null && CaveRushUtils.m_CurEnemyData.IsFakePlayer)
        {
            // Against a fake player, the reward and the pass request use that player's level id in
            // place of the one passed in.
            levelId = CaveRushUtils.m_CurEnemyData.LevelID;
        }

        List<LevelRewardItemData> levelPassRewardItems = null;
        if (_levelMode.Manager.FightMode != null)
        {
            levelPassRewardItems = Common.GetLevelPassReward(levelId, firstPassLevel, false, dropItems);
        }
        else
        {
            levelPassRewardItems = Common.GetLevelPassReward(levelId, firstPassLevel, false, null);
        }

        // 找到相应的奖励
        if (CaveRushUtils.m_CurEnemyData != null && CaveRushUtils.m_CurEnemyData.IsFakePlayer)
        {
            // The extra reward is looked up by the user's current cave rush layer. Nothing is
            // requested when that layer has no data.
            int curLayer = (int)ProxyUser.Instance.RecLogin.UserInfo.CaveRushInfo.CurrentLayer;
            CaveRushData data = DataManager.CaveRushData.GetObject(curLayer);
            if(data != null)
            {
                CaveRushReqUtils.Instance.ReqGetMessBattleExtraReward(data.MessBattleExtraReward);
            }
        }

        ProxyUser.Instance.LevelRewardItemDatas = levelPassRewardItems;
        // The pass request goes out with the cave rush flag set, and only then is the battle saved
        // as succeeded.
        ReqPassLevel(levelId, passLevelStarTypes, Common.LevelRewardItemDatasToDict(levelPassRewardItems), callback, 1, 0, false, true);
        _SaveBattleInfo(true);
    }

    protected override void ReqPassLevel(int levelId, List<LevelStarConditionType> conditions, Dictionary<int, int> rewardRewards, Callback callback, int count = 1, int costGold = 0, bool isMopping = false, bool isCaveRushLevelPass = false)
    {
        // This always sends count 1, no gold cost, no mopping and the cave rush flag true,
        // whatever optional arguments were given.
        ProxyUser.Instance.ReqPassLevel(levelId, conditions, rewardRewards, callback, 1, 0, false, true);
    }

    private void _OnConfirm()
    {
        // The replacement is the first id in the current battle list. A card missing from the
        // user's cards falls back to star 1.
        int nextXiaKeID = ProxyUser.Instance.RecLogin.UserInfo.CaveRushInfo.CurBattleXiaKeIDList[0];
        EncryptInt cardStar;
        if(!ProxyUser.Instance.RecLogin.UserInfo.Cards.TryGetValue(nextXiaKeID, out cardStar))
        {
            cardStar = 1;
        }

        HudManager.Instance.OpenHud(HudType.HudCaveRushWaitingChangeMember, false);

        string nickName = Common.GetNameByIp(nextXiaKeID);
        // The waiting dialog is filled with the replacement's name before the role is rebuilt one
        // frame later, in a coroutine run on GameRunningData.
        Broadcast.BroadcastMsg.Instance.Broadcast<string>(MSG_HUD.CAVE_RUSH_REFRESH_WAITING_CHANGE_MEMBER_INFO.ToString(), string.Format("[A12828]{0}[-]正在加紧赶路，请耐心等待~", nickName));

        GameRunningData.Instance.StartCoroutine((WaitFrame_DoLater(1, () =>
        {
            CharacterBase nextCharacter = _createCharacter(nextXiaKeID, (int)cardStar);
            // Only a successfully created character is revived and reported to the level mode.
            // Unloading unused assets, collecting garbage and closing the waiting dialog happen
            // either way.
            if(nextCharacter)
            {
                nextCharacter.Realive(true);
                _levelMode.OnUserCharacterRealive();
            }
            Resources.UnloadUnusedAssets();
            System.GC.Collect();

            HudManager.Instance.CloseHud(HudType.HudCaveRushWaitingChangeMember, false);
        })));
    }

    /// <summary>
    /// Yields once per frame for waitFrameCount frames, so 1 runs the callback on the next frame. A
    /// count of 0 or less runs it on the first step, which StartCoroutine performs at once.
    /// </summary>
    private IEnumerator WaitFrame_DoLater(int waitFrameCount, System.Action callback)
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

    private void _ClearOldRole()
    {
        CharacterManager.Instance.DestroyCharacter(CharacterManager.Instance.Role, false);
        GameRunningData.Instance.TestClear(false);
    }

    private CharacterBase _createCharacter(int characterId, int cardStar = 1)
    {
        // The old role is cleared first. The new character data then copies user level, ids, name,
        // team and position from CharacterManager's Role.
        _ClearOldRole();

        OneCharacterData oneCharacterData = new OneCharacterData(characterId, CharacterType.Role, CharacterManager.Instance.Role.OneCharacterData.UserLevel);
        oneCharacterData.UserId = CharacterManager.Instance.Role.OneCharacterData.UserId;
        oneCharacterData.ParentUserId = CharacterManager.Instance.Role.OneCharacterData.UserId;
        oneCharacterData.UserLevel = CharacterManager.Instance.Role.OneCharacterData.UserLevel;
        oneCharacterData.NickName = CharacterManager.Instance.Role.OneCharacterData.NickName;
        oneCharacterData.FightTeam = CharacterManager.Instance.Role.OneCharacterData.FightTeam;
        oneCharacterData.CommucationType = MSG_COMMUCATION_TYPE.SINGLE;
        oneCharacterData.InitPos = CharacterManager.Instance.Role.GetPosition3D();
        oneCharacterData.CharacterState = CharacterState.Fighting;
        oneCharacterData.CardStar = cardStar;
        oneCharacterData.HealthBarCount = 1;
        oneCharacterData.SceneCharacterData.CharacterId = characterId;
        oneCharacterData.SceneCharacterData.CharacterType = CharacterType.Role;

        int curWeaponFashionId = ProxyUser.Instance.GetCurrectFashionId(characterId, ItemType.Weapon);
        int curSkinFashionId = ProxyUser.Instance.GetCurrectFashionId(characterId, ItemType.Skin);

        CharacterBase newRole = _levelMode.Manager.FightMode.CreateCharacter(oneCharacterData, false, false, null, null, false, true, 0, null, curWeaponFashionId, curSkinFashionId, true);
        // Only a created role is announced to the HUD and made the camera's follow target. A null
        // result returns before any saved state is read.
        if (newRole != null && newRole.OneCharacterData.SceneCharacterData.CharacterType == CharacterType.Role)
        {
            Broadcast.BroadcastMsg.Instance.Broadcast<int, int>(MSG_HUD.ADD_ROLE_CHARACTER.ToString(), newRole.OneCharacterData.UserId, newRole.CharacterData.Id);
            CameraManager.Instance.CameraFollower.Init(newRole);
        }

        if (newRole == null)
        {
            return null;
        }

        CaveRushXiaKeSaveInfo info = CaveRushUtils.GetXiaKeSaveInfoByID(characterId, ProxyUser.Instance.RecLogin.UserInfo.CaveRushInfo);
        // Health is the saved fraction of max health, rounded. A saved 0.35 with max 1000 gives
        // 350, and the second argument is current health minus that, 650 if the role starts full.
        int hp = Mathf.RoundToInt(info.CurHPPercent * newRole.CharacterUnit.MaxHealth);
        newRole.UpdateHealth(hp, newRole.CharacterUnit.CurHealth - hp);

        SkinData skin = DataManager.GetDefaultSkinData(newRole.CharacterData);
        // The default skin's UltraUI resource is borrowed from the pool, renamed to the skin's
        // short model name and returned at once.
        string asstPath = AssetBundleManager.Convert2AssetBundlePath("Ultral_" + skin.ShortModelName, ResourceType.UltraUI);
        GameObject go = Singleton<PoolManager>.Instance.BorrowResource(asstPath);
        if(go)
        {
            go.name = skin.ShortModelName;
            Singleton<PoolManager>.Instance.ReturnResource(asstPath, go);
        }

        return newRole;
    }

    private void _OnCancel()
    {
        _ExitCaveRushLevel();
    }

    private void _ExitCaveRushLevel()
    {
        // Closes the member-change dialog, ends the level as a loss and sets the clicked fight
        // mode type back to SingleTest.
        HudManager.Instance.CloseHud(HudType.HudCaveRushChangeMember, true);
        _levelMode.GameOver(false);
        GameRunningData.Instance.ClickBattleFightModeType = FightModeType.SingleTest;
    }

    private void _SaveBattleInfo(bool succeed)
    {
        CharacterBase boss = CharacterManager.Instance.LevelSpwanerOneBoss;
        // Boss HP stays long.MinValue when there is no boss. It is forced to 0 on success or
        // against a fake player.
        long myHp = long.MinValue;
        if (boss != null)
        {
            myHp = boss.CharacterUnit.CurHealth;
        }

        float curHpPer = 0;
        if(succeed)
        {
            long maxHp = CharacterManager.Instance.Role.CharacterUnit.MaxHealth;
            long curHp = CharacterManager.Instance.Role.CharacterUnit.CurHealth;
            // The health fraction stays 0 unless the battle succeeded. On success it is capped at
            // the saved fraction: 800 of 1000 gives 0.8, but with a saved 0.6 the value sent is
            // 0.6.
            curHpPer = curHp * 1.0f / maxHp;

            float orginHpPer = CaveRushUtils.GetCurHPPercentByID(CharacterManager.Instance.Role.CharacterData.Id);
            if(curHpPer > orginHpPer)
            {
                curHpPer = orginHpPer;
            }

            myHp = 0;
        }

        if(CaveRushUtils.m_CurEnemyData != null && CaveRushUtils.m_CurEnemyData.IsFakePlayer)
        {
            myHp = 0;
        }

        // Result info is flagged for display only against a fake player, while the win flag
        // records whether the battle succeeded.
        CaveRushUtils.m_NeedShowBattleResultInfo = CaveRushUtils.m_CurEnemyData != null && CaveRushUtils.m_CurEnemyData.IsFakePlayer;
        CaveRushUtils.m_IsLeveLBattleWin = succeed;

        // Sends the role's id, the current path index, the health fraction and the boss HP
        // computed above.
        CaveRushReqUtils.Instance.ReqCaveRushSaveLevelBattleInfo(CharacterManager.Instance.Role.CharacterData.Id, CaveRushUtils.m_CurBattlePathIndex, curHpPer, myHp);
    }

    public override void SetCurHealth(CharacterBase character)
    {
        // A non-boss role starts at its saved fraction of max health, truncated to long. Any other
        // non-boss character starts full.
        if(!character.IsCaveRushBoss)
        {
            if(character.OneCharacterData.SceneCharacterData.CharacterType == CharacterType.Role)
            {
                long maxHp = character.CharacterUnit.MaxHealth;
                character.CharacterUnit.CurHealth = (long)(CaveRushUtils.GetCurHPPercentByID(character.OneCharacterData.SceneCharacterData.CharacterId) * maxHp);
            }
            else
            {
                character.CharacterUnit.CurHealth = character.CharacterUnit.MaxHealth;
            }
        }
        else
        {
            // Path index -1 takes the boss HP stored on the cave rush info. Otherwise the saved HP
            // for that explore path is used.
            if(CaveRushUtils.m_CurBattlePathIndex == -1)
            {
                character.CharacterUnit.CurHealth = ProxyUser.Instance.RecLogin.UserInfo.CaveRushInfo.CurBossHP;
            }
            else
            {
                CaveRushExploreSaveInfo exploreSaveInfo = CaveRushUtils.GetExploreInfoByPathIndex(CaveRushUtils.m_CurBattlePathIndex, ProxyUser.Instance.RecLogin.UserInfo.CaveRushInfo);
                if(CaveRushUtils.m_CurEnemyData != null && CaveRushUtils.m_CurEnemyData.IsFakePlayer)
                {
                    // A fake player's saved HP is rescaled to this character: 300 of a 1200 max
                    // gives 0.25, so a character with 2000 max starts at 500.
                    float rate = exploreSaveInfo.CurHP * 1.0f / CaveRushUtils.m_CurEnemyData.MaxHP;
                    character.CharacterUnit.CurHealth = Mathf.RoundToInt(rate * character.CharacterUnit.MaxHealth);
                }
                else
                {
                    character.CharacterUnit.CurHealth = exploreSaveInfo.CurHP;
                }
            }
        }
    }
}
