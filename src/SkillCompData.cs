/*
 * Holds one 52-column comma-separated record of numeric, flag, enum and text settings. Init
 * assigns cells to fields by position; typed columns are parsed only when non-empty, and text
 * columns are copied as they are. Two of the text columns, HitFlyInitHeight and HitFlyParamY, are
 * also exposed as float arrays that their getters split on '|' and cache. ResetCacheParam drops
 * both caches so the next read parses again. ToString and GetString write all 52 values in Init's
 * order, comma-separated and tab-separated respectively.
 */
using System;
using System.Globalization;

public class SkillCompData : IClassInit<SkillCompData>
{
    /// <summary>
    /// A null cache means the matching text has not been parsed yet; the getters fill these and
    /// ResetCacheParam sets both back to null.
    /// </summary>
    private float[] _hitFlyInitHeightArr;
    private float[] _hitFlyParamYArr;

    /// <summary>
    /// Parses HitFlyInitHeight through Util.GetFloatArrayFromString on the first read, then returns
    /// that same array every time. Every caller therefore shares one instance, and an element
    /// written by one caller is seen by the rest until the cache is reset.
    /// </summary>
    public float[] HitFlyInitHeightArr
    {
        get
        {
            if(_hitFlyInitHeightArr == null)
            {
                _hitFlyInitHeightArr = Util.GetFloatArrayFromString(HitFlyInitHeight, '|');
            }
            return _hitFlyInitHeightArr;
        }
    }

    /// <summary>
    /// Works like HitFlyInitHeightArr but over HitFlyParamY. The two caches are filled
    /// independently, so reading one does not parse the other.
    /// </summary>
    public float[] HitFlyParamYArr
    {
        get
        {
            if(_hitFlyParamYArr == null)
            {
                _hitFlyParamYArr = Util.GetFloatArrayFromString(HitFlyParamY, '|');
            }
            return _hitFlyParamYArr;
        }
    }

    /// <summary>
    /// Call after reassigning HitFlyInitHeight or HitFlyParamY, by setter or by another Init.
    /// Neither path clears the caches, so the getters would otherwise keep returning arrays built
    /// from the old text. Nothing is parsed here; the work happens on the next getter read.
    /// </summary>
    public void ResetCacheParam()
    {
        _hitFlyInitHeightArr = null;
        _hitFlyParamYArr = null;
    }

    /// <summary>
    /// 编号
    /// </summary>
    private int _Id;
    /// <summary>
    /// Column 0; an empty cell leaves it as it was, which is 0 on a new object.
    /// </summary>
    public int Id
    {
        get
        {
            return _Id;
        }
        set
        {
            _Id = value;
        }
    }

    /// <summary>
    /// 名称
    /// </summary>
    private string _Name;
    /// <summary>
    /// Column 1 is copied as text, so an empty cell yields an empty string rather than keeping an
    /// earlier name.
    /// </summary>
    public string Name
    {
        get
        {
            return _Name;
        }
        set
        {
            _Name = value;
        }
    }

    /// <summary>
    /// 是否立即触发 默认为false
    /// </summary>
    private bool _TriggerAtStart;
    /// <summary>
    /// Column 2, read with bool.Parse only when non-empty. "true" and "FALSE" both work, while "1"
    /// or "0" throws FormatException.
    /// </summary>
    public bool TriggerAtStart
    {
        get
        {
            return _TriggerAtStart;
        }
        set
        {
            _TriggerAtStart = value;
        }
    }

    /// <summary>
    /// 手型改变特效变换类型 "0:攻击者体型没有变大时 1:直接变换(变大) 2:持续变大体型 3:持续缩小 5:持續縮小2次後回原本大小 4:攻击者体型有变大时恢复原体型(直接变小)
    /// </summary>
    private int _TransChangeType;
    /// <summary>
    /// Column 3 as an int. Its companion text TransChangeParam is column 4 and is not parsed or
    /// checked against it here.
    /// </summary>
    public int TransChangeType
    {
        get
        {
            return _TransChangeType;
        }
        set
        {
            _TransChangeType = value;
        }
    }

    /// <summary>
    /// 手型改变依赖参数 手型变化为1时 格式为 time|scale, 手型变化为2时 格式为 scaleSpeed|scaleMax 手型变化为3时 格式为 scaleSpeed|scaleMin 手型变化为5时 格式为 time|scaleSpeed|scaleMin
    /// </summary>
    private string _TransChangeParam;
    /// <summary>
    /// Column 4, kept as one string. Its format is not checked against TransChangeType, so a
    /// mismatched pair loads without error.
    /// </summary>
    public string TransChangeParam
    {
        get
        {
            return _TransChangeParam;
        }
        set
        {
            _TransChangeParam = value;
        }
    }

