/*
 * Spawns one configured group of level characters for a wave and reports when that group is
 * finished. Init loads the spawner data and resets state, after which Using must be set to true
 * before Update does anything. Each Update fixes a spawn center once, then waits until the player
 * role is close enough or past it (or the mode is Defence) and calls Trigger, after which
 * SpawnLogic releases characters through Spawn, one per delay entry. Deaths and disappearances
 * come back through CharacterDie and CharacterDisappear, which either restart a repeating spawner
 * via Init or call NotifyAllDie; NotifyAllDie broadcasts, calls End and tells the level mode. The
 * object is reused, so each Init resets what the previous use left behind.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Broadcast;

/// <summary>
/// 关卡角色,该对象可以重复利用
/// </summary>
public class LevelCharSpawner
{
    private LevelModeBase _levelMode;//所属管理器
    private CharacterSpawnerData _data;

    /// <summary>
    /// Wave told through OnLevelCharSpawn when this spawner triggers; it may be null, which is
    /// checked before use.
    /// </summary>
    private LevelWave _ownerWave;//所属的波次

    public LevelModeBase LevelMode
    {
        get
        {
            return _levelMode;
        }
    }

    public CharacterSpawnerData Data
    {
        get
        {
            return _data;
        }
    }

    public LevelWave OwnerWave
    {
        get { return _ownerWave; }
        set { _ownerWave = value; }
    }

    //是否已经生成
    private bool _spawn;

    public bool IsSpawn
    {
        get
        {
            return _spawn;
        }
        set
        {
            _spawn = value;
        }
    }
    /// <summary>
    /// Characters from this spawner that are still alive: Spawn adds them, CharacterDie removes
    /// them, and Init and End clear the list. It is created lazily, so the property never returns
    /// null.
    /// </summary>
    private List<CharacterBase> _alivecharacters;
    public List<CharacterBase> Alivecharacters
    {
        get
        {
            if (_alivecharacters == null)
            {
                _alivecharacters = new List<CharacterBase>();
            }
            return _alivecharacters;
        }
    }

    /// <summary>
    /// Every character spawned since the last Init, dead or not. End leaves it intact, so IsAllOver
    /// can tell "all died" (alive list empty, this list non-empty) from "nothing spawned yet".
    /// </summary>
    private List<CharacterBase> _characters;
    public List<CharacterBase> Characters
    {
        get
        {
            if (_characters == null)
            {
                _characters = new List<CharacterBase>();
            }
            return _characters;
        }
    }

    //该对象是否正在使用	
    private bool _using;
    public bool Using
    {
        get
        {
            return _using;
        }
        set
        {
            _using = value;
        }
    }

    private bool _tesss;

    /// <summary>
    /// False until Update has computed _spawnCenter for the current use; Init and End reset it so
    /// the center is recomputed.
    /// </summary>
    private bool _initUpdate;

    /// <summary>
    /// 记录监听
    /// </summary>
    private bool _addListener;

    private bool _init;
    private int _spawnerId;
    /// <summary>
    /// Counts restarts of a repeating spawner and is folded into each character's UserId; Init does
    /// not reset it.
    /// </summary>
    private int _repeatTimes;//重复计数器

    /// <summary>
    /// 出生中心
    /// </summary>
    private Vector2 _spawnCenter;

    private bool _test;

    /// <summary>
    /// Cleared in Update when the spawner triggers and set after the first spawn under wave
    /// control, so FIRST_SPAWN_APPEAR is sent once per trigger.
    /// </summary>
    private bool _firstSpawner;//第一回合出怪？

    #region 异步生成

    /// <summary>
    /// Positions from GetSpawnPosLst, read by Spawn with the same index used for AppearDelayLst.
    /// </summary>
    private List<UnityEngine.Vector2> _spawnPoss;
    private bool _startSpawn;//开始生成
    /// <summary>
    /// Seconds since Trigger or the last spawn; it is reset to 0 after every spawn, so each delay
    /// entry counts from the previous spawn.
    /// </summary>
    private float _spawnTiming;//计数器
    private int _curSpawnIndex;//有序列延迟的位置

    #endregion

    /// <summary>
    /// Resets the object for a new use and loads its data by spawnerId. It leaves _using false, so
    /// the repeat paths below set it back to true afterwards. The appear listener is added only
    /// when End has released it, so a repeated Init never registers it twice.
    /// </summary>
    public void Init(LevelModeBase levelMode, int spawnerId, LevelWave wave)
    {
        _startSpawn = false;
        _curSpawnIndex = 0;
        _spawn = false;
        _levelMode = levelMode;
        _spawnerId = spawnerId;

        _data = DataManager.CharacterSpawnerData.GetObject(spawnerId);

        OwnerWave = wave;
        Alivecharacters.Clear();
        Characters.Clear();
        _initUpdate = false;

        _using = false;

        if (!_addListener)
        {
            BroadcastMsg.Instance.AddListener<CharacterBase>(MSG_HUD.CHARACTER_APPEAR_FINISH.ToString(), OnAddCharacter);
            _addListener = true;
        }
        _tesss = false;
        _isAllSpawned = false;
    }

    public void Update()
    {
        if (!_using)
        {
            return;
        }
        if (!_initUpdate)
        {
            // Fractions of the configured move range: element 0 scales the width and element 1
            // scales the height. For example, with xMin 0, width 20 and fRandom[0] 0.75, the
            // center x is 15.
            float[] fRandom = _data.RangeScreenOffsetArr;

            if (_data.PosYToMainRole == 0
                || CharacterManager.Instance.Role == null)
            {
                _spawnCenter = new UnityEngine.Vector2(SceneManager.Instance.ConfigMoveRange.xMin,
                    SceneManager.Instance.ConfigMoveRange.yMin) +
                    new UnityEngine.Vector2(
                        SceneManager.Instance.ConfigMoveRange.width * fRandom[0],
                        SceneManager.Instance.ConfigMoveRange.height * fRandom[1]
                        );
            }
            else
            {
                // With PosYToMainRole set and a role present, the center keeps the fractional x
                // but takes the role's plane y.
                _spawnCenter = new UnityEngine.Vector2(SceneManager.Instance.ConfigMoveRange.xMin, 0) +
                    new UnityEngine.Vector2(
                        SceneManager.Instance.ConfigMoveRange.width * fRandom[0],
                        CharacterManager.Instance.Role.PlanePosY
                        );
            }

            _initUpdate = true;
        }
        // Triggering and spawning need the role for distance and facing, so nothing further runs
        // without it.
        if (CharacterManager.Instance.Role == null)
        {
            return;
        }

        if (!_test)
        {
            _test = true;

        }
        if (!_spawn)
        {
            // Triggers once per use: always in Defence mode, otherwise when the role is within
            // SpawnEnemyDistance of the center or has reached or passed its x.
            if (this._levelMode.LevelModeType == LevelModeType.Defence
                || UnityEngine.Vector2.Distance(CharacterManager.Instance.Role.GetPlanePosition2D(), _spawnCenter) <= _data.SpawnEnemyDistance
                || CharacterManager.Instance.Role.GetPlanePosition2D().x >= _spawnCenter.x)
            {
                this.Trigger();

                _spawn = true;
                _firstSpawner = false;

                PlotManager.Instance.TriggerPlot(this._data.AppearPlotId, new Callback(this.OnEndPlotDisplay));

                if (OwnerWave != null)
                {
                    OwnerWave.OnLevelCharSpawn(this);
                }
            }
        }

        // Runs every frame, but it does nothing until Trigger sets _startSpawn.
        this.SpawnLogic();
    }

    /// <summary>
    /// Callback for the appear plot started in Update; boss groups open the warning HUD when it
    /// ends.
    /// </summary>
    public void OnEndPlotDisplay()
    {
        if (_data.IsBoss)
        {
            HudManager.Instance.OpenHud(HudType.HudWarnning, false);
        }
    }

    /// <summary>
    /// 当前关卡角色所有角色死亡，通知levelmode
    /// </summary>
    /// <param name="reallyDie">该对象是否失活</param>
    /// <returns>广播了让LevelMode进入下一步的条件，返回true，否则返回false</returns>
    public bool NotifyAllDie(bool reallyDie = true)
    {
        // An unused spawner returns false without broadcasting or ending.
        if (!_using)
        {
            return false;
        }
        Broadcast.BroadcastMsg.Instance.Broadcast<int>(MSG_FIGHT.LEVEL_WAVE_ALL_DIE.ToString(), this._data.Id);

        // End runs before OnWaveAllDie, so the listener and alive list are cleared before the
        // level mode reacts; with reallyDie false the spawner stays in use.
        this.End(reallyDie);
        _levelMode.OnWaveAllDie();
        return true;
    }

    /// <summary>
    /// 当前关卡角色是否全部角色已经死亡
    /// </summary>
    /// <returns></returns>
    public bool IsAllOver(bool noJoinCanTrue = true)
    {
        // Non-repeating spawner: it is over when every spawned character has died after
        // triggering, or, outside wave control, as soon as all slots have been spawned.
        if (_data.RepeatAppear == 0)
        {
            if ((Alivecharacters.Count == 0 && Characters.Count != 0 && _spawn) || (!_data.JoinWaveControl && _isAllSpawned))
            {
                return true;
            }
            return false;
        }
        // With noJoinCanTrue, a repeating spawner never holds up a wave; CharacterDie and
        // CharacterDisappear pass false to get the real death check.
        if (noJoinCanTrue)
        {
            //不计入波次控制，一直循环
            return true;
        }
        if (Alivecharacters.Count == 0 && Characters.Count != 0 && _spawn)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Builds and creates the character for slot index at _spawnPoss[index], so index must be valid
    /// for both AppearDelayLst and the position list.
    /// </summary>
    public void Spawn(int index)
    {
        bool fakeFlag = false;
        int fakeSceneChatrerID = 0;

        // A cave rush boss facing a fake player is built from that player's card instead of the
        // spawner's own scene character.
        if (_data.IsCaveRushBoss && CaveRushUtils.m_CurEnemyData != null && CaveRushUtils.m_CurEnemyData.IsFakePlayer)
        {
            fakeFlag = true;

            fakeSceneChatrerID = DataManager.CharacterData.GetObject(CaveRushUtils.m_CurEnemyData.m_FakePlayer.CardInfo.CardId).CaveRushFakeSceneCharacterID;
        }

        int weaponID = 0;
        int skinID = 0;

        // Falls back to the spawner's scene character when no fake id was found or the card's fake
        // id is 0.
        if (fakeSceneChatrerID == 0)
        {
            fakeSceneChatrerID = _data.SceneCharacterId;
        }

        SceneCharacterData sceneCharacterData = DataManager.SceneCharacterData.GetObject(fakeSceneChatrerID);

        if (fakeFlag)
        {
            // The id and name overrides are applied to a clone, not to the object returned by
            // DataManager.
            sceneCharacterData = sceneCharacterData.Clone();
            sceneCharacterData.CharacterId = CaveRushUtils.m_CurEnemyData.m_CharacterID;
            sceneCharacterData.Name = CaveRushUtils.m_CurEnemyData.m_FakePlayer.Name;

            weaponID = CaveRushUtils.m_CurEnemyData.m_FakePlayer.CardInfo.WeaponId;
            skinID = CaveRushUtils.m_CurEnemyData.m_FakePlayer.CardInfo.SkinId;
        }

        OneCharacterData oneCharacterData = new OneCharacterData(
            sceneCharacterData.CharacterId,
            sceneCharacterData.CharacterType,
            sceneCharacterData.Level);
        oneCharacterData.SceneCharacterData = sceneCharacterData.Clone();

        // The id is distinct per spawner, round and slot: Id 12, _repeatTimes 2 and slot 3 give
        // 12*1000 + 200 + 3 = 12203.
        oneCharacterData.UserId = _data.Id * 1000 + 100 * _repeatTimes + index;
        oneCharacterData.ParentUserId = oneCharacterData.UserId;

        if (!fakeFlag)
        {
            oneCharacterData.NickName = sceneCharacterData.Name;
        }
        else
        {
            oneCharacterData.NickName = CaveRushUtils.m_CurEnemyData.m_FakePlayer.Name;

            // 奇遇战召唤鬼影的星阶按照玩家当前武器的星阶算
            oneCharacterData.CardStar = CaveRushUtils.m_CurEnemyData.m_FakePlayer.CardInfo.CardStar;
        }

        oneCharacterData.UserLevel = sceneCharacterData.Level;

        // Obstacles keep the exact point; other characters get a random y offset between -0.05 and
        // 0.05.
        if (DataManager.CharacterData.GetObject(sceneCharacterData.CharacterId).IsObstacle)
        {
            oneCharacterData.InitPos = _spawnPoss[index];
        }
        else
        {
            oneCharacterData.InitPos = _spawnPoss[index] + new Vector2(0.0f, UnityEngine.Random.Range(-0.05f, 0.05f));
        }
        oneCharacterData.CharacterState = CharacterState.Fighting;
        oneCharacterData.SpawnMeasurementRate = new Vector3(_data.AttackFactor, _data.DefenceFactor, _data.HealthFactor);
        oneCharacterData.CreateExtraAttrDic(_data);
        oneCharacterData.HealthBarCount = _data.HealthBarCount;

        // The field is shared by all spawns, so it is cleared before being filled and passed to
        // CreateCharacter.
        _tempPassiveSkillParams.Clear();

        if (!fakeFlag)
        {
            if (_data.PassiveSkillType != PassiveSkillType.None && !string.IsNullOrEmpty(_data.PassiveSkillParam))
            {
                _tempPassiveSkillParams.Add(_data.PassiveSkillType, _data.PassiveSkillParam);
            }

            if (_data.PassiveSkillType2 != PassiveSkillType.None && !string.IsNullOrEmpty(_data.PassiveSkillParam2))
            {
                _tempPassiveSkillParams.Add(_data.PassiveSkillType2, _data.PassiveSkillParam2);
            }
        }
        else
        {
            // 奇遇战召唤鬼影的暴击与闪避值按照玩家佩戴的武器星级为准，而不是充值提升星级
            _tempPassiveSkillParams = Common.GetPassiveSkills(oneCharacterData.SceneCharacterData.CharacterId, oneCharacterData.CardStar);

            // The field now holds the dictionary from GetPassiveSkills; Crit and Block are added
            // as "0|0" when absent, so the fake player always has both keys.
            if (!_tempPassiveSkillParams.ContainsKey(PassiveSkillType.Crit))
            {
                _tempPassiveSkillParams.Add(PassiveSkillType.Crit, "0|0");
            }

            if (!_tempPassiveSkillParams.ContainsKey(PassiveSkillType.Block))
            {
                _tempPassiveSkillParams.Add(PassiveSkillType.Block, "0|0");
            }
        }

        CharacterBase character = CharacterManager.Instance.CreateCharacter(
            oneCharacterData,
            _data.IsBoss,
            _data.IsCaveRushBoss,
            null,
            this,
            false,
            true,
            0,
            _tempPassiveSkillParams,
            weaponID,
            skinID,
            true
            );

        oneCharacterData = null;

        // A cave rush boss created here is stored on CharacterManager as the level's boss.
        if (character != null && character.LevelSpawner != null && character.LevelSpawner.Data.IsCaveRushBoss)
        {
            CharacterManager.Instance.LevelSpwanerOneBoss = character;
        }

        // An enemy is flipped when the role's x is smaller than its own; its born facing, position
        // and time are recorded after flipping.
        if (character != null && character.OneCharacterData.SceneCharacterData.CharacterType == CharacterType.Enemy)
        {
            bool flipped = false;
            if (CharacterManager.Instance.Role != null)
            {
                flipped = CharacterManager.Instance.Role.transform.position.x < character.transform.position.x;
            }
            character.SetCharacterFlipped(flipped);
            character.BornFlipped = character.Flipped;
            character.BornPos = character.GetPosition2D();
            character.BornTime = Time.time;
        }

        if (FightManager.Instance.CurFightMode.FightModeType == FightModeType.SingleTest)
        {
            FightModeSingleTest fightModeSingleTest = FightManager.Instance.CurFightMode as FightModeSingleTest;
            if (fightModeSingleTest != null && fightModeSingleTest.LevelManager.LevelData.LevelSystemType == LevelSystemType.WorldBoss && character.IsBoss)
            {
                Debug.LogError("需要设置血量");
                character.CharacterUnit.MaxHealth = Singleton<ProxyWorldBoss>.Instance.WorldBossActivity.m_BossBlood;
                character.CharacterUnit.MaxOldHealth = Singleton<ProxyWorldBoss>.Instance.WorldBossActivity.m_BossBlood;
                character.CharacterUnit.CurHealth = Singleton<ProxyWorldBoss>.Instance.CurrRecWorldBossMsg.m_BossCurrBlood;
                character.OneCharacterData.HealthBarCount = 100;
                
            }
        }

        // Only Characters is checked for duplicates; Alivecharacters gets the character on every
        // spawn.
        if (character != null)
        {
            Alivecharacters.Add(character);

            if (!Characters.Contains(character))
            {
                Characters.Add(character);
            }
        }

        if (_data.Appear2PlotId != 0)
        {
            PlotManager.Instance.TriggerPlot(this._data.Appear2PlotId);
        }

        // FIRST_SPAWN_APPEAR is sent on the first spawn after a trigger, and only for spawners
        // under wave control.
        if (!_firstSpawner && _data.JoinWaveControl)
        {
            BroadcastMsg.Instance.Broadcast(MSG_FIGHT.FIRST_SPAWN_APPEAR.ToString());
            _firstSpawner = true;
        }
    }

    /// <summary>
    /// 触发生成
    /// </summary>
    public void Trigger()
    {
        // Positions are taken from the center that Update computes before it can call Trigger.
        _spawnPoss = _data.GetSpawnPosLst(_spawnCenter);

        _spawnTiming = 0;
        _startSpawn = true;

        Broadcast.BroadcastMsg.Instance.Broadcast<int>(MSG_FIGHT.START_SPWAWN_LEVEL_CHARACTER.ToString(), this._data.Id);
    }

    /// <summary>
    /// 生成怪物逻辑
    /// </summary>
    public void SpawnLogic()
    {
        if (_startSpawn)
        {
            _spawnTiming += Time.deltaTime;

            // Loops so several slots can spawn in one frame; since the timer resets to 0, a later
            // slot spawns in the same frame only if its delay is 0 or less. With delays [0, 0.5],
            // slot 0 spawns on the first frame and slot 1 about 0.5 s later.
            while (_spawnTiming >= _data.AppearDelayLst[_curSpawnIndex])
            {
                Spawn(_curSpawnIndex);

                ++_curSpawnIndex;
                _spawnTiming = 0;

                // After the last slot, the index resets for the next trigger and _isAllSpawned is
                // set. A non-repeating spawner outside wave control reports itself done here with
                // reallyDie false, so it stays in use.
                if (_curSpawnIndex >= _data.AppearDelayLst.Count)
                {
                    _curSpawnIndex = 0;
                    _startSpawn = false;

                    _isAllSpawned = true;

                    if (!_data.JoinWaveControl && _data.RepeatAppear == 0)
                    {
                        this.NotifyAllDie(false);
                    }

                    break;
                }
            }
        }
    }

    /// <summary>
    /// Stops spawning, releases the appear listener, clears only the alive list and forces the
    /// spawn center to be recomputed; with reallyDie false, _using stays true.
    /// </summary>
    public void End(bool reallyDie = true)
    {
        if (reallyDie) _using = false;
        if (_addListener)
        {
            BroadcastMsg.Instance.ReleaseListener<CharacterBase>(MSG_HUD.CHARACTER_APPEAR_FINISH.ToString(), OnAddCharacter);
            _addListener = false;
        }
        _startSpawn = false;
        Alivecharacters.Clear();
        _initUpdate = false;
    }


    /// <summary>
    /// While the listener is held, a Role character that finishes appearing with CanAddCharacter
    /// set becomes CharacterManager's main role.
    /// </summary>
    private void OnAddCharacter(CharacterBase character)
    {
        if (character.OneCharacterData.SceneCharacterData.CharacterType == CharacterType.Role && character.CanAddCharacter)
        {
            CharacterManager.Instance.Role = character;
        }
    }

    public void CharacterDie(CharacterBase character)
    {
        // The drop happens for every death, before the all-dead check.
        Common.CharacterFightDrop(character, _data.DieDrop);//死亡掉落

        if (Alivecharacters.Contains(character))
        {
            Alivecharacters.Remove(character);
        }

        if (!string.IsNullOrEmpty(character.OneCharacterData.SceneCharacterData.TriggerEventWhenDie))
        {
            // TriggerEventWhenDie has the form "type|params": param[0] is parsed as the event type
            // and param[1] is passed on with ';' separating its parts; fewer than two fields skips
            // the event.
            string[] param = Util.GetStringArrayFromString(character.OneCharacterData.SceneCharacterData.TriggerEventWhenDie, '|');
            if (param != null && param.Length >= 2)
            {
                TriggerEventBase triggerEvent = TriggerEventFactory.CreateTriggerEvent((TriggerEventType)int.Parse(param[0]), character);
                triggerEvent.Trigger(param[1], ';');
            }
        }

        //死亡控制，检查此出怪口的生成怪物是怎否全部死亡，如果全部死亡，通知levelmode
        if (_data.AllDieAtDie != 0 && IsAllOver(false))
        {
            // A repeating spawner increments its round and calls Init, which clears _spawn so
            // Update can trigger again; Init leaves _using false, so it is set back to true.
            if (_data.RepeatAppear != 0)
            {
                //重复出怪
                _repeatTimes++;
                Init(_levelMode, this._spawnerId, this.OwnerWave);
                _using = true;
            }

            //判断此怪物是否消失
            else if (NotifyAllDie(true))
            {
                //广播了让LevelMode进入下一步的条件
            }
        }
    }


    /// <summary>
    /// Same end-of-group handling as CharacterDie, but with no drop, no death event and no
    /// AllDieAtDie gate. It does not touch Alivecharacters, so IsAllOver(false) passes only if that
    /// list is already empty.
    /// </summary>
    public void CharacterDisappear(CharacterBase character)
    {
        //判断此怪物是否消失
        if (IsAllOver(false))
        {
            if (_data.RepeatAppear != 0)
            {
                //重复出怪
                _repeatTimes++;
                Init(_levelMode, this._spawnerId, this.OwnerWave);
                _using = true;
            }
            //判断此怪物是否消失
            else if (NotifyAllDie(true))
            {
                //广播了让LevelMode进入下一步的条件
            }
        }
    }

    #region PlayNumberChara

    /// <summary>
    /// Set when SpawnLogic has spawned every slot and cleared by Init; it lets IsAllOver finish
    /// spawners outside wave control without waiting for deaths.
    /// </summary>
    private bool _isAllSpawned;

    #endregion

    /// <summary>
    /// tempPassiveSkillParams
    /// </summary>
    private Dictionary<PassiveSkillType, string> _tempPassiveSkillParams = new Dictionary<PassiveSkillType, string>();
}
