/*
 * Holds one character or NPC spawn entry, filled from a single comma-separated config row and
 * written back out in comma, tab and editor forms. Init reads 46 cells by fixed position, and
 * ToString and GetString write the same fields in the same order, so the three must stay aligned
 * when a column is added or moved. Several string fields keep their raw text and are parsed lazily
 * into cached lists or arrays on first access. Spawn positions are recomputed only when the spawn
 * center changes. Clone copies the object shallowly but gives the copy its own spawn-position
 * list.
 */
using UnityEngine;
using System.Collections.Generic;
using PG;
using System.Globalization;
/// <summary>
/// 角色、NPC生成数据
/// </summary>

[System.Serializable]
public class CharacterSpawnerData : IClassInit<CharacterSpawnerData>, System.ICloneable
{
    #region // 属性
    private int _Id;
    public int Id
    {
        get { return _Id; }
        set { _Id = value; }
    }

    private int _SceneCharacterId;
    public int SceneCharacterId
    {
        get { return _SceneCharacterId; }
        set { _SceneCharacterId = value; }
    }

    /// <summary>
    /// Raw ';'-separated numbers; RangeScreenOffsetArr parses them on first access and caches the
    /// result.
    /// </summary>
    private string _RangeScreenOffset;
    public string RangeScreenOffset
    {
        get { return _RangeScreenOffset; }
        set { _RangeScreenOffset = value; }
    }

    /// <summary>
    /// Parsed with InvariantCulture in Init, so the config must write it with a dot decimal
    /// separator, e.g. "1.5".
    /// </summary>
    private float _SpawnEnemyDistance;
    public float SpawnEnemyDistance
    {
        get { return _SpawnEnemyDistance; }
        set { _SpawnEnemyDistance = value; }
    }

    private int _Number;
    public int Number
    {
        get { return _Number; }
        set { _Number = value; }
    }

    /// <summary>
    /// Raw spawn layout: '|'-separated entries, each either the word Random or an offset pair split
    /// on ';'. GetSpawnPosLst turns these entries into positions.
    /// </summary>
    private string _PositionOffsets;
    public string PositionOffsets
    {
        get { return _PositionOffsets; }
        set { _PositionOffsets = value; }
    }

    /// <summary>
    /// Raw '|'-separated delay text, parsed once into AppearDelayLst.
    /// </summary>
    private string _AppearDelays;
    public string AppearDelays
    {
        get { return _AppearDelays; }
        set { _AppearDelays = value; }
    }

    private bool _IsCaveRushBoss;
    public bool IsCaveRushBoss
    {
        get { return _IsCaveRushBoss; }
        set { _IsCaveRushBoss = value; }
    }

    private bool _IsBoss;
    public bool IsBoss
    {
        get { return _IsBoss; }
        set { _IsBoss = value; }
    }

    private int _HealthBarCount;
    public int HealthBarCount
    {
        get { return _HealthBarCount; }
        set { _HealthBarCount = value; }
    }

    private bool _JoinWaveControl;
    public bool JoinWaveControl
    {
        get { return _JoinWaveControl; }
        set { _JoinWaveControl = value; }
    }

    private string _DieDrop;
    public string DieDrop
    {
        get { return _DieDrop; }
        set { _DieDrop = value; }
    }

    private string _HitDrop;
    public string HitDrop
    {
        get { return _HitDrop; }
        set { _HitDrop = value; }
    }

    private float _AttackFactor;
    public float AttackFactor
    {
        get { return _AttackFactor; }
        set { _AttackFactor = value; }
    }

    private float _DefenceFactor;
    public float DefenceFactor
    {
        get { return _DefenceFactor; }
        set { _DefenceFactor = value; }
    }

    private float _HealthFactor;
    public float HealthFactor
    {
        get { return _HealthFactor; }
        set { _HealthFactor = value; }
    }

    private AttackValueType _AttackValueType;
    public AttackValueType AttackValueType
    {
        get { return _AttackValueType; }
        set { _AttackValueType = value; }
    }