    /// <summary>
    /// 攻击行为类型 1:击退 2:击飞 3:压垮 4:晕眩连接击退 5:击退突刺
    /// </summary>
    private int _AttackBehaviorType;
    /// <summary>
    /// Column 5 as an int; the paired AttackBehaviorParam text at column 6 is read right after it.
    /// </summary>
    public int AttackBehaviorType
    {
        get
        {
            return _AttackBehaviorType;
        }
        set
        {
            _AttackBehaviorType = value;
        }
    }

    /// <summary>
    /// 攻击行为依赖参数字符串 抽象为string类型 只有在特殊需求下分割解析 比如 细到每一次的击飞 1-20 之间随机值
    /// </summary>
    private string _AttackBehaviorParam;
    /// <summary>
    /// Column 6, stored unsplit; this class never breaks it into values.
    /// </summary>
    public string AttackBehaviorParam
    {
        get
        {
            return _AttackBehaviorParam;
        }
        set
        {
            _AttackBehaviorParam = value;
        }
    }

    /// <summary>
    /// 直接造成伤害  根据万分比计算
    /// </summary>
    private int _DamageValue;
    /// <summary>
    /// Column 7 as an int. int.Parse rejects a decimal cell such as "1.5" with FormatException, so
    /// fractional values cannot be given here.
    /// </summary>
    public int DamageValue
    {
        get
        {
            return _DamageValue;
        }
        set
        {
            _DamageValue = value;
        }
    }

    /// <summary>
    /// 技能效果作用对象类型 1:攻击者 2:攻击者的目标 3:所有攻击者和受击者
    /// </summary>
    private int _EffectTargetType;
    /// <summary>
    /// Column 8; any integer loads, as nothing here limits the value to a set of known codes.
    /// </summary>
    public int EffectTargetType
    {
        get
        {
            return _EffectTargetType;
        }
        set
        {
            _EffectTargetType = value;
        }
    }

    /// <summary>
    /// 破坏韧性  造成0目标的韧性破坏
    /// </summary>
    private int _BreakEndureValue;
    /// <summary>
    /// Column 9; a negative cell such as "-10" parses to -10, since int.Parse allows a leading
    /// sign.
    /// </summary>
    public int BreakEndureValue
    {
        get
        {
            return _BreakEndureValue;
        }
        set
        {
            _BreakEndureValue = value;
        }
    }

    /// <summary>
    /// 受击特效 每帧动画
    /// </summary>
    private string _HitEffect;
    public string HitEffect
    {
        get
        {
            return _HitEffect;
        }
        set
        {
            _HitEffect = value;
        }
    }

    /// <summary>
    /// 受击特效Z轴旋转角 按自身正方向顺时针旋转
    /// </summary>
    private int _HitEffectZEulerAngle;
    /// <summary>
    /// Column 11 as an int, so an angle like "45.5" fails to parse; an empty cell keeps the
    /// previous value.
    /// </summary>
    public int HitEffectZEulerAngle
    {
        get
        {
            return _HitEffectZEulerAngle;
        }
        set
        {
            _HitEffectZEulerAngle = value;
        }
    }

    /// <summary>
    /// 特效缩放
    /// </summary>
    private float _HitEffectScale;
    /// <summary>
    /// Column 12; the field is 0f, not 1f, when the cell is empty on a new object.
    /// </summary>
    public float HitEffectScale
    {
        get
        {
            return _HitEffectScale;
        }
        set
        {
            _HitEffectScale = value;
        }
    }

    /// <summary>
    ///  特效生成位置参数  控制受击特效的生成位置垂直偏移攻击方法该参数中攻击者的高度 
    /// </summary>
    private float _HitEffectPosParam;
    /// <summary>
    /// Column 13, parsed like column 12, so "1.25" becomes 1.25f.
    /// </summary>
    public float HitEffectPosParam
    {
        get
        {
            return _HitEffectPosParam;
        }
        set
        {
            _HitEffectPosParam = value;
        }
    }

    /// <summary>
    /// 挨打音效
    /// </summary>
    private string _HitSound;
    public string HitSound
    {
        get
        {
            return _HitSound;
        }
        set
        {
            _HitSound = value;
        }
    }

    /// <summary>
    /// 筛序类型 0:任意 1:只匹配英雄  2:匹配所有单位 3:匹配特制单位 4:匹配全体成员
    /// </summary>
    private int _SiftType;
    /// <summary>
    /// Column 15. SiftTypePVP in column 16 is read separately, and an empty column 16 does not fall
    /// back to the SiftType value.
    /// </summary>
    public int SiftType
    {
        get
        {
            return _SiftType;
        }
        set
        {
            _SiftType = value;
        }
    }

