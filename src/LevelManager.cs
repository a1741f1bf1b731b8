/*
 * Sets up and drives one level of a fight. Init stores the fight mode, loads the level's data
 * record by id, builds a level mode object for the record's mode type, flags resource levels on
 * the fight mode and applies the record's camera filter. After that, Update, damage modification,
 * health setup, spawn position and the character and start events are passed on to that level mode
 * object. Each of these forwarders except DmgModify checks for a missing mode first. A separate
 * static flag records whether the current level is a CaveRush level, and only UpdateIsCaveRush
 * changes it.
 */
using PG;
using UnityEngine;

/// <summary>
/// 用于管理关卡
/// </summary>
public class LevelManager
{
    //用于标记当前关卡是不是剑冢捷报
    static bool m_IsCaveRush = false;

    #region 变量
    //战斗管理
    private FightModeSingleTest _fightMode;
    public FightModeSingleTest FightMode { get { return _fightMode; } }
    //关卡数据
    private NewLevelData _levelData;
    public NewLevelData LevelData { get { return _levelData; } }

    private LevelModeBase _levelMode;
    public LevelModeBase LevelMode { get { return _levelMode; } }
    #endregion

    #region 逻辑
    /// <summary>
    /// 初始化
    /// </summary>
    public void Init(FightModeSingleTest fightMode, int levelId)
    {
        // Fight mode and level data are stored before the mode is created, so both are already set
        // when the mode's Init receives this manager.
        _fightMode = fightMode;
        _levelData = Ex.GetObject(DataManager.NewLevelData, levelId);
        // CreateLevelMode returns null for an unrecognised mode type, and the mode's Init is then
        // skipped.
        _levelMode = CreateLevelMode(_levelData.LevelModeType, this);
        if (_levelMode != null)
        {
            _levelMode.Init(this);
        }

        // Both branches assign the flag, so a fight mode reused for another level never keeps the
        // value from a previous Init.
        if (_levelData.LevelSystemType == LevelSystemType.ResourcesLevel)
        {
            _fightMode.ResourceLevel = true;
        }
        else
        {
            _fightMode.ResourceLevel = false;
        }
        CameraManager.Instance.SetPreFilterType(_levelData.CameraFilterName, _levelData.CameraFilterStrength);
    }
    
    public static bool IsCaveRush
    {
        get { return m_IsCaveRush; }
    }

    public static void UpdateIsCaveRush(int levelID)
    {
        // Outside the SingleTest fight mode the flag is forced to false without reading any level
        // data.
        if (ProxyRoom.Instance.RoomState.FightModeType != (byte)FightModeType.SingleTest)
        {
            m_IsCaveRush = false;
            return;
        }
        NewLevelData data = Ex.GetObject(DataManager.NewLevelData, levelID);
        // True only when the level record's system type is CaveRush.
        m_IsCaveRush = data.LevelSystemType == LevelSystemType.CaveRush;
    }

    
    /// <summary>
    /// 加载地图
    /// </summary>
    public void LoadLevel(int levelId)
    {
    }

    /// <summary>
    /// 更新
    /// </summary>
    public void Update()
    {
        // When a fight mode exists but is not Running, the level mode gets no tick. With no fight
        // mode set at all, the tick still goes through.
        if (_fightMode != null && _fightMode.FightRunningType != FightRunningType.Running)
        {
            return;
        }
        if (_levelMode != null)
        {
            _levelMode.Update();
        }
    }
    #endregion

    #region 静态方法
    /// <summary>
    /// 创建副本类型
    /// </summary>
    public static LevelModeBase CreateLevelMode(LevelModeType levelModeType, LevelManager levelManager)
    {
        LevelModeBase levelModeBase = null;
        switch (levelModeType)
        {
            case LevelModeType.Attacking:
                levelModeBase = new LevelModeAttacking();
                break;
            case LevelModeType.Defence:
                levelModeBase = new LevelModeDefence();
                break;
            case LevelModeType.Challenge:
                levelModeBase = new LevelModeChallenge();
                break;

            // Unhandled types log an error and yield null, and callers treat a null mode as having
            // no level rules.
            default:
                PGDebug.LogError("没有这种类型: " + levelModeType.ToString());
                break;
        }
        // Stamps the requested type onto the new object; nothing is stamped when creation failed.
        if (levelModeBase != null)
        {
            levelModeBase.LevelModeType = levelModeType;
        }
        return levelModeBase;
    }

    /// <summary>
    /// 创建关卡内部规则
    /// </summary>
    public static LevelStyleBase CreateLevelStyle(LevelSystemType type, LevelModeBase levelMode)
    {
        LevelStyleBase _levelStyleBase = null;
        // Never returns null, because any system type other than CaveRush or RoyalDuel falls back
        // to LevelStyleNormal.
        if (type == LevelSystemType.CaveRush)
        {
            _levelStyleBase = new LevelStyleCaveRush();
        }
        else if (type == LevelSystemType.RoyalDuel)
        {
            _levelStyleBase = new LevelStyleRoyalDuel();
        }
        else
        {
            _levelStyleBase = new LevelStyleNormal();
        }

        //不同玩法会用不同的方式加载关卡
        return _levelStyleBase;
    }
    #endregion

    #region 伤害逻辑

    public int DmgModify(CharacterBase atkChar, CharacterBase dmgChar, int dmgValue)
    {
        // Calls LevelMode with no null check, so it relies on Init having built a mode.
        return LevelMode.DmgModify(atkChar, dmgChar, dmgValue);
    }
    #endregion

    #region 初始化和付谷
    public void SetCurHealth(CharacterBase character)
    {
        if (_levelMode != null)
        {
            _levelMode.SetCurHealth(character);
        }
    }

    public Vector3 GetInitPos(CharacterType charType)
    {
        if (_levelMode != null)
        {
            return _levelMode.GetInitPos(charType);
        }
        // Fallback position of (1,1,1) when no level mode exists.
        return Vector3.one;
    }

    #endregion

    #region 事件
    /// <summary>
    /// 角色死亡事件
    /// </summary>
    public virtual void CharacterDie(CharacterBase attackCharacter, CharacterBase dieCharacter)
    {
        if (_levelMode != null)
        {
            _levelMode.CharacterDie(attackCharacter, dieCharacter);
        }
    }

    /// <summary>
    /// 角色消失
    /// </summary>
    public virtual void CharacterDisappear(CharacterBase dieCharacter)
    {
        if (_levelMode != null)
        {
            _levelMode.CharacterDisappear(dieCharacter);
        }
    }

    /// <summary>
    /// 角色被击
    /// </summary>
    public virtual void CharacterDamage(CharacterBase attackCharacter, CharacterBase dieCharacter)
    {
        if (_levelMode != null)
        {
            _levelMode.CharacterDamage(attackCharacter, dieCharacter);
        }
    }

    /// <summary>
    /// 战斗真正开始
    /// </summary>
    public virtual void ReallyGameStart()
    {
        if (_levelMode != null)
        {
            _levelMode.ReallyGameStart();
        }
    }

    #endregion
}
