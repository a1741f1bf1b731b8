/*
 * Drives one fighting character in a Unity scene. Init builds or reuses its controllers (body,
 * skin, animation, hit behaviours, skills, checks, statistics, weapon, passives, network,
 * movement, AI, UI) from the scene data and an attribute dictionary, and then Appear hands the
 * character to the current fight mode. AppearFinish1 and AppearFinish2 restore the parked UI root,
 * apply spawner buffs and start the AI. Each frame, Update ticks those controllers in a fixed
 * order, and LateUpdate pins the shadow and light ring to PlanePosY. Hits flow from the attacker's
 * Attack or EdgeAttack into the target's _OnBeHit and Damage, while health changes arrive through
 * UpdateHealth, which can lead to Die and finally TriggerDisappear. Realive reruns Init on the
 * same object, so one-time captures are guarded by _firstInit, _getInitScaleAndPos and
 * _getAnimaScale.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;
using PG;

public class CharacterBase : WorldGoods
{
    public  List<Transform> WeaponRoots;                    // 角色武器挂点列表
    /// <summary>
    /// Created in Init only for obstacle characters that have a collider, and added to OffsetRoot
    /// the first time. Damage shakes it when it exists, so for every other character it stays null.
    /// </summary>
    protected TransformShake _transformShake;

    public BoxCollider2D DefaultPhysicsCollider;
    public CharacterUIController CharacterUIController;
    public AIController CharAICtrl;                      // AI控件    
    public CharBodyController CharBodyCtrl;             // 角色显示控制模件
    public AnimaController AnimaCtrl;                    // 角色动画控制模块
    public MoveBehaviorBase MoveCtrl;                    // 移动模块
    public SkillController SkillCtrl;                    // 技能控制器
    public CheckController CheckCtrl;                    // 技能触发条件管理器

    public CharacterNetWorkController NetWorkCtrl; //网络同步模块

    public Transform OffsetRoot;                        // 偏移根节点
    public Transform m_AnimScaleRoot;
    public CharColliderController ColliderCtrl;          // 碰撞区域控制器
    public CharAttackPointController AttackPointCtrl;    // 攻击碰撞区域控制器
    /// <summary>
    /// Together with _oldAttackPointCtrl, this holds the controllers present at the first Init.
    /// RemoveCharColliderCtrl and RemoveAttackPointCtrl fall back to these whichever controller
    /// they are given.
    /// </summary>
    public CharColliderController _oldColliderCtrl;      // 暂存旧的碰撞区域控制器
    public CharAttackPointController _oldAttackPointCtrl;  // 暂存旧的攻击碰撞区域控制器

    public GameObject Shadow;                            // 角色(身体)对应的阴影
    public CharacterEventController _eventCtrl;

    public CharacterUnit CharacterUnit;
    public List<Transform> BulletPoints;

    public Transform[] FlipRootArr;  // 刚体翻转节点，转向时绕y旋转180°。用于渲染野怪头上数值。
    #region Variable

    //角色地图形象ID
    protected int _avatarID;

    // 重力
    protected Gravity2 _gravity;

    // 是否翻转
    protected bool _flipped;

    //出生朝向是否翻转，2d角色使用
    private bool _bornFlipped = false;

    // 出生位置,2d角色使用
    private Vector2 _bornPos = Vector2.zero;

    // 出生时间
    private float _bornTime;

    // 上一次攻击我的角色
    private CharacterBase _lastAttackMeCha;

    // 显示伤害数值
    protected bool _showDamage_Num = true;

    // 显示盗贼技能字体
    protected bool _showDamage_SpriteFont = true;

    // 显示盗贼技能字体比例
    protected float ShowDamageSpriteFontScale = 1f;

    // 模型初始大小
    protected float _initScale;

    // 初始位置
    protected Vector2 _initPosition2D;

    // 是否已经初始化了缩放和位置
    protected bool _getInitScaleAndPos = false;
    
    // 打击行为
    protected Dictionary<HitBehaviorType, HitBehaviorBase> _hitBehaviors;
    
    // 当前打击行为
    protected HitBehaviorBase _curHitBehavior;
    
    // 数据统计
    protected StatisticsController _statisticsCtrl;
    
    // 武器控制器
    protected CharWeaponController _weaponCtrl;
    
    // 角色皮肤控制器
    protected CharSkinController _skinCtrl;
    
    // 被动技能控制器
    protected PassiveSkillController _passiveSkillCtrl;
    
    // 霸体控制器
    protected BaTiBrokerController _baTiBrokerCtrl;

    // 角色受击特效，控制颜色偏移，眩晕震动抖动等
    protected HitFeelingController _hitFeelingCtrl;

    // 角色平面位置
    protected float _planePosY;

    // 3D坐标
    public float ReallyPosZ;

    // 该人物的角色数据
    public OneCharacterData OneCharacterData;
    
    //存放该角色选择的皮肤数据
    public SkinData SkinData;
    
    // 角色类型
    public CharacterType CharacterType;
    
    // 该人物的角色数据
    public CharacterData CharacterData;
    
    // 未指定时为 CharacterData.Id，否则为生成者的角色Id
    public int ParentCharacterId;

    // 是否是Boss
    public bool IsBoss;

    // 是否是洞中冲刺Boss
    public bool IsCaveRushBoss = false; 

    // 该角色被哪个刷怪点Spawner生成
    public LevelCharSpawner LevelSpawner;

    // 是否第一次初始化
    protected bool _firstInit;

    // 头顶上UI
    public Transform _childRoot;
    
    // 是否执行无敌效果
    protected bool _invincible;

    // 是否缓存执行无敌效果
    protected bool _cachedInvincible;

    // 是否缓存
    protected bool _invCacheFlag;

    /// <summary>
    /// Stores AnimaCtrl's local scale from the first Init only. _getAnimaScale keeps later Init
    /// calls, such as the one from Realive, from overwriting it.
    /// </summary>
    protected Vector3 _animaScale;

    protected bool _getAnimaScale = false;

    public AudioClip BeAttackClip;
    protected bool _dontDestroy = false;
    protected int _skinId = 0;
    /// <summary>
    /// Mirrors Init's addCharacter argument. Realive passes it back into Init so that a revived
    /// character keeps the same setting.
    /// </summary>
    protected bool _addCharacter = false;
    /// <summary>
    /// When true, Attack still lands while the fight mode is in CharPause. ResetProperties clears
    /// it at every Init.
    /// </summary>
    protected  bool _attackIgnoreCharPause = false;

    /// <summary>
    /// The local position of _childRoot, captured in Init just before the root is moved to
    /// CharacterManager.TempPos. AppearFinish1 puts it back.
    /// </summary>
    private Vector3 _defaultPos;

    public WuGongEffectBase WuGongEffect;
    public float OldMoveSpeed;
    public float OldMoveAnimSpeed;
    public List<SpriteRenderer> PreloadSprites;
    public SkillCompController m_CurUsingSkillCompController;
    
    #endregion
    #region appear

    /// <summary>
    /// 登场
    /// </summary>
    protected CharacterAppearScript _appearScript;
    [HideInInspector]
    public bool m_NeedAppearAnim;
    /// <summary>
    /// CheckAppearAnimEvent compares m_AppearAnimTimeCounter with this value. Once the counter
    /// reaches it, AppearFinish2 runs a single time.
    /// </summary>
    public float m_AppearAnimDuration;
    [HideInInspector]
    public float m_AppearAnimTimeCounter;
    protected string _appearFx = string.Empty;
    #endregion

    #region hit
    /// <summary>
    /// 受击
    /// </summary>
    private CharacterBase _srcChar;
    private int _dmgCharHitDir;
    private Vector3 _srcCharAtkPlanePos;
    private int _temp;
    private CameraShakeInfo _cameraShakeInfo;
    
    #endregion

    //buff
    protected List<BuffBase> _buffs = new List<BuffBase>();
    /// <summary>
    /// Reused by GetPlanePosition and GetPlanePosition2D. Because they are structs, callers receive
    /// copies, so overwriting the fields on the next call does not change values already handed
    /// out.
    /// </summary>
    protected Vector3 _planePosition = new Vector3();
    protected Vector2 _planePosition2D = new Vector2();
    #region 系统功能属性

    public TransformShake TransformShake
    {
        get
        {
            return _transformShake;
        }
    }

    public int AvatarID
    {
       get { return _avatarID; }
       set { _avatarID = value; }
    }

    public Gravity2 Gravity
    {
        get { return _gravity; }
    }

    public bool Flipped
    {
        get { return _flipped; }
    }

    public bool BornFlipped
    {
        get { return _bornFlipped; }
        set { _bornFlipped = value; }
    }

    public Vector2 BornPos
    {
        get { return _bornPos; }
        set { _bornPos = value; }
    }

    public float BornTime
    {
        get { return _bornTime; }
        set { _bornTime = value; }
    }

    public CharacterBase LastAttackMeCha
    {
        get { return _lastAttackMeCha; }
        set { _lastAttackMeCha = value; }
    }

    public float InitScale
    {
        get { return _initScale; }
    }

    public Vector2 InitPosition
    {
        get { return _initPosition2D; }
        set { _initPosition2D = value; }
    }

    public HitBehaviorBase CurHitBehavior
    {
        set { _curHitBehavior = value; }
        get { return _curHitBehavior; }
    }

    public StatisticsController StatisticsCtrl
    {
        get { return _statisticsCtrl; }
    }

    /// <summary>
    /// Creates an uninitialised controller on first access if Init has not run yet. Init then
    /// initialises that same instance instead of replacing it, because it only creates one when the
    /// field is null.
    /// </summary>
    public CharWeaponController WeaponCtrl
    {
        get
        {
            if (_weaponCtrl == null)
            {
                _weaponCtrl = new CharWeaponController();
            }
            return _weaponCtrl;
        }
    }

    /// <summary>
    /// Uses the same lazy pattern as WeaponCtrl. Init keeps an existing instance and calls its Init
    /// with the new weaponId.
    /// </summary>
    public CharSkinController SkinCtrl
    {
        get
        {
            if (_skinCtrl == null)
            {
                _skinCtrl = new CharSkinController();
            }
            return _skinCtrl;
        }
    }

    public PassiveSkillController PassiveSkillCtrl
    {
        get { return _passiveSkillCtrl; }
    }

    public BaTiBrokerController BaTiBrokerCtrl
    {
        get { return _baTiBrokerCtrl; }
    }

    public HitFeelingController HitFeelingCtrl
    {
        get { return _hitFeelingCtrl; }
    }

    public float PlanePosY
    {
        get { return _planePosY; }
        set { _planePosY = value; }
    }

    public bool DontDestroy
    {
        get
        {
            return _dontDestroy;
        }
        set
        {
            // Setting the flag to true writes an error log naming the object, but the value is
            // stored either way.
            if(value)
                PGDebug.LogError("DontDestroy True : " + gameObject.name);
            _dontDestroy = value;
        }
    }

    public int SkinID
    {
        get
        {
            return _skinId;
        }
        set
        {
            _skinId = value;
        }
    }

    public bool CanAddCharacter
    {
        get
        {
            return _addCharacter;
        }
    }

    public bool AttackIgnoreCharPause
    {
        get
        {
            return _attackIgnoreCharPause;
        }
        set
        {
            _attackIgnoreCharPause = value;
        }
    }

    private float m_SpawnerObjScaleFactor = 1;
    /// <summary>
    /// The ratio of the spawn scale to the character's default scale, computed in Init. For
    /// example, ScaleFactor 1.5 with DefaultScale 1.0 gives 1.5.
    /// </summary>
    public float SpawnerObjScaleFactor
    {
        get
        {
            return m_SpawnerObjScaleFactor;
        }
    }

    protected bool m_IsNewAttackAction = true;
    /// <summary>
    /// Gates hit-stop in Attack. A hit-stop can play only while this is true, and the first hit
    /// that passes the action filter sets it to false, so later hits of the same action play no
    /// further hit-stop until something sets it back to true.
    /// </summary>
    public bool IsNewAttackAction
    {
        get
        {
            return m_IsNewAttackAction;
        }
        set
        {
            m_IsNewAttackAction = value;
        }
    }
    #endregion

    /// <summary>
    /// OneCharacterData must be assigned before ResetProperties, because the Invincible setter it
    /// calls reads OneCharacterData.SceneCharacterData. If no skin is found, the method returns
    /// right after ResetProperties: no controller is initialised and the character is not
    /// registered with CharacterManager.
    /// </summary>
    virtual public void Init(OneCharacterData oneCharacterData, Dictionary<AttrType, float> attrDic, bool isBoss,bool isCaveRushBoss, LevelCharSpawner spawner = null, bool appear = true, bool needFight = true, Dictionary<PassiveSkillType, string> passiveSkills = null, int weaponId = 0, int skinId = 0, bool addCharacter = true, int parentCharacterId = 0)
    {
        // The character stays in the Born action until AppearFinish2 switches it to Idle.
        CurActionType = ActionType.Born;
        // The int casts truncate the float attributes toward zero, so an attack of 99.9 becomes
        // 99.
        var attack = (int)Singleton<ProxyAttr>.Instance.GetAttrValueByType(attrDic, AttrType.Attack);
        var defence = (int)Singleton<ProxyAttr>.Instance.GetAttrValueByType(attrDic, AttrType.Defence);
        var health = (int)Singleton<ProxyAttr>.Instance.GetAttrValueByType(attrDic, AttrType.Health);

        _addCharacter = addCharacter;

        OneCharacterData = oneCharacterData;

        // Only the first call records the prefab's own collider and attack-point controllers.
        // Later calls, such as those from Realive, keep these originals even if a temporary
        // controller is installed at that moment.
        if (!_firstInit)
        {
            _oldColliderCtrl = ColliderCtrl;
            _oldAttackPointCtrl = AttackPointCtrl;
            _firstInit =true;
        }
        // These hold the table speeds. They become MoveCtrl's DefaultMoveSpeed and
        // DefaultMoveAnimSpeed further down.
        OldMoveSpeed = OneCharacterData.SceneCharacterData.MoveSpeed;
        OldMoveAnimSpeed = OneCharacterData.SceneCharacterData.MoveAnimaSpeed;
        LevelSpawner = spawner;
        ResetProperties(isBoss, isCaveRushBoss);

        SkinData = DataManager.GetSkinDataFromSceneCharacter(skinId, oneCharacterData.SceneCharacterData);
        if (SkinData == null)
        {
            Debug.LogError(string.Format("该角色没有皮肤: characterID:{0}", oneCharacterData.SceneCharacterData.CharacterId));
            return;
        }

        // _skinId takes the Id of the SkinData that was returned, not the skinId argument. Realive
        // later passes this stored value back into Init.
        _skinId = SkinData.Id;

        CharacterData = Ex.GetObject<CharacterData>(DataManager.CharacterData, OneCharacterData.SceneCharacterData.CharacterId);

        // Zero means the character is its own parent. Network damage reports in Attack and
        // EdgeAttack send ParentCharacterId instead of CharacterData.Id.
        if (parentCharacterId == 0)
        {
            ParentCharacterId = CharacterData.Id;
        }
        else
        {
            ParentCharacterId = parentCharacterId;
        }

        if (CharacterData.IsObstacle && CharacterData.HaveCollider)
        {
            if (_transformShake == null)
            {
                _transformShake = OffsetRoot.gameObject.AddComponent<TransformShake>();
            }
        }

        // Gravity2 is looked up once and kept. It stays disabled while the character initialises,
        // and Die disables it again.
        if (_gravity == null)
        {
            _gravity = GetComponent<Gravity2>();
        }

        if (_gravity != null)
        {
            _gravity.enabled = false;
        }

        // The x scale is read only on the first Init, before the transform's scale is overwritten
        // with ScaleFactor below. Without the flag, a re-Init would record the spawn scale instead
        // of the prefab scale.
        if (!_getInitScaleAndPos)
        {
            _initScale = transform.localScale.x;
            _getInitScaleAndPos = true;
        }
        _initPosition2D = oneCharacterData.InitPos;

        // 单机测试模式下的Boss使用Boss默认放缩比
        if (isBoss && FightManager.Instance.CurFightMode != null && FightManager.Instance.CurFightMode.FightModeType == FightModeType.SingleTest)
        {
            var modeSingleTest = FightManager.Instance.CurFightMode as FightModeSingleTest;
            if (modeSingleTest.LevelManager != null && modeSingleTest.LevelManager.LevelData.LevelSystemType != LevelSystemType.RoyalDuel)
            {
                var bossScale = Common.GetStaticData(StaticDataEnum.BOSS_SCALE_FACTOR);
                // The scale is read from the SceneCharacterData table entry found by Id and
                // multiplied by BOSS_SCALE_FACTOR. Only bosses in the single-test mode on levels
                // other than RoyalDuel take this path. For example, a table scale of 1 and a
                // factor of 1.3 give 1.3.
                OneCharacterData.SceneCharacterData.ScaleFactor = Ex.GetObject<SceneCharacterData>(DataManager.SceneCharacterData, OneCharacterData.SceneCharacterData.Id).ScaleFactor * bossScale;
            }
        }
        
        m_SpawnerObjScaleFactor = OneCharacterData.SceneCharacterData.ScaleFactor / CharacterData.DefaultScale;

        transform.position = OneCharacterData.InitPos;
        // The object is named UserId_CharacterId; for example, user 12 with character 305 becomes
        // "12_305".
        transform.name = OneCharacterData.UserId + "_" + OneCharacterData.SceneCharacterData.CharacterId;
        transform.localScale = new Vector3(OneCharacterData.SceneCharacterData.ScaleFactor, OneCharacterData.SceneCharacterData.ScaleFactor, OneCharacterData.SceneCharacterData.ScaleFactor);

        // DOKill(false) stops any DOTween tweens on this transform without completing them, so a
        // tween left over from a previous life cannot move the character after it is
        // re-initialised.
        transform.DOKill(false);

        // _eventCtrl is dereferenced without a null check, so it must already be assigned on the
        // prefab before Init runs.
        _eventCtrl.Init(this);

        if (CharBodyCtrl == null)
        {
            CharBodyCtrl = new CharBodyController();
        }
        CharBodyCtrl.Init(this);

        if (_skinCtrl == null)
        {
            _skinCtrl = new CharSkinController();
        }
        _skinCtrl.Init(this, weaponId);

        AnimaCtrl.Init(this, needFight);

        // The dictionary is rebuilt on every Init with three entries (HitBack, HitFly and
        // HitCatch). TriggerHitBehavior looks behaviours up here by type.
        _hitBehaviors = new Dictionary<HitBehaviorType, HitBehaviorBase>();

        HitBehaviorBase tempBehavior = new HitBackBehavior();
        tempBehavior.Init(this);
        _hitBehaviors.Add(HitBehaviorType.HitBackBehavior, tempBehavior);

        tempBehavior = new HitFlyBehavior();
        tempBehavior.Init(this);
        _hitBehaviors.Add(HitBehaviorType.HitFlyBehavior, tempBehavior);

        tempBehavior = new HitCatchBehavior();
        tempBehavior.Init(this);
        _hitBehaviors.Add(HitBehaviorType.HitCatchBehavior, tempBehavior);

        // Ends any hit behaviour still running from a previous life. On the very first Init,
        // CurHitBehavior is null and nothing happens.
        SetHitBehaviorEnd(true);

        if (ColliderCtrl != null)
        {
            ColliderCtrl.Init(this);
        }
        if (AttackPointCtrl != null)
        {
            AttackPointCtrl.Init(this);
        }

        // Skills, checks and statistics get fresh controllers on every Init, so state such as
        // cooldown values starts over after Realive.
        SkillCtrl = new SkillController();
        SkillCtrl.Init(this);

        CheckCtrl = new CheckController();
        CheckCtrl.Init(this);

        _statisticsCtrl = new StatisticsController();
        _statisticsCtrl.Init(this);

        if (_weaponCtrl == null)
        {
            _weaponCtrl = new CharWeaponController();
        }
        _weaponCtrl.Init(this, weaponId);

        // 初始化被动技能
        if (_passiveSkillCtrl == null)
        {
            _passiveSkillCtrl = new PassiveSkillController();
        }
        _passiveSkillCtrl.Init(this, passiveSkills);

        NetWorkCtrl = new CharacterNetWorkController();
        NetWorkCtrl.Init(this);

        MoveCtrl = new MoveHumanBehavior();
        MoveCtrl.Init(this);
        MoveCtrl.ChangeMoveState(MoveState.NotMove, false);
        MoveCtrl.NeedLimitPositionX = true;
        MoveCtrl.NeedLimitPositionY = true;
        MoveCtrl.NeedLimitScale = true;
        if (oneCharacterData.CommucationType == MSG_COMMUCATION_TYPE.RECEIVE)
        {
            MoveCtrl.DefaultMoveSpeed = oneCharacterData.SceneCharacterData.MoveSpeed * 1.1f;
        }

        MoveCtrl.DefaultMoveSpeed = OldMoveSpeed;
        MoveCtrl.DefaultMoveAnimSpeed = OldMoveAnimSpeed;
        
        MoveCtrl.Update();

        // While no hit behaviour is active, the current y is treated as the ground plane. The
        // shadow, the light ring and GetPlanePosition all read PlanePosY.
        if (CurHitBehavior == null)
        {
            PlanePosY = transform.position.y;
        }

       
        #region Common
        CharacterManager.Instance.AddCharacter(this);
        // InitLight reads SkinData and may read CharBodyCtrl.BodyCollider, so it has to stay after
        // the skin lookup and CharBodyCtrl.Init.
        InitLight();

        CharacterUnit = new CharacterUnit(this);
        // OldAttack keeps the raw attribute value. Attack is only set when a fight mode exists,
        // through its GetReallyAttack adjustment.
        CharacterUnit.OldAttack = attack;
        if (FightManager.Instance.CurFightMode != null)
        {
            CharacterUnit.Attack = FightManager.Instance.CurFightMode.GetReallyAttack(this, CharacterUnit.OldAttack);
        }
        
        CharacterUnit.Defence = defence;
        // For the Role character, a non-zero ConfigManager.HealthTest replaces the attribute
        // health before it is stored.
        if (OneCharacterData.SceneCharacterData.CharacterType == global::CharacterType.Role)
        {
            if (ConfigManager.Instance.HealthTest != 0)
            {
                health = ConfigManager.Instance.HealthTest;
            }
        }
        CharacterUnit.MaxOldHealth = health;
        // Without a fight mode, MaxHealth is not assigned here. With one, a health of 0 lets the
        // fight mode supply the base maximum, and GetReallyMaxHealth turns MaxOldHealth into the
        // final MaxHealth.
        if (FightManager.Instance.CurFightMode != null)
        {
            if (health == 0)
            {
                CharacterUnit.MaxOldHealth = (int)FightManager.Instance.CurFightMode.GetMaxHealth(this);
            }
            CharacterUnit.MaxHealth = FightManager.Instance.CurFightMode.GetReallyMaxHealth(this, CharacterUnit.MaxOldHealth);
        }

        CharacterUnit.Crit = (int)Singleton<ProxyAttr>.Instance.GetAttrValueByType(attrDic, AttrType.Crit);
        CharacterUnit.CritRes= (int)Singleton<ProxyAttr>.Instance.GetAttrValueByType(attrDic, AttrType.CritRes);
        CharacterUnit.CritDmg= (int)Singleton<ProxyAttr>.Instance.GetAttrValueByType(attrDic, AttrType.BaseCritDmg);
        CharacterUnit.CritDmgCut = (int)Singleton<ProxyAttr>.Instance.GetAttrValueByType(attrDic, AttrType.CritDmgCut);

        CharacterUnit.BlockValue = (int)Singleton<ProxyAttr>.Instance.GetAttrValueByType(attrDic, AttrType.BlockValue);
        CharacterUnit.Block = (int)Singleton<ProxyAttr>.Instance.GetAttrValueByType(attrDic, AttrType.Block);
        CharacterUnit.Counter = (int)Singleton<ProxyAttr>.Instance.GetAttrValueByType(attrDic, AttrType.Counter);  //反击比率

        CharacterUnit.DmgAddRate = Singleton<ProxyAttr>.Instance.GetAttrValueByType(attrDic, AttrType.DmgAdd_Rate);     // 角色造成伤害的提高比率               
        CharacterUnit.DmgCutRate = Singleton<ProxyAttr>.Instance.GetAttrValueByType(attrDic, AttrType.DmgCut_Rate);     // 角色造成伤害的下降比率

        CharacterUnit.BeHitLevelBase = CharacterData.BeHitLevel; // 被击等级
        // The PVE or PVP stagger limit is chosen from CurFightMode. Without a fight mode the PVE
        // value is used.
        var forceLandingValue = FightManager.Instance.CurFightMode == null || FightManager.Instance.CurFightMode.ChallengeType == ChallengeType.PVE ? CharacterData.ForceLandingValue : CharacterData.ForceLandingValuePVP;
        CharacterUnit.ForceLandingValue = forceLandingValue;  // 硬直极限

        // 设置血量
        if (FightManager.Instance.CurFightMode != null)
        {
            // TriggerState runs before SetCurHealth, and both come after the attributes and
            // stagger limit above are filled into CharacterUnit.
            FightManager.Instance.CurFightMode.TriggerState(this);
        }

        if (FightManager.Instance.CurFightMode != null)
        {
            FightManager.Instance.CurFightMode.SetCurHealth(this);
        }


        // The AI controller is recreated here, but its behaviour only starts in AppearFinish2
        // through InitAI.
        CharAICtrl = new AIController();       
        CharAICtrl.Init(this);
        if (CharacterUIController == null)
        {
            CharacterUIController = new CharacterUIController();
        }
        CharacterUIController.Init(this);

        _baTiBrokerCtrl = new BaTiBrokerController();
        _baTiBrokerCtrl.Init(this);

        // 初始角色受击
        if (_hitFeelingCtrl == null)
        {
            _hitFeelingCtrl = new HitFeelingController();
        }
        _hitFeelingCtrl.Init(this);

        // 角色登场设定
        _appear = false;
        // Clearing both flags makes IsAppear and Disappear describe a fresh life until
        // AppearFinish2 and TriggerDisappear set them again.
        _disappear = false;
        if (!_getAnimaScale)
        {
            _animaScale = AnimaCtrl.transform.localScale;
            _getAnimaScale = true;
        }

        if (_childRoot == null)
        {
            // The Unity object-to-bool check picks m_AnimScaleRoot when it is assigned, and
            // otherwise AnimaCtrl's transform.
            _childRoot = m_AnimScaleRoot ? m_AnimScaleRoot : AnimaCtrl.transform;
        }
        
        if (_childRoot != null)
        {
            _defaultPos = _childRoot.localPosition;
            // The root is parked at CharacterManager.TempPos for the whole entrance; AppearFinish1
            // moves it back to _defaultPos.
            _childRoot.localPosition = CharacterManager.Instance.TempPos;
        }

        if (OneCharacterData.SceneCharacterData.Invincible)
        {
            // ResetProperties has just cleared InvCacheFlag, so this write goes to _invincible
            // instead of the cached value.
            Invincible = true;
        }
        else
        {
            Invincible = false;
        }

        if (FightManager.Instance.CurFightMode != null)
        {
            // Without a fight mode, these display settings keep their previous values, which start
            // as true, true and 1.
            _showDamage_Num = FightManager.Instance.CurFightMode.ShowDamage_Num;
            _showDamage_SpriteFont = FightManager.Instance.CurFightMode.ShowDamage_SpriteFont;
            ShowDamageSpriteFontScale = FightManager.Instance.CurFightMode.ShowDamageSpriteFontScale;
        }
        
        // 修复胖鸵鸟行为树异常问题
        if (CharacterData.Id == 155)
        {
            // Deactivating and reactivating the object runs the OnDisable and OnEnable callbacks
            // of its components, and the last call restores the active state the object had
            // before.
            var temoAc = gameObject.activeSelf;
            gameObject.SetActive(false);
            gameObject.SetActive(true);
            gameObject.SetActive(temoAc);
        }

        // This must be set before Appear, because Appear checks CharacterType to decide whether to
        // set ProxySkill.OnStartSkillByRole.
        CharacterType = OneCharacterData.SceneCharacterData.CharacterType;
        
        // Callers that pass appear = false have to call Appear themselves, or the entrance never
        // starts.
        if (appear)
        {
            Appear();
        }

        Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.ADD_CHARACTER.ToString(), this);
        #endregion
    }

    /// <summary>
    /// 重置角色属性
    /// </summary>
    protected void ResetProperties(bool isBoss,bool isCaveRushBoss)
    {
        // Replacing the list drops every buff from the previous life from this character; they are
        // not ended here.
        _buffs = new List<BuffBase>();
        Invincible = false;              // 当前帧是否无敌
        InvCacheFlag = false;        // 是否需要缓存无敌状态
        FixedBody = false;          // 如果该Flag为true,那么该角色不能被击飞
        Vertigo = false;                // 眩晕Flag
        CatchingState = CatchingStateType.None;// 被抓状态
        // Discards a death that was deferred while the character was caught, so a revived
        // character cannot die from its previous life.
        m_DelayDieAction = null;
        IsBoss = isBoss;
        IsCaveRushBoss = isCaveRushBoss;
        // Resetting the counter makes the next RevertShadowOrLight pair up with the next
        // HideShadowOrLight.
        _hideShadowCount = 0;
        AttackIgnoreCharPause = false;
        m_AppearAnimTimeCounter = 0;
        m_NeedAppearAnim = false;
    }
    /// <summary>
    /// 出场
    /// </summary>
    public void Appear(bool force=false)
    {
        // Outside play mode there is no running fight, so a temporary FightModeSingleTest handles
        // the entrance.
        if (!Application.isPlaying)//编辑器下
        {
            var fightMode = new FightModeSingleTest();
            fightMode.OnAppear(this, force);
        }
        else if (FightManager.Instance.CurFightMode != null)
        {
            FightManager.Instance.CurFightMode.OnAppear(this, force);
        }
        if (CharacterType == global::CharacterType.Role)
        {
            ProxySkill.Instance.OnStartSkillByRole = true;
        }
    }

    /// <summary>
    /// 角色出场动画结束
    /// </summary>
    public void AppearFinish1()
    {
        if (_childRoot != null)
        {
            _childRoot.localPosition = _defaultPos;
        }

        // The activation is deferred by five frames through GameRunningData. The lambda captures
        // gameObject, so it activates this same object.
        if (null != gameObject && false == gameObject.activeSelf)
        {
            GameRunningData.Instance.WaitFrame_DoCoroutine(5, () =>
            {
                gameObject.SetActive(true);
            });
        }
        AnimaCtrl.OnAppear();
    }

    /// <summary>
    /// 角色出场动画结束
    /// </summary>
    public void AppearFinish2()
    {
        // The body collider is turned on only if the character data allows a collider; Die turns
        // it off again.
        if (CharBodyCtrl.BodyCollider != null)
        {
            CharBodyCtrl.BodyCollider.enabled = CharacterData.HaveCollider;
        }

        if (IsBoss && Application.isPlaying)
        {
            Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.BOSS_APPEAR_FINISH.ToString(), this);
        }
        
        if (LevelSpawner != null)
        {
            // Any non-zero HaveBaTiBroker value on the spawner creates the BaTi broker.
            if (LevelSpawner.Data.HaveBaTiBroker != 0)
            {
                _baTiBrokerCtrl.CreateBaTi();
            }
            if (LevelSpawner.Data.BuffType1 != BuffType.BuffNone)
            {
                // Spawner buff parameters separate their fields with "|", which is replaced with
                // ";" before parsing; for example "a|b" becomes "a;b".
                BuffParamBase bufparam = BuffFactory.Instance.CreateBuffParam(LevelSpawner.Data.BuffType1, LevelSpawner.Data.BuffParam1.Replace("|", ";"));
                // A parameter with a BuffTime of 0 is never added.
                if (bufparam.BuffTime!=0)
                {
                    AddBuff(LevelSpawner.Data.BuffType1, bufparam, true, 1, this);
                }
            }
            if (LevelSpawner.Data.BuffType2 != BuffType.BuffNone)
            {
                BuffParamBase bufparam = BuffFactory.Instance.CreateBuffParam(LevelSpawner.Data.BuffType2, LevelSpawner.Data.BuffParam2.Replace("|", ";"));
                if (bufparam.BuffTime != 0)
                {
                    AddBuff(LevelSpawner.Data.BuffType2, bufparam, true, 1, this);
                }
            }
           
            
        }
        // 触发AI逻辑开启
        if (OneCharacterData.SceneCharacterData.AIId != 0 && Application.isPlaying)
            CharAICtrl.InitAI(OneCharacterData.SceneCharacterData.AIId);
        
        // The appear-finish broadcast is sent after the AI has started and before _appear is set
        // to true.
        Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.CHARACTER_APPEAR_FINISH.ToString(), this);

        _appear = true;
        CurActionType = ActionType.Idle;
    }

    /// <summary>
    /// 检查是否触发登场动画事件
    /// </summary>
    protected void CheckAppearAnimEvent()
    {
        if (!m_NeedAppearAnim)
            return;

        
        // For example, with a duration of 1.5 seconds at 60 fps, about 90 frames pass before
        // AppearFinish2 runs. The counter is then reset, so the event fires once per entrance.
        m_AppearAnimTimeCounter += Time.deltaTime;

        if (m_AppearAnimTimeCounter >= m_AppearAnimDuration)
        {
            AppearFinish2();
            m_NeedAppearAnim = false;
            m_AppearAnimTimeCounter = 0;
        }
    }

    /// <summary>
    /// Order matters: the appear timer and MustUpdate run even during CharPause. Movement, network,
    /// skills, hit behaviour, AI, hit feeling, buffs, BaTi broker, passives and checks run only
    /// while the fight is not in CharPause.
    /// </summary>
    virtual public void Update()
    {
        // MoveCtrl等于null逻辑保留 
        if (MoveCtrl == null) return;
        CheckAppearAnimEvent();

        MoveCtrl.MustUpdate();
        
        if (FightManager.Instance.CurFightMode != null && FightManager.Instance.CurFightMode.FightRunningType == FightRunningType.CharPause)
        {
            return;
        }
        MoveCtrl.Update();
        //监测状态并同步当前状态
        NetWorkCtrl.Update();

        // 人物控制角色技能模块
        if (SkillCtrl != null)
        {
            SkillCtrl.Update();
        }
        // 处理打击行为
        if (CurHitBehavior != null)
        {
            CurHitBehavior.Update();
        }
        
        // This is checked again after the hit behaviour's own update, because that update may end
        // the behaviour and clear CurHitBehavior within the same frame.
        if (CurHitBehavior == null)
        {
            PlanePosY = transform.position.y;
        }
        
        if (CharAICtrl != null)
        {
            CharAICtrl.Update();
        }

        // 角色受击场景，动态变换材料颜色
        _hitFeelingCtrl.Update();
        // buff逻辑
        BuffLogic();

        // Depth is stored as z/100; for example, z = 250 gives 2.5. CanBeCaught compares these
        // values between catcher and target.
        ReallyPosZ = transform.position.z / 100;

        if (_baTiBrokerCtrl != null)
        {
            _baTiBrokerCtrl.Update();
        }

        // _passiveSkillCtrl is called without a null check, so Update depends on Init having run;
        // MoveCtrl being non-null is the only guard.
        _passiveSkillCtrl.Update();

        if (CheckCtrl != null)
        {
            CheckCtrl.OnUpdate(Time.deltaTime);
        }
    }

    virtual public void LateUpdate()
    {
        if (MoveCtrl == null) return;
        MoveCtrl.LateUpdate();

        if (Shadow != null && Shadow.activeSelf)
        {
            // Keeping y at PlanePosY leaves the shadow on the ground while the body rises, for
            // example during a hit-fly.
            Shadow.transform.position = new Vector3(Shadow.transform.position.x, PlanePosY, Shadow.transform.position.z);

        }

        if (_lightUI != null && _lightUI.activeSelf)
        {
            _lightUI.transform.position = new Vector3(_lightUI.transform.position.x, PlanePosY, _lightUI.transform.position.z);

        }
    }

    

    /// <summary>
    /// Attack stores the attacker here on the target, and EdgeAttack stores srcAtkChar on itself,
    /// whenever a hit or damage is triggered.
    /// </summary>
    public CharacterBase SrcChar
    {
        get { return _srcChar; }
        set { _srcChar = value; }
    }

    /// <summary>
    /// 被击角色受击方向
    /// </summary>
    public int DmgCharHitDir
    {
        get { return _dmgCharHitDir; }
        set { _dmgCharHitDir = value; }
    }

    /// <summary>
    /// 攻击角色平面位置
    /// </summary>
    public Vector3 SrcCharAtkPlanePos
    {
        get { return _srcCharAtkPlanePos; }
        set { _srcCharAtkPlanePos = value; }
    }

    /// <summary>
    /// 边界攻击
    /// </summary>
    public bool EdgeAttack(EdgeAttackType edgeAttackType, CharacterBase damageChar, CharacterBase srcAtkChar, int skillID, Vector2 damagePoint)
    {
        // In EdgeAttack, this character acts as the attacker, and it moves to damagePoint before
        // the skill is resolved. The return value reports whether a hit behaviour was triggered;
        // false is also returned while invincible, when the skill is unknown, or when its first
        // component is missing.
        if (Invincible)
        {
            return false;
        }

        // 将自己位置设为角色受击位置
        transform.position = damagePoint;

        SkillData skillData = Ex.GetObject<SkillData>(DataManager.SkillData, skillID);
        if (skillData == null)
        {
            return false;
        }

        // The skill is registered on first use, under NormalSkillGroup1 and with its first
        // component, so the lookup below can find a component controller.
        if (!SkillCtrl.SkillMoveDistances.ContainsKey(skillID))
        {
            SkillCtrl.AddSkillData(skillID, SkillDataType.NormalSkillGroup1);
            SkillCtrl.AddSkillComp(skillData.Comp1, skillData.Comp1Count, skillData);
        }
        SkillCompController _skillCompCtrl = SkillCtrl.GetCompCtrlById(skillID, skillData.Comp1);
        if (_skillCompCtrl == null)
        {
            return false;
        }

        // 受击等级
        CharacterUnit.HitLevleBySkill = _skillCompCtrl.Data.AttackerHitLevel;

        // The skill is set as current only for this call; SetCurSkillNull clears it again before
        // returning.
        SkillCtrl.SetCurSkillData(skillData);

        // 行为过滤，用于判定是不是可以触发受击行为
        bool siftActionResult = ActionSiftUtil.SiftAction(ActionSiftUtil.GetSiftTypeByFightMode(_skillCompCtrl.Data), damageChar.CurActionType);

        // 是否触发了击打行为

        bool triggerHit = false;
        // A hit behaviour needs all of the following: the action filter passes, the target has no
        // BaTi, the target is not in a catch, the component is not a catch behaviour, and this hit
        // level is at least the target's be-hit level.
        if (siftActionResult && !damageChar.BaTi && damageChar.CatchingState == CatchingStateType.None && _skillCompCtrl.Data.HitBehaviorType != (int)HitBehaviorType.HitCatchBehavior && CharacterUnit.GetHitLevel() >= damageChar.CharacterUnit.GetBeHitLevel())
        {
            triggerHit = true;                      // 用于判定技能是否触发受击行为
        }

        // 是否扣血
        bool triggerDamage = false;         // 用于判定技能是否伤害掉血
 
        if (siftActionResult)
        {
            // Damage to health is allowed when the target is not casting, or when this skill's
            // DamageHealthLevel is at least the level of the target's current skill. For example,
            // 3 against 2 damages, and 2 against 3 does not.
            if (damageChar.SkillCtrl.CurSkillData == null || skillData.DamageHealthLevel >= damageChar.SkillCtrl.CurSkillData.DamageHealthLevel)
            {
                triggerDamage = true;
            }
        }

        // Unlike Attack, the source is stored on this edge character, not on damageChar.
        if (triggerDamage || triggerHit)
        {
            SrcChar = srcAtkChar;
        }

        // 被击角色的被击
        damageChar._OnBeHit(this, _skillCompCtrl, triggerHit);

        if (triggerHit && Singleton<HitStopController>.Instance.CheckCanHitStop(srcAtkChar, _skillCompCtrl))
        {
            Singleton<HitStopController>.Instance.PlayHitStop(_skillCompCtrl);
        }

        // 被击角色受到伤害
        damageChar.Damage(OneCharacterData.UserId, CharacterData.Id, _skillCompCtrl, damagePoint, triggerHit, triggerDamage, false);

        if (triggerDamage)
        {
            NetWorkCtrl.Damage(OneCharacterData.ParentUserId, ParentCharacterId, damageChar.OneCharacterData.UserId, damageChar.CharacterData.Id, _skillCompCtrl, _skillCompCtrl.Data.DamageValue);
        }
        if (triggerHit)
        {
            // Hitting the screen edge or an air wall reverses the target's facing, unless its data
            // bans rotation.
            if (edgeAttackType == EdgeAttackType.Screen || edgeAttackType == EdgeAttackType.AirWall)
            {
                damageChar.SetCharacterFlipped(!damageChar.Flipped);
            }
        }

        if (_skillCompCtrl.Data.CameraShakeOnlyHit)
        {
            // 震屏
            _skillCompCtrl.TriggerCameraShake(_skillCompCtrl.SkillData.ShakeLevel);
        }
        // Clears the current skill on the component's skill controller, so a later Attack on that
        // controller falls back to the component's own SkillData.
        _skillCompCtrl.SkillCtrl.SetCurSkillNull();

        if (_skillCompCtrl.Data.HitFeeling > 0)
        {
            FightManager.Instance.CurFightMode.TriggerHitFeeling(this, _skillCompCtrl.Data.HitFeeling);
        }

        return triggerHit;
    }

    /// <summary>
    /// 攻击角色伤害函数
    /// </summary>
    /// <param name="damageChar">被击角色</param>
    /// <param name="skillCompCtrl">技能component组件</param>
    /// <param name="damagePoint">伤害点坐标</param>
    /// <param name="forceSkillData">强制使用的技能数据</param>
    public void Attack(CharacterBase damageChar, SkillCompController skillCompCtrl, Vector2 damagePoint, SkillData forceSkillData = null)
    {
        // A forced skill overrides the current skill for this attack only; it is cleared at the
        // end of the method.
        if (forceSkillData != null)
        {
            skillCompCtrl.SkillCtrl.CurSkillData = forceSkillData;
        }

        if (skillCompCtrl.SkillCtrl.CurSkillData == null)
        {
            skillCompCtrl.SkillCtrl.CurSkillData = skillCompCtrl.SkillData;
        }

        if (skillCompCtrl.SkillCtrl.CurSkillData == null)
        {
            return;
        }

        // When the current skill is listed in EventSkillCompCounts, only the components registered
        // under it may deal hits; any other component of that skill is ignored.
        if (SkillCtrl.EventSkillCompCounts.ContainsKey(skillCompCtrl.SkillCtrl.CurSkillData.Id) && !SkillCtrl.EventSkillCompCounts[skillCompCtrl.SkillCtrl.CurSkillData.Id].ContainsKey(skillCompCtrl.Data.Id))
        {
            return;
        }

        if (damageChar.Invincible)
        {
            return;
        }

        if (FightManager.Instance.CurFightMode != null && FightManager.Instance.CurFightMode.FightRunningType != FightRunningType.Running && PlotManager.Instance.CurPlotType != PlotType.PlotDirector)
        {
            // When the fight is paused and no director plot is playing, the attack is dropped. The
            // only exception is CharPause while AttackIgnoreCharPause is true. For example, a
            // Paused state always blocks the attack.
            if (FightManager.Instance.CurFightMode.FightRunningType != FightRunningType.CharPause || !AttackIgnoreCharPause)
            {
                return;
            }
        }

        // A dying target that is lying on the ground from a hit-fly cannot be hit again.
        if (damageChar.OneCharacterData.CharacterState == CharacterState.Dying && damageChar.CurHitBehavior!=null && damageChar.CurHitBehavior.HitBehaviorType == HitBehaviorType.HitFlyBehavior&&(damageChar.CurHitBehavior as HitFlyBehavior).CurHitFlyType == HitFlyType.Lay)
        {
            return;
        }
        
        if (!skillCompCtrl.AttackHit)
        {
            skillCompCtrl.AttackHit = true;
        }

        if (CheckCtrl != null)
        {
            // Tells the check controller that a skill hit landed in this frame.
            CheckCtrl.SkillHitCache = true;
        }

        SkillCtrl.CheckOnAttack();
        
        // 行为过滤，用于判定是不是可以触发受击行为
        bool siftActionResult = ActionSiftUtil.SiftAction(ActionSiftUtil.GetSiftTypeByFightMode(skillCompCtrl.Data), damageChar.CurActionType);

        // 是否触发了击打行为
        bool triggerHit = false;
        // Compared with EdgeAttack, this adds one condition: the attacker's hit level must also be
        // at least the target's own hit level.
        if (siftActionResult && !damageChar.BaTi && damageChar.CatchingState == CatchingStateType.None && skillCompCtrl.Data.HitBehaviorType != (int)HitBehaviorType.HitCatchBehavior && CharacterUnit.GetHitLevel() >= damageChar.CharacterUnit.GetBeHitLevel()&&CharacterUnit.GetHitLevel()>=damageChar.CharacterUnit.GetHitLevel())
        {
            triggerHit = true;                      // 用于判定技能是否触发受击行为
        }

        // 是否扣血
        bool triggerDamage = false;         // 用于判定技能是否伤害掉血
        if (siftActionResult)
        {
            if (damageChar.SkillCtrl.CurSkillData == null || skillCompCtrl.SkillCtrl.CurSkillData.DamageHealthLevel >= damageChar.SkillCtrl.CurSkillData.DamageHealthLevel)
            {
                triggerDamage = true;
            }
        }

        //缓存伤害源
        if (triggerDamage || triggerHit)
        {
            // The target keeps a reference to this attacker as its damage source.
            damageChar.SrcChar = this;
        }

        if (triggerHit && IsNewAttackAction && Singleton<HitStopController>.Instance.CheckCanHitStop(this, skillCompCtrl))
        {
            Singleton<HitStopController>.Instance.PlayHitStop(skillCompCtrl);
        }

        if (siftActionResult)
        {
            // Any hit that passes the action filter ends the new-action window, whether or not a
            // hit-stop actually played.
            IsNewAttackAction = false;
        }

        // 被击角色的被击
        damageChar._OnBeHit(this, skillCompCtrl, triggerHit);

        // 被击角色受到伤害
        damageChar.Damage(OneCharacterData.UserId, CharacterData.Id, skillCompCtrl, damagePoint, triggerHit, triggerDamage);

        if (triggerDamage)
        {
            NetWorkCtrl.Damage(OneCharacterData.ParentUserId, ParentCharacterId, damageChar.OneCharacterData.UserId, damageChar.CharacterData.Id, skillCompCtrl, skillCompCtrl.Data.DamageValue);
        }
        if (skillCompCtrl.Data.CameraShakeOnlyHit)
        {
            // 震屏
            skillCompCtrl.TriggerCameraShake(skillCompCtrl.SkillData.ShakeLevel);
        }

        // Skills flagged CommitSuicideWhenAttack kill their user after the hit has been resolved.
        if (skillCompCtrl.SkillCtrl.CurSkillData != null && skillCompCtrl.SkillCtrl. CurSkillData.CommitSuicideWhenAttack)
        {
            CommitSuicide(false);
        }

        if (forceSkillData != null)
        {
            skillCompCtrl.SkillCtrl.CurSkillData = null;
        }

        if (skillCompCtrl.Data.HitFeeling > 0)
        {
            FightManager.Instance.CurFightMode.TriggerHitFeeling(this, skillCompCtrl.Data.HitFeeling);
        }
    }

    /// <summary>
    /// 角色被击函数
    /// </summary>       
    private void _OnBeHit(CharacterBase attackChar, SkillCompController skillCmpCtrl, bool canHitBehavior)
    {
        // The attacker is recorded even when neither a hit nor damage was triggered.
        _lastAttackMeCha = attackChar;
        if (canHitBehavior)
        {
            if (skillCmpCtrl != null)
            {
                CharacterUnit.BeHitLevelBySkill = skillCmpCtrl.Data.DefendBeHitLevel;                
            }
        }
        else
        {
            // Without a hit behaviour, the SkillBeHit checks are notified only when no other hit
            // behaviour is running. Each check gets the horizontal local distance to the attacker;
            // for example, x positions 2 and 5 give 3.
            if (CurHitBehavior != null)
            {
                return;
            }

            var checkList = CheckCtrl.GetCheckInfo(CheckType.SkillBeHit);
            if (checkList != null && checkList.Count > 0)
            {
                for (int i = 0, icnt = checkList.Count; i < icnt; i++)
                {
                    var checkBeHit = checkList[i].CheckParam as CheckSkillBeHit;
                    if (checkBeHit != null)
                    {
                        checkBeHit.OnBeHit(Mathf.Abs(attackChar.transform.localPosition.x - transform.localPosition.x), attackChar);
                    }
                }
            }
        }
    }
 

    /// <summary>
    /// 被击角色触发打击行为
    /// </summary>
    public bool TriggerHitBehavior(HitBehaviorType hitBehaviorType, int attackUserId, int characterId, SkillCompController skillCompCtrl, bool isSrcChar = true)
    {
        // Static characters never enter a hit behaviour.
        if (CharacterData.IsStatic)
        {
            return false;
        }

        // While the character is flying from a hit and not getting up, any non-catch hit is
        // redirected into HitFly, so the character stays in the air instead of switching to a
        // knock-back.
        if (CurHitBehavior != null && CurHitBehavior.HitBehaviorType == HitBehaviorType.HitFlyBehavior
            && _hitBehaviors.ContainsKey(hitBehaviorType) && ((HitFlyBehavior)CurHitBehavior).CurHitFlyType != HitFlyType.GetUping && hitBehaviorType != HitBehaviorType.HitCatchBehavior)
        {
            hitBehaviorType = HitBehaviorType.HitFlyBehavior;
        }

        // The behaviour must exist in the dictionary and accept the component in both CanTrigger
        // and Trigger; only then does it become current.
        if (_hitBehaviors.ContainsKey(hitBehaviorType) && _hitBehaviors[hitBehaviorType].CanTrigger(skillCompCtrl) && _hitBehaviors[hitBehaviorType].Trigger(attackUserId, characterId, skillCompCtrl, isSrcChar))
        {
            CurHitBehavior = _hitBehaviors[hitBehaviorType];

            // A successful hit behaviour interrupts any running skill and notifies the AI before
            // the animation starts.
            SkillCtrl.EndSkill(false);

            CharAICtrl.OnHitBehavior(hitBehaviorType);

            CurHitBehavior.TriggerAnim();

            if (hitBehaviorType == HitBehaviorType.HitFlyBehavior && skillCompCtrl != null)
            {
                // Every hit-fly adds the component's floating value to CharacterUnit, so repeated
                // juggles increase it.
                CharacterUnit.FloatingValue += skillCompCtrl.Data.HitFlyFloatingValue;
            }

            return true;
        }

        return false;
    }

    /// <summary>
    /// 当角色使用一个技能的时候调用
    /// </summary>
    public void OnTriggerSkill(int skillId)
    {
        // Every check is cleared whenever a skill is triggered; the skillId argument does not
        // select which checks are cleared.
        if (CheckCtrl != null)
        {
            CheckCtrl.Clear();
        }
    }

    /// <summary>
    /// 造成伤害函数
    /// </summary>
    public void Damage(int attackUserId, int characterId, SkillCompController skillCompCtrl, Vector2 damagePoint, bool canHitBehavior, bool canDamageHealth, bool isSrcChar = true)
    {
        // The ground plane is refreshed before the invincibility check, so it updates even for
        // hits that are ignored.
        if (CurHitBehavior == null)
        {
            PlanePosY = transform.position.y;
        }

        if (Invincible)
        {
            return;
        }

        // The attacker is looked up by user and character id and can be null, for example after it
        // has been destroyed. The hit effect and passive notification below are then skipped.
        CharacterBase attackCharacter = CharacterManager.Instance.GetCharacter(attackUserId, characterId);

        if (SkillCtrl.CurSkillData != null && SkillCtrl.CurSkillData.IsUltralSkill)
        {
            SkillCtrl.UltralSkillEffect(false, 0.2F);
        }

        var damageValue = skillCompCtrl.Data.DamageValue;
        // The animation and hit behaviour are driven here only when the component's DamageValue is
        // 0 or less.
        if (damageValue <= 0)
        {
            if (canDamageHealth)
                AnimaCtrl.Damage();
            // 触发打击行为
            if (canHitBehavior)
            {
                // A hit behaviour is skipped only when the attacker ids match this character's own
                // user and character, so a character does not knock itself back.
                if ((attackUserId == OneCharacterData.UserId && characterId != CharacterData.Id)||(attackUserId != OneCharacterData.UserId))
                {
                    bool triggerHitBehavior = TriggerHitBehavior((HitBehaviorType)skillCompCtrl.Data.HitBehaviorType, attackUserId, characterId, skillCompCtrl, isSrcChar);
                    if (triggerHitBehavior)
                    {
                        SkillCtrl.EndSkill(false);
                        SkillCtrl.EndNormalSkillLink();
                    }
                }
            }
        }

        // 伤害生命
        if (canDamageHealth)
        {
            // 击中特效
            if (!string.IsNullOrEmpty(skillCompCtrl.Data.HitEffect))
            {
                GameObject hitEffectGo = Singleton<PoolManager>.Instance.BorrowResource(string.Concat(ResourceType.Fx, "/", skillCompCtrl.Data.HitEffect), 0);
                if (hitEffectGo != null && attackCharacter != null)
                {
                    // The effect faces away from the attacker: an attacker at x = 2 hitting a
                    // target at x = 5 gives -3, so the direction is 1 and the scale stays
                    // positive; an attacker at x = 8 mirrors the effect.
                    float effectHitDir = (attackCharacter.transform.position - transform.position).x < 0 ? 1 : -1;
                    var fxBase = hitEffectGo.GetComponent<FxBase>();
                    fxBase.transform.position = new Vector3(damagePoint.x, damagePoint.y, transform.position.z);
                    fxBase.transform.localScale = new Vector3(skillCompCtrl.Data.HitEffectScale * effectHitDir, skillCompCtrl.Data.HitEffectScale, skillCompCtrl.Data.HitEffectScale);
                    fxBase.Init(ResourceType.Fx + "/" + skillCompCtrl.Data.HitEffect, skillCompCtrl.Data.HitEffectZEulerAngle);
                    fxBase.gameObject.SetActive(true);
                } 
            }

            // The attacker's passives are notified for every health-damaging hit when the attacker
            // is still registered.
            if (attackCharacter != null)
            {
                attackCharacter.PassiveSkillCtrl.OnAttackToDamge(new Vector3(damagePoint.x, damagePoint.y, transform.position.z), this);
            }
            // 击中音效
            if (!string.IsNullOrEmpty(skillCompCtrl.Data.HitSound))
            {
                AudioManager.PlaySound("Sounds/" + skillCompCtrl.Data.HitSound, 0.1f);
            }
        }

        if (skillCompCtrl.Data.BuffEffectType1 != (int)BuffEffectType.None)
        {
            // The buff type and parameters come from slot 1 of the component. A BuffTime of 0
            // means no buff is added.
            BuffParamBase bufparam = BuffFactory.Instance.CreateBuffParam((BuffType) skillCompCtrl.Data.BuffType1, skillCompCtrl.Data.BuffParam1);
            if (bufparam.BuffTime != 0)
            {
                if (skillCompCtrl.SkillCtrl.CurSkillData != null && skillCompCtrl.SkillCtrl.CurSkillData.IsWuGong)
                {
                    // 武功升级BUFF时间加成
                    WuGongData wuGongData = ProxyUser.Instance.GetEquipedWuGongDataBySkillId(skillCompCtrl.SkillCtrl.CurSkillData.Id);
                    int wuGongLevel = 1;
                    if (wuGongData != null)
                    {
                        wuGongLevel = (int)ProxyUser.Instance.RecLogin.UserInfo.WuGong[wuGongData.Id];
                        // Equipped martial-art skills extend the buff by the martial art's
                        // UpgradeBuffAdd.
                        bufparam.BuffTime += wuGongData.UpgradeBuffAdd;
                    }
                }

                // The time is checked again because the bonus can bring it to 0; for example, 3
                // plus -3 adds nothing.
                if (bufparam.BuffTime != 0)
                {
                    AddBuff((BuffType)skillCompCtrl.Data.BuffType1, bufparam, attackCharacter, 1);
                }
            } 
        }

        if (_transformShake != null)
        {
            // Only obstacles have _transformShake, so only they shake on every hit that reaches
            // this point.
            _transformShake.Shake(0.5f, 0.05f, 20, 90);
        }
        

        if (FightManager.Instance.CurFightMode != null)
        {
            // The fight mode hears about the hit only when it triggered damage or a hit behaviour.
            if (canDamageHealth || canHitBehavior)
            {
                FightManager.Instance.CurFightMode.CharacterDamage(attackCharacter, this);
            }
        }
    }

    /// <summary>
    /// 获取当前血量百分比
    /// </summary>
    public float GetCurBloodPercent()
    {
        // The float cast makes this a floating-point division; for example, 50 of 200 gives 0.25.
        return (float)CharacterUnit.CurHealth / CharacterUnit.MaxHealth;
    }

    /// <summary>
    /// 死亡
    /// </summary>
    public void Die(CharacterBase attackCharacter, bool commitSuicide = false,int breakDir=3,float breakRate=1)
    {
        // A second Die call while the character is already dying does nothing.
        if (OneCharacterData.CharacterState == CharacterState.Dying)
        {
            return;
        }

        if (CharBodyCtrl.BodyCollider != null)
        {
            CharBodyCtrl.BodyCollider.enabled = false;
        }

        // Characters with a configured zero-health skill cast it and vanish through
        // TriggerDisappear when it finishes. This path returns early, so the collider shutdown at
        // the end and the death broadcast are skipped.
        if (OneCharacterData.SceneCharacterData.AutoSkillWhenZeroHealth != 0)
        {
            SkillCtrl.TriggerSkill(OneCharacterData.SceneCharacterData.AutoSkillWhenZeroHealth, _flipped, TriggerDisappear);
            OneCharacterData.CharacterState = CharacterState.Dying;
            CurActionType = ActionType.Died;
            return;
        }

        SkillCtrl.EndSkill(false);
        _passiveSkillCtrl.End();
        _hitFeelingCtrl.End();
        // The server's violence switch chooses between breaking the body apart and a colour
        // fade-out.
        var isViolence = ProxyUser.Instance.RecServerControl.SwitchControl.IsViolence == 1;

        CurActionType = ActionType.Died;
        OneCharacterData.CharacterState = CharacterState.Dying;

        if (OneCharacterData.SceneCharacterData.CharacterType == global::CharacterType.Enemy && !CharacterData.IsStatic)
        {
            // Enemies whose animation has gravity parts break apart or fade out, except in the KOF
            // and ThreeVSThree modes, which use the hit-fly path instead.
            if (AnimaCtrl.Gravitys.Count > 0 && FightManager.Instance.CurFightMode.FightModeType != FightModeType.KOF && FightManager.Instance.CurFightMode.FightModeType != FightModeType.ThreeVSThree)
            {
                bool isDierIsHitRightSide = false;
                if (attackCharacter != null)
                {
                    // True when the attacker's centre is at or to the right of this character's
                    // centre; equal x counts as the right side.
                    isDierIsHitRightSide = attackCharacter.GetMiddlePosition().x - GetMiddlePosition().x >= 0 ? true : false;
                }
                if (isViolence)
                {

                    // The break animation calls TriggerDisappear when it ends, so the character is
                    // removed only after the pieces have played out.
                    AnimaCtrl.PlayDieBreak((Gravity.GravityForceDirection) breakDir, isDierIsHitRightSide, TriggerDisappear,breakRate);
                }
                else
                {    
                    AnimaCtrl.ShowColor(0.6f, 1, new Color(1, 1, 1, 1), new Color(0, 0, 0, 0.3f), 0, TriggerDisappear,true);
                }

                if (attackCharacter != null && attackCharacter.OneCharacterData.SceneCharacterData.CharacterType == global::CharacterType.Role)
                {
                    _temp = 1;
                    if (_cameraShakeInfo != null)
                    {
                        _cameraShakeInfo = new CameraShakeInfo();
                    }
                    if (attackCharacter._eventCtrl.SkillCompCtrl != null)
                    {
                        _temp = attackCharacter._eventCtrl.SkillCompCtrl.Data.BreakShakeLevel;
                    }
                    CameraManager.Instance.ShakeScreen2(0.07f, 0.07f, 0.1f, 1, true, ShakeType.ShakePosition, 2); 
                     
                }

                // Gravity, the shadow and the light ring are switched off, because the breaking
                // parts replace the body.
                if (Gravity != null)
                {
                    Gravity.enabled = false;
                }
                if (Shadow != null)
                {
                    Shadow.gameObject.SetActive(false);
                }
                if (_lightUI != null)
                {
                    _lightUI.gameObject.SetActive(false);
                }
               
            }
            else if (!CharacterData.IsStatic)
            {
                // Without an attacker, the character uses itself as the source of its own hit-fly.
                if (attackCharacter == null)
                {
                    attackCharacter = this;
                }
                #region 击飞

                // After the hit-fly, TriggerDisappear runs at the point where the character would
                // start to get up. If no hit-fly began, the character disappears at once.
                TriggerHitBehavior(HitBehaviorType.HitFlyBehavior, attackCharacter.OneCharacterData.UserId, attackCharacter.OneCharacterData.SceneCharacterData.CharacterId, null);
                if (CurHitBehavior is HitFlyBehavior)
                {
                    (CurHitBehavior as HitFlyBehavior).ReadyGetUpCallback = TriggerDisappear;
                }
                else
                {
                    TriggerDisappear();
                }
                #endregion
            }
            else
                {
                #region 播特效
                TriggerDisappear();

                #endregion
            }
        }
        else
        {
            // A character already flying from a hit keeps that motion, and the die animation is
            // skipped.
            if (CurHitBehavior is HitFlyBehavior)
            {

            }
            else
            {
                // 播放表现
                AnimaCtrl.PlayDieAnim();
                if (Gravity != null)
                {
                    Gravity.enabled = false;
                }
            }

            if (CharacterData.IsStatic)
            {
                if (Shadow != null)
                {
                    Shadow.gameObject.SetActive(false);
                }
                if (_lightUI != null)
                {
                    _lightUI.gameObject.SetActive(false);
                }
                if (CharacterData.HaveDieAnimation)
                {
                    // Invoke finds TriggerDisappear by its name string, so renaming that method
                    // silently stops this delayed removal after DisTimeDieAnima seconds.
                    Invoke("TriggerDisappear", CharacterData.DisTimeDieAnima);
                }
                else
                {
                    TriggerDisappear();
                }
            }
        }

        // Both colliders are disabled on every path that reaches here, so the dead body no longer
        // blocks or gets hit.
        if (CharBodyCtrl.BodyCollider != null)
        {
            CharBodyCtrl.BodyCollider.enabled = false;
        }
        if (CharBodyCtrl.PhysicsCollider != null)
        {
            CharBodyCtrl.PhysicsCollider.enabled = false;
        }
        //由人物死亡触发的自杀不用广播角色死亡的消息,不然会在broke之后出现 倒地表现，及倒地表现之后的消失
        if (!commitSuicide)
        {
            Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.CHARACTER_DIE.ToString(), this);
        }

        if(CharacterUIController.HeadTalkPaoPaoController != null)
        {
            CharacterUIController.HeadTalkPaoPaoController.CharacterDie();
        }
    }

    /// <summary>
    /// 设置角色翻转
    /// </summary>
    public void SetCharacterFlipped(bool flipped)
    {
        // Nothing happens when the facing already matches, or when the data bans rotation with
        // BanRotate == 1.
        if (_flipped == flipped)
        {
            return;
        }

        if (CharacterData.BanRotate == 1)
        {
            return;
        }

        _flipped = flipped;
        // Flipping only changes the sign of OffsetRoot's x scale and keeps its size; for example,
        // 1.2 becomes -1.2.
        OffsetRoot.transform.localScale = new Vector3(GetOffsetRootSymbol() * Mathf.Abs(OffsetRoot.transform.localScale.x), OffsetRoot.transform.localScale.y, OffsetRoot.transform.localScale.z);
        if (FlipRootArr != null)
        {
            for (int i = 0, ilen = FlipRootArr.Length; i < ilen; i++)
            {
                // Each node in FlipRootArr is rotated 180° around y instead of mirrored, so text
                // under these nodes stays readable.
                FlipRootArr[i].transform.localEulerAngles = _flipped ? _flipEulerAngles : _noFlipEulerAngles;
            }
        }
    }

    /// <summary>
    /// 是否正在使用技能
    /// </summary>
    public bool UsingSkill()
    {
        return SkillCtrl.UsingSkill();
    }

    private Vector3 _flipEulerAngles = new Vector3(0, 180, 0);
    private Vector3 _noFlipEulerAngles = Vector3.zero;
    
    /// <summary>
    /// 显示伤害数值
    /// </summary>
    public void ShowDamage(float damage, Color color, float scale, List<PassiveSkillType> passiveSkillType)
    {
        // The number appears at half the character height above GetPosition3D, with a random x
        // offset between -0.3 and 0.3 so that repeated hits do not overlap.
        if (_showDamage_Num)
            CharStateDisplay.Show((int)damage, GetPosition3D() + new Vector3(UnityEngine.Random.Range(-0.3f, 0.3f), transform.lossyScale.x * Common.CharacterDefaultHeight / 2, 0), PassiveSkillType.None, color, scale * ShowDamageSpriteFontScale);
        
        if (_showDamage_SpriteFont)
        {
            if (passiveSkillType != null && passiveSkillType.Count > 0)
            {
                for (int i = 0; i < passiveSkillType.Count; i++)
                {
                    // One extra popup is shown for each passive type in the list, each with its
                    // own random offset.
                    CharStateDisplay.Show((int)damage, GetPosition3D() + new Vector3(UnityEngine.Random.Range(-0.3f, 0.3f), transform.lossyScale.x * Common.CharacterDefaultHeight / 2, 0), passiveSkillType[i], color, scale * ShowDamageSpriteFontScale);            
                }
            }
        }
    }
    /// <summary>
    /// 获取角色中心点
    /// </summary>
    public Vector3 GetMiddlePosition()
    {
        // 有时gameObject为空，会报空指针异常
        if (gameObject == null)
        {
            return new Vector3(0, 1, 0);
        }


        // The centre lies half the default height above the pivot, scaled by the x scale; for
        // example, scale 2 with height 1.6 puts it 1.6 above.
        return transform.position + new Vector3(0, transform.lossyScale.x * Common.CharacterDefaultHeight / 2, 0);
    }

    /// <summary>
    /// 获取角色OffsetRoot节点在平面上的朝向
    /// </summary>
    public int GetOffsetRootSymbol()
    {
        return _flipped == true ? -1 : 1;
    }

    /// <summary>
    /// 获取角色位置
    /// </summary>
    public Vector2 GetPosition2D()
    {
        return new Vector2(transform.position.x, transform.position.y);
    }

    public Vector3 GetPosition3D()
    {
        // z is dropped to 0 here, unlike GetMiddlePosition, which keeps the transform's z.
        return new Vector3(transform.position.x, transform.position.y, 0);
    }

    /// <summary>
    /// 获取角色中心点
    /// </summary>
    public Vector2 GetMiddlePosition2D()
    {
        // The implicit conversion from Vector3 to Vector2 drops z.
        var pos = GetMiddlePosition();
        return pos;
    }

    /// <summary>
    /// 获取角色平面位置
    /// </summary>
    public Vector3 GetPlanePosition()
    {
        _planePosition.x = transform.position.x;
        // The y value comes from PlanePosY, so during a hit-fly this returns the ground point
        // under the body rather than the body itself.
        _planePosition.y = PlanePosY;
        _planePosition.z = transform.position.z;
        return _planePosition;
    }

    public Vector2 GetPlanePosition2D()
    {
        _planePosition2D.x = transform.position.x;
        _planePosition2D.y = PlanePosY;
        return _planePosition2D;
    }

    private bool _justDie;
    private float _tempOldHealth;
    private float _tempShowDamageHealth;
    private float _tempValue;

    /// <summary>
    /// 更新血量
    /// </summary>
    public void UpdateHealth(long health, long damageHealth, CharacterBase attackCharacter = null, bool commitSuicide = false, int breakDir = 3, float breakRate = 1, bool force = false, List<PassiveSkillType> passiveSkillType = null, bool showDamage=true)
    {
        if (FightManager.Instance.CurFightMode != null)
        {
            // Health changes are ignored while the fight is not Running, unless force is set or a
            // director plot is playing.
            if (FightManager.Instance.CurFightMode.FightRunningType != FightRunningType.Running && !force && PlotManager.Instance.CurPlotType != PlotType.PlotDirector)
            {
                return;
            }
            if (FightManager.Instance.CurFightMode.FightRunningType == FightRunningType.CharPause && !force && PlotManager.Instance.CurPlotType != PlotType.PlotDirector)
            {
                return;
            }
        }
       
        if (damageHealth < 0)
        {
            // Negative values are losses and are recorded as damage. CurFightMode is used here
            // without a null check.
            FightManager.Instance.CurFightMode.RecordDamage(attackCharacter, this, damageHealth);
        }

        _justDie = false;
        _tempOldHealth = CharacterUnit.CurHealth;
        CharacterUnit.CurHealth = health;
        // Health is clamped to 0, and a few lines below to MaxHealth; for example, -40 becomes 0,
        // and 250 with a maximum of 200 becomes 200.
        if (CharacterUnit.CurHealth < 0)
        {
            CharacterUnit.CurHealth = 0;
        }
        
        // The BaTi broker sees the damage only while the character is still alive, and never in
        // ThreeVSThree.
        if (CharacterUnit.CurHealth > 0 && FightManager.Instance.CurFightMode != null && FightManager.Instance.CurFightMode.FightModeType != FightModeType.ThreeVSThree)
        {
            _baTiBrokerCtrl.OnDamage(damageHealth);
        }

        if (CharacterUnit.CurHealth > CharacterUnit.MaxHealth)	
        {
            CharacterUnit.CurHealth = CharacterUnit.MaxHealth;	
        }

        // The raw health argument decides this, not the clamped value. For example, going from 30
        // to -5 counts as just died, but going from 0 to -5 does not.
        if (_tempOldHealth > 0 && health <= 0)
        {
            _justDie = true;
        }
        else
        {
            _justDie = false;
        }

        if (_justDie && CurHitBehavior != null)
        {
            CurHitBehavior.JustDie();
        }

        // The health broadcasts are skipped when the value did not change or when the change comes
        // from a suicide.
        if (_tempOldHealth != health)
        {
            if (!commitSuicide)
            {
                Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.UPDATE_HEALTH.ToString(), this);
                if (this == CharacterManager.Instance.Role)
                {
                    Broadcast.BroadcastMsg.Instance.Broadcast(MSG_FIGHT.UPDATE_ROLE_HEALTH.ToString(), damageHealth, CharacterUnit.CurHealth);
                }
            }
        }

        CharacterUIController.UpdateUI();

        if (CharacterUnit.CurHealth <= 0)
        {
            if (CatchingState != CatchingStateType.None)
            {
                // A character that is catching or caught cannot die at once. The death is stored
                // in m_DelayDieAction and runs when ExecuteDelayDieAction is called, and the
                // damage number is not shown.
                m_DelayDieAction = () =>
                {
                    if (FightManager.Instance.CurFightMode != null)
                    {
                        FightManager.Instance.CurFightMode.CharacterDie(attackCharacter, this, commitSuicide, breakDir, breakRate);
                    }
                };
                return;
            }
            else
            {
                FightManager.Instance.CurFightMode.CharacterDie(attackCharacter, this, commitSuicide, breakDir, breakRate);
                m_DelayDieAction = null;
            }
        }

        _tempShowDamageHealth = damageHealth;
        if (FightManager.Instance.CurFightMode != null && FightManager.Instance.CurFightMode.ResourceLevel && ProxyUser.Instance.RecLogin != null)
        {
            if (damageHealth != 0)
            _tempValue = (damageHealth / Mathf.Abs(damageHealth)); 
            else _tempValue = 0;
            // Resource levels inflate the shown number by a level-based amount while keeping the
            // sign. For example, -100 with a bonus of 25.5 gives -1 × (int)125.5 = -125.
            _tempShowDamageHealth = _tempValue * (int)(Mathf.Abs(damageHealth) + Common.GetStaticData(StaticDataEnum.RESOURCE_LEVEL_DAMAGE_SHOW_PARAM) * ProxyUser.Instance.RecLogin.UserInfo.Lv);
            
        }

        if (!commitSuicide && showDamage)
        {
            // Losses and zero show white on enemies, and on the Role they show red at 0.7 scale,
            // or white for channels in Common.JpqqLikeChannels. Gains show green.
            if (_tempShowDamageHealth <= 0)
            {
                if (
                    OneCharacterData.SceneCharacterData.CharacterType == global::CharacterType.Role
                    )
                {
                    if (Common.JpqqLikeChannels.Contains(CallJavaManager.Instance.GetTDAppChannel()))
                    {
                        ShowDamage(_tempShowDamageHealth, new Color(1, 1, 1, 1), 0.7f, passiveSkillType);
                    }
                    else
                    {
                        ShowDamage(_tempShowDamageHealth, new Color(1, 0, 0, 1), 0.7f, passiveSkillType);
                    }
                }
                else
                {
                    ShowDamage(_tempShowDamageHealth, new Color(1, 1, 1, 1), 1, passiveSkillType);
                }
            }
            else if (_tempShowDamageHealth > 0)
            {
                ShowDamage(_tempShowDamageHealth, new Color(0, 1, 0, 1), 1, passiveSkillType);
            }
        }
    }
    
    /// <summary>
    /// 通知打击行为事件结束
    /// </summary>
    public void NotifyHitBehaviorEnd(bool autoEnd)
    {
        // Clearing the field directly avoids calling End on the behaviour again.
        _curHitBehavior = null;
        Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.STOP_CHANGE_SYNC_MOVE_POS.ToString(), this);
        if (autoEnd)
        {
            // When the behaviour ends on its own, the character returns to stand (only while
            // alive), and the skill-based be-hit level is reset.
            PlayStandAnim();
            CharacterUnit.BeHitLevelBySkill = 0;
        }

        CharAICtrl.OnHitBehaviorOver(autoEnd);
    }

    /// <summary>
    /// 播放待机动画
    /// </summary>
    public void PlayStandAnim()
    {
        if (CharacterUnit.CurHealth > 0)
        {
            AnimaCtrl.PlayStandAnim(0.05f);
        }
    }
    
    #region Buff
    public List<BuffBase> Buffs {
        get { return _buffs; }
    }

    /// <summary>
    /// 外部方法调用，为角色增加一个buff
    /// </summary>
    /// <param name="buffType">枚举buff类型</param>
    /// <param name="needPlayFx">是否需要播放Fx表现</param>
    /// <param name="level">buff初始等级</param>
    public void AddBuff(BuffType buffType, BuffParamBase buffParam, bool needPlayFx = true, int level = 1, CharacterBase buffSource = null)
    {
        // Obstacles never take buffs, and a caught character never takes vertigo.
        if (buffType == BuffType.BuffNone) return;
       if (buffType == BuffType.BuffGanDian)
        {
            Debug.LogError(1);
        }
        if (CharacterData.IsObstacle)
        {
            return;
        }

        // 被抓状态下不添加眩晕Buff
        if (CatchingState != CatchingStateType.None && buffType == BuffType.BuffVertigo)
        {
            return;
        }

        // GetBuff returns only the first buff of the type. For counter buffs, a second add with
        // the same BuffCountId increments that buff's counter instead of adding a new one; a
        // different id adds a new buff.
        BuffBase hasSameBuff = GetBuff(buffType);
        // 若当前游戏中已经存在相同buff，那么就更新buff的次数
        if (hasSameBuff != null && buffType == BuffType.BuffCount)
        {
            BuffCountParam curAddParam = buffParam as BuffCountParam;
            BuffCount buffCount = hasSameBuff as BuffCount;
            if (buffCount.BuffParam.BuffCountId == curAddParam.BuffCountId)
            {
                (buffCount).UpdateCounter(BuffCounterType.Add);
                return;
            }
        }

        // The factory can return null; in that case nothing is added.
        BuffBase buff = BuffFactory.Instance.CreateBuff(buffType, this, buffParam, level);
        if (buff != null)
        {
            _buffs.Add(buff);
            buff.SetBuffSource(buffSource);
            buff.Start(needPlayFx);
        }
    }

    private SpriteRenderer _buffCountSp = null;
    public void UpdateBuffCountShow(BuffCount buff)
    {
        if (_buffCountSp == null)
        {
            // The counter sprite is borrowed from the pool on first use and attached to the
            // animation root at a height of 1.95.
            _buffCountSp = Singleton<PoolManager>.Instance.BorrowResource(ResourceType.Model.ToString() + "/$Other/BuffCountShow", 0).GetComponent<SpriteRenderer>();
            _buffCountSp.transform.parent = AnimaCtrl.transform;
            _buffCountSp.transform.localScale = Vector3.one;
            _buffCountSp.transform.localPosition = new Vector3(0, 1.95f, 0);
        }

        // The sprite name is BuffSp followed by the current count; for example, a count of 3
        // appends "3".
        _buffCountSp.sprite = Common.GetSprite(ResourceType.Textures.ToString() + "/$BuffCount/" + buff.BuffParam.BuffSp + buff.BuffCounter.Count);
    }

    public void DisylayeBuffCountShow(BuffCount buff)
    {
        if (_buffCountSp != null)
        {
            // The sprite object is kept with an empty sprite, so a later UpdateBuffCountShow
            // reuses it.
            _buffCountSp.sprite = null;
        }
    }

    public BuffBase GetBuff(BuffType buffType)
    {
        if (_buffs != null)
        {
            // The first buff of the given type is returned; null entries are skipped.
            for (int i = 0; i < _buffs.Count; i++)
            {
                if (_buffs[i] != null && _buffs[i].BuffType == buffType)
                {
                    return _buffs[i];
                }
            }
        }
        return null;
    }

    public void RemoveBuff(BuffType buffType)
    {
        if (CharacterData.IsObstacle)
        {
            return;
        }

        // Only the first matching buff is taken out of the list, and its End is not called here.
        for (int i = 0; i < _buffs.Count; i++)
        {
            if (_buffs[i] != null && _buffs[i].BuffType == buffType)
            {
                _buffs.RemoveAt(i);
                break;
            }
        }
    }

    public void BuffLogic()
    {
        if (CharacterData.IsObstacle)
        {
            return;
        }

        // The loop iterates by index, so buffs added during an update are visited in the same
        // pass.
        for (int i = 0; i < _buffs.Count; i++)
        {
            if (_buffs[i] != null)
            {
                _buffs[i].Update();
            }
        }
    }

    public void OnBuffTrigger(BuffBase buff)
    {
        if (buff != null)
        {
            // The effect fires only when the buff passed in is not null.
            buff.TriggerEffect();
        }
    }

    public void OnBuffEnd(BuffBase buff)
    {
        if (buff != null)
        {
            if (buff.BuffType == BuffType.BuffBaTi)
            {
                // Ending BaTi removes its 1000 be-hit bonus, and the result never goes below 0.
                CharacterUnit.BeHitLevelByBuff -= 1000;
            }

            if (CharacterUnit.BeHitLevelByBuff < 0)
            {
                CharacterUnit.BeHitLevelByBuff = 0;
            }
        }
    }
    #endregion Buff

    #region light
    protected GameObject _lightUI;

    public void InitLight()
    {
        if (CharacterData.IsObstacle)
        {
            return;
        }

        string color = "Green";
        if (OneCharacterData.SceneCharacterData.CharacterType == CharacterType.Role)
        {
            color = "Green";
        }
        else if (OneCharacterData.SceneCharacterData.CharacterType == CharacterType.Partner)
        {
            color = "Blue";
        }
        else if (OneCharacterData.SceneCharacterData.CharacterType == CharacterType.Enemy && IsBoss || FightManager.Instance.CurFightMode != null && FightManager.Instance.CurFightMode.FightModeType != FightModeType.SingleTest)
        {
            color = "Red";
        }
        else
        {
            color = "";
        }

        // An existing ring whose name matches the chosen colour is reused. A different one is
        // destroyed and, if a colour was chosen, replaced.
        if (_lightUI == null || _lightUI.name != "Light_" + color)
        {
            if (_lightUI != null)
            {
                Destroy(_lightUI.gameObject);
            }

            if (!string.IsNullOrEmpty(color))
            {
                UnityEngine.GameObject go = Instantiate(GameRunningData.Instance.Load(ResourceType.Model.ToString() + "/$Other/Light_" + color, CacheResType.None) as GameObject);
                if (go != null)
                {
                    go.name = "Light_" + color;
                }
                _lightUI = go;
            }
        }

        if (_lightUI != null)
        {
            // The ring is first placed under the animation root's parent so it can take the
            // shadow's world position, and then it is moved under this transform.
            _lightUI.transform.parent = AnimaCtrl.transform.parent;
            // 将光圈设置到影子一样的位置
            if (Shadow != null)
            {
                _lightUI.transform.position = Shadow.transform.position;
                Shadow.gameObject.SetActive(false);
            }
            else
            {
                _lightUI.transform.localPosition = Vector3.zero;
            }
            _lightUI.transform.localEulerAngles = Vector3.zero;
            if (SkinData.LightScale != 0)
            {
                _lightUI.transform.localScale = new Vector3(SkinData.LightScale, SkinData.LightScale, SkinData.LightScale);
            }
            else
            {
                // Without a skin light scale, the ring is 1.5 times the body collider's width; for
                // example, a width of 2 gives 3.
                _lightUI.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f) * CharBodyCtrl.BodyCollider.size.x;     
            }
            
            _lightUI.transform.parent = transform;
            // Assigning a parent keeps world scale, so a mirrored parent can leave a negative x;
            // taking the absolute value keeps the ring from appearing flipped.
            _lightUI.transform.localScale = new Vector3(Mathf.Abs(_lightUI.transform.localScale.x), _lightUI.transform.localScale.y, _lightUI.transform.localScale.z);

            _lightUI.gameObject.SetActive(true);
        }
        else if (Shadow != null)
        {
            Shadow.gameObject.SetActive(true);
        }
    }
    #endregion light

    #region shadow and light
    private bool _oldShadowVisible = false;
    private bool _oldLightVisible = false;
    private int _hideShadowCount = 0;

    public void HideShadowOrLight()
    {
        // Calls can nest. Each hide raises the counter, and visibility is remembered only for
        // objects that were still shown.
        _hideShadowCount++;
        if (Shadow != null && Shadow.activeSelf)
        {
            _oldShadowVisible = true;
            Shadow.SetActive(false);
        }
        if (_lightUI != null && _lightUI.activeSelf)
        {
            _oldLightVisible = true;
            _lightUI.SetActive(false);
        }
    }

    public void RevertShadowOrLight()
    {
        // Only the revert that brings the counter from 1 to 0 restores visibility. For example,
        // two hides followed by two reverts restore on the second revert.
        if (_hideShadowCount == 1)
        {
            if (_oldShadowVisible && Shadow != null)
            {
                Shadow.SetActive(true);
                Shadow.transform.localPosition = new Vector3(0, PlanePosY, Shadow.transform.localPosition.z);
            }
            if (_oldLightVisible && _lightUI != null)
            {
                _lightUI.SetActive(true);
                _lightUI.transform.localPosition = new Vector3(0, PlanePosY, _lightUI.transform.localPosition.z);
            }
            // The remembered flags are refreshed from the current state, so the next hide starts
            // from what is visible now.
            _oldShadowVisible = Shadow != null ? Shadow.activeSelf : false;
            _oldLightVisible = _lightUI != null ? _lightUI.activeSelf : false;
        }
        _hideShadowCount = Mathf.Max(_hideShadowCount -= 1, 0);
    }

    #endregion

    protected bool _fixedBody;
    protected bool _vertigo;
    protected bool _baTi;
    protected CatchingStateType _catchingType;

    public bool FixedBody
    {
        get { return _fixedBody; }
        set
        {
            _fixedBody = value;
        }
    }

    public bool Vertigo
    {
        get { return _vertigo; }
        set
        {
            _vertigo = value;
        }
    }

    public bool Invincible
    {
        get
        {
            // 配置表里相信配置表
            if (OneCharacterData.SceneCharacterData.Invincible)
            {
                return true;
            }
            return _invincible;
        }
        set
        {
            // 配置表里相信配置表
            if (!value && OneCharacterData.SceneCharacterData.Invincible)
            {
                _invincible = true;
                return;
            }
            // While InvCacheFlag is set, writes go to CachedInvincible and leave the live flag
            // alone; for example, setting false during the cache window keeps the character
            // invincible.
            if (InvCacheFlag)
            {
                CachedInvincible = value;
                return;
            }
            _invincible = value;
        }
    }

    public bool CachedInvincible
    {
        get { return _cachedInvincible; }
        set { _cachedInvincible = value; }
    }

    public bool InvCacheFlag
    {
        get { return _invCacheFlag; }
        set { _invCacheFlag = value; }
    }

    public bool BaTi
    {
        get { return _baTi; }
        set
        {
            _baTi = value;
        }
    }

    public CatchingStateType CatchingState
    {
        get { return _catchingType; }
        set
        {
            _catchingType = value;
            
            // The action type changes only for Catching and Caught; setting None leaves
            // CurActionType unchanged.
            if (_catchingType == CatchingStateType.Catching)
            {
                CurActionType = ActionType.Catch;
            }
            else if (_catchingType == CatchingStateType.Caught)
            {
                CurActionType = ActionType.BeHitCatch;
            }
        }
    }

    public void SetHitBehaviorEnd(bool autoEnd)
    {
        // Ending the behaviour with autoEnd lets it decide its own follow-up, which can include
        // NotifyHitBehaviorEnd.
        if (CurHitBehavior != null)
        {
            CurHitBehavior.End(autoEnd);
        }
    }

    /// <summary>
    /// 检测边界
    /// </summary>
    public void OnTriggerEdge(DirectionType directionType)
    {
        if (CharAICtrl != null)
        {
            CharAICtrl.OnTriggerEdge(directionType);
        }
    }

    private void OnDrawGizmos()
    {
        if (this == CharacterManager.Instance.Role)
        {
            var pos = GetPlanePosition2D();
            // Draws an 11 by 11 grid of unit lines around the Role. The vertical lines span the
            // fixed y range from -2 to 2, and the horizontal lines follow PlanePosY.
            for (int i = -5; i < 6; i++)
            {
                Gizmos.DrawLine(new Vector2(pos.x - i, 2), new Vector2(pos.x - i, -2));
            }
            for (int i = -5; i < 6; i++)
            {
                Gizmos.DrawLine(new Vector2(pos.x - 5, pos.y - i), new Vector2(pos.x + 5, pos.y - i));
            }
        }

        if (CharacterData != null && CharacterData.Id == 2)
        {
            Color oldColor = Gizmos.color;
            Gizmos.color = Color.red;
            Gizmos.DrawSphere(transform.localPosition, 0.1f);

            var realPos = transform.position;
            Gizmos.DrawLine(new Vector3(realPos.x, realPos.y, 0), new Vector3(realPos.x + Singleton<AirWallController>.Instance.GetLeanOffsetByY(realPos.y - 5), realPos.y - 5, 0));

            Gizmos.color = oldColor;
        }
    }

    #region 消失
    protected bool _disappear;      // 可删除flag
    public bool Disappear {
        get { return _disappear; }
    }
    protected bool _appear = false;      // 是否已完成登场
    public bool IsAppear
    {
        get { return _appear; }
    }
    public void TriggerDisappear()
    {
        // When the fight mode sets NotNeedDisappear, the character is not destroyed and Disappear
        // stays false.
        if (FightManager.Instance.CurFightMode.NotNeedDisappear)
        {
            return;
        }

        FightManager.Instance.CurFightMode.CharacterDisappear(this);

        // Bosses are destroyed without the immediate flag, and all other characters with it.
        bool destroyImmediately = IsBoss ? false : true;
        CharacterManager.Instance.DestroyCharacter(this, false, destroyImmediately);

        _disappear = true;
    }
    #endregion

    /// <summary>
    /// 获取BulletPoint
    /// </summary>
    public Transform GetBulletPoint(int index)
    {
        // An index past the end of BulletPoints falls back to the character's own transform; for
        // example, index 2 with two points returns transform.
        if (BulletPoints.Count - 1 >= index)
        {
            return BulletPoints[index];
        }
        else
        {
            return transform;
        }
    }

    #region APIInterface
    /// <summary>
    /// 提供给全局使用的API接口
    /// </summary>
    public void CommitSuicide(bool force = false)
    {
        // Kills the character by broadcasting a REC_ATTACK record with CurHealth 0 and zero
        // attacker ids, so the death goes through the same message handling as a received attack.
        RecAttack rec = new RecAttack();
        rec.UserId = OneCharacterData.UserId;
        rec.CharacterId = OneCharacterData.SceneCharacterData.CharacterId;
        rec.AttackUserId = 0;
        rec.AttackCharId = 0;
        rec.SkillId = 0;
        rec.DamageHealth = 0;
        rec.CurHealth = 0;
	    // force is copied into both CommitSuicide and Force; Attack passes false for both.
	    rec.CommitSuicide = force;
        rec.Force = force;
        Broadcast.BroadcastMsg.Instance.Broadcast<MsgBase>(MSG_TYPE.REC_ATTACK.ToString(), rec);
    }

    #endregion APIInterface

    #region Controller

    /// <summary>
    /// 添加碰撞区域控制器
    /// </summary>
    public void AddCharColliderCtrl(CharColliderController ctrl)
    {
        if (ctrl != null)
        {
            ColliderCtrl = ctrl;
        }
    }

    /// <summary>
    /// 移除碰撞区域控制器
    /// </summary>
    public void RemoveCharColliderCtrl(CharColliderController ctrl)
    {
        if (ctrl != null)
        {
            // The controller passed in is only checked for null; the collider controller captured
            // at the first Init is restored regardless of which one is removed.
            ColliderCtrl = _oldColliderCtrl;
        }
    }

    /// <summary>
    /// 添加攻击碰撞区域控制器
    /// </summary>
    public void AddAttackPointCtrl(CharAttackPointController ctrl)
    {
        if (ctrl != null)
        {
            AttackPointCtrl = ctrl;
        }
    }

    /// <summary>
    /// 移除攻击碰撞区域控制器
    /// </summary>
    public void RemoveAttackPointCtrl(CharAttackPointController ctrl)
    {
        if (ctrl != null)
        {
            // As with the collider controller, the attack-point controller from the first Init is
            // restored regardless of which one is passed.
            AttackPointCtrl = _oldAttackPointCtrl;
        }
    }

    #endregion Controller

    protected float _realiveTime = 0f;
    #region 复活
    public void Realive(bool invincible = true)
    {
        // 同一帧内只复活一次
        if (_realiveTime != 0f && _realiveTime == Time.time)
        {
            return;
        }
        _realiveTime = Time.time;

       
        PGDebug.LogError("复活！！！！" + CharacterData.Id);
        OneCharacterData.CharacterState = CharacterState.Fighting;
        // The character revives where it fell, because Init moves it to InitPos.
        OneCharacterData.InitPos = GetPosition3D(); 

        // The attribute dictionary is rebuilt from CharacterUnit's current values, with MaxHealth
        // used as the health attribute.
        var attrDic = Singleton<ProxyAttr>.Instance.CreateAttrDic(CharacterUnit.Attack, CharacterUnit.Defence, CharacterUnit.MaxHealth, CharacterUnit.Crit, CharacterUnit.CritRes, CharacterUnit.CritDmg,CharacterUnit.CritDmgCut,
               CharacterUnit.BlockValue, CharacterUnit.Counter,CharacterUnit.Block, CharacterUnit.DmgAddRate, CharacterUnit.DmgCutRate);
        // Init runs again with the stored passives, weapon, skin, parent id and spawner, and with
        // appear enabled.
        Init(OneCharacterData, attrDic, IsBoss, IsCaveRushBoss, LevelSpawner, true, true, _passiveSkillCtrl.PassiveSkillParams, _weaponCtrl.WeaponId, _skinId, _addCharacter, ParentCharacterId);

        Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.UPDATE_HEALTH.ToString(), this);
        SkillCtrl.EndSkill(false);
        AnimaCtrl.PlayStandAnim(0);
        CharacterUIController.UpdateUI();

        if (invincible)
        {
            BuffInvincibleParam buffParam = new BuffInvincibleParam();
            buffParam.DelayTime = 0;
            buffParam.BuffTime = 3;
            // The 3-second invincibility is requested from the server for SEND characters and
            // added locally for SINGLE characters; other communication types get none here.
            if (OneCharacterData.CommucationType == MSG_COMMUCATION_TYPE.SEND)
            {
                ReqAddBuff req = new ReqAddBuff();
                req.UserId = new int[] { OneCharacterData.UserId };
                req.CharacterId = new int[] { CharacterData.Id };
                req.BuffType = (int)BuffType.BuffInvincible;
                req.BuffParam = buffParam.ToString();
                req.SendMessage();
            }
            else if (OneCharacterData.CommucationType == MSG_COMMUCATION_TYPE.SINGLE)
            {
                AddBuff(BuffType.BuffInvincible, buffParam);
            }
        }

        if (OneCharacterData.SceneCharacterData.CharacterType == global::CharacterType.Role)
        {
            // A revived Role resumes the fight.
            FightManager.Instance.CurFightMode.SetFightRunningType(FightRunningType.Running,false);
            Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.ADD_ROLE_CHARACTER.ToString(), OneCharacterData.UserId, CharacterData.Id);
        }

        foreach (var item in SkillCtrl.SkillBtnBehaviors)
        {
            // Skills with CDType 1 are refilled to their full CoolDown value, and
            // StatisticsCtrl.CurEnerge takes the last such value.
            if (item.Value.SkillData.CDType == 1)
            {
                StatisticsCtrl.CurEnerge = item.Value.SkillData.CoolDown;
                item.Value.CurValue = item.Value.SkillData.CoolDown;
                item.Value.UpdateDisplay();
            }
        }

        SkillCtrl.OnUpdateSkillEnergePoint();
        Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.UPDATE_SKILL_ENERGE_POINT.ToString(), this);
        Broadcast.BroadcastMsg.Instance.Broadcast(MSG_FIGHT.REALIVE_SUCCESS.ToString());
    }
    #endregion 复活

    #region Hit
    public void OnHitSuccess()
    {
        // Only a character with an active AI id passes the success on to its AI.
        if (CharAICtrl != null && CharAICtrl.CurAIId != 0)
        {
            CharAICtrl.OnHitSuccess();
        }
    }
    #endregion

    #region 被动技能

    /// <summary>
    /// 释放到第几个技能触发被动技能
    /// </summary>
    public void OnBigSkillByIndex(int index)
    {
        _passiveSkillCtrl.OnBigSkillByIndex(index);
    }

    private void OnDestroy()
    {
        // Ends passives when the object is destroyed; the null check covers objects on which Init
        // never ran.
        if (_passiveSkillCtrl != null)
        {
            _passiveSkillCtrl.End();
        }

    }
    #endregion

    #region 武器
    /// <summary>
    /// 切换武器(涅槃用)
    /// </summary>
    public void OnEquipWeapon(int weaponId)
    {
        AnimaCtrl.OnEquipWeapon(weaponId);
    }
    #endregion

    /// <summary>
    /// 按理还有一个旋转角度
    /// </summary>
    public Vector3 LocalScaleOnCaught { get { return m_LocalScaleOnCaught; } set { m_LocalScaleOnCaught = value; } }
    /// <summary>
    /// Holds a death deferred by UpdateHealth while the character is catching or caught.
    /// ResetProperties clears it, and ExecuteDelayDieAction runs and clears it.
    /// </summary>
    public System.Action m_DelayDieAction;
    private Vector3 m_LocalScaleOnCaught = Vector3.one;

    /// <summary>
    /// 执行延迟死亡事件
    /// </summary>
    public void ExecuteDelayDieAction()
    {
        if (m_DelayDieAction != null)
        {
            m_DelayDieAction();
        }
        m_DelayDieAction = null;
    }

    /// <summary>
    /// 判断是否可以被抓取
    /// </summary>
    public bool CanBeCaught(CharacterBase catcher)
    {
        
        var skillCompCtrl = catcher.m_CurUsingSkillCompController;
        // Catching is refused for characters that cannot be caught, are already in a catch, are
        // not enemies of the catcher, are invincible against a skill that cannot catch invincible
        // targets, or are dying. It is also refused when the depth gap exceeds the component's
        // AttackBehaviorDepth × 0.01; for example, a depth of 50 allows a gap of 0.5.
        if (!CharacterData.CanBeCaught || CatchingState != CatchingStateType.None ||
            !Common.IncludeCharacterType(EffectTargetType.Enemy, catcher.CharacterType, CharacterType) ||
            (!catcher.SkillCtrl.CurSkillData.CanCatchInvincible && Invincible) ||
            OneCharacterData.CharacterState == CharacterState.Dying ||
            (skillCompCtrl != null && Mathf.Abs(ReallyPosZ - catcher.ReallyPosZ) > skillCompCtrl.Data.AttackBehaviorDepth * 0.01f))
            return false;
        return true;
    }

    /// <summary>
    /// Starts as None until Init sets Born. Attack and EdgeAttack filter hits against this value,
    /// and CatchingState and the appear and death paths overwrite it.
    /// </summary>
    private ActionType _actionType = ActionType.None;
    public ActionType CurActionType {
        get
        {
            return _actionType;
        }
        set
        {
            _actionType = value;
        }
    }
}