    private int _TransDoorIndex;
    public int TransDoorIndex
    {
        get { return _TransDoorIndex; }
        set { _TransDoorIndex = value; }
    }

    private int _JumpNextIndex;
    public int JumpNextIndex
    {
        get { return _JumpNextIndex; }
        set { _JumpNextIndex = value; }
    }

    private string _Talk1;
    public string Talk1
    {
        get { return _Talk1; }
        set { _Talk1 = value; }
    }

    private int _HaveBaTiBroker;
    public int HaveBaTiBroker
    {
        get { return _HaveBaTiBroker; }
        set { _HaveBaTiBroker = value; }
    }

    private BuffType _BuffType1;//buff类型1
    public BuffType BuffType1
    {
        get { return _BuffType1; }
        set { _BuffType1 = value; }
    }

    private string _BuffParam1;//buff参数1
    public string BuffParam1
    {
        get { return _BuffParam1; }
        set { _BuffParam1 = value; }
    }

    private BuffType _BuffType2;//buff类型2
    public BuffType BuffType2
    {
        get { return _BuffType2; }
        set { _BuffType2 = value; }
    }

    private string _BuffParam2;//buff参数2
    public string BuffParam2
    {
        get { return _BuffParam2; }
        set { _BuffParam2 = value; }
    }
    
    private int _AppearPlotId;
    public int AppearPlotId
    {
        get { return _AppearPlotId; }
        set { _AppearPlotId = value; }
    }
    
    private int _Appear2PlotId;
    public int Appear2PlotId
    {
        get { return _Appear2PlotId; }
        set { _Appear2PlotId = value; }
    }
    
    /// <summary>
    /// 角色出生Pos.y等于主角Pos.y
    /// </summary>
    private int _PosYToMainRole;
    /// <summary>
    /// Read as a flag. GetSpawnPosLst applies it only when it is non-zero and a main role exists;
    /// zero leaves the spawn center's y in use.
    /// </summary>
    public int PosYToMainRole
    {
        get { return _PosYToMainRole; }
        set { _PosYToMainRole = value; }
    }
    
    /// <summary>
    /// 角色出生Position偏移值以主角为基点的偏移值
    /// </summary>
    private int _PosOffsetsByMainRole;
    /// <summary>
    /// Also a non-zero flag in GetSpawnPosLst that needs a main role to take effect. When both
    /// flags are set, this one decides both coordinates.
    /// </summary>
    public int PosOffsetsByMainRole
    {
        get { return _PosOffsetsByMainRole; }
        set { _PosOffsetsByMainRole = value; }
    }
    
    /// <summary>
    /// 所有召唤死亡后载召唤一次
    /// </summary>
    private int _AllDieAtDie;
    public int AllDieAtDie
    {
        get { return _AllDieAtDie; }
        set { _AllDieAtDie = value; }
    }
    
    /// <summary>
    /// 重复出现
    /// </summary>
    private int _RepeatAppear;
    public int RepeatAppear
    {
        get { return _RepeatAppear; }
        set { _RepeatAppear = value; }
    }
    
    /// <summary>
    /// 被动技能类型
    /// </summary>
    private PassiveSkillType _PassiveSkillType;
    public PassiveSkillType PassiveSkillType
    {
        get { return _PassiveSkillType; }
        set { _PassiveSkillType = value; }
    }
    
    /// <summary>
    /// 被动技能参数1
    /// </summary>
    private string _PassiveSkillParam;
    public string PassiveSkillParam
    {
        get { return _PassiveSkillParam; }
        set { _PassiveSkillParam = value; }
    }
    
    /// <summary>
    /// 被动技能类型2
    /// </summary>
    private PassiveSkillType _PassiveSkillType2;
    public PassiveSkillType PassiveSkillType2
    {
        get { return _PassiveSkillType2; }
        set { _PassiveSkillType2 = value; }
    }
    
