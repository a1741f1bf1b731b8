/*
 * Keeps one character's skill tables and runs the life of the skill it is casting. Init loads,
 * once, the skill ids listed in the character's skin data into per-group SkillData lists,
 * per-skill move tables, button behaviors and component controllers. TriggerSkill sets the current
 * skill and may defer an ultimate behind its performance UI; TriggerSkillCallback then starts
 * animation, energy, cooldown and components, and EndSkill tears that state down and may call the
 * stored end callback. Update must run every frame to tick component controllers, the
 * normal-attack link timers and the two movement modes started by SkillMove and SkillMove2. A
 * catch section parents caught characters to the catcher and later releases them into a hit-fly
 * behavior.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Broadcast;
using PG;

public class SkillController
{
    #region 变量
    /// <summary>
    /// Owning character, set by Init; nearly every method reads it, so anything beyond pure table
    /// lookups needs Init to have run first.
    /// </summary>
    private CharacterBase _character;
    /// <summary>
    /// Skill data per group, filled by AddSkillData. A skill id lands in at most one group because
    /// AddSkillData skips ids already present in _skillMoveTime, and lookups below scan the groups
    /// in dictionary enumeration order.
    /// </summary>
    private Dictionary<SkillDataType, List<SkillData>> _skillDatas = new Dictionary<SkillDataType, List<SkillData>>();
    //技能移动距离
    private Dictionary<int, float[]> _skillMoveDistances = new Dictionary<int, float[]>();
    //执行技能移动时长
    private Dictionary<int, float[]> _skillMoveTime = new Dictionary<int, float[]>();

    private SkillData _curSkillData = null;
    /// <summary>
    /// Id of the current or last cast skill. EndSkill clears only CurSkillData, so link and
    /// normal-attack checks that read this id still see the last skill after it ends.
    /// </summary>
    private int _curSkillId;
    //技能按钮行为ID
    private Dictionary<int, SkillBtnBehaviorBase> _skillBtnBehaviors;

    /// <summary>
    /// Event position within the current skill; TriggerSkill resets it to 0.
    /// </summary>
    private int _curSkillEventIndex;
    
    //技能组件
    private Dictionary<int, List<SkillCompController>> _skillCompCtrls = new Dictionary<int, List<SkillCompController>>();
    //技能等级
    private Dictionary<int, List<int>> _skillAttackerBeHitLevelDic = new Dictionary<int, List<int>>();
    private Dictionary<int, List<int>> _skillDefendBeHitLevelDic = new Dictionary<int, List<int>>();
    //技能组件ID和数量
    public Dictionary<int, Dictionary<int, int>> EventSkillCompCounts = new Dictionary<int, Dictionary<int, int>>();
    /// <summary>
    /// Number of component controllers created per skill id: AddSkillData seeds 0 and AddSkillComp
    /// adds one per nonzero component id. EventSkillCompCounts above maps skill id to component id
    /// to configured count.
    /// </summary>
    public Dictionary<int, int> CompCounts = new Dictionary<int, int>();

    /// <summary>
    /// Guards InitData so tables are built once per controller; later Init calls keep the tables
    /// built from the first character's skin data.
    /// </summary>
    private bool _initData;

    //技能受击终止移动标识符为真时，失能CurrentMoving2_
    private bool m_EndMove2WhenSkillHit;
    //技能命中状态。仅true时才置m_EndMove2WhenSkillHit为真
    private bool m_CheckSkillHit;

    //上一个技能要断开连招所需要的时间
    private float _normalEndLinkTiming;
    /// <summary>
    /// End callback from the latest TriggerSkill; EndSkill calls it only when invoked with eventEnd
    /// true, and clears it before calling.
    /// </summary>
    private Callback _endSkillCallback;

    /// <summary>
    /// Set by EndLink for normal attacks; while true, Update advances _normalEndLinkTiming toward
    /// the 0.75 second break.
    /// </summary>
    public bool NormalEndLink;
    /// <summary>
    /// Pending move notice: Update broadcasts ROLE_NORMAL_SKILL_MOVE once 0.1 seconds after
    /// EndLink, then clears this flag.
    /// </summary>
    public bool NormalCanNotMove;

    /// <summary>
    /// Scratch counter and result for GetSkillIdByIndex and GetSkillIdByIndexIncludeNormal; both
    /// reset them on every call.
    /// </summary>
    private int _foreIndex;
    private int _tempSkillId;

    //技能静态移动
    private bool _skillMove;
    /// <summary>
    /// Constant-speed move: speed in units per second, elapsed time and allowed duration, all set
    /// by SkillMove from the per-skill tables.
    /// </summary>
    private float _skillMoveSpeed;
    private float _skillMoveTiming;
    private float _skillMovingTime;

    //飘逸移动
    private bool _isSkillMoving2;
    /// <summary>
    /// From the first SkillMove2 field; when true the move starts from the velocity of the move
    /// still running, or from 0 if none is running.
    /// </summary>
    private bool _isInheritVelocity2;
    private float _initialVelocity2;  // 初速度
    private float _acceleratedVelocity2;   // 加速度
    private float _movingDuration2;     // 移动时间
    private float _movingTimeCount2;    // 计时
    /// <summary>
    /// Velocity carried between frames, so each frame adds acceleration times its own step time.
    /// </summary>
    private float _lastMovingVelocity2;  //上一帧速度
    private float _curMovingVelocity2;   // 当前帧速度
    /// <summary>
    /// Only x is nonzero, so SkillMove2 moves along the x axis, with the sign taken from
    /// GetOffsetRootSymbol.
    /// </summary>
    private Vector3 _defaultMoveDirFactor2 = new Vector3(1, 0, 0);      //方向系数（用于加速）
    // 每帧位移计算需要的真实时间，用于处理飘逸移动过程加速过程一帧中最后因为不足一帧造成的移动距离长了
    private float _realMovingTimeEveryFrame;    

    /// <summary>
    /// True while the ultimate-skill performance is pending; it blocks UltralSkillEffect(false)
    /// until TriggerSkillCallback clears it.
    /// </summary>
    private bool _ultralSkillUI;

    /// <summary>
    /// Animation index for which HandleWuGong does not switch to the stand animation.
    /// </summary>
    private const int WUGONG_SKILL_ANIM_INDEX = 20;

    //当前的指令技能类型
    private SkillDataType _curNormalSkillDataType;
    //当前的大招技能类型
    private SkillDataType _curBigSkillDataType;

    //捕捉角色配置
    private Vector4 _catchRandomRange = new Vector4(-0.1f, 0.1f, -0.1f, 0.1f);
    //触发前，被捕捉角色列表
    private List<CharacterBase> _triggerCatchCharList;
    //final，被捕捉角色列表
    private List<CharacterBase> _finallyCatchCharList;
    //捕捉者
    private CharacterBase _catcher;

    #endregion 变量

    public SkillController()
    {

    }

    public CharacterBase Character
    {
        get { return _character; }
    }

    public Dictionary<SkillDataType, List<SkillData>> SkillDatas
    {
        get { return _skillDatas; }
    }

    public Dictionary<int, float[]> SkillMoveDistances
    {
        get { return _skillMoveDistances; }
    }

    public Dictionary<int, float[]> SkillMoveTime
    {
        get { return _skillMoveTime; }
    }

    public SkillData CurSkillData
    {
        get { return _curSkillData; }
        set { _curSkillData = value; }
    }

    /// <summary>
    /// Live table, not a copy; TriggerSkillCallback reads it through the character's SkillCtrl.
    /// </summary>
    public Dictionary<int, List<SkillCompController>> SkillCompCtrls
    {
        get { return _skillCompCtrls; }
    }

    //当前技能
    public int CurSkillId
    {
        get { return _curSkillId; }
        set { _curSkillId = value; }
    }

    /// <summary>
    /// Values may be null for stored skills whose CDType is neither 0 nor 1, since AddSkillData
    /// stores null for those.
    /// </summary>
    public Dictionary<int, SkillBtnBehaviorBase> SkillBtnBehaviors
    {
        get { return _skillBtnBehaviors; }
    }

    public int CurSkillEventIndex
    {
        get { return _curSkillEventIndex; }
        set { _curSkillEventIndex = value; }
    }

	/// <summary>
	/// 初始化技能相关数据（技能类型及组件配置）
	/// </summary>      
    private void InitData()
    {
        if (_initData)
        {
            return; // 已经初始化
        }

        _ultralSkillUI = false;
        
        // Collects id lists per group from skin data strings split on ';', skipping null or empty
        // strings so absent groups get no key. Example: NormalSkill1 "101;102;103" gives
        // NormalSkillGroup1 → [101, 102, 103].
        Dictionary<SkillDataType, List<int>> skillIDs = new Dictionary<SkillDataType, List<int>>();
        // A fresh group table; the move tables, behaviors and component tables are cleared or
        // replaced below so all of them stay in step.
        _skillDatas = new Dictionary<SkillDataType, List<SkillData>>();
        // 普通攻击组1
        if (_character.SkinData.NormalSkill1 != null && _character.SkinData.NormalSkill1.Length > 0)
        {
            skillIDs.Add(SkillDataType.NormalSkillGroup1, KGFUtility.ToDynList<int>(Util.GetIntArrayFromString(_character.SkinData.NormalSkill1, ';')));
        }
        // 普通攻击组2
        if (_character.SkinData.NormalSkill2 != null && _character.SkinData.NormalSkill2.Length > 0)
        {
            skillIDs.Add(SkillDataType.NormalSkillGroup2, KGFUtility.ToDynList<int>(Util.GetIntArrayFromString(_character.SkinData.NormalSkill2, ';')));
        }
        // 固定技能
        if (_character.SkinData.FixedSkills != null && _character.SkinData.FixedSkills.Length > 0)
        {
            skillIDs.Add(SkillDataType.FixedSkill, KGFUtility.ToDynList<int>(Util.GetIntArrayFromString(_character.SkinData.FixedSkills, ';')));
        }
        // 武功技能
        if (_character.SkinData.WuGongSkills != null && _character.SkinData.WuGongSkills.Length > 0)
        {
            skillIDs.Add(SkillDataType.WuGongSkill, KGFUtility.ToDynList<int>(Util.GetIntArrayFromString(_character.SkinData.WuGongSkills, ';')));
        }
        // 大招组1
        if (_character.SkinData.Skill1s != null && _character.SkinData.Skill1s.Length > 0)
        {
            skillIDs.Add(SkillDataType.BigSkillGroup1, KGFUtility.ToDynList<int>(Util.GetIntArrayFromString(_character.SkinData.Skill1s, ';')));
        }
        // 大招组2
        if (_character.SkinData.Skill2s != null && _character.SkinData.Skill2s.Length > 0)
        {
            skillIDs.Add(SkillDataType.BigSkillGroup2, KGFUtility.ToDynList<int>(Util.GetIntArrayFromString(_character.SkinData.Skill2s, ';')));
        }
        //隐藏技能
        if (_character.SkinData.HiddenSkills != null && _character.SkinData.HiddenSkills.Length > 0)
        {
            skillIDs.Add(SkillDataType.HiddenSkill, KGFUtility.ToDynList<int>(Util.GetIntArrayFromString(_character.SkinData.HiddenSkills, ';')));
        }

        //连招技能
        List<int> linkSkillIDs = new List<int>();
        SkillData skillData = null;
        // Gathers each listed skill's LinkSkill id, dropping 0 and duplicates, so a follow-up
        // shared by several skills is loaded once in the LinkSkill group.
        foreach (KeyValuePair<SkillDataType, List<int>> pair in skillIDs)
        {
            List<int> skillIDList = pair.Value;
            int skillIDLen = skillIDList.Count;
            for (int iLoop = 0; iLoop < skillIDLen; iLoop++)
            {
                // Precondition: every listed id resolves in DataManager.SkillData, as LinkSkill is
                // read from the result directly.
                skillData = DataManager.SkillData.GetObject(skillIDList[iLoop]);
                
                int linkSkillID = skillData.LinkSkill;
                if (linkSkillID != 0 && !linkSkillIDs.Contains(linkSkillID))
                {
                    //加入连招技能表
                    linkSkillIDs.Add(linkSkillID);
                }
            }
        }

        // LinkSkill gets a key only when at least one link id was found.
        if (linkSkillIDs.Count > 0)
        {
            skillIDs.Add(SkillDataType.LinkSkill, linkSkillIDs);
        }

        // Both normal and big skills start on group 1; ChangeWponState toggles them later.
        _curNormalSkillDataType = SkillDataType.NormalSkillGroup1;
        _curBigSkillDataType = SkillDataType.BigSkillGroup1;

        _skillMoveDistances.Clear();
        _skillMoveTime.Clear();

        //技能按钮行为列表
        this._skillBtnBehaviors = new Dictionary<int, SkillBtnBehaviorBase>();

        _skillCompCtrls.Clear();
        _skillAttackerBeHitLevelDic.Clear();
        EventSkillCompCounts.Clear();
        CompCounts.Clear(); //组件数量

        // Stores each id through AddSkillData in the enumeration order of skillIDs; an id repeated
        // across groups stays in whichever group is stored first.
        foreach (KeyValuePair<SkillDataType, List<int>> pair in skillIDs)
        {
            for (int iLoop = 0; iLoop < pair.Value.Count; iLoop++)
            {
                this.AddSkillData(pair.Value[iLoop], pair.Key); //存储技能Data数据
            }
        }

        // Components are built only after every skill is stored, because AddSkillComp indexes the
        // per-skill tables AddSkillData creates. Up to four per skill, Comp1 to Comp4, with 0 ids
        // skipped, so list positions follow that order with the gaps closed.
        SkillData cloneSkilldata = null;
        foreach (KeyValuePair<SkillDataType, List<SkillData>> pair in this._skillDatas)
        {
            for (int iLoop = 0; iLoop < pair.Value.Count; iLoop++)
            {
                cloneSkilldata = pair.Value[iLoop];
                this.AddSkillComp(cloneSkilldata.Comp1, cloneSkilldata.Comp1Count, cloneSkilldata);
                this.AddSkillComp(cloneSkilldata.Comp2, cloneSkilldata.Comp2Count, cloneSkilldata);
                this.AddSkillComp(cloneSkilldata.Comp3, cloneSkilldata.Comp3Count, cloneSkilldata);
                this.AddSkillComp(cloneSkilldata.Comp4, cloneSkilldata.Comp4Count, cloneSkilldata);
            }
        }

        // Set last, so an exception part-way leaves the flag false and the next Init runs loading
        // again from scratch.
        _initData = true;
    }

    /// <summary>
    /// Creates and inits a component controller for skillData and records it in three tables. The
    /// skill must already be stored by AddSkillData, or the indexers throw KeyNotFoundException; a
    /// component id repeated within one skill makes Dictionary.Add throw ArgumentException.
    /// Example: Comp1 7 with count 2 and Comp2 0 give one controller, EventSkillCompCounts[id] =
    /// {7: 2} and CompCounts[id] = 1.
    /// </summary>
    public void AddSkillComp(int compID, int compCount, SkillData skillData)
    {
        if (compID == 0) return;

        SkillCompController skillCompCtrl = new SkillCompController();
        skillCompCtrl.Init(this, skillData, compID);
        _skillCompCtrls[skillData.Id].Add(skillCompCtrl);
        EventSkillCompCounts[skillData.Id].Add(compID, compCount);
        CompCounts[skillData.Id]++;
    }

    /// <summary>
    /// Binds the character, loads tables once, then resets the hit switches, the normal-attack link
    /// state and both movement modes, so a reused controller starts with no move in progress.
    /// </summary>
    public void Init(CharacterBase character)
    {
        _character = character;
        InitData();

        _InitSwitch();
        
        NormalEndLink = false;
        NormalCanNotMove = false;
        _normalEndLinkTiming = 0f;
        // 技能移动
        EndSkillMoving();
        // 技能飘逸移动
        EndSkillMove2();
    }

    /// <summary>
    /// 追加技能数据
    /// </summary>
    /// <param name="skillID"></param>
    public void AddSkillData(int skillID, SkillDataType skillDataType)
    {
        // Skips ids already loaded; _skillMoveTime serves as the membership check because every
        // stored skill gets an entry in it.
        if (_skillMoveTime.ContainsKey(skillID)){
            return;
        }
        // The group key is created before the data lookup, so a group can exist with an empty list
        // when its ids do not resolve; ContainNormalSkill and NormalSkillDatas check Count as well
        // as the key.
        if (!_skillDatas.ContainsKey(skillDataType))
        {
            _skillDatas.Add(skillDataType, new List<SkillData>());
        }
        
        SkillData skillData = DataManager.SkillData.GetObject(skillID);
        if (skillData == null)
        {
            return;
        }

        // Move distances and times are ';'-separated and parallel by index; SkillMove(index) reads
        // entry index of both. Example: distances "2;1.5" and times "0.3;0.2" give a 2-unit move
        // over 0.3 s for index 0.
        float[] dis = Util.GetFloatArrayFromString(skillData.SkillMoveDis.Trim(new[] { 'r', 'n' }), ';');
        float[] time = Util.GetFloatArrayFromString(skillData.SkillMoveTime.Trim(new[] { 'r', 'n' }), ';');

        _skillMoveDistances.Add(skillData.Id, dis);
        _skillMoveTime.Add(skillData.Id, time);
        _skillDatas[skillDataType].Add(skillData);

        SkillBtnBehaviorBase skillBtnBehavior = null;
        // CDType picks the button behavior: 0 a cooldown button, 1 an energy-charge button; any
        // other value stores null in _skillBtnBehaviors.
        if (skillData.CDType == 0)  //设置技能按钮为冷却行为
        {
            skillBtnBehavior = new SkillBtnBehaviorEasyCoolDown();
            //skillData传引用，存储数据
            skillBtnBehavior.Init(skillData, true);
        }
        else if (skillData.CDType == 1) //设置技能按钮为蓄力行为
        {
            skillBtnBehavior = new SkillBtnBehaviorReserveEnergy();
            skillBtnBehavior.Init(skillData, true);
        }

        _skillBtnBehaviors.Add(skillData.Id, skillBtnBehavior);
        // Component and hit-level tables are created once per skill id; the hit-level list comes
        // from BeHitLevel split on '|' and is read by SetBeHitLevelByIndex.
        if (!_skillCompCtrls.ContainsKey(skillData.Id))
        {
            _skillCompCtrls.Add(skillData.Id, new List<SkillCompController>());

            EventSkillCompCounts.Add(skillData.Id, new Dictionary<int, int>());

            CompCounts.Add(skillData.Id, 0);
            _skillAttackerBeHitLevelDic.Add(skillData.Id, Util.GetIntLstFromString(skillData.BeHitLevel, '|'));
        }
    }

    /// <summary>
    /// Arms hit detection for the current skill; while true, CheckOnAttack makes the next pass of
    /// _SkillMovingLogic2 end the SkillMove2 move. Init and EndSkill reset it to false.
    /// </summary>
    public bool CheckSkillHit
    {
        get { return this.m_CheckSkillHit; }
        set { this.m_CheckSkillHit = value; }
    }

    /// <summary>
    /// Run from Init: clears the arming flag and the per-skill stop-on-hit flag.
    /// </summary>
    private void _InitSwitch()
    {
        // 初始化管控开关
        this.m_CheckSkillHit = false;

        // 初始化会影响某些战斗理的处理的标志（随实际情况的发生可能会被修改）
        this._InitSwitchRefData();
    }

    // 单次技能过程生命周期中
    private void _InitSwitchRefData()
    {
        m_EndMove2WhenSkillHit = false;
    }

    /// <summary>
    /// Same reset as _InitSwitch, run by EndSkill so neither flag carries into the next skill.
    /// </summary>
    private void _ResetSwitchOnSkillEnd()
    {
        this.m_CheckSkillHit = false;

        this._InitSwitchRefData();
    }

    /// <summary>
    /// Only records the stop request; the move ends at the next Update. A request made before any
    /// SkillMove2 starts stays pending and stops that move on its first frame, unless EndSkill
    /// resets it first.
    /// </summary>
    public void CheckOnAttack()
    {
        if (this.CheckSkillHit)
        {
            m_EndMove2WhenSkillHit = true;
        }
    }

    /// <summary>
    /// 获取技能组件控制器
    /// </summary>
    /// <param name="which">所有技能组件中的序号</param>
    /// <returns></returns>
    public SkillCompController GetCompCtrlByIndex(int which)
    {
        // which is the position in the current skill's component list, in Comp1..Comp4 order with
        // zero ids left out; a missing skill or too large an index returns null. Example:
        // components 5, 0, 9 give index 0 → 5, index 1 → 9, index 2 → null.
        if (!_skillCompCtrls.ContainsKey(_curSkillId))
        {
            return null;
        }
        if (_skillCompCtrls[_curSkillId].Count <= which)
        {
            return null;
        }
        return _skillCompCtrls[_curSkillId][which];
    }

    /// <summary>
    /// Linear search of the skill's controllers by component id; returns the first match, or null
    /// when the skill or component is absent.
    /// </summary>
    public SkillCompController GetCompCtrlById(int skillId, int compId)
    {
        if (!_skillCompCtrls.ContainsKey(skillId))
        {
            return null;
        }
        foreach (var data in _skillCompCtrls[skillId])
        {
            if (data.Data.Id == compId)
            {
                return data;
            }
        }
        return null;
    }

    /// <summary>
    /// Per-frame driver; component timing, the link timers and both move modes only advance when
    /// this is called.
    /// </summary>
    public void Update()
    {
        // Ticks every skill's component controllers, not only the current skill's, so components
        // still running after a skill change keep updating.
        if (_skillCompCtrls != null && _skillCompCtrls.Count > 0)
        {
            foreach (var ctrls in _skillCompCtrls.Values)
            {
                for (int i = 0, iMax = ctrls.Count; i < iMax; i++)
                {
                    ctrls[i].Update();
                }
            }
        }
        // Link window after EndLink: the 0.75 second end is checked before the 0.1 second move
        // notice, and EndNormalSkillLink clears NormalCanNotMove. Example: one frame that jumps
        // _normalEndLinkTiming from 0 to 0.8 sends only ROLE_NORMAL_SKILL_END, never the move
        // notice.
        if (NormalEndLink)
        {
            _normalEndLinkTiming += Time.deltaTime;
            if (_normalEndLinkTiming >= 0.75f)
            {
                EndNormalSkillLink();
            }
            if (NormalCanNotMove && _normalEndLinkTiming >= 0.1f)
            {
                if (IsNormalSkill(_curSkillId))
                {
                    // Reads _curSkillId, which outlives EndSkill, so the notice depends on the
                    // last cast skill being a normal attack.
                    BroadcastMsg.Instance.Broadcast<int>(MSG_HUD.ROLE_NORMAL_SKILL_MOVE.ToString(), _character.OneCharacterData.UserId);
                }
                NormalCanNotMove = false;
            }
        }

        // Both move modes advance after the components, each doing nothing unless its own flag is
        // set.
        SkillMovingLogic();
        _SkillMovingLogic2();
    }

    /// <summary>
    /// 触发一个技能
    /// </summary>
    /// <param name="skillId"></param>
    public void TriggerSkill(int skillId, bool flipped = false, Callback endSkillCallback = null, float animNormalizedTime = 0f)
    {
        // Records the trigger frame, clears the event index and link state, and sets the current
        // skill. An id that does not resolve leaves CurSkillData null, and nothing after
        // OnTriggerSkill starts it.
        ProxySkill.Instance.SkillTriggerFrameCount = Time.frameCount;
        
        CurSkillEventIndex = 0;

        // Invoked later by EndSkill(true); a newer TriggerSkill replaces it, so only the latest
        // skill's callback can fire.
        _endSkillCallback = endSkillCallback;
        //设置当前技能配置数据
        _character.SkillCtrl.SetCurSkillData(skillId);

        NormalEndLink = false;
        NormalCanNotMove = false;
        _normalEndLinkTiming = 0f;

        //触发技能指令
        if(Character != null)
            Character.OnTriggerSkill(skillId);

        // Ultimates always get UltralSkillEffect(true) below, whichever branch starts them.
        if (CurSkillData != null && CurSkillData.IsUltralSkill)
        {
            //非武功技能才触发大招显示
            if (FightManager.Instance.CurFightMode != null && _character.CharacterType == CharacterType.Role)
            {
                // Short-circuits for WuGong skills, so UltralSkillUI is only asked for other
                // ultimates of a Role. When it returns true the performance plays and this
                // delegate starts the skill later; when false the else branch starts it at once.
                if (!CurSkillData.IsWuGong && FightManager.Instance.CurFightMode.UltralSkillUI(_character.CharacterData, delegate ()
                {
                    // Runs after the performance: lifts the invincibility set below, starts the
                    // skill, then ends BuffFixedBody on every character counted as an enemy of
                    // this one.
                    _character.Invincible = false;
                    TriggerSkillCallback(skillId, flipped, endSkillCallback, animNormalizedTime);

                    //大招英雄可破防
                    foreach (var pair in CharacterManager.Instance.AllCharacters)
                    {
                        if (pair.Value != null)
                        {
                            for (int i = 0; i < pair.Value.Count; i++)
                            {
                                if (Common.IncludeCharacterType(EffectTargetType.Enemy, _character.OneCharacterData.SceneCharacterData.CharacterType, pair.Value[i].OneCharacterData.SceneCharacterData.CharacterType))
                                {
                                    BuffBase buff = pair.Value[i].GetBuff(BuffType.BuffFixedBody);
                                    if (buff != null)
                                    {
                                        buff.End();
                                    }
                                }
                            }
                        }
                    }
                }))
                {
                    //ultralSkillUI = true，调用TriggerSkillCallback(...)在播放完表演后的回调中处理，这里不用处理
                    _ultralSkillUI = true;
                    // Until the delegate runs, this character is invincible and each enemy gets
                    // BuffFixedBody with this character as source; the delegate ends those buffs.
                    _character.Invincible = true;
                    //大招英雄可破防
                    foreach (var pair in CharacterManager.Instance.AllCharacters)
                    {
                        if (pair.Value != null)
                        {
                            for (int i = 0; i < pair.Value.Count; i++)
                            {
                                if (Common.IncludeCharacterType(EffectTargetType.Enemy, _character.OneCharacterData.SceneCharacterData.CharacterType, pair.Value[i].OneCharacterData.SceneCharacterData.CharacterType))
                                {
                                    BuffParamBase buffParam = BuffFactory.Instance.CreateBuffParam(BuffType.BuffFixedBody, "99999;0");
                                    pair.Value[i].AddBuff(BuffType.BuffFixedBody, buffParam, true, 2, _character);
                                }
                            }
                        }
                    }
                }
                else
                {
                    // UltralSkillUI declined, so the skill starts now without a performance.
                    TriggerSkillCallback(skillId, flipped, endSkillCallback, animNormalizedTime);
                }
            }
            else
            {
                // No fight mode, or not a Role: the ultimate starts immediately.
                TriggerSkillCallback(skillId, flipped, endSkillCallback, animNormalizedTime);
            }
            UltralSkillEffect(true, 0.2f);
        }
        else if (CurSkillData != null)
        {
            // Non-ultimate skills start at once; when CurSkillData is null neither branch runs.
            TriggerSkillCallback(skillId, flipped, endSkillCallback, animNormalizedTime);
        }
    }

    /// <summary>
    /// Returns the first group whose list Contains the object, or None for null or data in no
    /// group. Matching goes through List.Contains, so it depends on the SkillData instance or its
    /// Equals, not on the id.
    /// </summary>
    public SkillDataType GetSkillDataType(SkillData skillData)
    {
        if (skillData == null) return SkillDataType.None;
        foreach (var pair in SkillDatas)
        {
            if (pair.Value.Contains(skillData))
            {
                return pair.Key;
            }
        }
        return SkillDataType.None;
    }

    private void _SetCurSkillActionType(SkillData skillData)
    {
        if (skillData == null)
        {
            return;
        }
		
        // Normal groups give NormalAttack, big groups UltraSkill or SkillAttack by IsUltralSkill,
        // WuGong gives WuGong, and everything else, including None for data in no group, gives
        // SkillAttack.
        switch (GetSkillDataType(skillData))
        {
            case SkillDataType.NormalSkillGroup1:
            case SkillDataType.NormalSkillGroup2:
                _character.CurActionType = ActionType.NormalAttack;
                break;
            case SkillDataType.BigSkillGroup1:
            case SkillDataType.BigSkillGroup2:
                {
                    if (skillData.IsUltralSkill)
                    {
                        _character.CurActionType = ActionType.UltraSkill;
                    }
                    else
                    {
                        _character.CurActionType = ActionType.SkillAttack;
                    }
                }
                break;
            case SkillDataType.WuGongSkill:
                _character.CurActionType = ActionType.WuGong;
                break;
            default:
                _character.CurActionType = ActionType.SkillAttack;
                break;
        }
    }
	
    private void TriggerSkillCallback(int skillId, bool flipped = false, Callback endSkillCallback = null, float animNormalizedTime = 0f)
    {
        // Cleared first, so UltralSkillEffect no longer treats the performance as pending and
        // EndSkill can later revert the ultimate effect.
        _ultralSkillUI = false;
		// 禁止角色进行自由移动
        _character.MoveCtrl.ChangeMoveState(MoveState.NotMove, true);
        // Sets the current skill again by id, so a deferred start uses skillId whatever became
        // current meanwhile.
        _character.SkillCtrl.SetCurSkillData(skillId);
        _SetCurSkillActionType(CurSkillData);
        //设置为【用技能的浮空值】
        _character.CharacterUnit.ResetFloatingValue();
        //播放技能动作
        if (CurSkillData.Index != -1)
        {
            // Index -1 means the skill plays no animation.
            _character.AnimaCtrl.PlaySkillAnim(CurSkillData.Index, 0f, animNormalizedTime);
        }
        //处理触发时中断受击行为
        if (_character.CurHitBehavior != null && CurSkillData != null && CurSkillData.CanTriggerWhenHit)
        {
            // Skills that may trigger while hit first put the character back on its ground plane
            // (PlanePosY) and end the current hit behavior.
            Vector3 pos = _character.transform.position;
            _character.transform.position = new Vector3(pos.x, _character.PlanePosY, pos.z);
            _character.CurHitBehavior.End(false);
        }
        //蓄力技能扣蓄力值
        if (CurSkillData.CDType == 1)
        {
            // Energy-charge skills (CDType 1) spend all stored energy.
            _character.StatisticsCtrl.SetEnergePoint(0);
        }
        //1、2、3技能加怒气值
        if (CurSkillData.CDType != 1 && !IsNormalSkill(CurSkillData.Id))
        {
            // Other non-normal skills add GainEnergyPoint. Example: energy 30 and gain 10 give 40;
            // normal attacks add nothing.
            _character.StatisticsCtrl.SetEnergePoint(_character.StatisticsCtrl.CurEnerge + CurSkillData.GainEnergyPoint);
        }

        _character.SetCharacterFlipped(flipped);

        BroadcastMsg.Instance.Broadcast<CharacterBase>(MSG_HUD.STOP_CHANGE_SYNC_MOVE_POS.ToString(), this._character);

        // 触发技能扩展组件：
        if (_character.SkillCtrl.SkillCompCtrls.ContainsKey(skillId))
        {
            // Only components flagged TriggerAtStart are started here; the others are not
            // triggered by this method.
            foreach (var compCtrl in _character.SkillCtrl.SkillCompCtrls[skillId])
            {
                if (compCtrl.Data.TriggerAtStart)
                {
                    compCtrl.Trigger();
                }
            }
        }

        //延迟触发技能
        if (CurSkillData != null && !string.IsNullOrEmpty(CurSkillData.KeyReleaseParam))
        {
            // Skills with a key-release parameter register a SkillKeyRelease check; EndSkill
            // clears the check controller.
            _character.CheckCtrl.AddCheck(CheckType.SkillKeyRelease, CurSkillData.KeyReleaseParam);
        }

        //设置为【召唤技能后立即冷却】
        if (_skillBtnBehaviors.ContainsKey(skillId) && _curSkillData.CoolDownTriggerType == 0)
        {
            // CoolDownTriggerType 0 starts the button's cooldown at trigger time.
            _skillBtnBehaviors[skillId].TriggerSkillSuccess(-1f);
        }
        //触发武功
        if (CurSkillData.IsWuGong)
        {
            HandleWuGong(CurSkillData);
        }

        //触发大技能
        _tempIndex = GetIndexBySkillId(skillId);
        // GetIndexBySkillId is 1-based with 0 meaning not a numbered skill, so only numbered
        // skills call OnBigSkillByIndex. The call also overwrites the shared _tempIndex field.
        if (_tempIndex != 0)
        {
            _character.OnBigSkillByIndex(_tempIndex);
        }

        if (_character.CharacterType == CharacterType.Role)
        {
            ProxySkill.Instance.OnStartSkillByRole = true;
        }
        if (CurSkillData != null)
        {
            // Initial hit level for the skill; SetBeHitLevelByIndex later replaces it per index.
            _character.CharacterUnit.BeHitLevelBySkill = CurSkillData.InitBeHitLevel;
        }
    }

    /// <summary>
    /// Counts button behaviors that are neither normal, fixed nor WuGong, that is the numbered
    /// skills. Each test scans the group tables, so cost grows with the square of the skill count.
    /// </summary>
    public int Get123SkillCount()
    {
        int count = 0;
        foreach (var pair in SkillBtnBehaviors)
        {
            if (!IsNormalSkill(pair.Key) && 
                !IsFixedSkill(pair.Key) && 
                !IsWuGongSkill(pair.Key))
            {
                count += 1;
            }
        }
        return count;
    }

    /// <summary>
    /// Same count with normal attacks included.
    /// </summary>
    public int Get123SkillCountWithPuGong()
    {
        int count = 0;
        foreach (var pair in SkillBtnBehaviors)
        {
            if (!IsFixedSkill(pair.Key) &&
                !IsWuGongSkill(pair.Key))
            {
                count += 1;
            }
        }
        return count;
    }

    /// <summary>
    /// 设置使用的技能
    /// </summary>
    /// <param name="skillData"></param>
    public bool SetCurSkillData(SkillData skillData)
    {
        // Sets data and id only for non-null data; null leaves the current skill untouched.
        if (skillData != null)
        {
            CurSkillData = skillData;
            CurSkillId = skillData.Id;
        }
        return false;
    }

    /// <summary>
    /// Looks up the id; an unknown id sets CurSkillData to null, keeps the previous CurSkillId and
    /// returns false.
    /// </summary>
    public bool SetCurSkillData(int skillId)
    {
        CurSkillData = DataManager.SkillData.GetObject(skillId);

        if (CurSkillData != null)
        {
            CurSkillId = skillId;
            return true;
        }
        return false;
    }

    /// <summary>
    /// 清空技能
    /// </summary>
    public void SetCurSkillNull()
    {
        // Clears both data and id, unlike EndSkill, which keeps the id.
        CurSkillData = null;
        CurSkillId = 0;
    }

    /// <summary>
    /// 结束技能
    /// </summary>
    public void EndSkill(bool eventEnd = false)
    {
        // Without an active fight mode nothing is reset, including CurSkillData and the move
        // flags.
        if (FightManager.Instance.CurFightMode == null)
        {
            return;
        }

        if (_character.WuGongEffect != null)
        {
            _character.WuGongEffect.EndSkill();
        }


        // Reverts the ultimate effect, unless the performance is still pending, and tells
        // listeners a Role's skill ended, before the data is cleared.
        if (CurSkillData != null)
        {
            if (CurSkillData.IsUltralSkill)
            {
                UltralSkillEffect(false, 0.2f);
            }
            if (Character.OneCharacterData.SceneCharacterData.CharacterType == CharacterType.Role)
            {
                BroadcastMsg.Instance.Broadcast<int>(MSG_FIGHT.MAIN_ROLE_END_SKILL.ToString(), CurSkillData.Id);
            }
        }

        // Ends every started component across all skills, not only the current one.
        foreach (var skillComps in _skillCompCtrls.Values)
        {
            foreach (var skillComp in skillComps)
            {
                if (skillComp.Start)
                {
                    skillComp.End();
                }
            }
        }

        // Only the data is cleared; _curSkillId keeps the last id for link logic.
        CurSkillData = null;

        _character.CharacterUnit.HitLevleBySkill = 0;

        _character.StatisticsCtrl.OnEndSkill();

        _character.HitFeelingCtrl.End();

        _character.MoveCtrl.CanFreeMoveWhenSkill = false;

        // Fires only for event-driven ends. The callback is copied and cleared before the call, so
        // a TriggerSkill inside it can store a new callback; the resets below still run afterwards
        // and stop any move or hit switch the callback started.
        if (_endSkillCallback != null && eventEnd)
        {
            Callback tempCallback = _endSkillCallback;
            _endSkillCallback = null;
            tempCallback();
        }

        //技能移动
        EndSkillMoving();
        EndSkillMove2();

        _ResetSwitchOnSkillEnd();

        _character.RevertShadowOrLight();

        // Restores the invincibility cached by CanBeHit(false) in HandleWuGong.
        CanBeHit(true);
        
        if (_character.CheckCtrl != null)
        {
            _character.CheckCtrl.Clear();
        }

        BroadcastMsg.Instance.Broadcast<CharacterBase>(MSG_HUD.STOP_CHANGE_SYNC_MOVE_POS.ToString(), this._character);
    }

    /// <summary>
    /// Closes the link window: broadcasts the end for a normal attack, then clears the flags and
    /// timer, which stops Update's link timing.
    /// </summary>
    public void EndNormalSkillLink()
    {
        if (IsNormalSkill(_curSkillId))
        {
            BroadcastMsg.Instance.Broadcast<int>(MSG_HUD.ROLE_NORMAL_SKILL_END.ToString(), _character.OneCharacterData.UserId);
        }
        NormalEndLink = false;
        NormalCanNotMove = false;
        _normalEndLinkTiming = 0f;
    }

    /// <summary>
    /// Opens the link window only when the current or last skill is a normal attack; Update then
    /// sends the move notice after 0.1 seconds and ends the link after 0.75.
    /// </summary>
    public void EndLink()
    {
        if (IsNormalSkill(_curSkillId))
        {
            BroadcastMsg.Instance.Broadcast<int, int>(MSG_HUD.ROLE_NORMAL_SKILL_END_LINK.ToString(), _character.OneCharacterData.UserId, _curSkillId);
            BroadcastMsg.Instance.Broadcast<CharacterBase>(MSG_HUD.STOP_CHANGE_SYNC_MOVE_POS.ToString(), this._character);
            NormalEndLink = true;
            NormalCanNotMove = true;
        }
    }

    /// <summary>
    /// 获取当前技能组件对象的索引
    /// </summary>
    /// <param name="skillCompCtrl"></param>
    /// <returns></returns>
    public int GetSkillCompIndex(SkillCompController skillCompCtrl)
    {
        // Returns the position inside the first per-skill list holding this exact controller. Not
        // found also returns 0, the same value as the first position.
        foreach (var compList in _skillCompCtrls.Values)
        {
            for (int i = 0; i < compList.Count; i++)
            {
                if (compList[i] == skillCompCtrl)
                {
                    return i;
                }
            }
        }
        return 0;
    }

    /// <summary>
    /// Scans every group; an id present in several groups counts as normal if any normal group
    /// holds it. Unknown ids return false.
    /// </summary>
    public bool IsNormalSkill(int skillId)
    {
        foreach (var pair in _skillDatas)
        {
            for (int i = 0; i < pair.Value.Count; i++)
            {
                if (pair.Value[i].Id == skillId)
                {
                    if (pair.Key == SkillDataType.NormalSkillGroup1 || pair.Key == SkillDataType.NormalSkillGroup2)
                    {
                        return true;
                    }
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Membership test on the FixedSkill group only; false when that group was never loaded.
    /// </summary>
    public bool IsFixedSkill(int skillId)
    {
        if (_skillDatas.ContainsKey(SkillDataType.FixedSkill))
        {
            for (int i = 0; i < _skillDatas[SkillDataType.FixedSkill].Count; i++)
            {
                if (_skillDatas[SkillDataType.FixedSkill][i].Id == skillId)
                {
                    return true;
                }
            }
        }
        return false;
    }
    
    /// <summary>
    /// Membership test on the WuGongSkill group only; false when that group was never loaded.
    /// </summary>
    public bool IsWuGongSkill(int skillId)
    {
        if (_skillDatas.ContainsKey(SkillDataType.WuGongSkill))
        {
            for (int i = 0; i < _skillDatas[SkillDataType.WuGongSkill].Count; i++)
            {
                if (_skillDatas[SkillDataType.WuGongSkill][i].Id == skillId)
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// True between a successful SetCurSkillData and EndSkill or SetCurSkillNull.
    /// </summary>
    public bool UsingSkill()
    {
        return CurSkillData != null ? true : false;
    }

    /// <summary>
    /// 返回最后一个普通技能的ID
    /// </summary>
    /// <returns></returns>
    public int GetLastNormalSkillId()
    {
        // Last entry of the active normal group, or 0 when that group has no key.
        if (_skillDatas.ContainsKey(_curNormalSkillDataType))
        {
            return _skillDatas[_curNormalSkillDataType][_skillDatas[_curNormalSkillDataType].Count - 1].Id;
        }
        return 0;
    }

    /// <summary>
    /// Reused buffer for OnUpdateSkillEnergePoint, cleared on each call.
    /// </summary>
    private List<SkillData> _energePointSkillDatas = new List<SkillData>();
    /// <summary>
    /// 更新重置蓄力技能的
    /// </summary>
    public void OnUpdateSkillEnergePoint()
    {
        // Pushes current energy into every CDType 1 skill's button behavior and refreshes its
        // display; AddSkillData created those as energy-charge behaviors.
        _energePointSkillDatas.Clear();
        foreach (var pair in _skillDatas)
        {
            for (int i = 0; i < pair.Value.Count; i++)
            {
                if (pair.Value[i].CDType == 1)
                {
                    _energePointSkillDatas.Add(pair.Value[i]);
                }
            }
        }

        for (int i = 0; i < _energePointSkillDatas.Count; i++)
        {
            _character.SkillCtrl.SkillBtnBehaviors[_energePointSkillDatas[i].Id].ChangeCurValue(_character.StatisticsCtrl.CurEnerge);
            _character.SkillCtrl.SkillBtnBehaviors[_energePointSkillDatas[i].Id].UpdateDisplay();
        }
    }

    /// <summary>
    /// 返回最后一个可用的123SKILL，根据CD判断
    /// </summary>
    /// <returns></returns>
    public int GetLastCanUseSkillId(bool ignoreCD = false)
    {
        // Returns the first numbered skill in SkillBtnBehaviors order that is not cooling down, or
        // the first numbered skill at all with ignoreCD. If none qualifies, falls back to the last
        // skill of the active normal group, and to 0 when that group has no key.
        int skillId = 0;
        foreach (var pair in this.SkillBtnBehaviors)
        {

            if (!pair.Value.CoolDown || ignoreCD)
            {
                if (!IsNormalSkill(pair.Key) && !IsFixedSkill(pair.Key) && !IsWuGongSkill(pair.Key))
                {
                    skillId = pair.Key;
                    break;
                }
            }
        }
        if (skillId == 0 && _skillDatas.ContainsKey(_curNormalSkillDataType))
        {
            skillId = _skillDatas[_curNormalSkillDataType][_skillDatas[_curNormalSkillDataType].Count - 1].Id;
        }
        return skillId;
    }

    /// <summary>
    /// 根据索引号判断指定索引的123SKILL是否有CD
    /// </summary>
    /// <returns></returns>
    public bool IsCoolDownByIndex(int index)
    {
        // index counts numbered skills from 0 regardless of cooldown, unlike GetSkillIdByIndex,
        // which skips cooling ones. Example: A cooling, B and C ready: IsCoolDownByIndex(0) tests
        // A, while GetSkillIdByIndex(0) returns B. Out of range gives false.
        int iptr = 0;
        foreach (var pair in this.SkillBtnBehaviors)
        {
            if (!IsNormalSkill(pair.Key) && !IsFixedSkill(pair.Key) && !IsWuGongSkill(pair.Key))
            {
                if (iptr == index)
                {
                    if (pair.Value.CoolDown)
                    {
                        return true;
                    }
                    return false;
                }
                iptr++;
            }
        }
        return false;
    }

    /// <summary>
    /// Unknown ids count as not cooling down.
    /// </summary>
    public bool IsCoolDown(int skillId)
    {
        foreach (var pair in this.SkillBtnBehaviors)
        {
            if (pair.Key == skillId)
            {
                if (pair.Value.CoolDown)
                {
                    return true;
                }
                return false;
            }
        }
        return false;
    }

    /// <summary>
    /// 根据索引获取SkillId
    /// </summary>
    /// <param name="index"></param>
    /// <returns></returns>
    public int GetSkillIdByIndex(int index, bool ignoreCD = false)
    {
        // Counts only numbered skills that are ready, or all with ignoreCD, so indexes shift as
        // cooldowns start. With no match and a NormalSkillGroup1 key present, falls back to the
        // first skill of the active normal group.
        _tempSkillId = 0;
        _foreIndex = 0;
        foreach (var pair in this.SkillBtnBehaviors)
        {
            if (!pair.Value.CoolDown || ignoreCD)
            {
                if (!IsNormalSkill(pair.Key) && !IsFixedSkill(pair.Key) && !IsWuGongSkill(pair.Key))
                {
                    if (_foreIndex == index)
                    {
                        _tempSkillId = pair.Key;
                        break;
                    }
                    _foreIndex++;
                }
            }
        }

        if (_tempSkillId == 0 && _skillDatas.ContainsKey(SkillDataType.NormalSkillGroup1) && _skillDatas[_curNormalSkillDataType].Count > 0)
        {
            _tempSkillId = _skillDatas[_curNormalSkillDataType][0].Id;
        }

        return _tempSkillId;
    }

    /// <summary>
    /// Like GetSkillIdByIndex but normal attacks are counted too, and there is no fallback: 0 when
    /// nothing matches.
    /// </summary>
    public int GetSkillIdByIndexIncludeNormal(int index, bool ignoreCD = false)
    {
        _tempSkillId = 0;
        _foreIndex = 0;
        foreach (var pair in this.SkillBtnBehaviors)
        {
            if (!pair.Value.CoolDown || ignoreCD)
            {
                if (!IsFixedSkill(pair.Key) && !IsWuGongSkill(pair.Key))
                {
                    if (_foreIndex == index)
                    {
                        _tempSkillId = pair.Key;
                        break;
                    }
                    _foreIndex++;
                }
            }
        }
        
        return _tempSkillId;
    }

    /// <summary>
    /// Fills slot iLoop for iLoop from 0 to Get123SkillCount minus one, parsing UseSkillRange
    /// through Common.SkillRangeParse; all three arrays need at least that many elements.
    /// </summary>
    public void ParseSkill123(ref float[] closeX, ref float[] farX, ref float[] halfY)
    {
        int iIndex = 0;
        SkillData skillData;
        for (int iLoop = 0, iMax = Get123SkillCount(); iLoop < iMax; iLoop++)
        {
            foreach (var pair in this.SkillBtnBehaviors)
            {
                if (!IsNormalSkill(pair.Key) && !IsFixedSkill(pair.Key) && !IsWuGongSkill(pair.Key) && iIndex == iLoop)
                {
                    skillData = pair.Value.SkillData;
                    Common.SkillRangeParse(skillData.UseSkillRange, ref closeX[iLoop], ref farX[iLoop], ref halfY[iLoop]);
                    break;
                }
            }
            iIndex++;
        }
    }

    /// <summary>
    /// Shared with TriggerSkillCallback, which stores this method's result in it.
    /// </summary>
    int _tempIndex;
    /// <summary>
    /// 1-based position among numbered skills in SkillBtnBehaviors order, 0 when skillId is not one
    /// of them. Example: numbered skills A, B, C give B → 2.
    /// </summary>
    public int GetIndexBySkillId(int skillId)
    {
        _tempIndex = 0;
        foreach (var pair in SkillBtnBehaviors)
        {
            if (!IsNormalSkill(pair.Key) && !IsFixedSkill(pair.Key) && !IsWuGongSkill(pair.Key))
            {
                _tempIndex++;
                if (pair.Key == skillId)
                {
                    return _tempIndex;
                }
            }
        }
        return 0;
    }

    /// <summary>
    /// Only a Role, or any character during a PlotDirector plot, drives the fight mode's ultimate
    /// effect. Leaving is skipped while the performance is pending, so EndSkill during it leaves
    /// the effect on.
    /// </summary>
    public void UltralSkillEffect(bool enter = true, float changeTime = 0.2f)
    {
        if (enter)
        {
            if (FightManager.Instance.CurFightMode != null && (_character.OneCharacterData.SceneCharacterData.CharacterType == CharacterType.Role || PlotManager.Instance.CurPlotType == PlotType.PlotDirector))
            {
                FightManager.Instance.CurFightMode.UltralSkillEffect(enter, changeTime);
            }
        }
        else
        {
            if (_ultralSkillUI)
            {
                return;
            }
            if (FightManager.Instance.CurFightMode != null && (_character.OneCharacterData.SceneCharacterData.CharacterType == CharacterType.Role || PlotManager.Instance.CurPlotType == PlotType.PlotDirector))
            {
                FightManager.Instance.CurFightMode.UltralSkillEffect(enter, changeTime);
            }
        }
    }

    /// <summary>
    /// 技能移动
    /// </summary>
    /// <param name="index"></param>
    public void SkillMove(int index)
    {
        // Arms a constant-speed move from entry index of the current skill's tables. Speed is
        // distance over time: 3 units in 0.5 s gives 6 units/s. Without a current skill or tables,
        // time and speed are 0 and the move ends on its first frame; a 0 time entry also moves
        // nothing, as the first frame's timing already exceeds it.
        this._skillMoveTiming = 0f;
        if (_curSkillId == 0 || !_skillMoveTime.ContainsKey(this._curSkillId))
        {
            this._skillMovingTime = 0f;
            this._skillMoveSpeed = 0f;
        }
        else
        {
            this._skillMovingTime = this._skillMoveTime[this._curSkillId][index];
            this._skillMoveSpeed = this._skillMoveDistances[this._curSkillId][index] / this._skillMovingTime;
        }
        this._skillMove = true;
    }

    /// <summary>
    /// Box-casts the physics collider along x in the GetOffsetRootSymbol direction, against the
    /// Obstacle layer only, with the box size scaled by localScale.x on both axes. With no collider
    /// it returns a default hit whose collider is null, which callers treat as a clear path.
    /// </summary>
    private RaycastHit2D _CheckRayCast(float distance)
    {
        if (_character.CharBodyCtrl.PhysicsCollider == null)
        {
            return new RaycastHit2D();
        }

        RaycastHit2D hit = Physics2D.BoxCast(
            _character.transform.position,
            _character.CharBodyCtrl.PhysicsCollider.size * _character.transform.localScale.x,
            0,
            new Vector2(_character.GetOffsetRootSymbol(), 0),
            distance,
            1 << Layers.Obstacle
            );
        return hit;
    }

    /// <summary>
    /// 触发了一个技能的移动
    /// </summary>
    public void SkillMovingLogic()
    {
        // Each frame moves speed × deltaTime, or only up to an obstacle and then stops. Only
        // frames whose accumulated time stays within _skillMovingTime move, so with 0.03 s frames
        // a 0.5 s move runs 16 frames.
        if (this._skillMove)
        {
            this._skillMoveTiming += Time.deltaTime;
            if (this._skillMoveTiming <= this._skillMovingTime)
            {
                float moveDis = this._skillMoveSpeed * Time.deltaTime;
                RaycastHit2D hit = _CheckRayCast(moveDis);
                if (hit.collider == null)
                {
                    _character.transform.Translate(_character.GetOffsetRootSymbol() * new Vector3(1, 0, 0) * moveDis);
                }
                else
                {
                    _character.transform.Translate(_character.GetOffsetRootSymbol() * new Vector3(1, 0, 0) * hit.distance);
                    this._skillMove = false;
                }
                
            }
            else
            {
                this._skillMove = false;
            }
        }
    }

    /// <summary>
    /// Stops the constant-speed move; position is left where it is.
    /// </summary>
    public void EndSkillMoving()
    {
        this._skillMove = false;
    }
    
    /// <summary>
    /// 飘逸移动，从skilldata的movingparam解析
    /// </summary>
    public void SkillMove2(string moveParam)
    {
        // Parses inherit|initial velocity|acceleration|duration. Any other field count logs an
        // error and leaves the move state as it was. A field that fails to parse becomes false or
        // 0, as TryParse sets its out value to the default. Example: "false|10|-20|0.5" starts at
        // 10 units/s and slows by 20 units/s² for 0.5 s.
        string[] splittedParam = moveParam.Split('|');
        if (splittedParam.Length != 4)
        {
            PGDebug.LogError("移动参数配置错误");
            return;
        }
        bool.TryParse(splittedParam[0], out _isInheritVelocity2);
        float.TryParse(splittedParam[1], out _initialVelocity2);
        float.TryParse(splittedParam[2], out _acceleratedVelocity2);
        float.TryParse(splittedParam[3], out _movingDuration2);
        // With no move running the current velocity is reset, so inheriting without a running move
        // gives an initial velocity of 0.
        if (!_isSkillMoving2)
        {
            _curMovingVelocity2 = 0;
        }
        _isSkillMoving2 = true;
        _movingTimeCount2 = 0;

        if (_isInheritVelocity2)
        {
            _initialVelocity2 = _curMovingVelocity2;
        }
        _lastMovingVelocity2 = _initialVelocity2;
    }


    private void _SkillMovingLogic2()
    {
        if (_isSkillMoving2)
        {
            // A stop-on-hit request ends the move before any motion this frame.
            if (m_EndMove2WhenSkillHit)
            {
                EndSkillMove2();
                m_EndMove2WhenSkillHit = false;
                return;
            }

            RaycastHit2D hit;
            // 处理瞬间移动
            if (_movingDuration2 == 0f)
            {
                // Duration 0 moves the initial velocity as a distance at once, clipped at an
                // obstacle, then ends. Example: "false|2|0|0" jumps 2 units.
                float instantDis = _defaultMoveDirFactor2.x * _initialVelocity2;
                hit = _CheckRayCast(instantDis);
                if (hit.collider == null)
                {
                    _character.transform.Translate(_character.GetOffsetRootSymbol() * _defaultMoveDirFactor2 * _initialVelocity2);
                }
                else
                {
                    _character.transform.Translate(_character.GetOffsetRootSymbol() * _defaultMoveDirFactor2 * hit.distance);
                }
                
                EndSkillMove2();
                return;
            }

            _movingTimeCount2 += Time.deltaTime;
            _realMovingTimeEveryFrame = Time.deltaTime;

            // On the final frame the step time is trimmed to what is left of the duration.
            // Example: duration 0.5, count 0.48 before, deltaTime 0.05: count 0.53 and step 0.5 -
            // (0.53 - 0.05) = 0.02. EndSkillMove2 only clears flags, so this pass still applies
            // that last step.
            if (_movingTimeCount2 >= _movingDuration2)
            {
                _realMovingTimeEveryFrame = _movingDuration2 - (_movingTimeCount2 - _realMovingTimeEveryFrame);
                EndSkillMove2();
            }
            // Velocity grows by acceleration × step; a sign opposite to the initial velocity means
            // deceleration passed zero within the step.
            _curMovingVelocity2 = _lastMovingVelocity2 + _acceleratedVelocity2 * _realMovingTimeEveryFrame;

            // 越界
            if (_curMovingVelocity2 * _initialVelocity2 < 0)
            {
                // 计算最后有限恒定加速度加速距离
                float distance = 0.5f * _lastMovingVelocity2 * _lastMovingVelocity2 / -_acceleratedVelocity2;
                // Distance to stop from the last velocity, v²/(2·-a): last 0.5 and acceleration
                // -20 give 0.25/40 = 0.00625, which is moved, clipped at an obstacle, before the
                // move ends.
                hit = _CheckRayCast(distance);
                if (hit.collider == null)
                {
                    _character.transform.Translate(_character.GetOffsetRootSymbol() * _defaultMoveDirFactor2 * distance);
                }
                else
                {
                    _character.transform.Translate(_character.GetOffsetRootSymbol() * _defaultMoveDirFactor2 * hit.distance);
                }
                
                EndSkillMove2();
                return;
            }

            // A normal step uses the end-of-step velocity times step time; an obstacle clips the
            // step and ends the move.
            float moveDis = _curMovingVelocity2 * _realMovingTimeEveryFrame;
            hit = _CheckRayCast(moveDis);
            if (hit.collider == null)
            {
                _character.transform.Translate(_character.GetOffsetRootSymbol() * _defaultMoveDirFactor2 * moveDis);
            }
            else
            {
                _character.transform.Translate(_character.GetOffsetRootSymbol() * _defaultMoveDirFactor2 * hit.distance);
                EndSkillMove2();
            }

            _lastMovingVelocity2 = _curMovingVelocity2;
        }
    }

    /// <summary>
    /// Clears the flag and current velocity, so a later inheriting SkillMove2 starts from 0.
    /// </summary>
    public void EndSkillMove2()
    {
        _isSkillMoving2 = false;
        _curMovingVelocity2 = 0f;
    }

    /// <summary>
    /// 触发武功
    /// </summary>
    public void HandleWuGong(SkillData skillData)
    {
        //特效
        if (skillData == null)
        {
            return;
        }

        // The effect path is the Fx resource folder plus WuGongEffect, borrowed from the pool; a
        // miss logs and returns before any state changes. The borrowed object must carry a
        // WuGongEffectBase component.
        string path = ResourceType.Fx.ToString() + "/" + skillData.WuGongEffect;
        GameObject wuGongObj = Singleton<PoolManager>.Instance.BorrowResource(path, 0, CacheResType.None, true);
        if (wuGongObj == null)
        {
            PGDebug.LogError("没有找到对应的武学特效 " + skillData.WuGongEffect);
            return;
        }
        WuGongEffectBase effBase = wuGongObj.GetComponent<WuGongEffectBase>();
        effBase.Init(_character, path, false, false);

        WuGongPlayEffectManager.Instance.IsPlayingWuGongScaleEffect = true;
        // A character that is not dying switches to the stand animation unless the skill uses
        // animation index 20.
        if (_character.OneCharacterData.CharacterState != CharacterState.Dying && skillData.Index != WUGONG_SKILL_ANIM_INDEX)
        {
            _character.AnimaCtrl.PlayStandAnim(0f);
        }
        // Invincible until EndSkill calls CanBeHit(true).
        CanBeHit(false);

        WuGongPlayEffectManager.Instance.PlayWuGongScaleEffect();
    }

	/// <summary>
	/// 获取技能按钮行为
	/// </summary>
	/// <param name="skillId"></param>
	/// <returns></returns>
    public SkillBtnBehaviorBase GetSkillBtnBehavior(int skillId)
    {
        // Null for unknown ids, and also for stored skills whose CDType gave no behavior.
        if (_skillBtnBehaviors.ContainsKey(skillId))
        {
            return _skillBtnBehaviors[skillId];
        }
        return null;
    }

    public void OnHitSuccess()
    {
        _character.OnHitSuccess();
    }

    public SkillDataType CurNormalSkillDataType
    {
        get { return _curNormalSkillDataType; }
    }

    public SkillDataType CurBigSkillDataType
    {
        get { return _curBigSkillDataType; }
    }

    public bool ContainNormalSkill()
    {
        // True only when the active normal group exists and has at least one entry.
        if (_skillDatas.ContainsKey(_curNormalSkillDataType) && _skillDatas[_curNormalSkillDataType].Count > 0)
        {
            return true;
        }
        return false;
    }

	/// <summary>
	/// 获取普通技能数据
	/// </summary>
	/// <returns></returns>
    public List<SkillData> NormalSkillDatas()
    {
        // Returns the live group list, so callers that change it change this controller's table; a
        // missing or empty group yields a new empty list.
        if (!_skillDatas.ContainsKey(_curNormalSkillDataType) || _skillDatas[_curNormalSkillDataType].Count <= 0)
        {
            return new List<SkillData>();
        }
        return _skillDatas[_curNormalSkillDataType];
    }

	/// <summary>
	/// 获取大招数据
	/// </summary>
	/// <returns></returns>
    public List<SkillData> BigSkillDatas()
    {
        // Same as NormalSkillDatas for the active big-skill group.
        if (!_skillDatas.ContainsKey(_curBigSkillDataType) || _skillDatas[_curBigSkillDataType].Count <= 0)
        {
            return new List<SkillData>();
        }
        return _skillDatas[_curBigSkillDataType];
    }

    /// <summary>
    /// Toggles the normal and big groups independently between 1 and 2, each only if the other
    /// group was loaded. The animation controller gets the old and new normal group, and
    /// CHANGE_WPON_STATE_SUCCESS is broadcast even when nothing changed.
    /// </summary>
    public void ChangeWponState()
    {
        SkillDataType oldGroupType = _curNormalSkillDataType;

        if (_curNormalSkillDataType == SkillDataType.NormalSkillGroup1)
        {
            if (_skillDatas.ContainsKey(SkillDataType.NormalSkillGroup2))
            {
                _curNormalSkillDataType = SkillDataType.NormalSkillGroup2;
            }
        }
        else if(_curNormalSkillDataType == SkillDataType.NormalSkillGroup2)
        {
            if (_skillDatas.ContainsKey(SkillDataType.NormalSkillGroup1))
            {
                _curNormalSkillDataType = SkillDataType.NormalSkillGroup1;
            }
        }

        if (_curBigSkillDataType == SkillDataType.BigSkillGroup1)
        {
            if (_skillDatas.ContainsKey(SkillDataType.BigSkillGroup2))
            {
                _curBigSkillDataType = SkillDataType.BigSkillGroup2;
            }
        }
        else if (_curBigSkillDataType == SkillDataType.BigSkillGroup2)
        {
            if (_skillDatas.ContainsKey(SkillDataType.BigSkillGroup1))
            {
                _curBigSkillDataType = SkillDataType.BigSkillGroup1;
            }
        }

        _character.AnimaCtrl.OnChangeWponState(oldGroupType, _curNormalSkillDataType);
        BroadcastMsg.Instance.Broadcast(MSG_FIGHT.CHANGE_WPON_STATE_SUCCESS.ToString());
    }


    #region 捕捉角色

    /// <summary>
    /// Candidates chosen when the catch skill triggers; CatchCharacters adopts this same list
    /// object.
    /// </summary>
    public List<CharacterBase> TriggerCatchCharList
    {
        get { return _triggerCatchCharList; }
        set { _triggerCatchCharList = value; }
    }

    /// <summary>
    /// Characters actually held; read by the release methods and SyncCaughtDir.
    /// </summary>
    public List<CharacterBase> FinallyCatchCharList
    {
        get { return _finallyCatchCharList; }
        set { _finallyCatchCharList = value; }
    }

    /// <summary>
    /// Set on the caught character's controller to the character holding it; cleared on release.
    /// </summary>
    public CharacterBase Catcher
    {
        get { return _catcher; }
        set { _catcher = value; }
    }

    /// <summary>
    /// 过滤在触发当前【角色捕捉技能】时，查找的【目标捕捉角色】
    /// </summary>
    /// <param name="charList"></param>
    public void FilterCatchCharacters(List<CharacterBase> charList)
    {
        // Filters charList in place: drops characters that cannot be caught by this one, iterating
        // backwards so RemoveAt skips nothing, then keeps at most CurSkillData.CatchNum from the
        // front. Example: 5 left and CatchNum 2 removes positions 4, 3 and 2. Needs a current
        // skill.
        if (charList == null || charList.Count == 0)
        {
            return;
        }

        for (int i = charList.Count - 1; i >= 0; i--)
        {
            //移除【不可被技能打中的角色】和【霸体不可捉起状态的角色】
            if (!charList[i].CanBeCaught(_character))
            {
                charList.RemoveAt(i);
            }
        }
        // 排序问题处理
        int CatchNum = CurSkillData.CatchNum;
        int Count = charList.Count;
        if (Count > CatchNum)
        {
            for (int i = charList.Count-1; i >= CatchNum; i--)
            {
                charList.RemoveAt(i);
            }
        }
    }
    /// <summary>
    /// 真实的捕捉角色
    /// </summary>
    public void CatchCharacters()
    {
        // Marks this character as catching and resets its catch roots, then has each candidate
        // attach itself. The held list is the trigger list object itself, so changes to one show
        // in the other.
        _character.CatchingState = CatchingStateType.Catching;
        _character.AnimaCtrl.ResetCatchingRoot();
        _character.AnimaCtrl.ResetCatchingOffsetRoot();

        _finallyCatchCharList = new List<CharacterBase>();
        _finallyCatchCharList = TriggerCatchCharList;

        for (int i = 0, iMax = _finallyCatchCharList.Count; i < iMax; i++)
        {
            _finallyCatchCharList[i].SkillCtrl.OnBeCaught(_character);
        }
    }

    /// <summary>
    /// 所捉角色释放
    /// </summary>
    public void ReleaseCaughtCharacters(string param)
    {
        // Each held character gets its own hit-fly component parsed from param and is released
        // into the fly behavior; a malformed param gives it null. Only TriggerCatchCharList is
        // cleared afterwards; FinallyCatchCharList keeps its reference.
        _character.CatchingState = CatchingStateType.None;
        if (_finallyCatchCharList != null)
        {
            SkillCompController skillCompCtrl;
            for (int i = 0, iMax = _finallyCatchCharList.Count; i < iMax; i++)
            {
                skillCompCtrl = _ConvertToFlySkillComController(_character, param);
                _finallyCatchCharList[i].SkillCtrl.OnBeReleaseCaught(_character, skillCompCtrl);
            }
        }

        _character.AnimaCtrl.ResetCatchingRoot();
        _character.ExecuteDelayDieAction();

        TriggerCatchCharList = null;
    }
    /// <summary>
    /// 被捕捉角色收到捕捉消息的响应逻辑
    /// </summary>
    public void OnBeCaught(CharacterBase catcher)
    {
        // Runs on the caught character's controller. Ends the current hit behavior before starting
        // the catch behavior directly, then hands the transform to the catcher's offset root.
        _character.SkillCtrl.Catcher = catcher;
        _character.CatchingState = CatchingStateType.Caught;

        if (_character.CurHitBehavior != null)
        {
            _character.CurHitBehavior.End(false);
        }

        // 状态机直接触发 不使用Task触发过渡
        _character.TriggerHitBehavior(HitBehaviorType.HitCatchBehavior, catcher.OneCharacterData.UserId, catcher.CharacterData.Id, null, true);

        _character.HideShadowOrLight();
        // Ground plane taken from the catcher's height; release sets it again the same way.
        _character.PlanePosY = catcher.transform.position.y;
        //保存原缩放，接触捕捉后恢复使用
        _character.LocalScaleOnCaught = _character.transform.localScale;
        //设置脸部朝向
        _character.SetCharacterFlipped(!catcher.Flipped);

        //设置绑定节点
        Transform thisTm = _character.transform;
        // Setting transform.parent keeps the world position, so the local z read next is the depth
        // relative to the new parent. The random offset takes x from _catchRandomRange.x to y and
        // y from z to w, ±0.1 by default.
        thisTm.parent = catcher.AnimaCtrl.GetCatchOffsetRoot();

        //节点随机偏移量
        Vector3 randomOffset = new Vector3(UnityEngine.Random.Range(_catchRandomRange.x, _catchRandomRange.y), UnityEngine.Random.Range(_catchRandomRange.z, _catchRandomRange.w), 0);
        //实际节点位置
        thisTm.localPosition = new Vector3(0, 0, _character.transform.localPosition.z) + randomOffset;
        thisTm.localRotation = Quaternion.identity;
        _character.CharacterUnit.ResetFloatingValue();
    }
    /// <summary>
    /// 被捕捉角色收到解除捕捉消息的响应逻辑
    /// </summary>
    public void OnBeReleaseCaught(CharacterBase catcher, SkillCompController skillCompController)
    {
        // Undoes OnBeCaught: detaches, restores the saved scale and a plain rotation, lands on the
        // catcher's current height and shows the shadow again. A still-running catch behavior is
        // ended before the fly behavior starts with the given component, which may be null.
        _character.CatchingState = CatchingStateType.None;
        _character.SkillCtrl.Catcher = null;
        _character.transform.parent = null;
        //恢复缩放
        _character.transform.localScale = _character.LocalScaleOnCaught;
        _character.transform.localRotation = Quaternion.identity;
        _character.PlanePosY = catcher.transform.position.y;
        _character.RevertShadowOrLight();
        if (_character.CurHitBehavior != null && _character.CurHitBehavior.HitBehaviorType == HitBehaviorType.HitCatchBehavior)
        {
            _character.SetHitBehaviorEnd(false);
        }
        _character.TriggerHitBehavior(HitBehaviorType.HitFlyBehavior, catcher.OneCharacterData.UserId, catcher.CharacterData.Id, skillCompController, true);
        // The delayed die action runs last, after the fly behavior is set.
        _character.ExecuteDelayDieAction();
    }

    /// <summary>
    /// 强制释放被捕捉角色，用于捕捉者掉线
    /// </summary>
    public void ForceReleaseCaughtCharsOnDied()
    {
        // Releases every held character without a fly component; the list itself is not cleared
        // here.
        if (_finallyCatchCharList == null)
        {
            return;
        }

        for (int i = 0, iMax = _finallyCatchCharList.Count; i < iMax; i++)
        {
            _finallyCatchCharList[i].SkillCtrl.OnBeReleaseCaught(_character, null);
        }
    }

    /// <summary>
    /// 读取CatchRelease事件的参数
    /// </summary>
    private SkillCompController _ConvertToFlySkillComController(CharacterBase catcher, string param)
    {
        // param is initHeight|x|y|gravity|back; any other count logs and returns null. Failed
        // fields become 0 or false, gravity included, since TryParse replaces its -9.8 starting
        // value.
        string[] splittedParam = param.Split('|');
        if (splittedParam.Length != 5)
        {
            PGDebug.LogError("抓取释放事件参数配置不正确");
            return null;
        }

        float hitFlyInitHeight = 0f;
        float hitFlyParamX = 0f;
        float hitFlyParamY = 0f;
        float hitFlyParamGravity = -9.8f;
        bool hitToCharacterBack = false;
        SkillCompController skillCompController = new SkillCompController();

        float.TryParse(splittedParam[0], out hitFlyInitHeight);
        float.TryParse(splittedParam[1], out hitFlyParamX);
        float.TryParse(splittedParam[2], out hitFlyParamY);
        float.TryParse(splittedParam[3], out hitFlyParamGravity);
        bool.TryParse(splittedParam[4], out hitToCharacterBack);

        // Built on the catcher's current skill with fresh component data.
        skillCompController.InitData(catcher.SkillCtrl, catcher.SkillCtrl.CurSkillData);
        skillCompController.Data = new SkillCompData();
        //HitBehaviorType.HitFlyBehavior
        skillCompController.Data.HitBehaviorType = 1;
        // Height and y repeat the value four times, '|'-joined: 2.5 gives "2.5|2.5|2.5|2.5".
        skillCompController.Data.HitFlyInitHeight = string.Format("{0}|{0}|{0}|{0}", hitFlyInitHeight);
        skillCompController.Data.HitFlyParamX = hitFlyParamX;
        skillCompController.Data.HitFlyParamY = string.Format("{0}|{0}|{0}|{0}", hitFlyParamY);
        skillCompController.Data.HitFlyParamGravity = hitFlyParamGravity;
        skillCompController.Data.HitToCharacterBack = hitToCharacterBack;

        return skillCompController;
    }
    #endregion 捕捉角色

    /// <summary>
    /// 强制同步被catcher捕捉的角色的方向状态为和他相同
    /// </summary>
    public void SyncCaughtDir()
    {
        // Gives each held character this character's Flipped value, whereas OnBeCaught set the
        // opposite value; FinallyCatchCharList must be set.
        bool flipped = _character.Flipped;
        CharacterBase tmpcb = null;
        for (int i = 0, iMax = _character.SkillCtrl.FinallyCatchCharList.Count; i < iMax; i++)
        {
            tmpcb = _character.SkillCtrl.FinallyCatchCharList[i];
            tmpcb.SetCharacterFlipped(flipped);
        }
    }

    /// <summary>
    /// false caches the current Invincible once and makes the character invincible; repeated calls
    /// keep the first cached value through InvCacheFlag. true restores the cache only if one was
    /// taken. Example: Invincible false, CanBeHit(false) twice, then CanBeHit(true) leaves it
    /// false.
    /// </summary>
    public void CanBeHit(bool hitFlag)
    {
        if (!hitFlag)
        {
            if (!_character.InvCacheFlag)
            {
                _character.CachedInvincible = _character.Invincible;
                _character.Invincible = true;
                _character.InvCacheFlag = true;
            }
        }
        else if(_character.InvCacheFlag)    //受击框生效时，武功无敌失效
        {
            _character.InvCacheFlag = false;
            _character.Invincible = _character.CachedInvincible;
        }
    }

    /// <summary>
    /// Reads entry index of the current skill's BeHitLevel list; a missing skill or an index out of
    /// range gives 0. Example: "1|3|2" with index 1 gives 3, index 5 gives 0.
    /// </summary>
    public void SetBeHitLevelByIndex(int index)
    {
        int _atkLevel = 0;
        if (!_skillAttackerBeHitLevelDic.ContainsKey(_curSkillId))
        {
            _atkLevel = 0;
        }
        else if (_skillAttackerBeHitLevelDic[_curSkillId].Count <= index)
        {
            _atkLevel = 0;
        }
        else
        {
            _atkLevel = _skillAttackerBeHitLevelDic[_curSkillId][index];
        }
        _character.CharacterUnit.BeHitLevelBySkill = _atkLevel;
    }

    /// <summary>
    /// Marks the character's current action as a flaw state.
    /// </summary>
    public void OnSkillFlaw()
    {
        _character.CurActionType = ActionType.Flaw;
    }
    
}