    /// <summary>
    /// 多人模式下筛序类型 0:任意 1:只匹配英雄  2:匹配所有单位 3:匹配特制单位 4:匹配全体成员
    /// </summary>
    private int _SiftTypePVP;
    public int SiftTypePVP
    {
        get
        {
            return _SiftTypePVP;
        }
        set
        {
            _SiftTypePVP = value;
        }
    }

    /// <summary>
    /// 攻击者冲击等级 1:小外力 2:中外力 3:大外力(会破坏对方韧性)
    /// </summary>
    private int _AttackerHitLevel;
    /// <summary>
    /// Column 17; DefendBeHitLevel follows at column 18 and is parsed independently.
    /// </summary>
    public int AttackerHitLevel
    {
        get
        {
            return _AttackerHitLevel;
        }
        set
        {
            _AttackerHitLevel = value;
        }
    }

    /// <summary>
    /// 防守者受击等级 1:无身体感触 2:有感触 3:剧烈感触 4:自身韧性是否被破
    /// </summary>
    private int _DefendBeHitLevel;
    public int DefendBeHitLevel
    {
        get
        {
            return _DefendBeHitLevel;
        }
        set
        {
            _DefendBeHitLevel = value;
        }
    }

    /// <summary>
    /// 受击行为类型 0:无变化 1:击退 2:击飞 3:压垮 4:晕眩 5:站立 6:自定义特殊效果行为 7:软硬手染色 8:倒退旋转飞翔
    /// </summary>
    private int _HitBehaviorType;
    /// <summary>
    /// Column 19 as an int; nothing in this class ties it to the HitFly or HitBack columns that
    /// follow.
    /// </summary>
    public int HitBehaviorType
    {
        get
        {
            return _HitBehaviorType;
        }
        set
        {
            _HitBehaviorType = value;
        }
    }

    /// <summary>
    /// 受击初始化高度 三个值分别代表  击飞高度|染色速度系数|最大染色值  6染色行为
    /// </summary>
    private string _HitFlyInitHeight;
    /// <summary>
    /// Column 20. Assigning a new string here does not touch the parsed HitFlyInitHeightArr, so
    /// follow it with ResetCacheParam.
    /// </summary>
    public string HitFlyInitHeight
    {
        get
        {
            return _HitFlyInitHeight;
        }
        set
        {
            _HitFlyInitHeight = value;
        }
    }

    /// <summary>
    /// X方向参数 代表速度
    /// </summary>
    private float _HitFlyParamX;
    /// <summary>
    /// Column 21, a single float, while its Y counterpart HitFlyParamY is a '|'-separated text
    /// column with its own cached array.
    /// </summary>
    public float HitFlyParamX
    {
        get
        {
            return _HitFlyParamX;
        }
        set
        {
            _HitFlyParamX = value;
        }
    }

    /// <summary>
    /// Y方向参数 结合击飞时间实现类似于抛物线的曲线形状 不同的击飞时间参数不同 3个参数 1:减速度 2:最大限速 3:加速时长 6染色行为
    /// </summary>
    private string _HitFlyParamY;
    /// <summary>
    /// Column 22, the source text of HitFlyParamYArr; like HitFlyInitHeight, it needs
    /// ResetCacheParam after a change.
    /// </summary>
    public string HitFlyParamY
    {
        get
        {
            return _HitFlyParamY;
        }
        set
        {
            _HitFlyParamY = value;
        }
    }

    /// <summary>
    /// 击飞重力加速度挡位 3.3  -5.3   -8.3   -10.3
    /// </summary>
    private float _HitFlyParamGravity;
    /// <summary>
    /// Column 23, parsed as a float, so a negative cell such as "-5.3" reads as -5.3f.
    /// </summary>
    public float HitFlyParamGravity
    {
        get
        {
            return _HitFlyParamGravity;
        }
        set
        {
            _HitFlyParamGravity = value;
        }
    }

    /// <summary>
    /// 最大飞行偏移限制类型 0:无限制 1:向攻击者方向 2:向背离攻击者方向 3:起始位置的固定偏移值  6染色行为
    /// </summary>
    private FlyMaxOffsetType _HitFlyMaxOffsetType;
    /// <summary>
    /// Column 24, converted with Convert2EnumType only when the cell is non-empty. An empty cell
    /// keeps the enum's current value, which is its default on a new object.
    /// </summary>
    public FlyMaxOffsetType HitFlyMaxOffsetType
    {
        get
        {
            return _HitFlyMaxOffsetType;
        }
        set
        {
            _HitFlyMaxOffsetType = value;
        }
    }