    /// <summary>
    /// 被动技能参数2
    /// </summary>
    private string _PassiveSkillParam2;
    public string PassiveSkillParam2
    {
        get { return _PassiveSkillParam2; }
        set { _PassiveSkillParam2 = value; }
    }
    
    private string _AppearAnimName;
    public string AppearAnimName
    {
        get { return _AppearAnimName; }
        set { _AppearAnimName = value; }
    }
    
    /// <summary>
    /// 暴击爆率累积值
    /// </summary>
    private int _CritBasePriorityAttr;
    public int CritBasePriorityAttr
    {
        get { return _CritBasePriorityAttr; }
        set { _CritBasePriorityAttr = value; }
    }
    
    /// <summary>
    /// 暴击爆率
    /// </summary>
    private int _CritBaseRateAttr;
    public int CritBaseRateAttr
    {
        get { return _CritBaseRateAttr; }
        set { _CritBaseRateAttr = value; }
    }
    
    /// <summary>
    /// 暴击几率减免
    /// </summary>
    private int _BaseCritResAttr;
    public int BaseCritResAttr
    {
        get { return _BaseCritResAttr; }
        set { _BaseCritResAttr = value; }
    }
    
    /// <summary>
    /// 暴击伤害减免
    /// </summary>
    private int _CritDmgCutAttr;
    public int CritDmgCutAttr
    {
        get { return _CritDmgCutAttr; }
        set { _CritDmgCutAttr = value; }
    }
    
    /// <summary>
    /// 格挡优先级
    /// </summary>
    private int _BlockBasePriorityAttr;
    public int BlockBasePriorityAttr
    {
        get { return _BlockBasePriorityAttr; }
        set { _BlockBasePriorityAttr = value; }
    }
    
    /// <summary>
    /// 格挡几率
    /// </summary>
    private int _BlockBaseRateAttr;
    public int BlockBaseRateAttr
    {
        get { return _BlockBaseRateAttr; }
        set { _BlockBaseRateAttr = value; }
    }
    
    /// <summary>
    /// 反击
    /// </summary>
    private int _CounterAttr;
    public int CounterAttr
    {
        get { return _CounterAttr; }
        set { _CounterAttr = value; }
    }
    
    /// <summary>
    /// 增加伤害倍率
    /// </summary>
    private float _DmgAdd_RateAttr;
    public float DmgAdd_RateAttr
    {
        get { return _DmgAdd_RateAttr; }
        set { _DmgAdd_RateAttr = value; }
    }
    
    /// <summary>
    /// 减少伤害倍率
    /// </summary>
    private float _DmgCut_RateAttr;
    public float DmgCut_RateAttr
    {
        get { return _DmgCut_RateAttr; }
        set { _DmgCut_RateAttr = value; }
    }
    
    /// <summary>
    /// 是否需要显示空气墙
    /// </summary>
    private bool _NeedShowAirWall;
    public bool NeedShowAirWall
    {
        get { return _NeedShowAirWall; }
        set { _NeedShowAirWall = value; }
    }
    #endregion // 属性


    #region // 数据接口

