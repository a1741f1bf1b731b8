/*
 * Builds AI behaviour states, their parameter objects and their transition conditions from
 * AIStateData table rows. CreateState maps a row's integer StateType to a concrete behaviour
 * class, sets its label and two flags, then calls Init with the owning WorldGoods, the row and the
 * controller. CreateStateParam and CreateConditionParam make the matching parameter objects, and
 * the second parses its text when given. CreateConditions reads a row's condition types and params
 * as '|'-separated lists and pairs each entry with the target state at the same index. The factory
 * is a lazily created singleton that holds no other state.
 */
using System.Collections.Generic;
using PG;
public class StateFactory
{
    private static StateFactory _instance;

    public static StateFactory Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new StateFactory();
            }
            return _instance;
        }
    }

    /// <summary>
    /// The row's StateType is compared with each StateType member cast to int, in turn, and the
    /// first match picks the class. The label and both flags are fixed per type here, not read from
    /// the row.
    /// </summary>
    public StateBase CreateState(AIStateData aiStateData, WorldGoods worldGoods, AIControllerBase manager)
    {
        StateBase state = null;
        if (aiStateData.StateType == (int)StateType.AINothing)
        {
            // Every branch follows the same three steps: construct the behaviour, set its
            // StateChineseType label, and fix JudgeConditionWhenEnd and CanDelete. A new StateType
            // needs a branch here and a matching one in CreateStateParam.
            state = new AIBehaviorNothing();
            state.StateChineseType = StateChineseType.行为_空;
            // AINothing keeps both flags off, as do Hit, HitBack and Excessive; most other types
            // set both to true.
            state.JudgeConditionWhenEnd = false;
            state.CanDelete = false;
        }
        else if (aiStateData.StateType == (int)StateType.AIBehaviorWait)
        {
            state = new AIBehaviorWait();
            state.StateChineseType = StateChineseType.行为_等待;
            state.JudgeConditionWhenEnd = true;
            // Wait shows the common pattern: conditions are judged when it ends and it can be
            // deleted.
            state.CanDelete = true;
        }
        else if (aiStateData.StateType == (int)StateType.AIBehaviorPatrol)
        {
            state = new AIBehaviorPatrol();
            state.StateChineseType = StateChineseType.行为_徘徊;
            state.JudgeConditionWhenEnd = true;
            state.CanDelete = true;
        }
        else if (aiStateData.StateType == (int)StateType.AIBehaviorFindOpponent)
        {
            state = new AIBehaviorFindOpponent();
            state.StateChineseType = StateChineseType.行为_寻找对手或主角;
            state.JudgeConditionWhenEnd = true;
            state.CanDelete = true;
        }
        else if (aiStateData.StateType == (int)StateType.AIBehaviorUseSkill)
        {
            state = new AIBehaviorUseSkill();
            state.StateChineseType = StateChineseType.行为_使用技能攻击对手;
            state.JudgeConditionWhenEnd = true;
            state.CanDelete = true;
        }
        else if (aiStateData.StateType == (int)StateType.AIBehaviorLeaveOpponent)
        {
            state = new AIBehaviorLeaveOpponent();
            state.StateChineseType = StateChineseType.行为_远离对手;
            state.JudgeConditionWhenEnd = true;
            state.CanDelete = true;
        }
        else if (aiStateData.StateType == (int)StateType.AIBehaviorHit)
        {
            state = new AIBehaviorHit();
            state.StateChineseType = StateChineseType.击飞状态;
            state.JudgeConditionWhenEnd = false;
            state.CanDelete = false;
        }
        else if (aiStateData.StateType == (int)StateType.AIBehaviorRunToCenter)
        {
            state = new AIBehaviorRunToCenter();
            state.StateChineseType = StateChineseType.行为_朝中心移;
            state.JudgeConditionWhenEnd = true;
            state.CanDelete = true;
        }
        else if (aiStateData.StateType == (int)StateType.AIBehaviorCommitSuicide)
        {
            state = new AIBehaviorCommitSuicide();
            state.StateChineseType = StateChineseType.行为_自杀;
            // CommitSuicide turns off only JudgeConditionWhenEnd; StandTest uses the same
            // combination.
            state.JudgeConditionWhenEnd = false;
            state.CanDelete = true;
        }
        else if (aiStateData.StateType == (int)StateType.AIBehaviorTalkPaoPao)
        {
            state = new AIBehaviorTalkPaoPao();
            state.StateChineseType = StateChineseType.行为_喊话泡泡;
            state.JudgeConditionWhenEnd = true;
            state.CanDelete = true;
        }
        else if (aiStateData.StateType == (int)StateType.AIBehaviorMoveToBornPos)
        {
            state = new AIBehaviorMoveToBornPos();
            state.StateChineseType = StateChineseType.行为_移动到出生位置;
            state.JudgeConditionWhenEnd = true;
            state.CanDelete = true;
        }
        else if (aiStateData.StateType == (int)StateType.AIBehaviorFollowerRole)
        {
            state = new AIBehaviorFollowerRole();
            state.StateChineseType = StateChineseType.行为_跟随主角;
            state.JudgeConditionWhenEnd = true;
            state.CanDelete = true;
        }
        else if (aiStateData.StateType == (int)StateType.AIBehaviorPlayAnim)
        {
            state = new AIBehaviorPlayAnim();
            state.StateChineseType = StateChineseType.行为_播放动作;
            state.JudgeConditionWhenEnd = true;
            state.CanDelete = true;
        }
        else if (aiStateData.StateType == (int)StateType.AIBehaviorAddBuff)
        {
            state = new AIBehaviorAddBuff();
            state.StateChineseType = StateChineseType.行为_添加BUFF;
            state.JudgeConditionWhenEnd = true;
            state.CanDelete = true;
        }
        else if (aiStateData.StateType == (int)StateType.AIBehaviorSetPos)
        {
            state = new AIBehaviorSetPos();
            state.StateChineseType = StateChineseType.行为_设置位置;
            state.JudgeConditionWhenEnd = true;
            state.CanDelete = true;
        }
        else if (aiStateData.StateType == (int)StateType.AIBehaviorMove)
        {
            state = new AIBehaviorMove();
            state.StateChineseType = StateChineseType.行为_移动;
            state.JudgeConditionWhenEnd = true;
            state.CanDelete = true;
        }
        else if (aiStateData.StateType == (int)StateType.AIBehaviorCameraMove)
        {
            state = new AIBehaviorCameraMove();
            state.StateChineseType = StateChineseType.行为_镜头移动;
            state.JudgeConditionWhenEnd = true;
            state.CanDelete = true;
        }
        else if (aiStateData.StateType == (int)StateType.AIBehaviorCareraReset)
        {
            // The StateType member AIBehaviorCareraReset maps to the AIBehaviorCameraReset class,
            // and CreateStateParam pairs it with AIBehaviorParamCameraReset.
            state = new AIBehaviorCameraReset();
            state.StateChineseType = StateChineseType.行为_镜头重置;
            state.JudgeConditionWhenEnd = true;
            state.CanDelete = true;
        }
        else if (aiStateData.StateType == (int)StateType.AIBehaviorRealive)
        {
            state = new AIBehaviorRealive();
            state.StateChineseType = StateChineseType.行为_复活;
            state.JudgeConditionWhenEnd = true;
            state.CanDelete = true;
        }
        else if (aiStateData.StateType == (int)StateType.AIBehaviorAround)
        {
            state = new AIBehaviorAround();
            state.StateChineseType = StateChineseType.行为_围绕;
            state.JudgeConditionWhenEnd = true;
            state.CanDelete = true;
        }
        else if (aiStateData.StateType == (int)StateType.AIBehaviorUseWuXue)
        {
            state = new AIBehaviorUseWuXue();
            state.StateChineseType = StateChineseType.行为_使用武学;
            state.JudgeConditionWhenEnd = true;
            state.CanDelete = true;
        }
        else if (aiStateData.StateType == (int)StateType.AIBehaviorChangeCharacter)
        {
            state = new AIBehaviorChangeCharacter();
            state.StateChineseType = StateChineseType.行为_切换角色;
            state.JudgeConditionWhenEnd = true;
            state.CanDelete = true;
        }
        else if (aiStateData.StateType == (int)StateType.AIBehaviorDestoryCharacter)
        {
            // The enum member and class both use the spelling Destory; searches for these types
            // need that spelling.
            state = new AIBehaviorDestoryCharacter();
            state.StateChineseType = StateChineseType.行为_销毁角色;
            state.JudgeConditionWhenEnd = true;
            state.CanDelete = true;
        }
        else if (aiStateData.StateType == (int)StateType.AIBehaviorSummonCharacter)
        {
            state = new AIBehaviorSummonCharacter();
            state.StateChineseType = StateChineseType.行为_召唤角色;
            state.JudgeConditionWhenEnd = true;
            state.CanDelete = true;
        }
        else if (aiStateData.StateType == (int)StateType.AIBehaviorHitBack)
        {
            state = new AIBehaviorHitBack();
            state.StateChineseType = StateChineseType.击退状态;
            state.JudgeConditionWhenEnd = false;
            state.CanDelete = false;
        }
        else if (aiStateData.StateType == (int)StateType.AIBehaviorSetTarget)
        {
            state = new AIBehaviorSetTarget();
            state.StateChineseType = StateChineseType.行为_设置目标;
            state.JudgeConditionWhenEnd = true;
            state.CanDelete = true;
        }
        else if (aiStateData.StateType == (int)StateType.AIBehaviorSetFace)
        {
            state = new AIBehaviorSetFace();
            state.StateChineseType = StateChineseType.行为_设定朝向;
            state.JudgeConditionWhenEnd = true;
            state.CanDelete = true;
        }

        else if (aiStateData.StateType == (int)StateType.AIBehaviorStandTest)
        {
            state = new AIBehaviorStandTest();
            state.StateChineseType = StateChineseType.站立测试;
            state.JudgeConditionWhenEnd = false;
            // StandTest is created like the other behaviours and gets an ordinary parameter class,
            // AIBehaviorStandTestParam.
            state.CanDelete = true;
        }


        else if (aiStateData.StateType == (int)StateType.AIBehaviorCloseTarget)
        {
            state = new AIBehaviorCloseTarget();
            state.StateChineseType = StateChineseType.行为_靠近目标;
            state.JudgeConditionWhenEnd = true;
            state.CanDelete = true;
        }
        else if (aiStateData.StateType == (int)StateType.AIBehaviorExcessive)
        {
            state = new AIBehaviorExcessive();
            state.StateChineseType = StateChineseType.行为_空操作;
            state.JudgeConditionWhenEnd = false;
            state.CanDelete = false;
        }
        else if (aiStateData.StateType == (int)StateType.AIBehaviorModifyVar)
        {
            state = new AIBehaviorModifyVar();
            state.StateChineseType = StateChineseType.行为_修改变量;
            state.JudgeConditionWhenEnd = true;
            // ModifyVar and TimerEvent are the only types that judge conditions when they end but
            // set CanDelete to false.
            state.CanDelete = false;
        }
        else if (aiStateData.StateType == (int)StateType.AIBehaviorTimerEvent)
        {           
            state = new AIBehaviorTimerEvent();
            state.StateChineseType = StateChineseType.事件_计时器;
            state.JudgeConditionWhenEnd = true;
            state.CanDelete = false;

        }

        if (state == null)
        {
            // An unmatched StateType logs its raw integer value.
            PGDebug.LogError(aiStateData.StateType);
        }

        // Init runs after the label and flags are set, so it receives the behaviour with its final
        // values.
        state.Init(worldGoods, aiStateData, manager);
        return state;
    }

    public StateParamBase CreateStateParam(StateBase state)
    {
        // The row's integer StateType is cast back to the enum so the type list below can be
        // reused; the new param is then bound to its state through SetState.
        StateParamBase stateParam = CreateStateParam((StateType)state.AIStateData.StateType);
        stateParam.SetState(state);
        return stateParam;
    }

    /// <summary>
    /// Uses the same type list as CreateState but yields parameter objects; it sets no flags and
    /// binds nothing, which the other overload does.
    /// </summary>
    public StateParamBase CreateStateParam(StateType stateType)
    {
        StateParamBase stateParam = null;
        if (stateType == StateType.AINothing)
        {
            stateParam = new AIBehaviorParamNothing();
        }
        else
            if (stateType == StateType.AIBehaviorWait)
        {
            stateParam = new AIBehaviorParamWait();
        }
        else
            if (stateType == StateType.AIBehaviorPatrol)
        {
            stateParam = new AIBehaviorParamPatrol();
        }
        else
            if (stateType == StateType.AIBehaviorFindOpponent)
        {
            stateParam = new AIBehaviorParamFindOpponent();
        }
        else
            if (stateType == StateType.AIBehaviorUseSkill)
        {
            stateParam = new AIBehaviorParamUseSkill();
        }

        else
            if (stateType == StateType.AIBehaviorLeaveOpponent)
        {
            stateParam = new AIBehaviorParamLeaveOpponent();
        }
        else
            if (stateType == StateType.AIBehaviorHit)
        {
            stateParam = new AIBehaviorParamHit();
        }
        else
            if (stateType == StateType.AIBehaviorRunToCenter)
        {
            stateParam = new AIBehaviorParamRunToCenter();
        }
        else
            if (stateType == StateType.AIBehaviorCommitSuicide)
        {
            stateParam = new AIBehaviorParamCommitSuicide();
        }
        else
            if (stateType == StateType.AIBehaviorTalkPaoPao)
        {
            stateParam = new AIBehaviorParamTalkPaoPao();
        }
        else
            if (stateType == StateType.AIBehaviorMoveToBornPos)
        {
            stateParam = new AIBehaviorParamMoveToBornPos();
        }
        else
            if (stateType == StateType.AIBehaviorFollowerRole)
        {
            stateParam = new AIBehaviorParamFollowerRole();
        }
        else
            if (stateType == StateType.AIBehaviorPlayAnim)
        {
            stateParam = new AIBehaviorParamPlayAnim();
        }
        else
            if (stateType == StateType.AIBehaviorAddBuff)
        {
            stateParam = new AIBehaviorParamAddBuff();
        }
        else
            if (stateType == StateType.AIBehaviorSetPos)
        {
            stateParam = new AIBehaviorParamSetPos();
        }
        else
            if (stateType == StateType.AIBehaviorMove)
        {
            stateParam = new AIBehaviorParamMove();
        }
        else
            if (stateType == StateType.AIBehaviorCameraMove)
        {
            stateParam = new AIBehaviorParamCameraMove();
        }
        else
            if (stateType == StateType.AIBehaviorCareraReset)
        {
            stateParam = new AIBehaviorParamCameraReset();
        }
        else
            if (stateType == StateType.AIBehaviorRealive)
        {
            stateParam = new AIBehaviorParamRealive();
        }
        else
            if (stateType == StateType.AIBehaviorAround)
        {
            stateParam = new AIBehaviorParamAround();
        }
        else
            if (stateType == StateType.AIBehaviorUseWuXue)
        {
            stateParam = new AIBehaviorParamUseWuXue();
        }
        else
            if (stateType == StateType.AIBehaviorChangeCharacter)
        {
            stateParam = new AIBehaviorParamChangeCharacter();
        }
        else
            if (stateType == StateType.AIBehaviorDestoryCharacter)
        {
            stateParam = new AIBehaviorParamDestoryCharacter();
        }
        else
            if (stateType == StateType.AIBehaviorSummonCharacter)
        {
            stateParam = new AIBehaviorParamSummonCharacter();
        }
        else
            if (stateType == StateType.AIBehaviorHitBack)
        {
            // From HitBack onward most param classes put Param last (AIBehaviorHitBackParam,
            // AIBehaviorSetTargetParam and so on), unlike the AIBehaviorParam prefix used above.
            stateParam = new AIBehaviorHitBackParam();
        }
        else
            if (stateType == StateType.AIBehaviorSetTarget)
        {
            stateParam = new AIBehaviorSetTargetParam();
        }
        else
            if (stateType == StateType.AIBehaviorSetFace)
        {
            stateParam = new AIBehaviorSetFaceParam();
        }
        else
            if (stateType == StateType.AIBehaviorStandTest)
        {
            stateParam = new AIBehaviorStandTestParam();
        }

        else
            if (stateType == StateType.AIBehaviorCloseTarget)
        {
            stateParam = new AIBehaviorCloseTargetParam();
        }

        else
            if (stateType == StateType.AIBehaviorExcessive)
        {
            stateParam = new AIBehaviorExcessiveParam();
        }

        else
            if (stateType == StateType.AIBehaviorModifyVar)
        {
            // The ModifyVar param class is named AIBehaviorModifyParam, without Var.
            stateParam = new AIBehaviorModifyParam();
        }

        else
            if (stateType == StateType.AIBehaviorTimerEvent)
        {
            stateParam = new AIBehaviorTimerEventParam();
        }

        // A StateType with no branch returns null.
        return stateParam;

    }

    public List<ConditionBase> CreateConditions(StateBase state, List<StateBase> toStates)
    {
        // Types and params come from the same row as two '|'-separated strings and are read by the
        // same index i as toStates. Three condition types therefore need at least three params and
        // three target states, or the lookup throws an index exception.
        int[] conditionTypes = Util.GetIntArrayFromString(state.AIStateData.ConditionTypes, '|');
        string[] conditionParams = Util.GetStringArrayFromString(state.AIStateData.ConditionParams, '|');
        List<ConditionBase> conditions = new List<ConditionBase>();
        // A row with no condition types yields an empty list, not null.
        if (conditionTypes == null || conditionTypes.Length == 0)
        {
            return conditions;
        }
        for (int i = 0; i < conditionTypes.Length; i++)
        {

            ConditionBase condition = CreateCondition(state, toStates[i], (ConditionType)conditionTypes[i], conditionParams[i]);
            conditions.Add(condition);
        }

        return conditions;
    }

    /// <summary>
    /// Same shape as CreateState: the enum picks the class, and Init then receives the source
    /// state, the target state, the type and a param object.
    /// </summary>
    public ConditionBase CreateCondition(StateBase state, StateBase toState, ConditionType conditionType, string conditionParam)
    {
        ConditionBase condition = null;
        if (conditionType == ConditionType.None)
        {
            condition = new ConditionNone();
        }
        else
            if (conditionType == ConditionType.ConditionHealth)
        {
            condition = new ConditionHealth();
        }
        else
            if (conditionType == ConditionType.ConditionDistance)
        {
            condition = new ConditionDistance();
        }
        else
            if (conditionType == ConditionType.ConditionCoolDown)
        {
            condition = new ConditionCoolDown();
        }
        else
            if (conditionType == ConditionType.ConditionOutEdge)
        {
            condition = new ConditionOutEdge();
        }

        else
            if (conditionType == ConditionType.ConditionIsSkillInDis)
        {
            condition = new ConditionIsSkillInDis();
        }

        else
            if (conditionType == ConditionType.ConditionIsSkillHit)
        {
            condition = new ConditionIsSkillHit();
        }

        else
            if (conditionType == ConditionType.ConditionHasEnemyInScene)
        {
            condition = new ConditionHasEnemyInScene();
        }

        else
            if (conditionType == ConditionType.ConditionIsCurWaveOver)
        {
            condition = new ConditionIsCurWaveOver();
        }

        else
            if (conditionType == ConditionType.ConditionHasMuMenInScene)
        {
            condition = new ConditionHasMuMenInScene();
        }

        else
            if (conditionType == ConditionType.ConditionVarCompare)
        {
            condition = new ConditionVarCompare();
        }

        else
            if (conditionType == ConditionType.ConditionIsFaceTo)
        {
            condition = new ConditionIsFaceTo();
        }

        // The param is built and parsed before condition.Init, with the new condition passed to
        // it, so the condition receives a ready param.
        condition.Init(state, toState, conditionType, CreateConditionParam(conditionType, condition, conditionParam));
        return condition;
    }

    public ConditionParamBase CreateConditionParam(ConditionType conditionType, ConditionBase condition, string conditionParam)
    {
        ConditionParamBase conditionParamBase = null;
        if (conditionType == ConditionType.None)
        {
            conditionParamBase = new ConditionNoneParam();
        }
        else
            if (conditionType == ConditionType.ConditionHealth)
        {
            conditionParamBase = new ConditionHealthParam();
        }
        else
            if (conditionType == ConditionType.ConditionDistance)
        {
            conditionParamBase = new ConditionDistanceParam();
        }
        else
            if (conditionType == ConditionType.ConditionCoolDown)
        {
            conditionParamBase = new ConditionCoolDownParam();
        }
        else
            if (conditionType == ConditionType.ConditionOutEdge)
        {
            conditionParamBase = new ConditionIsSkillHitParam();
        }

        else
            if (conditionType == ConditionType.ConditionIsSkillInDis)
        {
            conditionParamBase = new ConditionIsSkillInDisParam();
        }

        else
            if (conditionType == ConditionType.ConditionIsSkillHit)
        {
            conditionParamBase = new ConditionIsSkillHitParam();
        }

        else
            if (conditionType == ConditionType.ConditionHasEnemyInScene)
        {
            conditionParamBase = new ConditionHasEnemyInSceneParam();
        }


        else
            if (conditionType == ConditionType.ConditionIsCurWaveOver)
        {
            conditionParamBase = new ConditionIsCurWaveOverParam();
        }

        else
            if (conditionType == ConditionType.ConditionHasMuMenInScene)
        {
            conditionParamBase = new ConditionHasMuMenInSceneParam();
        }

        else
            if (conditionType == ConditionType.ConditionVarCompare)
        {
            conditionParamBase = new ConditionVarCompareParam();
        }

        else
            if (conditionType == ConditionType.ConditionIsFaceTo)
        {
            conditionParamBase = new ConditionIsFaceToParam();
        }

        // Each param is bound to its condition before its text is parsed.
        conditionParamBase.Init(condition);

        // A null text skips parsing and leaves the param's defaults, while an empty string is
        // still passed to Parse.
        if (conditionParam != null)
        {
            conditionParamBase.Parse(conditionParam);
        }

        return conditionParamBase;
    }
}