    /// <summary>
    /// 最大飞行X偏移值
    /// </summary>
    private float _HitFlyMaxOffsetX;
    /// <summary>
    /// Column 25 as a float; it is loaded whatever HitFlyMaxOffsetType holds.
    /// </summary>
    public float HitFlyMaxOffsetX
    {
        get
        {
            return _HitFlyMaxOffsetX;
        }
        set
        {
            _HitFlyMaxOffsetX = value;
        }
    }

    /// <summary>
    /// 击飞时间
    /// </summary>
    private float _HitFlyDelayTime;
    public float HitFlyDelayTime
    {
        get
        {
            return _HitFlyDelayTime;
        }
        set
        {
            _HitFlyDelayTime = value;
        }
    }

    /// <summary>
    /// 击飞上升间隔值挡位 临时判定定值 3 ,2 , 1
    /// </summary>
    private int _HitFlyFloatingValue;
    /// <summary>
    /// Column 27 is an int despite the surrounding float columns, so "2.5" throws FormatException.
    /// </summary>
    public int HitFlyFloatingValue
    {
        get
        {
            return _HitFlyFloatingValue;
        }
        set
        {
            _HitFlyFloatingValue = value;
        }
    }

    /// <summary>
    /// 地板受击技能Id 技能表 6染色行为
    /// </summary>
    private int _FloorAttackSkillID;
    /// <summary>
    /// Column 28; it is 0 when the cell is empty on a new object, and this class does not look the
    /// ID up.
    /// </summary>
    public int FloorAttackSkillID
    {
        get
        {
            return _FloorAttackSkillID;
        }
        set
        {
            _FloorAttackSkillID = value;
        }
    }

    /// <summary>
    /// 屏幕边界受击技能Id 技能表 6染色行为
    /// </summary>
    private int _ScreenEdgeSkillID;
    /// <summary>
    /// Column 29, another skill ID stored as a plain int like FloorAttackSkillID.
    /// </summary>
    public int ScreenEdgeSkillID
    {
        get
        {
            return _ScreenEdgeSkillID;
        }
        set
        {
            _ScreenEdgeSkillID = value;
        }
    }

    /// <summary>
    /// 受击滑动X偏移值 击退距离 0.1-0.3
    /// </summary>
    private float _HitBackOffset;
    /// <summary>
    /// Column 30. The HitBack group is not contiguous, since HitBackMaxOffset sits at column 36
    /// after HitToCharacterBack and the two Buff ints.
    /// </summary>
    public float HitBackOffset
    {
        get
        {
            return _HitBackOffset;
        }
        set
        {
            _HitBackOffset = value;
        }
    }

    /// <summary>
    /// 受击滑动后站立时长 击退后保持站立时间
    /// </summary>
    private float _HitBackStandTime;
    public float HitBackStandTime
    {
        get
        {
            return _HitBackStandTime;
        }
        set
        {
            _HitBackStandTime = value;
        }
    }

    /// <summary>
    /// 受击滑动时长 击退时长  0.1 - 0.5
    /// </summary>
    private float _HitBackTime;
    /// <summary>
    /// Column 32; together with HitBackStandTime at column 31, these are plain floats with no range
    /// check on load.
    /// </summary>
    public float HitBackTime
    {
        get
        {
            return _HitBackTime;
        }
        set
        {
            _HitBackTime = value;
        }
    }

    /// <summary>
    /// 受击滑动是否会关系被击者 击退是否有碰撞
    /// </summary>
    private bool _HitToCharacterBack;
    /// <summary>
    /// Column 33, parsed with bool.Parse like column 2, so only True or False in any letter case is
    /// accepted.
    /// </summary>
    public bool HitToCharacterBack
    {
        get
        {
            return _HitToCharacterBack;
        }
        set
        {
            _HitToCharacterBack = value;
        }
    }

    /// <summary>
    /// 受击挂载Buff类型1 眩晕时衍生的Buff
    /// </summary>
    private int _BuffType1;
    /// <summary>
    /// Column 34; its text parameters are kept separately in BuffParam1 at column 37.
    /// </summary>
    public int BuffType1
    {
        get
        {
            return _BuffType1;
        }
        set
        {
            _BuffType1 = value;
        }
    }