    /// <summary>
    /// Assigns fields by position, so the row needs at least 46 cells (indices 0 to 45) or indexing
    /// throws; extra cells are ignored. Numeric, bool and enum cells are parsed only when
    /// non-empty, so an empty cell leaves the field at its current value (the type default on a new
    /// instance). String fields take the cell as it is, including empty text. Returns this same
    /// instance.
    /// </summary>
    public CharacterSpawnerData Init(string _param)
    {
        // The split is a plain comma split with no quoting, so a comma inside any cell shifts
        // every later field by one. List-valued string fields must therefore use '|' and ';'
        // internally.
        string[] _propertys = _param.Split(',');

        // int.Parse throws on text such as "1.0" instead of skipping the field.
        if (!string.IsNullOrEmpty(_propertys[0])) _Id = int.Parse(_propertys[0]);
        if (!string.IsNullOrEmpty(_propertys[1])) _SceneCharacterId = int.Parse(_propertys[1]);
        _RangeScreenOffset = _propertys[2];
        if (!string.IsNullOrEmpty(_propertys[3])) _SpawnEnemyDistance = float.Parse(_propertys[3], CultureInfo.InvariantCulture);
        if (!string.IsNullOrEmpty(_propertys[4])) _Number = int.Parse(_propertys[4]);
        _PositionOffsets = _propertys[5];
        _AppearDelays = _propertys[6];
        // bool.Parse accepts "True" or "false" in any letter case but throws on "1" or "0", so
        // boolean cells must be spelled out.
        if (!string.IsNullOrEmpty(_propertys[7])) _IsCaveRushBoss = bool.Parse(_propertys[7]);
        if (!string.IsNullOrEmpty(_propertys[8])) _IsBoss = bool.Parse(_propertys[8]);
        if (!string.IsNullOrEmpty(_propertys[9])) _HealthBarCount = int.Parse(_propertys[9]);
        if (!string.IsNullOrEmpty(_propertys[10])) _JoinWaveControl = bool.Parse(_propertys[10]);
        _DieDrop = _propertys[11];
        _HitDrop = _propertys[12];
        if (!string.IsNullOrEmpty(_propertys[13])) _AttackFactor = float.Parse(_propertys[13], CultureInfo.InvariantCulture);
        if (!string.IsNullOrEmpty(_propertys[14])) _DefenceFactor = float.Parse(_propertys[14], CultureInfo.InvariantCulture);
        if (!string.IsNullOrEmpty(_propertys[15])) _HealthFactor = float.Parse(_propertys[15], CultureInfo.InvariantCulture);
        // Enum cells go through Ex.Convert2EnumType. ToString writes enums back by name, while
        // ToEditorString writes them as integers.
        if (!string.IsNullOrEmpty(_propertys[16])) _AttackValueType = Ex.Convert2EnumType<AttackValueType>(_propertys[16]);
        if (!string.IsNullOrEmpty(_propertys[17])) _TransDoorIndex = int.Parse(_propertys[17]);
        if (!string.IsNullOrEmpty(_propertys[18])) _JumpNextIndex = int.Parse(_propertys[18]);
        _Talk1 = _propertys[19];
        if (!string.IsNullOrEmpty(_propertys[20])) _HaveBaTiBroker = int.Parse(_propertys[20]);
        if (!string.IsNullOrEmpty(_propertys[21])) _BuffType1 = Ex.Convert2EnumType<BuffType>(_propertys[21]);
        // Buff and passive-skill parameters stay raw strings; Init does no further parsing of
        // them.
        _BuffParam1 = _propertys[22];
        if (!string.IsNullOrEmpty(_propertys[23])) _BuffType2 = Ex.Convert2EnumType<BuffType>(_propertys[23]);
        _BuffParam2 = _propertys[24];
        if (!string.IsNullOrEmpty(_propertys[25])) _AppearPlotId = int.Parse(_propertys[25]);
        if (!string.IsNullOrEmpty(_propertys[26])) _Appear2PlotId = int.Parse(_propertys[26]);
        if (!string.IsNullOrEmpty(_propertys[27])) _PosYToMainRole = int.Parse(_propertys[27]);
        if (!string.IsNullOrEmpty(_propertys[28])) _PosOffsetsByMainRole = int.Parse(_propertys[28]);
        if (!string.IsNullOrEmpty(_propertys[29])) _AllDieAtDie = int.Parse(_propertys[29]);
        if (!string.IsNullOrEmpty(_propertys[30])) _RepeatAppear = int.Parse(_propertys[30]);
        if (!string.IsNullOrEmpty(_propertys[31])) _PassiveSkillType = Ex.Convert2EnumType<PassiveSkillType>(_propertys[31]);
        _PassiveSkillParam = _propertys[32];
        if (!string.IsNullOrEmpty(_propertys[33])) _PassiveSkillType2 = Ex.Convert2EnumType<PassiveSkillType>(_propertys[33]);
        _PassiveSkillParam2 = _propertys[34];
        _AppearAnimName = _propertys[35];
        if (!string.IsNullOrEmpty(_propertys[36])) _CritBasePriorityAttr = int.Parse(_propertys[36]);
        if (!string.IsNullOrEmpty(_propertys[37])) _CritBaseRateAttr = int.Parse(_propertys[37]);
        if (!string.IsNullOrEmpty(_propertys[38])) _BaseCritResAttr = int.Parse(_propertys[38]);
        if (!string.IsNullOrEmpty(_propertys[39])) _CritDmgCutAttr = int.Parse(_propertys[39]);
        if (!string.IsNullOrEmpty(_propertys[40])) _BlockBasePriorityAttr = int.Parse(_propertys[40]);
        if (!string.IsNullOrEmpty(_propertys[41])) _BlockBaseRateAttr = int.Parse(_propertys[41]);
        if (!string.IsNullOrEmpty(_propertys[42])) _CounterAttr = int.Parse(_propertys[42]);
        if (!string.IsNullOrEmpty(_propertys[43])) _DmgAdd_RateAttr = float.Parse(_propertys[43], CultureInfo.InvariantCulture);
        if (!string.IsNullOrEmpty(_propertys[44])) _DmgCut_RateAttr = float.Parse(_propertys[44], CultureInfo.InvariantCulture);
        if (!string.IsNullOrEmpty(_propertys[45])) _NeedShowAirWall = bool.Parse(_propertys[45]);

        return this;
    }

