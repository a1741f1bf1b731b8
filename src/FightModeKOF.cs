/*
 * Runs the duel fight mode on top of FightModeBase. Init sets up the camera, arena and movement
 * bounds; GameStart places the fighters named in the start-battle message and hides every other
 * character; Update promotes the fight to really started after the ready countdown.
 * ThisRoundResult ends a round: it stops the fighters' AI, logs the loser's character and branches
 * on end type into a timeout HUD, a deferred disconnect settlement, or a half-speed pause before
 * the result HUD. Disconnect settlement is a flag polled each Update until the game scene is
 * loaded. Damage, health, get-up invincibility and screen effects follow duel-specific rules.
 */
using PG;
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 决斗场战斗模式
/// </summary>
public class FightModeKOF : FightModeBase
{
    /// <summary>
    /// Fighters placed by GameStart; ThisRoundResult stops their AI, and GameStart deactivates
    /// every character not in this list.
    /// </summary>
    private List<CharacterBase> _dengChangCharacters = new List<CharacterBase>();
    /// <summary>
    /// Round-end time that Update uses to restore normal speed one second later; it is then set to
    /// 100000 so the check cannot match again.
    /// </summary>
    private float _dieTime = 0f;
    // 死亡角色记录 <用户Id，角色Id列表>
    private Dictionary<int, List<int>> _dieCharacters;
    /// <summary>
    /// Keyed by user id; each list holds distinct character ids, added in ThisRoundResult and
    /// recreated empty on each Init.
    /// </summary>
    public Dictionary<int, List<int>> DieCharacters { get { return _dieCharacters; } }
    /// <summary>
    /// Set by ThisRoundResult to the winner reported for the round.
    /// </summary>
    public int ThisRoundWinUserId = 0;
    /// <summary>
    /// Set only by a disconnect round end and cleared by Init, GameStart and HandleDisconnectOver,
    /// so disconnect settlement runs at most once per flagged round.
    /// </summary>
    private bool _canHandleDisconnect = false;
    /// <summary>
    /// 挑战模式
    /// </summary>
    public override ChallengeMode ChallengeType { get { return ChallengeMode.PVP; } }
    /// <summary>
    /// 初始化
    /// </summary>
    public override void Init()
    {
        // 房间属性
        _canHandleDisconnect = false;
        _sceneStreetId = 1601;
        SelfCharacterType = CharacterType.Role; // 自己角色类型
        if (ProxyRoom.Instance.KofRobot)
        {
            // Robot duels run without network play; all other duels connect.
            ConnectNetwork = false;
        }
        else
        {
            ConnectNetwork = true;    // 连接网络对战
        }
        OtherCharsSameUserCharaType = CharacterType.Role;

        // 设置相机的位置
        CameraManager.Instance.CameraFollower.enabled = false;
        // Recreated on each Init, before base.Init runs, so deaths logged in an earlier duel are
        // dropped.
        _dieCharacters = new Dictionary<int, List<int>>();
        base.Init();
        CameraManager.Instance.SetOrthographicSize(2.7f);
        StreetControl.Instance.CreateStreet(false, _sceneStreetId);
        // Half the visible width in world units (orthographic half height times aspect); e.g. size
        // 2.7 on a 1920x1080 screen gives 2.7 * 1.778 ≈ 4.8. This must come after
        // SetOrthographicSize, since it reads the new size.
        float offset = CameraManager.Instance.Camera.orthographicSize * ((float)Screen.width / Screen.height);
        // With PVP_MOVE_OFFSET p and offset 4.8, the first value is 6.3 - 4.8 - p = 1.5 - p and
        // the second is 4.5 + 4.8 + p = 9.3 + p; the vertical range comes from map data for the
        // same street.
        SceneManager.Instance.SetMoveRange(new Vector2(6.5f - 0.2f - offset - Common.GetStaticData(StaticDataEnum.PVP_MOVE_OFFSET), 4.5f + offset + Common.GetStaticData(StaticDataEnum.PVP_MOVE_OFFSET)), Common.GetMapRangeY(_sceneStreetId));
        CameraManager.Instance.CameraFollower.transform.localPosition = new Vector3(9f, 0f, 0f);
        ForceLimitPosition = true;
        NotNeedDisappear = true;
        InitSOundCtrl = false;

        SetCharacterSoundActive(true);
        _dengChangCharacters.Clear();
    }