    /// <summary>
    /// Buff作用效果类型
    /// </summary>
    private int _BuffEffectType1;
    /// <summary>
    /// Column 35, read right after BuffType1 and before HitBackMaxOffset.
    /// </summary>
    public int BuffEffectType1
    {
        get
        {
            return _BuffEffectType1;
        }
        set
        {
            _BuffEffectType1 = value;
        }
    }

    /// <summary>
    /// 受击滑动最大偏移值  击退最大偏移值
    /// </summary>
    private float _HitBackMaxOffset;
    public float HitBackMaxOffset
    {
        get
        {
            return _HitBackMaxOffset;
        }
        set
        {
            _HitBackMaxOffset = value;
        }
    }

    /// <summary>
    /// 受击眩晕目标的Buff信息字符串
    /// </summary>
    private string _BuffParam1;
    /// <summary>
    /// Column 37, kept as raw text even when empty.
    /// </summary>
    public string BuffParam1
    {
        get
        {
            return _BuffParam1;
        }
        set
        {
            _BuffParam1 = value;
        }
    }

    /// <summary>
    /// 受击震动类型 0:不震动 1:抖一次  2:抖两次
    /// </summary>
    private int _CameraShakeType;
    /// <summary>
    /// Column 38 as an int. Unlike HitFlyInitHeight and HitFlyParamY, CameraShakeParam at column 39
    /// has no array getter, so it reaches callers only as text.
    /// </summary>
    public int CameraShakeType
    {
        get
        {
            return _CameraShakeType;
        }
        set
        {
            _CameraShakeType = value;
        }
    }

    /// <summary>
    /// 受击震动依赖参数 格式 频率|抖动时长  抖两下是 频率1|时长1|频率2|时长2
    /// </summary>
    private string _CameraShakeParam;
    public string CameraShakeParam
    {
        get
        {
            return _CameraShakeParam;
        }
        set
        {
            _CameraShakeParam = value;
        }
    }

    /// <summary>
    /// 受击震动是否只限击中震动
    /// </summary>
    private bool _CameraShakeOnlyHit;
    /// <summary>
    /// Column 40, the third bool column, follows the same bool.Parse rules.
    /// </summary>
    public bool CameraShakeOnlyHit
    {
        get
        {
            return _CameraShakeOnlyHit;
        }
        set
        {
            _CameraShakeOnlyHit = value;
        }
    }

    /// <summary>
    /// 攻击震动等级 暂定 1:小 2:中 3:大   默认3:大
    /// </summary>
    private int _ShakeLevel;
    /// <summary>
    /// Column 41; an empty cell gives 0 on a new object, because no default value is set in this
    /// class.
    /// </summary>
    public int ShakeLevel
    {
        get
        {
            return _ShakeLevel;
        }
        set
        {
            _ShakeLevel = value;
        }
    }

    /// <summary>
    /// 攻击行为Z轴深度偏移值
    /// </summary>
    private int _AttackBehaviorDepth;
    /// <summary>
    /// Column 42, an int; a cell like "0.5" throws FormatException.
    /// </summary>
    public int AttackBehaviorDepth
    {
        get
        {
            return _AttackBehaviorDepth;
        }
        set
        {
            _AttackBehaviorDepth = value;
        }
    }

    /// <summary>
    /// 破坏韧性受攻击者方向  0攻击方向 2背离攻击方向
    /// </summary>
    private int _BreakDirection;
    /// <summary>
    /// Column 43 as an int, with no check on which values are allowed.
    /// </summary>
    public int BreakDirection
    {
        get
        {
            return _BreakDirection;
        }
        set
        {
            _BreakDirection = value;
        }
    }

    /// <summary>
    /// 受击射速  毫秒 越一下反应 计算模式 UL_FixedDataManager.SkillCompData.BreakRate / 1000 * (UL_FixedDataManager.SkillConstData.BreakMax - 单位现在的韧性值) = 等待时间
    /// </summary>
    private float _BreakRate;
    /// <summary>
    /// Column 44; a value such as "250" reads as 250f, and no unit conversion is applied in this
    /// class.
    /// </summary>
    public float BreakRate
    {
        get
        {
            return _BreakRate;
        }
        set
        {
            _BreakRate = value;
        }
    }

    /// <summary>
    /// 打断受击时震动等级
    /// </summary>
    private int _BreakShakeLevel;
    /// <summary>
    /// Column 45; ShakeLevel at column 41 and this field are separate ints, and neither falls back
    /// to the other.
    /// </summary>
    public int BreakShakeLevel
    {
        get
        {
            return _BreakShakeLevel;
        }
        set
        {
            _BreakShakeLevel = value;
        }
    }