    /// <summary>
    /// Joins the same 46 fields with commas in Init's column order. Enums appear by name and bools
    /// as True or False, which bool.Parse reads back.
    /// </summary>
    public override string ToString()
    {
        return Id + "," + SceneCharacterId + "," + RangeScreenOffset + "," + SpawnEnemyDistance + "," + Number + "," + PositionOffsets + "," + AppearDelays + "," + IsCaveRushBoss + "," + IsBoss + "," + HealthBarCount + "," + JoinWaveControl + "," + DieDrop + "," + HitDrop + "," + AttackFactor + "," + DefenceFactor + "," + HealthFactor + "," + AttackValueType + "," + TransDoorIndex + "," + JumpNextIndex + "," + Talk1 + "," + HaveBaTiBroker + "," + BuffType1 + "," + BuffParam1 + "," + BuffType2 + "," + BuffParam2 + "," + AppearPlotId + "," + Appear2PlotId + "," + PosYToMainRole + "," + PosOffsetsByMainRole + "," + AllDieAtDie + "," + RepeatAppear + "," + PassiveSkillType + "," + PassiveSkillParam + "," + PassiveSkillType2 + "," + PassiveSkillParam2 + "," + AppearAnimName + "," + CritBasePriorityAttr
            + "," + CritBaseRateAttr + "," + BaseCritResAttr + "," + CritDmgCutAttr + "," + BlockBasePriorityAttr + "," + BlockBaseRateAttr + "," + CounterAttr + "," + DmgAdd_RateAttr + "," + DmgCut_RateAttr + "," + NeedShowAirWall;
    }
    /// <summary>
    /// Same 46 fields in the same order as ToString, separated by tabs, so a string field that
    /// contains commas stays in one column.
    /// </summary>
    public string GetString()
    {
        return Id + "\t" + SceneCharacterId + "\t" + RangeScreenOffset + "\t" + SpawnEnemyDistance + "\t" + Number + "\t" + PositionOffsets + "\t" + AppearDelays + "\t" + IsCaveRushBoss + "\t" + IsBoss + "\t" + HealthBarCount + "\t" + JoinWaveControl + "\t" + DieDrop + "\t" + HitDrop + "\t" + AttackFactor + "\t" + DefenceFactor + "\t" + HealthFactor + "\t" + AttackValueType + "\t" + TransDoorIndex + "\t" + JumpNextIndex + "\t" + Talk1 + "\t" + HaveBaTiBroker + "\t" + BuffType1 + "\t" + BuffParam1 + "\t" + BuffType2 + "\t" + BuffParam2 + "\t" + AppearPlotId + "\t" + Appear2PlotId + "\t" + PosYToMainRole + "\t" + PosOffsetsByMainRole + "\t" + AllDieAtDie + "\t" + RepeatAppear + "\t" + PassiveSkillType + "\t" + PassiveSkillParam + "\t" + PassiveSkillType2 + "\t" + PassiveSkillParam2 + "\t" + AppearAnimName + "\t" + CritBasePriorityAttr + "\t" + CritBaseRateAttr + "\t" + BaseCritResAttr + "\t" + CritDmgCutAttr + "\t" + BlockBasePriorityAttr + "\t" + BlockBaseRateAttr + "\t" + CounterAttr + "\t" + DmgAdd_RateAttr + "\t" + DmgCut_RateAttr + "\t" + NeedShowAirWall;
    }