    /// <summary>
    /// 周期性更新
    /// </summary>
    public override void Update()
    {
        base.Update();

        // 服务器监控玩家当前回合超时，
        if (FightModeBase.FightCountDonwTime - FightManager.Instance.CurFightMode.Timing <= 0)
        {
            ProxyRoom.Instance.RecKofTimeOverMonitor();
        }

        // Requires that GameStart has set IsGameStart and that the ready countdown has passed;
        // setting IsReallyGameStart afterwards keeps this from running again.
        if (!IsReallyGameStart && IsGameStart && Timing >= FightModeBase.ReadyCountDownTime)
        {
            ReallyGameStart();
            IsReallyGameStart = true;
        }

        // Together with _dieTime from ThisRoundResult, this restores normal speed one second, in
        // Timing units, after the round ends.
        if (_characterDie && Timing >= _dieTime + 1f)
        {
            Time.timeScale = 1;
            _dieTime = 100000f;// 每局只能触发一次
        }

        UpdateHandleDisconnectLogic();
    }

    /// <summary>
    /// 角色死亡（死亡角色，击杀者）
    /// </summary>
    public override void CharacterDie(CharacterBase attackCharacter, CharacterBase dieCharacter, bool commitSuicide = false, int breakDir = 3, float breakRate = 1)
    {
        // When the character manager says the attacker needs an owner lookup, the code credits the
        // kill to the dying character's SrcChar.
        CharacterBase tempAttackCharacter = attackCharacter;
        // 如果击杀者有别的拥有者
        if (CharacterManager.Instance.NeedFindOwner(attackCharacter))
        {
            // 拥有者就是玩家进入（练功吧）选择的角色
            tempAttackCharacter = dieCharacter.SrcChar;
        }

        base.CharacterDie(tempAttackCharacter, dieCharacter, commitSuicide, breakDir, breakRate);

        //输给机器人模式，不会触发winloss事件，只在这儿ThisRoundResult在roomstate = gameover时触发
        if (ProxyRoom.Instance.KofRobot && tempAttackCharacter != null && dieCharacter != null)
        {
            ProxyRoom.Instance.RecThisKofRoundOverMonitor(tempAttackCharacter.OneCharacterData.UserId, dieCharacter.OneCharacterData.UserId, FightOverType.NormalOver);
        }
    }

    /// <summary>
    /// 本场比赛结果（胜利方ID，获胜类型）
    /// </summary>
    public void ThisRoundResult(int winUserId, FightOverType fightOverType)
    {
        SetFightRunningType(FightRunningType.Over, false);

        ThisRoundWinUserId = winUserId;
        // Starts the one-second window that Update checks before resetting the time scale.
        _dieTime = Timing;
        foreach (CharacterBase character in _dengChangCharacters)
        {
            // 不管是不是连击，战斗结束的时候都会把角色的自动跑招取消
            if (character.CharAICtrl.CurAIId != 0)
            {
                character.CharAICtrl.StopAI();
            }
        }

        // 战斗结束的时候关闭必杀技特效
        FightManager.Instance.CurFightMode.UltralSkillEffect(false, 0.2f);

        // 找到死亡的角色
        int dieUserId = 0;
        CharacterBase dieCharacter = null;
        // The loser is the first room user whose id differs from winUserId; e.g. users [11, 22]
        // with winner 22 gives loser 11. If no user differs, dieUserId stays 0 and dieCharacter
        // stays null, so nothing is logged, but the lose broadcast still goes out with 0.
        for (int i = 0; i < ProxyRoom.Instance.RoomState.RoomUserInfos.Length; i++)
        {
            if (ProxyRoom.Instance.RoomState.RoomUserInfos[i].UserId != winUserId)
            {
                dieUserId = ProxyRoom.Instance.RoomState.RoomUserInfos[i].UserId;
                dieCharacter = GetCurFightCharacter(dieUserId);
                break;
            }
        }

        // 记录死亡的角色
        if (dieCharacter != null && !_dieCharacters.ContainsKey(dieCharacter.OneCharacterData.UserId))
        {
            // The user's first logged death creates their list.
            _dieCharacters.Add(dieCharacter.OneCharacterData.UserId, new List<int>() { dieCharacter.CharacterData.Id });
        }
        else if (dieCharacter != null && !_dieCharacters[dieCharacter.OneCharacterData.UserId].Contains(dieCharacter.CharacterData.Id))
        {
            // Later deaths add only ids not already present, so repeating a result for the same
            // character adds nothing.
            _dieCharacters[dieCharacter.OneCharacterData.UserId].Add(dieCharacter.CharacterData.Id);
        }

        // 战斗结果
        Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.CHARACTER_LOSE.ToString(), dieUserId);

