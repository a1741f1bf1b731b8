/*
 * Runs one level's wave flow, from setup to the result screen. Init reads the level data into one
 * LevelWave per wave, plus map ids and per-wave X move ranges, then sets up the level style and
 * preloads. ChangeWave picks one of three ways to move on: load a masked scene now, wait for the
 * role to run to the map edge (checked each Update), or call TriggerWave at once. TriggerWave
 * commits CurWaveIndex and puts the new wave in Ready after a short timer. Deaths, damage and the
 * last-attack chain end in plots, star rating and the result HUD, and all of this reads the
 * _manager that Init stores, so Init must run first.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

/// <summary>
/// 关卡类基类，之后继承后做不同逻辑。目前只包括游戏逻辑（如触发波数等等)
/// </summary>
public class LevelModeBase
{
    #region 状态相关

    /// <summary>
    /// 战斗机制的类型,现在其实和数据表里面的LevelSystemType是重合的
    /// </summary>
    public LevelModeType LevelModeType;

    /// <summary>
    /// LevelWave实例化后的list
    /// </summary>
    protected List<LevelWave> _levelWaveLst;



    /// <summary>
    /// 状态机
    /// </summary>
    protected StateMachine<LevelModeBase> _levelStateMachine;

    /// <summary>
    /// 旧关卡状态字典，每个关卡有五种状态，None,Ready,InProgress,ReadyOver,Over
    /// </summary>
    protected Dictionary<LevelStateType, LevelStateBase> _LevelStateDic;
    #endregion

    /// <summary>
    /// 每一波的X轴移动范围
    /// </summary>
    protected Dictionary<int, Vector2> _moveRanges;

    /// <summary>
    /// 地图id集合
    /// </summary>
    protected int[] _mapIds;



    /// <summary>
    /// 波数数长度
    /// </summary>
    protected int _waveCount;

    /// <summary>
    /// 游戏进行时间
    /// </summary>
    protected float _timing;


    /// <summary>
    /// Default mask hold time in seconds for LoadScene, read through _GetChangeSceneTime. It is
    /// replaced by 0 when the wave being left has a story plot.
    /// </summary>
    private float _changeSceneTime = 0.5f;

    /// <summary>
    /// 正在切换到的波数，index从0开始
    /// </summary>
    protected int _changingNewWaveIndex = -1;

    /// <summary>
    /// 剧情出现结束后间隔一会了再开始真正的波数逻辑
    /// </summary>
    protected int readyTriggerWaveCallbackIndex;

    /// <summary>
    /// 刷行当前正在进行的波数，index从0开始
    /// </summary>
    protected int _curWaveIndex = -1;

    /// <summary>
    /// 最后一波的波数号
    /// </summary>
    private int _finishWaveIndex;

    /// <summary>
    /// Assigned only in Init. Almost every method reads LevelData or FightMode through it, so
    /// Update, ChangeWave and GameOver need Init to have run.
    /// </summary>
    private LevelManager _manager;

    /// <summary>
    /// Set in CharacterDie when a boss dies. While it is set and a last attack is pending,
    /// HandleSpwanerAllDie leaves the wave open. It is cleared in Init and at the end of
    /// _plotEndCallback, and ResetLastAttack uses it to decide whether to show the BaoYi screen.
    /// </summary>
    private CharacterBase _dieBossCharacter;

    /// <summary>
    /// Decided by _InitTimeGoInfo. When false, Update never advances _timing, so the LimitTime
    /// check in Update cannot fire.
    /// </summary>
    private bool _enableTimingGo = true; //是否开启计时

    #region 一开始为了测试我临时写的初始化
    /// <summary>
    /// 初始化
    /// </summary>
    public LevelModeBase()
    {
        //状态机初始化
        if (_levelStateMachine == null)
        {
            // The machine is bound to this level and only receives the shared state objects from
            // _LevelStateDic through ChangeLevelState.
            _levelStateMachine = new StateMachine<LevelModeBase>(this);
        }
        //旧关卡状态机初始化
        if (_LevelStateDic == null)
        {
            // One instance per LevelStateType is built once and reused on every ChangeLevelState,
            // so a state entered twice is the same object both times.
            _LevelStateDic = new Dictionary<LevelStateType, LevelStateBase>() {
                { LevelStateType.None, new LevelStateBase() },
                { LevelStateType.Ready, new LevelStateReady() },
                { LevelStateType.InProgress, new LevelStateInProgress() },
                { LevelStateType.ReadyOver, new LevelStateReadyOver() },
                { LevelStateType.Over, new LevelStateOver() }
            };
        }
    }
    #endregion

    #region 外部访问的相关
    /// <summary>
    /// 返回关卡自己的Manager
    /// </summary>

    public LevelManager Manager
    {
        // Null until Init has run.
        get { return _manager; }
    }

    /// <summary>
    /// 正在赶往的波数，为0时表示第一波
    /// </summary>
    public int ChangingNewWaveIndex
    {
        // Starts at -1. ChangeWave sets it before CurWaveIndex changes, so during a transition it
        // points at the target wave while CurWaveIndex still holds the old one.
        get { return _changingNewWaveIndex; }
        protected set { _changingNewWaveIndex = value; }
    }

    /// <summary>
    /// 当前波数的index，为0时表示第一波
    /// </summary>
    public int CurWaveIndex
    {
        // In this class it is reset to -1 by _InitWaveInfo and moved only by TriggerWave, which
        // copies ChangingNewWaveIndex into it.
        get { return _curWaveIndex; }
        protected set { _curWaveIndex = value; }
    }

    /// <summary>
    /// 获取当前波数的LevelWave类，类里面有所有的角色和波数的地图的ID等信息
    /// </summary>
    public LevelWave CurWave
    {
        get
        {
            // Out-of-range indexes give null instead of throwing. With 3 waves, index -1 (before
            // the first wave) or 3 returns null, and callers such as LoadScene and ChangeWave
            // check for that.
            if (_levelWaveLst != null && (0 <= CurWaveIndex && CurWaveIndex < _levelWaveLst.Count))
            {
                return _levelWaveLst[CurWaveIndex];
            }
            else
            {
                return null;
            }
        }
    }
    /// <summary>
    /// 波数长度
    /// </summary>
    public int WaveCount
    {
        // Equals the number of '|' separated entries in RoundSpawnerIds, so "101|102|103" gives 3.
        get { return _waveCount; }
    }

    /// <summary>
    /// 游戏进行的时间
    /// </summary>
    public float Timing
    {
        get { return _timing; }
    }

    /// <summary>
    /// 切换游戏状态
    /// </summary>
    /// <param name="levelState"></param>
    public void ChangeLevelState(LevelStateType levelState)
    {
        // A state type with no entry in _LevelStateDic is ignored and the current state stays
        // unchanged.
        if (_LevelStateDic.ContainsKey(levelState))
        {
            _levelStateMachine.ChangeState(_LevelStateDic[levelState]);
        }
    }

    #endregion

    #region 关卡机制初始化

    /// <summary>
    /// 初始化LevelWave类
    /// </summary>
    /// <param name="manager"></param>
    private void _InitWaveInfo(LevelManager manager)
    {
        // Each '|' separated piece of RoundSpawnerIds becomes one wave, and its position is the
        // wave index. _mapIds needs at least as many entries, and _moveRanges needs a key for
        // every index from 0 to count-1, or the constructor call below throws.
        string[] spawnIdStrLst = Util.GetStringArrayFromString(_manager.LevelData.RoundSpawnerIds, '|');
        //初始化属性
        _curWaveIndex = -1; //当前进行的关卡和地图
        _waveCount = spawnIdStrLst.Length;
        _mapIds = _manager.LevelData.MapArr;
        _moveRanges = _manager.LevelData.RoundMoveRangeXMap;


        // A new list is built on each Init, so waves from an earlier run of this instance are
        // dropped.
        _levelWaveLst = new List<LevelWave>();

        for (int i = 0, count = spawnIdStrLst.Length; i < count; i++)
        {
            // The wave gets its index, its spawner id string, and the map id and X range stored at
            // that same index.
            LevelWave levelWave = new LevelWave(this, manager, i, spawnIdStrLst[i], _mapIds[i], _moveRanges[i]);
            _levelWaveLst.Add(levelWave);
        }

        // The first wave's range is set with the street id taken from _mapIds.
        SetMoveRange(0, _mapIds[0]);
        // Must come after the list is filled, because _GetLastWaveIndex scans _levelWaveLst.
        _finishWaveIndex = _GetLastWaveIndex(); //得到最后一波的波数号
    }

    private void _InitTimeGoInfo()
    {
        // Timing is turned off only when all three hold: the level id is in Common.GuideLevels,
        // the user's StageDic has no record for that level, and the guide is enabled in config.
        if (Common.GuideLevels.Contains(_manager.LevelData.Id) && !ProxyUser.Instance.RecLogin.UserInfo.StageDic.ContainsKey(_manager.LevelData.Id) && ConfigManager.Instance.GuideOpen)
        {
            _enableTimingGo = false;
        }
        else
        {
            _enableTimingGo = true;
        }
    }

    /// <summary>
    /// 第一个被调用的初始化函数，会调用_InitWaveInfo
    /// </summary>
    /// <param name="manager"></param>
    public virtual void Init(LevelManager manager)
    {
        // Stored first because the helpers called below read _manager.LevelData and FightMode.
        _manager = manager;
        _dieBossCharacter = null;

        // Clears the last-attack, combo and slow-motion state so that a reused instance starts
        // fresh.
        InitLastAttack();
        InitLianJi();
        InitLevelReadyOver();
        //wave时间计时器
        _InitTimeGoInfo();
        // Both flags are reset here; GameOver checks _gameOver to run only once.
        _gameOver = false;
        _win = false;

        //加载场景
        _reallyChangeSceneByRun = false;

        //波数机制初始化
        _InitWaveInfo(manager);

        // The level enters Ready only after the waves and ranges exist.
        ChangeLevelState(LevelStateType.Ready);

        // The style is created once per instance and kept across later Init calls, but its Init
        // runs every time. LevelReadyOverLogic, DmgModify and PassLevelPlotCallback call
        // _levelStyle without a null check, so they rely on CreateLevelStyle having returned one.
        if (_levelStyle == null)
        {
            _levelStyle = LevelManager.CreateLevelStyle(_manager.LevelData.LevelSystemType, this);
        }
        if (_levelStyle != null)
        {
            _levelStyle.Init(this);
        }
        // Runs last because it reads spawner ids and preload lists from the level data set up
        // above.
        _Preload();
    }

    protected void _Preload()
    {
        // 收集资源
        HashSet<string> effectLibrary = new HashSet<string>();
        // Walks every spawner id of the level and collects scene character ids and effect paths.
        List<int> spawnIdLst = _manager.LevelData.GetSpawnIDLst();
        List<int> charList = new List<int>();
        bool addHit = true;
        for (int i = 0, imax = spawnIdLst.Count; i < imax; i++)
        {
            int spawnId = spawnIdLst[i];
            // A spawn id of 0 is skipped as an empty slot.
            if (spawnId == 0)
            {
                continue;
            }
            CharacterSpawnerData data = Ex.GetObject<CharacterSpawnerData>(DataManager.CharacterSpawnerData, spawnId);
            if (!charList.Contains(data.SceneCharacterId))
            {
                charList.Add(data.SceneCharacterId);
            }
            // addHit makes the break and shield effect paths go in at most once, on the first
            // spawner whose HaveBaTiBroker is non-zero.
            if (addHit)
            {
                if (data.HaveBaTiBroker != 0)
                {
                    addHit = false;
                    effectLibrary.Add(ResourceType.Fx.ToString() + "/$PoDun/PoDun");
                    effectLibrary.Add(ResourceType.Fx.ToString() + "/$HuiDun/HuiDun");
                    effectLibrary.Add(string.Format("{0}/{1}", ResourceType.Fx.ToString(), Common.BuffFxs[BuffType.BuffBaTi]));
                    effectLibrary.Add(string.Format("{0}/{1}", ResourceType.Fx.ToString(), Common.BuffFxs[BuffType.BuffVertigo]));
                }
            }
        }
        // 加载特效
        int[] rountExchangeSceneChar = Singleton<SplitUtils>.Instance.SplitToIntArr(_manager.LevelData.PreloadRes_SceneChar, '|');
        // A null split result is skipped, so an empty preload field adds nothing.
        if (rountExchangeSceneChar != null)
        {
            for (int j = 0, jmax = rountExchangeSceneChar.Length; j < jmax; j++)
            {
                if (!charList.Contains(rountExchangeSceneChar[j]))
                {
                    charList.Add(rountExchangeSceneChar[j]);
                }
            }
        }
        HashSet<int> skillLib = new HashSet<int>();
        List<int> wuGongLst = new List<int>();
        // Equipped wu gong come from the login record. The config test list is used only when
        // there is no login record and that list is not empty.
        if (ProxyUser.Instance.RecLogin != null)
        {
            wuGongLst = ProxyUser.Instance.RecLogin.UserInfo.EquipedWuGong;
        }
        else if (ConfigManager.Instance.TestEquipWuGong.Count > 0)
        {
            wuGongLst = ConfigManager.Instance.TestEquipWuGong;
        }
        for (int k = 0; k < wuGongLst.Count; k++)
        {
            WuGongData wuGongData = Ex.GetObject<WuGongData>(DataManager.WuGongData, wuGongLst[k]);
            // Missing wu gong data or a SkillId of 0 is skipped.
            if (wuGongData == null || wuGongData.SkillId == 0)
            {
                continue;
            }
            skillLib.Add(wuGongData.SkillId);
        }
        List<int> preloadRes_WuGong = Util.GetIntLstFromString(_manager.LevelData.PreloadRes_WuGong, '|');
        // The level's own preload skill ids are merged in, and the HashSet keeps each skill id
        // once, so each SkillData is looked up only once.
        skillLib.UnionWith(preloadRes_WuGong);
        foreach (var item in skillLib)
        {
            SkillData skillData = Ex.GetObject<SkillData>(DataManager.SkillData, item);
            string fxPath = string.Format("{0}/{1}", ResourceType.Fx.ToString(), skillData.WuGongEffect);
            effectLibrary.Add(fxPath);
        }
        // Guide preloading runs after the level's own collection.
        GuidePreLoad();
    }

    /// <summary>
    /// 战斗关卡预加载武功资源
    /// </summary>
    /// <param name="wuGongIDList"> 武功ID列表 </param>
    private void _CacheWuGong(List<int> wuGongIDList)
    {
        if (wuGongIDList == null)
        {
            return;
        }
        List<string> skillFxName = new List<string>();
        for (int k = 0, kmax = wuGongIDList.Count; k < kmax; k++)
        {
            WuGongData wuGongData = Ex.GetObject<WuGongData>(DataManager.WuGongData, wuGongIDList[k]);
            if (wuGongData == null || wuGongData.SkillId == 0)
            {
                continue;
            }
            SkillData skillData = Ex.GetObject<SkillData>(DataManager.SkillData, wuGongData.SkillId);
            string fxPath = ResourceType.Fx.ToString() + "/" + skillData.WuGongEffect;
            if (!skillFxName.Contains(fxPath))
            {
                skillFxName.Add(fxPath);
            }
        }
    }
    /// <summary>
    /// 关卡引导所需的加载
    /// </summary>
    private void GuidePreLoad()
    {
        // Hands fight guide preloading to GuideManager.
        GuideManager.Instance.FightGuidePreLoad();
    } 
    #endregion

    #region 波数进程
    /// <summary>
    /// 计算出在地图切换时，地图间是否有剧情出现，并返回出现的时间
    /// </summary>
    /// <returns></returns>
    private float _GetChangeSceneTime()
    {
        //因为剧情的UI层级比较低，需要复用黑幕时间才能隔离黑幕，让剧情正常播放，所以如果有真实剧情，就不应该等待黑幕切换时间
        int[] roundPlotArr = _manager.LevelData.RoundPlotArr;
        // The bounds check means a wave with no entry in RoundPlotArr, or a CurWaveIndex of -1
        // before the first wave, gets the default time.
        if (roundPlotArr != null && 0 <= CurWaveIndex && CurWaveIndex <= roundPlotArr.Length - 1)
        {
            // Returns 0 only for a non-zero entry whose plot type is PlotStory. CurWaveIndex is
            // still the wave being left when LoadScene asks. For example, RoundPlotArr {0, 501}
            // with CurWaveIndex 1 and plot 501 a story gives 0; anything else gives 0.5.
            if (roundPlotArr[CurWaveIndex] != 0 && PlotManager.Instance.GetPlotType(roundPlotArr[CurWaveIndex]) == PlotType.PlotStory)
            {
                return 0f;
            }
        }
        return _changeSceneTime;
    }

    /// <summary>
    /// Set by ChangeWave when the map changes and changeSceneByProgress is true. Cleared in Init
    /// and once the role reaches the map edge.
    /// </summary>
    private bool _reallyChangeSceneByRun;    //换场景处理，更改为先走今下个地图，再一个波次一个波次的生成ai
    /// <summary>
    /// Counts time between Go prompts. ChangeWave sets it to 3, so the prompt shows on the first
    /// Update after the run mode starts.
    /// </summary>
    private float _nextGoIconTimingWhenChangeScene = 0;

    /// <summary>
    /// 切换场景时角色跑到一定限度，到达地图尽头后，请求刷行角色
    /// </summary>
    private void ReallyChangeSceneByRunLogic()
    {
        // Called from Update every frame, but does nothing unless the run mode was started by
        // ChangeWave.
        if (_reallyChangeSceneByRun)
        {
            _nextGoIconTimingWhenChangeScene += Time.deltaTime;

            //角色是不是到达地图尽头
            if (CharacterManager.Instance.Role.GetPlanePosition2D().x >= _moveRanges[CurWaveIndex].y - 1)
            {
                if (CurWave != null && CurWave.CharSpawnerLst != null && CurWave.CharSpawnerLst.Count > 0)
                {
                    // A non -1 JumpNextIndex on the first spawner sends the level to that wave
                    // through ChangeWave. Otherwise the target already stored in
                    // ChangingNewWaveIndex is loaded with characters moved.
                    if (CurWave.CharSpawnerLst[0].Data.JumpNextIndex != -1)
                    {
                        ChangeWave(CurWave.CharSpawnerLst[0].Data.JumpNextIndex, true);
                    }
                    else
                    {
                        LoadScene(TriggerWave, true);
                    }
                }
                else
                {
                    // This LoadScene runs only when the current wave has no spawners.
                    LoadScene(TriggerWave, true);
                }
                // Cleared after the edge is handled so the switch is not started again on the next
                // frame.
                _reallyChangeSceneByRun = false;
            }

            //角色还没到地图尽头
            if (_nextGoIconTimingWhenChangeScene >= 3f)
            {
                _nextGoIconTimingWhenChangeScene = 0;
                HudSingle hudSingle = HudManager.Instance.GetHud(HudType.HudSingle) as HudSingle;
                hudSingle.BattleGo.ShowGo();
            }
        }
    }

    /// <summary>
    /// 黑幕加载场景
    /// </summary>
    public void LoadScene(Callback loadSceneCallback = null, bool changePos = false)
    {
        // Opens the mask, builds the street for the target wave, and clears enemies and dropped
        // items. It then closes the wave being left and optionally moves the fighters.
        // loadSceneCallback goes to ShowMask along with the hold time.
        HudMask hudSplash = HudManager.Instance.OpenHud(HudType.HudMask) as HudMask;
        //我自己加了个修正时间的方法，如果当前的地图没有出现剧情，就展示地图切换的动画，黑幕会停留相应的时间，但是如果有剧情出现，就不等待黑幕切换时间，
        //然后把时间传给剧情
        float waitTime = _GetChangeSceneTime();
        // Uses ChangingNewWaveIndex, so ChangeWave must set it before calling LoadScene.
        Street street = StreetControl.Instance.CreateStreet(true, _mapIds[ChangingNewWaveIndex]);
        WuGongPlayEffectManager.Instance.StreetRoot = street.transform;

        //杀死地图上原有的非角色
        CharacterManager.Instance.DestroyEnemy();

        //杀死地图上原有的物品
        DropItemManager.Instance.DestroyItems();

        if (CurWave != null)
        {
            // CurWaveIndex has not changed yet, so this closes the wave being left, not the new
            // one.
            CurWave.ChangeState(LevelWaveStateType.Over); //对应波数结束
        }

        if (changePos)
        {
            // Adds 0.2 seconds to the hold when characters are moved; for example, the default 0.5
            // becomes 0.7.
            waitTime += 0.2f;

            //角色
            if (_manager.FightMode.FightChars != null)
            {
                for (int i = 0; i < _manager.FightMode.FightChars.Count; i++)
                {
                    // Looks up each of the local user's fight characters by user id.
                    CharacterBase characterBase = CharacterManager.Instance.GetCharacter(ProxyUser.Instance.UserId, _manager.FightMode.FightChars[i]);

                    if (characterBase != null)
                    {
                        //Character刷行具有位置更换惰性，需要一句话强制刷行位置
                        characterBase.SkillCtrl.EndSkill(false);
                        characterBase.MoveCtrl.ChangeMoveState(MoveState.EndMove, false);

                        // Dying characters are made to disappear instead of being moved into the
                        // new map.
                        if (characterBase.OneCharacterData.CharacterState == CharacterState.Dying)
                        {
                            characterBase.TriggerDisappear();
                        }
                        else
                        {
                            if (characterBase.OneCharacterData.SceneCharacterData.CharacterType == CharacterType.Role)
                            {
                                // The role goes to the new range's left edge plus 1 at y 0, so a
                                // range of (30, 60) puts it at x 31. Other fighters get a random y
                                // in [-0.5, 0.5].
                                characterBase.transform.position = new Vector3(_moveRanges[ChangingNewWaveIndex].x + 1, 0, 0);
                            }
                            else
                            {
                                characterBase.transform.position = new Vector3(_moveRanges[ChangingNewWaveIndex].x + 1, Random.Range(-0.5f, 0.5f), 0);
                            }

                        }
                    }
                }
            }
            // The camera is snapped after the characters move, and then the new wave's move range
            // is applied.
            CameraManager.Instance.CameraFollower.ToTargetPosition();

            SetMoveRange(ChangingNewWaveIndex, _mapIds[ChangingNewWaveIndex]);
        }

        //显示加载图片，加载场景
        hudSplash.ShowMask(100, 0, 0f, waitTime, null, loadSceneCallback);
    }

    /// <summary>
    /// 转换到下一波
    /// </summary>
    public void SwitchToNextWave()
    {
        // Moves to the wave after CurWaveIndex through the normal ChangeWave path, with the scene
        // change done by running.
        ChangeWave(CurWaveIndex + 1);
    }

    /// <summary>
    /// 刷下一波怪物,通过剧情代码调用
    /// </summary>
    public void ChangeWave(int toWaveIndex, bool changeSceneByProgress = true, bool bySceneDoor = false)
    {
        // The old index is taken before ChangingNewWaveIndex changes, so the map comparison below
        // uses the wave being left.
        int oldWaveIndex = CurWaveIndex;
        ChangingNewWaveIndex = toWaveIndex;

        if (CurWave != null)
        {
            // Set before any transition starts so that the wave's over handling sees it.
            CurWave.WaveOverBySceneDoor = bySceneDoor;          //波次结束是否走了过场门next,需要先设置该属性，然后在下面触发波次结束
        }

        // The first wave always loads its scene behind the mask and then triggers, without moving
        // characters.
        if (ChangingNewWaveIndex == 0)
        {
            LoadScene(TriggerWave);
            return;
        }

        // The map check only applies when leaving a real wave. With _mapIds {5, 5, 7}, going from
        // 0 to 1 keeps map 5 and triggers at once, while going from 1 to 2 changes the map.
        if (ChangingNewWaveIndex > 0 && oldWaveIndex >= 0)
        {
            int oldMapId = _mapIds[oldWaveIndex];
            int newMapId = _mapIds[ChangingNewWaveIndex];
            if (oldMapId != newMapId) //要换场景了
            {
                if (CurWave != null)
                {
                    if (changeSceneByProgress)
                    {
                        // In run mode nothing is triggered now; ReallyChangeSceneByRunLogic
                        // finishes the switch when the role reaches the edge.
                        _reallyChangeSceneByRun = true;
                        _nextGoIconTimingWhenChangeScene = 3f;
                    }
                    else
                    {
                        LoadScene(TriggerWave, true);
                        return;
                    }
                }
                return;
            }
        }
        // Reached when the map stays the same, or when no wave was active before; the wave starts
        // without a scene load.
        TriggerWave();
    }

    /// <summary>
    /// 替代之前复杂的TriggerNextWave方法
    /// </summary>
    private void TriggerWave()
    {
        // Commits the target index and broadcasts it to the HUD before the wave's Ready state is
        // scheduled.
        CurWaveIndex = ChangingNewWaveIndex;
        Broadcast.BroadcastMsg.Instance.Broadcast<int>(MSG_HUD.LEVEL_WAVE_TRIGGER.ToString(), CurWaveIndex);

        // Cancels a timer still waiting from an earlier switch, so only the latest wave is put
        // into Ready; 0 means no timer was stored.
        if (readyTriggerWaveCallbackIndex != 0)
        {
            GameRunningData.Instance.RemoveTimer(readyTriggerWaveCallbackIndex);
        }
        float defaultHudIconTime = 0.2f;
        // Level id 1 uses a 0.01 second delay instead of 0.2.
        if (this.Manager.LevelData.Id == 1)
        {
            defaultHudIconTime = 0.01f;
        }
        this.readyTriggerWaveCallbackIndex = GameRunningData.Instance.Timer(defaultHudIconTime, () =>
        {
           // CurWave is read when the timer fires, not when it was scheduled.
           if (this.CurWave != null)
            {
                this.CurWave.ChangeState(LevelWaveStateType.Ready);
            }
        });
    }

    /// <summary>
    /// 我并不知道为什么，挪到LevelWaveReady状态的Enter方法里后闪退，血泪史
    /// </summary>
    public void WaveAppearPlotEndCallback()
    {
        // Does nothing when no wave is active.
        if (CurWave == null)
        {
            return;
        }
        // The wave goes to InProgress before the fight guide is triggered.
        CurWave.ChangeState(LevelWaveStateType.InProgress);
        FightGuide.Instance.Trigger();
    }

    #endregion

    #region 流程性代码

    /// <summary>
    /// 调用LevelWave的OnUpdate方法
    /// </summary>
    public virtual void Update()
    {
        // Every wave gets OnUpdate each frame, not only the current one, with unscaled frame
        // deltas taken from Time.deltaTime.
        if (_levelWaveLst != null)
        {
            for (int i = 0, count = _levelWaveLst.Count; i < count; i++)
            {
                _levelWaveLst[i].OnUpdate(Time.deltaTime);
            }
        }
        ReallyChangeSceneByRunLogic();
        // Elapsed level time counts in scaled seconds, so slow motion also slows the limit.
        if (_enableTimingGo)
        {
            _timing += Time.deltaTime;
        }
        LianJiLogic();

        // Checked only while the fight is Running. For example, with LimitTime 180 and _timing
        // 180.02 it opens the timeout HUD and starts ReadyOver. Once LevelReadyOverLogic sets
        // CharPause, this stops firing.
        if (_manager.FightMode.FightRunningType == FightRunningType.Running && _manager.LevelData.LimitTime - _timing <= 0)
        {
            HudManager.Instance.OpenHud(HudType.HudKofTimeOut);
            TriggerLevelReadyOver();
        }
        LevelReadyOverLogic();

    }

    /// <summary>
    /// Scaled time since the ReadyOver slow motion started.
    /// </summary>
    private float _levelReadyOverTiming;

    /// <summary>
    /// True while the ReadyOver slow motion is running; TriggerLevelReadyOver checks it so it
    /// starts only once.
    /// </summary>
    private bool _levelReadyOver;

    /// <summary>
    /// Marks that normal speed has been restored partway through ReadyOver.
    /// </summary>
    private bool _resetLevelReadyOverTimeScale;

    public void InitLevelReadyOver()
    {
        _levelReadyOver = false;
        _levelReadyOverTiming = 0f;
        _resetLevelReadyOverTimeScale = false;

    }
    /// <summary>
    /// 由于超时等一些非正常原因，开启特殊慢镜头显示效果
    /// </summary>
    public void TriggerLevelReadyOver()
    {
        // A second trigger while slow motion is running is ignored.
        if (_levelReadyOver)
        {
            return;
        }
        _levelReadyOver = true;
        _levelReadyOverTiming = 0f;
        _resetLevelReadyOverTimeScale = false;
        // Slows the game to 0.3 speed until LevelReadyOverLogic restores it.
        Time.timeScale = 0.3f;
    }

    public void LevelReadyOverLogic()
    {
        if (_levelReadyOver)
        {
            // Time.deltaTime is scaled, so the first 0.5 seconds of level time at 0.3 speed take
            // about 1.67 real seconds.
            _levelReadyOverTiming += Time.deltaTime;

            // Normal speed comes back at 0.5 seconds, once only; the last 0.3 seconds up to 0.8
            // run at full speed.
            if (!_resetLevelReadyOverTimeScale && _levelReadyOverTiming >= 0.5f)
            {
                Time.timeScale = 1f;
                _resetLevelReadyOverTimeScale = true;
            }
            // At 0.8 seconds the fight is paused, the timeout HUD closes, and the style takes over
            // through OnLevelReadyOver.
            if (_levelReadyOverTiming >= 0.8f)
            {
                _levelReadyOver = false;
                Time.timeScale = 1;

                _manager.FightMode.SetFightRunningType(FightRunningType.CharPause);
                HudManager.Instance.CloseHud(HudType.HudKofTimeOut);
                _levelStyle.OnLevelReadyOver();
            }
        }
    }

    /// <summary>
    /// 结算画面
    /// </summary>
    public void PopRelivePanel()
    {
    }

    #region 打boss有超过背景图限制的战斗加个大背景图的代码

    /// <summary>
    /// 设置战场范围和Y轴滚动范围，等过图用的
    /// 切换场景，角色跑到尽头时触发
    /// </summary>
    /// <param name="index"></param>
    /// <param name="streetId"></param>
    public void SetMoveRange(int index, int streetId)
    {
        // The Y range is the map's range plus (StreetOffsetY2, StreetOffsetY1), added component by
        // component. A map range of (-2, 1) with offsets 0.5 and -0.3 gives (-1.5, 0.7).
        Vector2 streetRangeY = Common.GetMapRangeY(streetId) + new Vector2(_manager.LevelData.StreetOffsetY2,_manager.LevelData.StreetOffsetY1);
        // The X limits come from _moveRanges at the given wave index, not from the street.
        SceneManager.Instance.SetMoveRange(_moveRanges[index], streetRangeY, true);
    }
    #endregion

    #region 波数逻辑相关
    /// <summary>
    /// 当一波怪物被杀，会走到这里。判断是否为这一波怪物都杀完了，都杀完了就结束这一波
    /// 这里细分（重要人物）不应该移除
    /// </summary>
    public virtual void HandleSpwanerAllDie()
    {
        // Expects an active wave, since CurWave is dereferenced without a check.
        bool canNextWave = CurWave.CheckWaveOver();
        if (canNextWave)
        {
            // When a boss died and a last attack is pending, the wave stays open and the
            // last-attack chain (ResetLastAttack, then _plotEndCallback) carries on instead.
            if (_dieBossCharacter != null && _handleLastAttack)
            {
                return;
            }
            CurWave.ChangeState(LevelWaveStateType.Over);//对应波数结束
        }
    }

    /// <summary>
    /// 根据Plot表
    /// 尝试触发玩家杀死完成后，波数完成时的剧情（比如对话)
    /// </summary>
    public void TriggerPlotDialoge()
    {
        // RoundDiePlot is parsed on each call and indexed by the wave that just ended.
        int[] roundWavePlotArr = Util.GetIntArrayFromString(_manager.LevelData.RoundDiePlot, '|');
        if (0 <= _curWaveIndex && _curWaveIndex <= roundWavePlotArr.Length - 1)
        {
            if (roundWavePlotArr[_curWaveIndex] != 0)
            {
                // A null result from TriggerPlot means no plot started, so the callback runs at
                // once; otherwise the plot calls it when it ends. A zero entry or an index out of
                // range also calls it at once.
                if (PlotManager.Instance.TriggerPlot(roundWavePlotArr[_curWaveIndex], WaveDisAppearPlotEndCallback) == null)
                {
                    WaveDisAppearPlotEndCallback();
                }
            }
            else
            {
                WaveDisAppearPlotEndCallback();
            }
        }
        else
        {
            WaveDisAppearPlotEndCallback();
        }
    }

    /// <summary>
    /// 剧情结束回调。
    /// </summary>
    public void WaveDisAppearPlotEndCallback()
    {
        // Reaching _finishWaveIndex ends the level through OnAllWaveGG; any other wave may move
        // on.
        if (_curWaveIndex != _finishWaveIndex)
        {
            bool hasNoFinishWave = true; //还有没完成的波数
            bool hasAutoChange = false; //还有auto auto的跳转
            if (CurWave != null)
            {
                // hasNoFinishWave stays true only if no spawner has JoinWaveControl, and
                // hasAutoChange becomes true if any spawner has a TransDoorIndex. When both hold,
                // no wave change starts here. For example, all spawners with JoinWaveControl false
                // and one with TransDoorIndex 2 leave the level on this wave.
                for (int i = 0, count = CurWave.CharSpawnerLst.Count; i < count; i++)
                {
                    if (CurWave.CharSpawnerLst[i].Data.JoinWaveControl)
                    {
                        hasNoFinishWave = false;
                    }
                    if (CurWave.CharSpawnerLst[i].Data.TransDoorIndex != -1)
                    {
                        hasAutoChange = true;
                    }
                }
                if (hasNoFinishWave && hasAutoChange)
                {
                    return;
                }
                //去下一波
				ChangeWave(CurWaveIndex + 1);
            }
        }
        else
        {
            OnAllWaveGG();
        }
    }

    /// <summary>
    /// 清掉一大波怪物后调用，触发剧情，然后进入下一波
    /// </summary>
    public virtual void OnWaveAllDie()
    {
        // Hook for subclasses; by default it only runs the wave-over check.
        HandleSpwanerAllDie();
    }

    /// <summary>
    /// Called when the finish wave's plot ends; empty here so subclasses can override it.
    /// </summary>
    public virtual void OnAllWaveGG()
    {
    }
    #endregion
    #endregion

    #region 通用处理角色行为逻辑

    /// <summary>
    /// 结束时调用，目前只清除计时器
    /// </summary>
    public virtual void End()
    {
        // Removes a wave-ready timer that is still stored so that it cannot fire after the level
        // ends.
        if (readyTriggerWaveCallbackIndex != 0)
        {
			PG.PGDebug.LogError("GameRunningData.Instance.RemoveTimer");
			GameRunningData.Instance.RemoveTimer(readyTriggerWaveCallbackIndex);
        }
    }

    /// <summary>
    /// Runs only when all systems are open or the server switch BaoYi is above 0. A spawned boss
    /// uses its spawner's character when the data allows it. A fake-player cave rush boss uses its
    /// own character data. The local role qualifies through its own data. A non-zero charId pauses
    /// fight and music, and the HUD's completion action resumes both and runs endCallback. With no
    /// charId, endCallback runs at once.
    /// </summary>
    private void TriggerBaoYi(CharacterBase dieCharacter, Callback endCallback = null)
    {
        if (ConfigManager.Instance.SystemAllOpen || (ProxyUser.Instance.RecServerControl != null && ProxyUser.Instance.RecServerControl.SwitchControl.BaoYi > 0))
        {
            int charId = 0;
            if (dieCharacter.LevelSpawner != null)
            {
                SceneCharacterData data = Ex.GetObject<SceneCharacterData>(DataManager.SceneCharacterData, dieCharacter.LevelSpawner.Data.SceneCharacterId);
                if (data != null && data.TriggerBaoYi && dieCharacter.CanAddCharacter && dieCharacter.IsBoss)
                {
                    if (dieCharacter.IsCaveRushBoss && CaveRushUtils.m_CurEnemyData != null && CaveRushUtils.m_CurEnemyData.IsFakePlayer)
                    {
                        if (dieCharacter.OneCharacterData.SceneCharacterData.TriggerBaoYi)
                        {
                            charId = dieCharacter.OneCharacterData.SceneCharacterData.CharacterId;
                        }
                    }
                    else
                    {
                        charId = data.CharacterId;
                    }
                }                
            }
            else if (dieCharacter.OneCharacterData.UserId == ProxyUser.Instance.UserId && dieCharacter.Equals(CharacterManager.Instance.Role) && dieCharacter.CanAddCharacter && dieCharacter.OneCharacterData.SceneCharacterData.TriggerBaoYi)
            {
                charId = dieCharacter.OneCharacterData.SceneCharacterData.CharacterId;
            }
            if (charId != 0)
            {
                FightManager.Instance.CurFightMode.SetFightRunningType(FightRunningType.CharPause);
                AudioManager.Instance.PauseMusic(true);
                HudBattleBaoYi hudBattleBaoYi = HudManager.Instance.OpenHud(HudType.HudBattleBaoYi) as HudBattleBaoYi;
                hudBattleBaoYi.SetData(new List<int> { charId }, () => {
                    FightManager.Instance.CurFightMode.SetFightRunningType(FightRunningType.Running);
                    AudioManager.Instance.PauseMusic(false);
                    if (endCallback != null)
                    {
                        endCallback();
                        endCallback = null;
                    }
                });
                return;
            }
        }
        if (endCallback != null)
        {
            endCallback();
            endCallback = null;
        }
    }
    /// <summary>
    /// 一个触发条件判断
    /// </summary>
    /// <param name="dieCharacter"></param>
    private void CharacterDiee(CharacterBase dieCharacter)
    {
        // When the local role dies and ChangeControlMember returns false, the BaoYi screen runs
        // first and then the ReadyOver slow motion.
        if (dieCharacter.OneCharacterData.UserId == ProxyUser.Instance.UserId && dieCharacter.Equals(CharacterManager.Instance.Role))
        {
            if (!_manager.FightMode.ChangeControlMember())
            {
                TriggerBaoYi(dieCharacter, TriggerLevelReadyOver);
            }
        }

        //对应操作角色死亡
        if (dieCharacter.LevelSpawner != null)
        {
            // The spawner is told about the death so it can update its wave's counts.
            dieCharacter.LevelSpawner.CharacterDie(dieCharacter);
        }
        // Runs on every death so that a pending last attack can finish off the remaining enemies.
        CalLasetAttack(dieCharacter);
    }
    public virtual void CharacterDisappear(CharacterBase disappearCharacter)
    {
        // Disappearances are ignored when no wave is active.
        if (CurWave == null)
        {
            return;
        }
        if (disappearCharacter.LevelSpawner != null)
        {
            disappearCharacter.LevelSpawner.CharacterDisappear(disappearCharacter);
        }
        // Once LastAttack is set, any disappearance ends the game as a win, the default of
        // GameOver.
        if (LastAttack)
        {
            GameOver();
        }
    }

    public virtual void CharacterDie(CharacterBase attackCharacter, CharacterBase dieCharacter)
    {
        // The boss is recorded before CharacterDiee so that HandleSpwanerAllDie and
        // ResetLastAttack can see it.
        if (dieCharacter.IsBoss)
        {
            _dieBossCharacter = dieCharacter;
        }
        CharacterDiee(dieCharacter);
    }

    /// <summary>
    /// Combo hit count, broadcast on every hit by the role.
    /// </summary>
    private int _lianjiHit;
    /// <summary>
    /// Seconds since the last combo hit.
    /// </summary>
    private float _lianjiTiming;
    private bool _isLianJiing;
    /// <summary>
    /// Protected so that subclasses can read the raw value; the LastAttack setter holds the side
    /// effects.
    /// </summary>
    protected bool _lastAttack;
    /// <summary>
    /// True between LastAttack turning true and TriggerLastAttack running.
    /// </summary>
    private bool _handleLastAttack;

    public void InitLianJi()
    {
        _lianjiHit = 0;
        _lianjiTiming = 0f;
    }

    /// <summary>
    /// The combo ends and its count returns to 0 after 2 seconds without a hit by the role.
    /// </summary>
    public void LianJiLogic()
    {
        if (_isLianJiing)
        {
            _lianjiTiming += Time.deltaTime;
            if (_lianjiTiming >= 2f)
            {
                _isLianJiing = false;
                _lianjiHit = 0;
            }
        }
    }

    /// <summary>
    /// 角色受到攻击
    /// </summary>
    /// <param name="attackCharacter">攻击者</param>
    /// <param name="dieCharacter">受击者</param>
    public virtual void CharacterDamage(CharacterBase attackCharacter, CharacterBase dieCharacter)
    {
        // Only hits by the local role drop items or count toward the combo.
        if (attackCharacter == CharacterManager.Instance.Role)
        {
            if (dieCharacter != null && dieCharacter.LevelSpawner != null)
            {
                // Hit drops come from the target's spawner data, so targets with no spawner drop
                // nothing.
                Common.CharacterFightDrop(dieCharacter, dieCharacter.LevelSpawner.Data.HitDrop);
            }

            if (attackCharacter != null)
            {
                // The count is increased before broadcasting, so the first hit sends 1, and the 2
                // second window restarts.
                Broadcast.BroadcastMsg.Instance.Broadcast<int>(MSG_HUD.CHARACTER_HIT_BY_ROLE.ToString(), ++_lianjiHit);
                _lianjiTiming = 0;
                _isLianJiing = true;
            }
        }
    }

    /// <summary>
    /// 游戏开始
    /// </summary>

    public virtual void ReallyGameStart()
    {
        // The time limit counts from here, not from Init.
        _timing = 0;

        CollectInfoManager.OnBegin(_manager.LevelData.ChapterName + ": " + _manager.LevelData.ChapterId + "-" + _manager.LevelData.LevelIndex);
    }


    /// <summary>
    /// 输赢
    /// </summary>
    private bool _win;
    /// <summary>
    /// Set by GameOver and also writable from outside.
    /// </summary>
    public bool Win
    {
        get { return _win; }
        set { _win = value; }
    }

    /// <summary>
    /// 游戏结束
    /// </summary>
    private bool _gameOver;
    private List<LevelStarConditionType> _passLevelStarTypes;
    private bool _firstPassLevel;

    /// <summary>
    /// Runs once: it returns early when already over or when the fight is already Over. A win sends
    /// the resource-level request or elite statistics, and the result screen comes later through
    /// PassLevelPlotCallback. A loss opens the result screen at once.
    /// </summary>
    public virtual void GameOver(bool win = true)
    {
        if (_gameOver)
        {
            return;
        }
        if (_manager.FightMode != null)
        {
            if (_manager.FightMode.FightRunningType == FightRunningType.Over)
            {
                return;
            }
        }
        ChangeLevelState(LevelStateType.Over);

        _win = win;

        if (_win)
        {
            // Resource levels send their level Id cast to ResourceLevelType.
            if (_manager.LevelData.LevelSystemType == LevelSystemType.ResourcesLevel)
            {
                ReqPassResource req = new ReqPassResource();
                req.type = (ResourceLevelType)_manager.LevelData.Id;
                req.HttpRequest();
            }

            if (_manager.LevelData.LevelSystemType == LevelSystemType.EliteLevel)
            {
                TaskManager.Instance.UserStatisticsFight(SystemType.EliteSystem, 1);
            }
            CollectInfoManager.OnCompleted(_manager.LevelData.ChapterName + ": " + _manager.LevelData.ChapterId + "-" + _manager.LevelData.LevelIndex);
        }
        else
        {
            CallJavaManager.Instance.Level_Failed(_manager.LevelData.Id.ToString(), _manager.LevelData.LevelSystemType.ToString());
            OpenHudLevelResut();

            // The failure reason depends on the clock: past LimitTime it reports a timeout exit,
            // otherwise a player death.
            if (_manager.LevelData.LimitTime - Timing < 0)
            {
                CollectInfoManager.OnFailed(_manager.LevelData.ChapterName + ": " + _manager.LevelData.ChapterId + "-" + _manager.LevelData.LevelIndex, "超时退出");
            }
            else
            {
                CollectInfoManager.OnFailed(_manager.LevelData.ChapterName + ": " + _manager.LevelData.ChapterId + "-" + _manager.LevelData.LevelIndex, "玩家死亡");
            }
        }
        // _gameOver is set only after the fight mode's GameOver has been called.
        _manager.FightMode.GameOver();
        _gameOver = true;
    }

    public bool FirstPassLevel
    {
        get { return _firstPassLevel; }
    }

    /// <summary>
    /// PassLevel always counts. TimeRemind30Second is added with at least 30 seconds left, and
    /// NotUseMedical when no medicine was used. With LimitTime 180, _timing 140 and no medicine,
    /// all three are added. It is a first pass when StageDic has no record of the level or there is
    /// no login record.
    /// </summary>
    private void PassLevelPlotCallback()
    {
        _passLevelStarTypes = new List<LevelStarConditionType>();
        _passLevelStarTypes.Add(LevelStarConditionType.PassLevel);
        float timing = 0f;
        timing = _manager.LevelData.LimitTime - this._timing;
        if (timing >= 30)
        {
            _passLevelStarTypes.Add(LevelStarConditionType.TimeRemind30Second);
        }
        if (!_manager.FightMode.UseMedical)
        {
            _passLevelStarTypes.Add(LevelStarConditionType.NotUseMedical);
        }
        int starCount = 0;
        if (ProxyUser.Instance.RecLogin != null && ProxyUser.Instance.RecLogin.UserInfo.StageDic.ContainsKey(_manager.LevelData.Id))
        {
            int levelStarCount = ProxyUser.Instance.RecLogin.UserInfo.StageDic[_manager.LevelData.Id].StarCount;
            if (levelStarCount < _passLevelStarTypes.Count)
            {
                starCount = _passLevelStarTypes.Count;
            }
            else
            {
                starCount = levelStarCount;
            }
            _firstPassLevel = false;
        }
        else
        {
            starCount = _passLevelStarTypes.Count;
            _firstPassLevel = true;
        }
        // The style gets the stars and drops, with OpenHudLevelResut as the continuation.
        _levelStyle.OnPassLevelPlotCallback(_manager.LevelData.Id, _firstPassLevel, _passLevelStarTypes, _manager.FightMode.DropItems, OpenHudLevelResut);
    }

    /// <summary>
    /// Expects the current style to be a LevelStyleRoyalDuel, whose fightParam is passed to the
    /// result panel.
    /// </summary>
    private void OpenRoyalDuelResult()
    {
        if (_manager.FightMode != null)
        {
            _manager.FightMode.NoNeedPosAndScaleLimit = true;
        }
        Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.OPEN_HUD_LEVEL_RESULT.ToString());

        // Character trial levels reload the level scene after 0.2 seconds instead of showing a
        // result.
        if (_manager.LevelData.LevelSystemType == LevelSystemType.CharacterTestLevel)
        {
            //在角色试玩中
            GameRunningData.Instance.Invoke("LoadLevelScene", 0.2f);
        }
        else
        {
            HudRoyalDuelLevelResult hudLevelResult = HudManager.Instance.OpenHud(HudType.HudRoyalDuelLevelResult) as HudRoyalDuelLevelResult;
            if (hudLevelResult != null)
            {
                LevelStyleRoyalDuel royalDuelStyle = LeveStyle as LevelStyleRoyalDuel;
                if (_win)
                {

                    hudLevelResult.OpenPanel(_win, royalDuelStyle.fightParam);
                }
                else
                {
                    hudLevelResult.OpenPanel(_win, royalDuelStyle.fightParam);
                }
            }
        }
    }

    /// <summary>
    /// 弹出过关+评级界面
    /// </summary>
    public void OpenHudLevelResut()
    {
        // Royal duel levels get their own result panel; all other types use the normal one.
        if (Manager.LevelData.LevelSystemType == LevelSystemType.RoyalDuel)
        {
            OpenRoyalDuelResult();
        }
        else
        {
            OpenNormalLevelResult();
        }
    }

    private void OpenNormalLevelResult()
    {
        if (_manager.FightMode != null)
        {
            _manager.FightMode.NoNeedPosAndScaleLimit = true;
        }
        Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.OPEN_HUD_LEVEL_RESULT.ToString());

        if (_manager.LevelData.LevelSystemType == LevelSystemType.CharacterTestLevel)
        {
            //在角色试玩中
            GameRunningData.Instance.Invoke("LoadLevelScene", 0.2f);
        }
        else if (_manager.LevelData.Id == 0)
        {
            Common.PlayMovie("cg2.mp4");
            GameRunningData.Instance.WaitFrame_DoCoroutine(1, () =>
            {
                ConfigManager.Instance.TestLevel = 1;
                ProxyRoom.Instance.RoomState = null;
                GameRunningData.Instance.ClickBattleFightModeType = FightModeType.SingleTest;
                GameRunningData.Instance.InitSceneLateGC = false;
                HudLoading.Instance.ApplicationLoadLevel(SceneName.Test, true, true, 0, false);
            });
        }
        else
        {
            // World boss fights show the player name and recorded damage, rounded to a whole
            // number, then return before the normal panel.
            if (_manager.LevelData.LevelSystemType == LevelSystemType.WorldBoss)
            {
                FightModeSingleTest worldBossFightMode = FightManager.Instance.CurFightMode as FightModeSingleTest;
                if (worldBossFightMode != null)
                {
                    //打开世界BOSS结束界面
                    HudWorldBossResult hudWorldBossResult = HudManager.Instance.OpenHud(HudType.HudWorldBossResult) as HudWorldBossResult;
                    hudWorldBossResult.SetData(ProxyUser.Instance.RecLogin.UserInfo.NameShow, System.Convert.ToInt64(worldBossFightMode.RecordDamageValue).ToString());
                    return;
                }
            }

            // The panel gets the win flag, level id, star list and first-pass flag set in
            // PassLevelPlotCallback.
            HudLevelResult hudLevelResult = HudManager.Instance.OpenHud(HudType.HudLevelResult) as HudLevelResult;
            if (hudLevelResult != null)
            {
                hudLevelResult.OpenPanel(_win, _manager.LevelData.Id, _passLevelStarTypes, _firstPassLevel);
                if (!_win)
                {
                    // Only adventure and elite losses set LastGameFailed, but every loss sends the
                    // failure event.
                    if (_manager.LevelData.LevelSystemType == LevelSystemType.AdventureLevel || _manager.LevelData.LevelSystemType == LevelSystemType.EliteLevel)
                    {
                        GameRunningData.Instance.LastGameFailed = true;
                    }
                    CollectInfoManager.TalkingDataEvent(TalkingDataEvent.Level_Failed, _manager.LevelData.Id.ToString(), ((LevelSystemChineseType)_manager.LevelData.LevelSystemType).ToString(), string.Empty);
                }
            }
        }
    }

    /// <summary>
    /// Empty hook for subclasses.
    /// </summary>
    public virtual void GameOverDelay()
    {
    }
    #endregion

    #region 辅助度量相应的参数
    /// <summary>
    /// 是马上要结束的一波
    /// </summary>
    /// <returns></returns>
    public bool IsReallylastWave()
    {
        // Based on the wave count, so with 4 waves it is true from index 3 upward.
        if (CurWaveIndex >= WaveCount - 1)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 最后一波
    /// </summary>
    /// <returns></returns>
    public bool IsLastWave()
    {
        // Based on _finishWaveIndex, which can come before the last index when later waves have
        // transfer doors.
        if (CurWaveIndex == _finishWaveIndex)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 返回没有过场门跳转的最后一波
    /// </summary>
    /// <returns></returns>
    protected int _GetLastWaveIndex()
    {
        // Returns the WaveIndex of the last wave in list order that has no spawner with a
        // TransDoorIndex, or -1 if every wave has one. With waves 0 and 1 door-free and wave 2
        // having a door, it returns 1.
        int waveIndex = -1;
        LevelWave waveTemp = null;
        LevelCharSpawner charSpawnerTemp = null;
        for (int i = 0, count = _levelWaveLst.Count; i < count; i++)
        {
            waveTemp = _levelWaveLst[i];
            bool hasChangeWave = false;
            for (int j = 0, jCount = waveTemp.CharSpawnerLst.Count; j < jCount; j++)
            {
                charSpawnerTemp = waveTemp.CharSpawnerLst[j];
                if (charSpawnerTemp.Data.TransDoorIndex != -1)
                {
                    hasChangeWave = true;
                    break;
                }
            }
            if (!hasChangeWave)
            {
                waveIndex = waveTemp.WaveIndex;
            }
        }
        return waveIndex;
    }
    #endregion

    #region 最后的致命一击
    public bool LastAttack
    {
        get { return _lastAttack; }
        set
        {
            // Only the change from false to true switches the fight to ReadyOver and marks the
            // last attack as pending; setting true again repeats nothing.
            if (_lastAttack == false && value == true)
            {
                if (_manager.FightMode != null)
                {
                    _manager.FightMode.SetFightRunningType(FightRunningType.ReadyOver);
                }
                _handleLastAttack = true;
            }
            _lastAttack = value;
        }
    }

    private void InitLastAttack()
    {
        // Setting false never runs the side effects, so it only clears state.
        LastAttack = false;
        _handleLastAttack = false;
    }

    /// <summary>
    /// 杀死某个敌人，则计算是否要触发致命一击
    /// </summary>
    /// <param name="dieCharacter"></param>
    public virtual void CalLasetAttack(CharacterBase dieCharacter)
    {
        // While pending, every non-obstacle, non-dying character that counts as the role's enemy
        // is made to commit suicide, and then the last attack effect plays.
        if (_handleLastAttack)
        {
            foreach (KeyValuePair<int, List<CharacterBase>> item in CharacterManager.Instance.AllCharacters)
            {
                List<CharacterBase> list = item.Value;
                if (list != null)
                {
                    for (int i = 0; i < list.Count; i++)
                    {
                        if (!list[i].CharacterData.IsObstacle && list[i].OneCharacterData.CharacterState != CharacterState.Dying)
                        {
                            if (Common.IncludeCharacterType(EffectTargetType.Enemy, CharacterManager.Instance.Role.OneCharacterData.SceneCharacterData.CharacterType, list[i].OneCharacterData.SceneCharacterData.CharacterType))
                            {
                                list[i].CommitSuicide(true);
                            }
                        }
                    }
                }
            }

            TriggerLastAttack();
        }
    }

    /// <summary>
    /// 致命一击
    /// </summary>
    public virtual void TriggerLastAttack()
    {
        // Slows time to 0.28 and turns on the invert filter. The style's camera feature then calls
        // LastAttackCallback1 to remove the filter and ResetLastAttack to restore speed.
        Time.timeScale = 0.28f;
        Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.LAST_HIT_SUCCESS.ToString());
        TriggerCameraFeature(null, LastAttackCallback1, ResetLastAttack);
        // Clears the pending flag, so later deaths no longer run the sweep.
        _handleLastAttack = false;
        CameraManager.Instance.SetCameraFilter(CameraFilterType.Invert, true, -1f);
        CameraManager.Instance.CameraShakeZoom.End();
        CameraManager.Instance.CameraShakeZoom2.End();
    }

    private void TriggerCameraFeature(TweenCallback enterCallBack = null, TweenCallback waitingEndCallBack = null, TweenCallback endCallBack = null)
    {
        if (_levelStyle != null)
        {
            _levelStyle.TriggerCameraFeature(enterCallBack, waitingEndCallBack, endCallBack);
        }
    }
    private void LastAttackCallback1()
    {
        CameraManager.Instance.SetCameraFilter(CameraFilterType.Invert, false, -1f);
    }

    /// <summary>
    /// 致命一击后播放的剧情
    /// </summary>
    public void ResetLastAttack()
    {
        // Restores speed, then shows the boss's BaoYi screen if a boss died, before the plots
        // continue.
        Time.timeScale = 1f;
        if (_dieBossCharacter != null)
        {
            TriggerBaoYi(_dieBossCharacter, () => { _plotEndCallback(); });
        }
        else
        {
            _plotEndCallback();
        }
    }

    private void _plotEndCallback()
    {
        // The wave-death plot runs first. When LastAttack is set, the pass-level plot follows, and
        // a null TriggerPlot result runs PassLevelPlotCallback directly.
        TriggerPlotDialoge();
        if (LastAttack && PlotManager.Instance.TriggerPlot(_manager.LevelData.PassLevelPlot, PassLevelPlotCallback) == null)
        {
            PassLevelPlotCallback();
        }
        _dieBossCharacter = null;
    }
    #endregion

    #region 玩家死亡复活

    /// <summary>
    /// 玩家死亡复活时间增加1分钟
    /// </summary>
    public void OnUserCharacterRealive()
    {
        // A revive gives back 60 seconds, clamped at 0, so a _timing of 45 becomes 0.
        _timing -= 60f;
        if (_timing < 0)
        {
            _timing = 0f;
        }
    }

    #endregion

    #region 匹配级别样式

    protected LevelStyleBase _levelStyle;

    public LevelStyleBase LeveStyle
    {
        get { return _levelStyle; }
    }

    /// <summary>
    /// Needs a style; there is no null check.
    /// </summary>
    public int DmgModify(CharacterBase atkChar, CharacterBase dmgChar, int dmgValue)
    {
        return _levelStyle.DmgModify(atkChar, dmgChar, dmgValue);
    }

    public void SetCurHealth(CharacterBase character)
    {
        if (_levelStyle != null)
        {
            _levelStyle.SetCurHealth(character);
        }
    }

    public Vector3 GetInitPos(CharacterType charType)
    {
        if (_levelStyle != null)
        {
            return _levelStyle.GetInitPos(charType);
        }
        // Vector3.one is returned when there is no style.
        return Vector3.one;
    }
    #endregion
}