    /// <summary>
    /// 触感值
    /// </summary>
    private float _HitFeeling;
    public float HitFeeling
    {
        get
        {
            return _HitFeeling;
        }
        set
        {
            _HitFeeling = value;
        }
    }

    /// <summary>
    /// 触发时间，可重复触发
    /// </summary>
    private string _TriggerEvent;
    /// <summary>
    /// Column 47 and PreFx at column 48 are the last two text columns; both are copied as they are
    /// and may be empty.
    /// </summary>
    public string TriggerEvent
    {
        get
        {
            return _TriggerEvent;
        }
        set
        {
            _TriggerEvent = value;
        }
    }

    /// <summary>
    /// 前置特效，挨打前显示，最先挨打特效显示
    /// </summary>
    private string _PreFx;
    public string PreFx
    {
        get
        {
            return _PreFx;
        }
        set
        {
            _PreFx = value;
        }
    }

    /// <summary>
    /// 固定伤害值 直接改变血量 值为0时不做改变
    /// </summary>
    private int _FixDamage;
    /// <summary>
    /// Column 49; an empty cell leaves 0 on a new object.
    /// </summary>
    public int FixDamage
    {
        get
        {
            return _FixDamage;
        }
        set
        {
            _FixDamage = value;
        }
    }

    /// <summary>
    /// 停帧时长  0 时长为0的时候不做处理
    /// </summary>
    private float _HitStopTime;
    /// <summary>
    /// Column 50 as a float; a cell of "0" and an empty cell both give 0f on a new object.
    /// </summary>
    public float HitStopTime
    {
        get
        {
            return _HitStopTime;
        }
        set
        {
            _HitStopTime = value;
        }
    }

    /// <summary>
    /// 加速时间，不做匹配
    /// </summary>
    private float _HitAccelerateTime;
    /// <summary>
    /// Column 51 is the last one Init reads, so every row needs at least 52 cells even if this
    /// value is left empty.
    /// </summary>
    public float HitAccelerateTime
    {
        get
        {
            return _HitAccelerateTime;
        }
        set
        {
            _HitAccelerateTime = value;
        }
    }