        // 战斗结算
        if (fightOverType == FightOverType.TimeOutOver)
        {
            // A timeout shows its own HUD here; ThisRoundNormalOver closes it if it is still open.
            HudManager.Instance.OpenHud(HudType.HudKofTimeOut);
        }
        else if (fightOverType == FightOverType.DisConnnectOver)
        {
            // Settlement is deferred: UpdateHandleDisconnectLogic picks up this flag on later
            // Updates.
            _canHandleDisconnect = true;
        }
        else
        {
            // A normal finish runs at half speed until ThisRoundNormalOver, scheduled 0.5 later
            // through the game timer, restores speed and shows the result HUD.
            Time.timeScale = 0.5f;
            GameRunningData.Instance.Timer(0.5f, ThisRoundNormalOver);
        }
    }

    /// <summary>
    /// 正常结算逻辑
    /// </summary>
    public void ThisRoundNormalOver()
    {
        Time.timeScale = 1f;

        // Closes the timeout HUD before the result HUD opens, so the two are not shown together.
        HudManager.Instance.CloseHud(HudType.HudKofTimeOut);
        HudManager.Instance.OpenHud(HudType.HudBattleResult);
    }

    /// <summary>
    /// 断线结算
    /// </summary>
    public void HandleDisconnectOver()
    {
        HudManager.Instance.CloseHud(HudType.HudMatchInfo, true);
        HudManager.Instance.CloseHud(HudType.HudKofTimeOut);

        // The figures come from the stored game-over message, not from this round's arguments; if
        // the opened HUD is not a HudBattleSettle, the update is skipped.
        HudBattleSettle hudBattleSettle = HudManager.Instance.OpenHud(HudType.HudBattleSettle, true) as HudBattleSettle;
        if (hudBattleSettle != null)
        {
            hudBattleSettle.UpdateUI(ProxyRoom.Instance.RecGameOver.WinUserId, ProxyRoom.Instance.RecGameOver.LoseUserId,
                ProxyRoom.Instance.RecGameOver.WinAddScore, ProxyRoom.Instance.RecGameOver.LoseAddScore);
        }

        // 结算计时停止
        if (FightManager.Instance.CurFightMode != null) FightManager.Instance.CurFightMode.GameOver();
        // Cleared last, so the polling in UpdateHandleDisconnectLogic does not run settlement
        // again.
        _canHandleDisconnect = false;
    }

    /// <summary>
    /// 更新处理断线逻辑
    /// </summary>
    public void UpdateHandleDisconnectLogic()
    {
        if (_canHandleDisconnect)
        {
            // Polled every Update; until the scene name matches Test, the flag stays set and
            // settlement waits.
            if (InitScene.Instance != null)
            {
                // 只有游戏场景加载完成才能处理断线逻辑
                if (InitScene.Instance.sceneName == SceneName.Test.ToString())
                {
                    HandleDisconnectOver();
                }
            }
        }
    }

    /// <summary>
    /// 战斗开始
    /// </summary>
    public override void GameStart()
    {
        base.GameStart();
        // Clears any disconnect flag left from an earlier round end.
        _canHandleDisconnect = false;
        SetFightRunningType(FightRunningType.Running, true);
        StreetControl.Instance.CreateStreet(true, _sceneStreetId);
        int[] userIds = ProxyRoom.Instance.RecStartBattle.UserIds;
        int[] charIds = ProxyRoom.Instance.RecStartBattle.CharIds;
        _dengChangCharacters.Clear();
        // Pairs UserIds[i] with CharIds[i] from the start-battle message; the GetCharacter result
        // is used without a null check.
        for (int i = 0; i < userIds.Length; i++)
        {
            // 找到角色
            int userId = userIds[i];
            int charId = charIds[i];
            CharacterBase character = CharacterManager.Instance.GetCharacter(userId, charId);

            // 修改位置
            Vector3 initPosition = new Vector3();
            // The WoChuang side starts on the left unflipped; every other team starts on the
            // right, flipped.
            if (character.OneCharacterData.FightTeam == FightTeam.WoChuang)
            {
                initPosition = new Vector3(200, -90, 0);
                character.SetCharacterFlipped(false);
            }
            else
            {
                initPosition = new Vector3(814.99994f, -90, 0);
                character.SetCharacterFlipped(true);
            }
            // Coordinates are divided by 100: (200, -90) becomes (2, -0.9) and (814.99994, -90)
            // becomes about (8.15, -0.9); z keeps the character's current depth.
            character.OneCharacterData.InitPos = new Vector3(initPosition.x / 100, initPosition.y / 100, character.transform.position.z);
            character.transform.localPosition = character.OneCharacterData.InitPos;

            //加这几句，防止多人对打时候沙袋没有停下来（沙袋碰撞角色时，播放getup）
            character.MoveCtrl.StopTweenMove();
            character.SkillCtrl.EndSkill();
            character.MoveCtrl.ChangeMoveState( MoveState.EndMove);

            // Only SINGLE characters that are not of Role type get an AI id chosen from the
            // robot's point value and this character id, followed by a reset of their state AI.
            if (character.OneCharacterData.CommucationType == MSG_COMMUCATION_TYPE.SINGLE &&
               character.OneCharacterData.SceneCharacterData.CharacterType != CharacterType.Role)
            {
                character.OneCharacterData.SceneCharacterData.AIId = DataManager.GetRobotAIId(ProxyRoom.Instance.RecRobot.point, charId);
                character.CharAICtrl.ResetStateAI();
            }
            character.Appear();

            // 给角色信息传入一个用户Id
            if (character.OneCharacterData.SceneCharacterData.CharacterType == CharacterType.Role)
            {
                // Role characters are announced to the HUD and become the camera target; camera
                // late update stays off until ReallyGameStart turns it back on.
                Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.ADD_ROLE_CHARACTER.ToString(), character.OneCharacterData.UserId, character.CharacterData.Id);

                //初始化相机跟随目标，摄像机ifolowplayer只取第一个角色的，改成取自己的角色
                CameraManager.Instance.CameraFollower.Init(character);
                CameraManager.Instance.CameraFollower.CanLateUpdate = false;
                CameraManager.Instance.CameraFollower.transform.localPosition = new Vector3(5.16f, 0.14f, 0);
            }
            _dengChangCharacters.Add(character);
        }

        //隐藏所有不是当前使用角色
        foreach (var userCharacter in CharacterManager.Instance.AllCharacters)
        {
            // Any character outside this round's list is deactivated, and listed characters left
            // inactive are re-enabled.
            foreach (var character in userCharacter.Value)
            {
                if (!_dengChangCharacters.Contains(character))
                {
                    character.gameObject.SetActive(false);
                }
                else if (!character.gameObject.activeSelf)
                {
                    character.gameObject.SetActive(true);
                }
            }
        }

        HudManager.Instance.CloseHud(HudType.HudMatch);
        HudManager.Instance.OpenHud(HudType.HudKOF, true);

        Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.START_BATTLE_COUNT_DOWN.ToString());
        Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.START_BATTLE.ToString());
    }

    /// <summary>
    /// 真正的游戏开始
    /// </summary>
    public override void ReallyGameStart()
    {
        base.ReallyGameStart();
        // Clears the room's round-over flag as real play begins.
        ProxyRoom.Instance.ThisKofRoundOver = false;

        HudManager.Instance.OpenHud(HudType.HudBattleTest);

        // Resumes the camera following that GameStart paused.
        CameraManager.Instance.CameraFollower.CanLateUpdate = true;
    }

    public override void LoadRoomResources()
    {
        base.LoadRoomResources();
        // Each listed effect is borrowed from the pool and at once returned during room loading.
        string[] fxPrefabs = new string[] {"EF_Anim_ChuXian","Smoke","EF_Buff_WuDi","EF_Anim_XiaoShi"};
        for (int i = 0, len = fxPrefabs.Length; i < len; ++i)
        {
            string abPath = AssetBundleManager.Convert2AssetBundlePath(fxPrefabs[i], ResourceType.Fx);
            GameObject go = PoolManager.Instance.BorrowResource(abPath, 0);
            PoolManager.Instance.ReturnResource(abPath, go);
        }
    }

    /// <summary>
    /// 缓存资源类型
    /// </summary>
    public override CacheResType CacheResType { get { return CacheResType.HuaShanLunJian; } }

    /// <summary>
    /// 查找角色位置
    /// </summary>
    public int FindCharacterIndex(CharacterBase character)
    {
        // Returns the zero-based position of the character's id in its user's pool entry, in
        // enumeration order, e.g. ids {3, 7, 9} and id 7 give 1; returns -1 when the user has no
        // pool entry.
        int index = -1;
        if (CharacterPool.ContainsKey(character.OneCharacterData.UserId))
        {
            foreach (var item in CharacterPool[character.OneCharacterData.UserId])
            {
                index += 1;
                if (item.Key == character.CharacterData.Id)
                {
                    return index;
                }
            }
        }
        return index;
    }


    // 获取该玩家所有参赛角色
    public List<int> GetAllCharacterIds(CharacterBase character)
    {
        // Collects the keys of the user's pool entry in enumeration order; the list is empty when
        // the user has no entry.
        List<int> characterIds = new List<int>();
        if (CharacterPool.ContainsKey(character.OneCharacterData.UserId))
        {
            foreach (var item in CharacterPool[character.OneCharacterData.UserId])
            {
                characterIds.Add(item.Key);
            }
        }
        return characterIds;
    }


    /// <summary>
    /// 获得玩家现在上场的角色
    /// </summary>
    public CharacterBase GetCurFightCharacter(int userId)
    {
        if (ProxyRoom.Instance.RecStartBattle == null || ProxyRoom.Instance.RecStartBattle.UserIds == null)
        {
            return null;
        }
        // If userId is absent from the start-battle list, charId stays 0 and the lookup runs with
        // id 0.
        int charId = 0;
        for (int i = 0; i < ProxyRoom.Instance.RecStartBattle.UserIds.Length; i++)
        {
            if (ProxyRoom.Instance.RecStartBattle.UserIds[i] == userId)
            {
                charId = ProxyRoom.Instance.RecStartBattle.CharIds[i];
                break;
            }
        }
        return CharacterManager.Instance.GetCharacter(userId, charId);
    }

    /// <summary>
    /// 获得伤害数值
    /// </summary>
    public override int GetDamageValue(CharacterBase attackCharacter, SkillData skillData, SkillCompData compData, CharacterBase damageCharacter, ref List<PassiveSkillType> passiveSkillTypes)
    {
        SkillCompController skillCompController = attackCharacter.SkillCtrl.GetCompCtrlById(skillData.Id, compData.Id);
        // No component controller for this skill and component pair means no damage.
        if (skillCompController == null)
        {
            return 0;
        }
        int result = 0;
        if (attackCharacter.SkillCtrl.IsNormalSkill(skillData.Id))
        {
            // 规避预防浮点数计算误差，比较的时候要除以 PVP_SKILL_DAMAGE_PARAM 参数
            result = (int)((1 + UnityEngine.Random.Range(-0.1f, 0.1f)) * skillData.PvpSkillDamageParam);
        }
        else
        {
            // 规避预防浮点数计算误差，比较的时候要除以 PVP_SKILL_DAMAGE_PARAM 参数
            result = (int)((1 + UnityEngine.Random.Range(-0.1f, 0.1f)) * skillData.PvpSkillDamageParam);
        }

        // 添加每个技能由几帧产生的影响
        if (attackCharacter.SkillCtrl.CompCounts[skillData.Id] != 0 && attackCharacter.SkillCtrl.EventSkillCompCounts[skillData.Id][compData.Id] != 0)
        {
            // Integer division splits the damage across the skill's component count and this
            // component's event count; e.g. param 1000 with a random factor of 1.05 gives 1050,
            // then 1050 / 3 / 2 = 175. A zero in either count makes the damage 0.
            result = result / attackCharacter.SkillCtrl.CompCounts[skillData.Id] / attackCharacter.SkillCtrl.EventSkillCompCounts[skillData.Id][compData.Id];
        }
        else
        {
            result = 0;
        }

        // The sign is opposite to the param: a positive param gives a negative result (-175 in the
        // example), and a negative param gives a positive one.
        if (skillData.PvpSkillDamageParam < 0)
        {
            result = Mathf.Abs(result);
        }
        else
        {
            result = -Mathf.Abs(result);
        }
        return result;
    }

    /// <summary>
    /// 获得角色的最大生命值
    /// </summary>
    public override long GetMaxHealth(CharacterBase character)
    {
        // Every character gets the same configured maximum, whatever its own stats.
        return (long)Common.GetStaticData(StaticDataEnum.JUEDOUCHANG_MAX_HEALTH);
    }

    /// <summary>
    /// 角色从被击倒状态站起来
    /// </summary>
    /// <param name="character">Character.</param>
    public override void OnGetUp(CharacterBase character)
    {
        base.OnGetUp(character);
        // base.OnGetUp has already run even when character is null.
        if (character == null)// 有可能没有获取到
        {
            return;
        }

        if (character.IsBoss)
        {
            return;
        }

        BuffInvincibleParam buffInvincibleParam = new BuffInvincibleParam();
        // Invincibility for 2.2 seconds, starting with no delay.
        buffInvincibleParam.DelayTime = 0f;
        buffInvincibleParam.BuffTime = 2.2f;
        // SEND characters send a ReqAddBuff message, SINGLE characters apply the buff directly,
        // and any other communication type gets no buff.
        if (character.OneCharacterData.CommucationType == MSG_COMMUCATION_TYPE.SEND)
        {
            ReqAddBuff reqAddBuff = new ReqAddBuff();
            reqAddBuff.UserId = new int[] { character.OneCharacterData.UserId };
            reqAddBuff.CharacterId = new int[] { character.CharacterData.Id };
            reqAddBuff.BuffType = (int)BuffType.BuffInvincible;
            reqAddBuff.BuffParam = buffInvincibleParam.ToString();
            reqAddBuff.SendMessage();
        }
        else if (character.OneCharacterData.CommucationType == MSG_COMMUCATION_TYPE.SINGLE)
        {
            character.AddBuff(BuffType.BuffInvincible, buffInvincibleParam, character);
        }
    }
    /// <summary>
    /// 全屏冲击波处理
    /// </summary>
    /// <param name="offset"></param>
    public override void OnShockWave(string offset, CharacterBase character)
    {
        // The screen effect plays only for the local user's own character.
        if (character.OneCharacterData.UserId==ProxyUser.Instance.UserId)
        {
            base.OnShockWave(offset, character);
        }
    }
    /// <summary>
    /// 全屏效果
    /// </summary>
    /// <param name="offset"></param>
    public override void OnBlurRadial(string offset,CharacterBase character)
    {
        // Same rule as OnShockWave: only the local user's character triggers the effect.
        if (character.OneCharacterData.UserId == ProxyUser.Instance.UserId)
        {
            base.OnBlurRadial(offset, character);
        }
    }

    /// <summary>
    /// 设置当前生命值
    /// </summary>
    /// <param name="character">Character.</param>
    public override void SetCurHealth(CharacterBase character)
    {
        // Health is refilled to maximum on every call, whatever it was before.
        character.CharacterUnit.CurHealth = character.CharacterUnit.MaxHealth;
    }
}