    #endregion // 数据接口

    #region // Clone

    /// <summary>
    /// Explicit ICloneable implementation that forwards to the typed Clone, so callers holding an
    /// ICloneable get the same partly shallow copy.
    /// </summary>
    System.Object System.ICloneable.Clone()
    {
        return this.Clone();
    }

    /// <summary>
    /// MemberwiseClone is shallow, so the clone shares appearDelayLst and
    /// rangeScreenOffsetArr with the source. spawnPoss is copied into a new list, so a
    /// GetSpawnPosLst call on either one refills only its own list.
    /// </summary>
    public CharacterSpawnerData Clone()
    {
        CharacterSpawnerData _clone = (CharacterSpawnerData)this.MemberwiseClone();
        _clone.spawnPoss = new List<Vector2>(spawnPoss);
        return _clone;
    }

    #endregion

    #region // 扩展

    /// <summary>
    /// Cache for AppearDelayLst that stays null until first read. Only null triggers parsing, so
    /// changing AppearDelays afterwards does not refresh the list.
    /// </summary>
    protected List<float> appearDelayLst = null;
    public List<float> AppearDelayLst
    {
        get
        {
            // Parsed from AppearDelays by Util.GetFloatLstFromString with '|' as separator. The
            // same list instance is returned on every read, so a caller that modifies it changes
            // it for later readers.
            if (appearDelayLst == null)
                appearDelayLst = Util.GetFloatLstFromString(AppearDelays, '|');
            return appearDelayLst;
        }
    }