    /// <summary>
    /// Reads cells 0 to 51 in order. A row with fewer than 52 cells throws
    /// IndexOutOfRangeException, and a cell that fails to parse throws FormatException; either way,
    /// the fields assigned before that point keep their new values. Extra cells are ignored. Typed
    /// columns keep their current value when empty, while text columns are overwritten even with an
    /// empty string. Init does not clear the two array caches, so reusing an object for another row
    /// needs ResetCacheParam before the arrays are read again.
    /// </summary>
    public SkillCompData Init(string _param)
    {
        string[] _list = _param.Split(',');
        if (!string.IsNullOrEmpty(_list[0]))
        {
            _Id = int.Parse(_list[0]);
        }
        _Name = _list[1];
        if (!string.IsNullOrEmpty(_list[2]))
        {
            // bool.Parse accepts only True or False in any letter case, with surrounding
            // whitespace; columns 33 and 40 follow the same rule.
            _TriggerAtStart = bool.Parse(_list[2]);
        }
        if (!string.IsNullOrEmpty(_list[3]))
        {
            _TransChangeType = int.Parse(_list[3]);
        }
        _TransChangeParam = _list[4];
        if (!string.IsNullOrEmpty(_list[5]))
        {
            _AttackBehaviorType = int.Parse(_list[5]);
        }
        _AttackBehaviorParam = _list[6];
        if (!string.IsNullOrEmpty(_list[7]))
        {
            _DamageValue = int.Parse(_list[7]);
        }
        if (!string.IsNullOrEmpty(_list[8]))
        {
            _EffectTargetType = int.Parse(_list[8]);
        }
        if (!string.IsNullOrEmpty(_list[9]))
        {
            _BreakEndureValue = int.Parse(_list[9]);
        }
        _HitEffect = _list[10];
        if (!string.IsNullOrEmpty(_list[11]))
        {
            // int.Parse uses the current culture; commas can never reach it, since the row was
            // already split on ','.
            _HitEffectZEulerAngle = int.Parse(_list[11]);
        }
        if (!string.IsNullOrEmpty(_list[12]))
        {
            // float.Parse is given the invariant culture, so a cell like "0.5" reads the same
            // under a culture whose decimal separator is ','. This applies to every float column.
            _HitEffectScale = float.Parse(_list[12], CultureInfo.InvariantCulture);
        }
        if (!string.IsNullOrEmpty(_list[13]))
        {
            _HitEffectPosParam = float.Parse(_list[13], CultureInfo.InvariantCulture);
        }
        _HitSound = _list[14];
        if (!string.IsNullOrEmpty(_list[15]))
        {
            _SiftType = int.Parse(_list[15]);
        }
        if (!string.IsNullOrEmpty(_list[16]))
        {
            _SiftTypePVP = int.Parse(_list[16]);
        }
        if (!string.IsNullOrEmpty(_list[17]))
        {
            _AttackerHitLevel = int.Parse(_list[17]);
        }
        if (!string.IsNullOrEmpty(_list[18]))
        {
            _DefendBeHitLevel = int.Parse(_list[18]);
        }
        if (!string.IsNullOrEmpty(_list[19]))
        {
            _HitBehaviorType = int.Parse(_list[19]);
        }
        // Only the text is replaced; an array already cached from the previous text stays in place
        // until ResetCacheParam.
        _HitFlyInitHeight = _list[20];
        if (!string.IsNullOrEmpty(_list[21]))
        {
            _HitFlyParamX = float.Parse(_list[21], CultureInfo.InvariantCulture);
        }
        _HitFlyParamY = _list[22];
        if (!string.IsNullOrEmpty(_list[23]))
        {
            _HitFlyParamGravity = float.Parse(_list[23], CultureInfo.InvariantCulture);
        }
        if (!string.IsNullOrEmpty(_list[24]))
        {
            _HitFlyMaxOffsetType = _list[24].Convert2EnumType<FlyMaxOffsetType>();
        }
        if (!string.IsNullOrEmpty(_list[25]))
        {
            _HitFlyMaxOffsetX = float.Parse(_list[25], CultureInfo.InvariantCulture);
        }
        if (!string.IsNullOrEmpty(_list[26]))
        {
            _HitFlyDelayTime = float.Parse(_list[26], CultureInfo.InvariantCulture);
        }
        if (!string.IsNullOrEmpty(_list[27]))
        {
            _HitFlyFloatingValue = int.Parse(_list[27]);
        }
        if (!string.IsNullOrEmpty(_list[28]))
        {
            _FloorAttackSkillID = int.Parse(_list[28]);
        }
        if (!string.IsNullOrEmpty(_list[29]))
        {
            _ScreenEdgeSkillID = int.Parse(_list[29]);
        }
        if (!string.IsNullOrEmpty(_list[30]))
        {
            _HitBackOffset = float.Parse(_list[30], CultureInfo.InvariantCulture);
        }
        if (!string.IsNullOrEmpty(_list[31]))
        {
            _HitBackStandTime = float.Parse(_list[31], CultureInfo.InvariantCulture);
        }
        if (!string.IsNullOrEmpty(_list[32]))
        {
            _HitBackTime = float.Parse(_list[32], CultureInfo.InvariantCulture);
        }
        if (!string.IsNullOrEmpty(_list[33]))
        {
            _HitToCharacterBack = bool.Parse(_list[33]);
        }
        if (!string.IsNullOrEmpty(_list[34]))
        {
            _BuffType1 = int.Parse(_list[34]);
        }
        if (!string.IsNullOrEmpty(_list[35]))
        {
            _BuffEffectType1 = int.Parse(_list[35]);
        }
        if (!string.IsNullOrEmpty(_list[36]))
        {
            _HitBackMaxOffset = float.Parse(_list[36], CultureInfo.InvariantCulture);
        }
        // A text cell between two numeric ones; a comma inside the intended value would shift
        // every later column by one.
        _BuffParam1 = _list[37];
        if (!string.IsNullOrEmpty(_list[38]))
        {
            _CameraShakeType = int.Parse(_list[38]);
        }
        _CameraShakeParam = _list[39];
        if (!string.IsNullOrEmpty(_list[40]))
        {
            _CameraShakeOnlyHit = bool.Parse(_list[40]);
        }
        if (!string.IsNullOrEmpty(_list[41]))
        {
            _ShakeLevel = int.Parse(_list[41]);
        }
        if (!string.IsNullOrEmpty(_list[42]))
        {
            _AttackBehaviorDepth = int.Parse(_list[42]);
        }
        if (!string.IsNullOrEmpty(_list[43]))
        {
            _BreakDirection = int.Parse(_list[43]);
        }
        if (!string.IsNullOrEmpty(_list[44]))
        {
            _BreakRate = float.Parse(_list[44], CultureInfo.InvariantCulture);
        }
        if (!string.IsNullOrEmpty(_list[45]))
        {
            _BreakShakeLevel = int.Parse(_list[45]);
        }
        if (!string.IsNullOrEmpty(_list[46]))
        {
            _HitFeeling = float.Parse(_list[46], CultureInfo.InvariantCulture);
        }
        _TriggerEvent = _list[47];
        _PreFx = _list[48];
        if (!string.IsNullOrEmpty(_list[49]))
        {
            _FixDamage = int.Parse(_list[49]);
        }
        if (!string.IsNullOrEmpty(_list[50]))
        {
            _HitStopTime = float.Parse(_list[50], CultureInfo.InvariantCulture);
        }
        if (!string.IsNullOrEmpty(_list[51]))
        {
            _HitAccelerateTime = float.Parse(_list[51], CultureInfo.InvariantCulture);
        }
        // Returning the same instance lets a caller create and fill an object in one expression,
        // as in new SkillCompData().Init(row).
        return this;
    }
    #region override

    /// <summary>
    /// Writes the columns in exactly the order Init reads them, so a row round-trips as long as no
    /// string field contains ','. Floats are formatted with the current culture but Init parses
    /// them with the invariant culture, so a round trip needs a culture that writes a dot.
    /// </summary>
    public override string ToString()
    {
        // Booleans print as True or False, which bool.Parse in Init reads back, and
        // HitFlyMaxOffsetType prints through the enum's ToString.
        return Id + "," + Name + "," + TriggerAtStart + "," + TransChangeType + "," + TransChangeParam + "," + AttackBehaviorType + "," + AttackBehaviorParam + "," + DamageValue + "," + EffectTargetType + "," + BreakEndureValue + "," + HitEffect + "," + HitEffectZEulerAngle + "," + HitEffectScale + "," + HitEffectPosParam + "," + HitSound + "," + SiftType + "," + SiftTypePVP + "," + AttackerHitLevel + "," + DefendBeHitLevel + "," + HitBehaviorType + "," + HitFlyInitHeight + "," + HitFlyParamX + "," + HitFlyParamY + "," + HitFlyParamGravity + "," + HitFlyMaxOffsetType + "," + HitFlyMaxOffsetX + "," + HitFlyDelayTime + "," + HitFlyFloatingValue + "," + FloorAttackSkillID + "," + ScreenEdgeSkillID + "," + HitBackOffset + "," + HitBackStandTime + "," + HitBackTime + "," + HitToCharacterBack + "," + BuffType1 + "," + BuffEffectType1 + "," + HitBackMaxOffset + "," + BuffParam1 + "," + CameraShakeType + "," + CameraShakeParam + "," + CameraShakeOnlyHit + "," + ShakeLevel + "," + AttackBehaviorDepth + "," + BreakDirection + "," + BreakRate + "," + BreakShakeLevel + "," + HitFeeling + "," + TriggerEvent + "," + PreFx + "," + FixDamage + "," + HitStopTime + "," + HitAccelerateTime;
    }

    public string GetString()
    {
        // Tab-separated version of ToString in the same order; Init cannot read it because it
        // splits on ','.
        return Id + "\t" + Name + "\t" + TriggerAtStart + "\t" + TransChangeType + "\t" + TransChangeParam + "\t" + AttackBehaviorType + "\t" + AttackBehaviorParam + "\t" + DamageValue + "\t" + EffectTargetType + "\t" + BreakEndureValue + "\t" + HitEffect + "\t" + HitEffectZEulerAngle + "\t" + HitEffectScale + "\t" + HitEffectPosParam + "\t" + HitSound + "\t" + SiftType + "\t" + SiftTypePVP + "\t" + AttackerHitLevel + "\t" + DefendBeHitLevel + "\t" + HitBehaviorType + "\t" + HitFlyInitHeight + "\t" + HitFlyParamX + "\t" + HitFlyParamY + "\t" + HitFlyParamGravity + "\t" + HitFlyMaxOffsetType + "\t" + HitFlyMaxOffsetX + "\t" + HitFlyDelayTime + "\t" + HitFlyFloatingValue + "\t" + FloorAttackSkillID + "\t" + ScreenEdgeSkillID + "\t" + HitBackOffset + "\t" + HitBackStandTime + "\t" + HitBackTime + "\t" + HitToCharacterBack + "\t" + BuffType1 + "\t" + BuffEffectType1 + "\t" + HitBackMaxOffset + "\t" + BuffParam1 + "\t" + CameraShakeType + "\t" + CameraShakeParam + "\t" + CameraShakeOnlyHit + "\t" + ShakeLevel + "\t" + AttackBehaviorDepth + "\t" + BreakDirection + "\t" + BreakRate + "\t" + BreakShakeLevel + "\t" + HitFeeling + "\t" + TriggerEvent + "\t" + PreFx + "\t" + FixDamage + "\t" + HitStopTime + "\t" + HitAccelerateTime;
    }
    #endregion
}