    /// <summary>
    /// Output list of GetSpawnPosLst, cleared and refilled in place. A list returned earlier
    /// therefore changes when the method runs again with a new center.
    /// </summary>
    protected List<Vector2> spawnPoss = new List<Vector2>();
    /// <summary>
    /// Center of the last fill. The initial (-999, -999) only has to differ from the first center
    /// passed in, so that the first call computes positions.
    /// </summary>
    protected Vector2 cachedSpawnCenter = new Vector2(-999, -999);
    /// <summary>
    /// Returns one position per '|'-separated entry of PositionOffsets. A repeat call with an equal
    /// center returns the previous list unchanged; Unity's Vector2 == compares approximately. In
    /// that case "Random" entries are not re-rolled, and later moves of the main role are not
    /// picked up until the center changes.
    /// </summary>
    public List<Vector2> GetSpawnPosLst(Vector2 _spawnCenter)
    {
        if (cachedSpawnCenter == _spawnCenter)
        {
            return spawnPoss;
        }
        cachedSpawnCenter = _spawnCenter;

        // Cleared first so that positions from the previous center do not remain.
        spawnPoss.Clear();

        string[] _positionOffsets = Util.GetStringArrayFromString(PositionOffsets, '|');
        for (int i = 0; i < _positionOffsets.Length; i++)
        {
            Vector2 _pos = Vector2.zero;
            // The literal entry "Random" ignores the center and the main role and picks a point
            // inside SceneManager.Instance.MoveRange, using Random.Range on each axis.
            if (_positionOffsets[i].Equals("Random"))
            {
                _pos = new Vector2(Random.Range(SceneManager.Instance.MoveRange.xMin, SceneManager.Instance.MoveRange.xMax), Random.Range(SceneManager.Instance.MoveRange.yMin, SceneManager.Instance.MoveRange.yMax));
            }
            else
            {
                // Any other entry is split on ';' and read as an x offset at [0] and a y offset at
                // [1], so each entry needs at least two numbers or indexing throws.
                float[] _motifySpawnCharacterPos = Util.GetFloatArrayFromString(_positionOffsets[i], ';');
                // A non-zero PosYToMainRole with a main role present replaces the center's y with
                // the role's PlanePosY, keeping x relative to the center. Example: an entry parsed
                // to {2, 1}, center (10, 5) and role PlanePosY 4 give (12, 5) instead of (12, 6).
                if (this.PosYToMainRole != 0 && CharacterManager.Instance.Role != null)//修改角色出生Pos.y等于主角Pos.y
                {
                    _pos = new Vector2(_motifySpawnCharacterPos[0] + _spawnCenter.x, _motifySpawnCharacterPos[1] + CharacterManager.Instance.Role.PlanePosY);
                }
                else
                {
                    _pos = new Vector2(_motifySpawnCharacterPos[0] + _spawnCenter.x, _motifySpawnCharacterPos[1] + _spawnCenter.y);
                }
                // 若需要修改角色出生PosOffsets，则以角色当前位置为基点加上偏移值
                if (CharacterManager.Instance.Role != null && this.PosOffsetsByMainRole != 0)
                {
                    // Runs after the branch above, so a non-zero PosOffsetsByMainRole overrides
                    // both coordinates and wins over PosYToMainRole. With the same entry and a
                    // role at 3D x 30 and PlanePosY 4, the result is (32, 5).
                    _pos.x = CharacterManager.Instance.Role.GetPosition3D().x + _motifySpawnCharacterPos[0];
                    _pos.y = CharacterManager.Instance.Role.PlanePosY + _motifySpawnCharacterPos[1];
                }
            }
            // Positions keep the order of the entries in PositionOffsets.
            spawnPoss.Add(_pos);
        }

        return spawnPoss;
    }

    /// <summary>
    /// Cache for RangeScreenOffsetArr. It is filled once from RangeScreenOffset split on ';' and
    /// not refreshed if that string changes later.
    /// </summary>
    protected float[] rangeScreenOffsetArr = null;
    public float[] RangeScreenOffsetArr
    {
        get
        {
            if (rangeScreenOffsetArr == null) rangeScreenOffsetArr = Util.GetFloatArrayFromString(RangeScreenOffset, ';');
            return rangeScreenOffsetArr;
        }
    }

    /// <summary>
    /// Writes the first 36 columns, Id through AppearAnimName, comma-separated in Init's order,
    /// with every enum cast to its integer value. The critical-hit, block, counter, damage-rate and
    /// air-wall columns are not included.
    /// </summary>
    public string ToEditorString()
    {
        return Id + "," + SceneCharacterId + "," + RangeScreenOffset + "," + SpawnEnemyDistance + "," + Number + "," + PositionOffsets + "," + AppearDelays + "," + IsCaveRushBoss + "," + IsBoss + "," + HealthBarCount + "," + JoinWaveControl + "," + DieDrop + "," + HitDrop + "," + AttackFactor + "," + DefenceFactor + "," + HealthFactor + "," + (int)AttackValueType + "," + TransDoorIndex + "," + JumpNextIndex + "," + Talk1 + "," + HaveBaTiBroker + "," + (int)BuffType1 + "," + BuffParam1 + "," + (int)BuffType2 + "," + BuffParam2 + "," + AppearPlotId + "," + Appear2PlotId + "," + PosYToMainRole + "," + PosOffsetsByMainRole + "," + AllDieAtDie + "," + RepeatAppear + "," + (int)PassiveSkillType + "," + PassiveSkillParam + "," + (int)PassiveSkillType2 + "," + PassiveSkillParam2 + "," + AppearAnimName;
    }

    #endregion // 扩展
}
