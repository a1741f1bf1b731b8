/*
 * Runs one node of a state graph: Trigger activates a state, Update advances its timer while it is
 * active, and each tick (or once at End, when _judgeConditionWhenEnd is set) it picks an outgoing
 * transition from its conditions and hands control to the target through the manager's CurState.
 * Conditions and target states sit in parallel lists sorted by descending level. SetLevelIndex
 * must be rerun after these lists change, so that GetConditionWithLevel can split them into level
 * groups and draw by weight within each group. Init loads saved data, SetPositionData and
 * UpdateToStatesData write it back in the same formats, and OnGUI builds the editor node through
 * the state's StateParamBase.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class StateBase
{
    #region 参数

    private bool _using = false;          //当前是否激活

    //是否在结束的时候判断状态走向
    protected bool _judgeConditionWhenEnd = false;

    /// <summary>
    /// Seconds since the last non-event Trigger; Update advances it only while Using is true.
    /// </summary>
    protected float _timing = 0;

    /// <summary>
    /// End invokes this once and then clears it, so a callback fires at most once per Trigger.
    /// </summary>
    protected Callback _endCallback = null;

    protected AIStateData _aiStateData;

    protected StateParamBase _stateParam = null;

    protected AIControllerBase _manager = null;

    protected StateChineseType _stateChineseType = StateChineseType.无;

    protected WorldGoods _worldGoods = null;

    protected bool _canDelete = true;

    /// <summary>
    /// Set by Trigger; an event trigger stores the callback but leaves Using and _timing untouched.
    /// </summary>
    protected bool _isEventTrigger = false;

    public StateParamBase StateParam
    {
        get { return _stateParam; }
        set { _stateParam = value; }
    }

    public StateGUIItem StateGUIItem
    {
        get
        {
            return _stateGUIItem;
        }
        set
        {
            _stateGUIItem = value;
        }
    }

    protected StateGUIItem _stateGUIItem = null;

    //相互连接的状态
    protected List<StateBase> _toStates = new List<StateBase>();

    //转移的条件
    protected List<ConditionBase> _conditions = new List<ConditionBase>();

    /// <summary>
    /// Scratch list that GetConditionWithLevel reuses for the current level group; it is cleared on
    /// every path out of a group.
    /// </summary>
    private List<ConditionBase> _sameLevelConditonLst = new List<ConditionBase>();

    //条件的界限
    private List<int> _levelIndex = new List<int>();

    #endregion

    /// <summary>
    /// Only x and y are loaded and saved; the 100x100 size is just the default.
    /// </summary>
    public Rect Position = new Rect(0, 0, 100, 100);

    #region Get Set

    public AIStateData AIStateData
    {
        get { return _aiStateData; }
    }

    public StateChineseType StateChineseType
    {
        get { return _stateChineseType; }
        set { _stateChineseType = value; }
    }

    public List<StateBase> ToStates
    {
        get { return _toStates; }
        set { _toStates = value; }
    }

    public List<ConditionBase> Conditions
    {
        get { return _conditions; }
        set { _conditions = value; }
    }

    public WorldGoods WorldGoods
    {
        get { return _worldGoods; }
    }

    public bool Using
    {
        get { return _using; }
        set { _using = value; }
    }

    public bool JudgeConditionWhenEnd
    {
        get { return _judgeConditionWhenEnd; }
        set { _judgeConditionWhenEnd = value; }
    }

    public bool CanDelete
    {
        get { return _canDelete; }
        set { _canDelete = value; }
    }

    public AIControllerBase Manager
    {
        get
        {
            return _manager;
        }
    }

    #endregion

    #region CallBack

    /// <summary>
    /// Resets both transition lists, so links must be added after Init. A saved Position is read as
    /// two floats split on ';', e.g. "120;-40" gives x 120 and y -40.
    /// </summary>
    public virtual void Init(WorldGoods worldGoods, AIStateData aiStateData, AIControllerBase manager)
    {
        _aiStateData = aiStateData;
        if (_aiStateData != null)
        {
            if (!string.IsNullOrEmpty(_aiStateData.Position))
            {
                Position.x = Util.GetFloatArrayFromString(_aiStateData.Position, ';')[0];
                Position.y = Util.GetFloatArrayFromString(_aiStateData.Position, ';')[1];
            }
        }

        _stateParam = StateFactory.Instance.CreateStateParam(this);

        _toStates = new List<StateBase>();
        _conditions = new List<ConditionBase>();

        _worldGoods = worldGoods;

        Using = false;

        _manager = manager;
    }

    //触发状态
    public virtual bool Trigger(Callback endCallback = null, bool isEventTrigger = false)
    {
        // The base version accepts and returns true. ConditionLogic moves to a target only when
        // its Trigger returns true.
        _isEventTrigger = isEventTrigger;

        if (!isEventTrigger)
        {
            Using = true;
            _timing = 0;
        }

        _endCallback = endCallback;

        return true;
    }

    //状态--更新
    public virtual void Update()
    {
        // An inactive state neither counts time nor judges transitions.
        if (!Using)
        {
            return;
        }

        _timing += Time.deltaTime;

        //实时判断条件逻辑
        ConditionLogic();
    }

    /// <summary>
    /// Deactivates the state, then chooses and starts the next state only when judging at end and
    /// not forced off, then fires the end callback. ConditionLogic passes forceNotJudge because it
    /// has already chosen the target.
    /// </summary>
    public virtual void End(bool forceNotJudge = false, bool isEventTrigger = false)
    {
        Using = false;

        //结束的时候判断状态的走向
        if (_judgeConditionWhenEnd && !forceNotJudge)
        {
            StateBase retState = GetConditionWithLevel(true);

            if (retState != null)
            {
                // Ends the current state's conditions before switching. With isEventTrigger the
                // manager keeps its CurState and the target is triggered as an event, so the
                // target does not become active.
                for (int i = 0; i < _manager.CurState._conditions.Count; i++)
                {
                    //当前node的判断都disable
                    _manager.CurState._conditions[i].End();
                }

                if (!isEventTrigger)
                {
                    _manager.CurState = retState;
                }

                retState.Trigger(null, isEventTrigger);
            }
        }

        if (_endCallback != null)
        {
            _endCallback();
            // Cleared after the call so that a later End without a new Trigger does not fire it
            // again.
            _endCallback = null;
        }
    }

    public virtual void ConditionLogic()
    {
        // States that judge at End skip per-frame judging.
        if (_judgeConditionWhenEnd)
        {
            return;
        }
        StateBase retState = GetConditionWithLevel(true);
        if (retState != null)
        {
            // The target is triggered before this state ends. End(true) stops End from drawing a
            // second target but still runs this state's end callback.
            if (retState.Trigger())
            {
                End(true);
                _manager.CurState = retState;
            }
        }
    }

    /// <summary>
    /// 获取需要转移的状态--根据概率
    /// 随机获取状态，类似于抽签
    /// 如果rate=0 则一定会走该分支
    /// 如果抽中的状态条件通过则会转移，否则啥也不干
    /// </summary>
    /// <returns></returns>
    public virtual StateBase GetConditionState()
    {
        // Each condition owns a slice of 1..totalRate the size of its Rate, e.g. rates 2 and 3
        // give slices 1-2 and 3-5, so a draw of 4 checks only the second. Zero-rate conditions are
        // checked whenever the loop reaches them. The first checked condition whose Pass succeeds
        // wins, and its target is read from _toStates at the same index.
        StateBase retState = null;

        if (_conditions == null)
        {
            return retState;
        }

        //所有条件加起来的比重
        int totalRate = 0;
        for (int i = 0; i < _conditions.Count; i++)
        {
            totalRate += _conditions[i].Param.Rate;
        }
        // If every rate is zero, no slice can contain the draw, so only the zero-rate checks
        // apply.
        int randIndex = UnityEngine.Random.Range(1, totalRate + 1);

        int lastTotalRate = 1;
        int curToatlRate = 0;
        for (int i = 0; i < _conditions.Count; i++)
        {
            curToatlRate += _conditions[i].Param.Rate;
            if ((lastTotalRate <= randIndex && randIndex <= curToatlRate) || _conditions[i].Param.Rate == 0)
            {
                if (_conditions[i].Pass())
                {
                    retState = _toStates[i];
                    break;
                }
            }

            lastTotalRate += _conditions[i].Param.Rate;
        }

        return retState;
    }

    /// <summary>
    /// 获取需要转移的状态--根据等级
    /// 首先获取同级别的conditon，然后根据权重随机（类似于根据条件抽签）
    /// </summary>
    /// <returns></returns>
    public virtual StateBase GetConditionWithLevel(bool isCanStateToState = false)
    {
        // Walks the level groups marked by _levelIndex in order, which after AddToState's sort
        // means highest level first. Within a group it draws as GetConditionState does and returns
        // the first passing condition's ToState; if none passes, it moves to the next group.
        // _levelIndex must be rebuilt by SetLevelIndex after conditions change, or the group
        // bounds will not match _conditions.
        StateBase retState = null;

        if (_conditions == null)
        {
            return retState;
        }

        int index = 0;
        int curLevelIndex = 0;
        int totalRate = 0;
        int randRate = -1;
        int lastTotalRate = 1;
        int curTotalRate = 0;
        while (index < _conditions.Count)
        {
            // _levelIndex entries are exclusive end indices, e.g. [2,3,4] gives groups 0-1, 2 and
            // 3.
            for (int i = index; i < _levelIndex[curLevelIndex]; i++)
            {
                _sameLevelConditonLst.Add(_conditions[i]);
                totalRate += _conditions[i].Param.Rate;
                index++;
            }
            curLevelIndex++;

            // Example for a first group with rates 1 and 4: the draw is 1..5, where 1 selects the
            // first condition and 2 to 5 select the second.
            randRate = UnityEngine.Random.Range(1, totalRate + 1);
            for (int i = 0; i < _sameLevelConditonLst.Count; i++)
            {
                curTotalRate += _sameLevelConditonLst[i].Param.Rate;
                if ((lastTotalRate <= randRate && randRate <= curTotalRate) || _sameLevelConditonLst[i].Param.Rate == 0)
                {
                    if (_sameLevelConditonLst[i].Pass())
                    {
                        retState = _sameLevelConditonLst[i].ToState;
                        _sameLevelConditonLst.Clear();
                        return retState;
                    }
                }

                lastTotalRate += _sameLevelConditonLst[i].Param.Rate;
            }

            totalRate = 0;
            lastTotalRate = 0;
            curTotalRate = 0;
            _sameLevelConditonLst.Clear();
        }

        //允许状态直接转移
        if (isCanStateToState)
        {
            // This fallback takes the first linked state unconditionally, but only when there are
            // no conditions at all; any condition, even one that did not pass, blocks it.
            if (_conditions.Count == 0 && retState == null && ToStates != null && ToStates.Count > 0)
            {
                retState = ToStates[0];
            }
        }

        return retState;
    }

    /// <summary>
    /// 增加转移的状态
    /// </summary>
    /// <param name="toState"></param>
    public virtual void AddToState(StateBase toState)
    {
        _toStates.Add(toState);
    }

    /// <summary>
    /// 增加转移的状态，并且设置 近的等级越高
    /// </summary>
    /// <param name="toState"></param>
    /// <param name="condition"></param>
    public virtual void AddToState(StateBase toState, ConditionBase condition)
    {
        // Both lists grow together and are swapped together below, so index i of _toStates stays
        // paired with index i of _conditions.
        _toStates.Add(toState);
        _conditions.Add(condition);

        #region 排序条件，级别高的在前面

        // Bubble sort by descending Level; the strict comparison keeps equal levels in insertion
        // order. Example: adding a level-2 condition to levels [3,1] gives [3,2,1].
        for (int i = 0; i < _toStates.Count; i++)
        {
            for (int j = _toStates.Count - 1; j > i; j--)
            {
                StateBase tempState = null;
                ConditionBase tempCondition = null;
                if (_conditions[j].Param.Level > _conditions[j - 1].Param.Level)
                {
                    tempState = _toStates[j];
                    _toStates[j] = _toStates[j - 1];
                    _toStates[j - 1] = tempState;

                    tempCondition = _conditions[j];
                    _conditions[j] = _conditions[j - 1];
                    _conditions[j - 1] = tempCondition;
                }
            }
        }

        #endregion

        // Clearing CreateGUI makes the next InitGUI rebuild the node and redraw its transitions.
        StateParam.CreateGUI = false;
    }

    //设置等级索引
    public void SetLevelIndex()
    {
        // Records the index where each level after the first begins, then the total count, e.g.
        // levels [3,3,1,0] give [2,3,4], and an empty list gives [0]. The -100 start only marks
        // the first condition as a new level, and index 0 is never recorded. Call this after the
        // last AddToState, because sorting can move conditions.
        _levelIndex.Clear();
        int index = -100;
        for (int i = 0; i < _conditions.Count; i++)
        {
            if (_conditions[i].Param.Level != index)
            {
                index = _conditions[i].Param.Level;

                if (i == 0)
                {
                    continue;
                }
                _levelIndex.Add(i);
            }
        }
        _levelIndex.Add(_conditions.Count);
    }
    #endregion

    public virtual void OnGUI()
    {
        // InitGUI returns early once the node is built, so repeated calls create the node once and
        // afterwards only run the parameter drawing.
        _stateParam.InitGUI();
        _stateParam.OnGUI();
    }

    //设置位置信息，用于保存的时候使用
    public void SetPositionData()
    {
        // Writes the same "x;y" form that Init parses, so a saved node reopens at this position.
        _aiStateData.Position = Position.x.ToString() + ";" + Position.y.ToString();
        _aiStateData.StateParam = _stateParam.ToString();

        UpdateToStatesData();
    }

    //更新转移的状态信息
    public void UpdateToStatesData()
    {
        // Joins each list with '|' and no trailing separator, e.g. targets with ids 4 and 7 give
        // "4|7". Conditions are stored as their enum number and their Param string, in the current
        // level-sorted order.
        string toStateIds = string.Empty;
        string conditionTypes = string.Empty;
        string conditionParams = string.Empty;

        string split = "|";

        for (int i = 0; i < _toStates.Count; i++)
        {
            toStateIds += _toStates[i].AIStateData.Id.ToString() + (i < _toStates.Count - 1 ? split : string.Empty);
        }

        for (int i = 0; i < _conditions.Count; i++)
        {
            conditionTypes += ((int)_conditions[i].ConditionType).ToString() + (i < _conditions.Count - 1 ? split : string.Empty);
            conditionParams += _conditions[i].Param.ToString() + (i < _conditions.Count - 1 ? split : string.Empty);
        }

        _aiStateData.ToStateIds = toStateIds;
        _aiStateData.ConditionTypes = conditionTypes;
        _aiStateData.ConditionParams = conditionParams;
    }

    public void DestroyThis()
    {
        // Clears CreateGUI, destroys each condition and the node's GUI object, then empties both
        // lists; states that link to this one are not touched here.
        _stateParam.CreateGUI = false;

        for (int i = 0; i < Conditions.Count; i++)
        {
            Conditions[i].DestroyThis();
        }

        if (this.StateGUIItem != null)
        {
            GameObject.Destroy(this.StateGUIItem.gameObject);
        }

        _toStates.Clear();
        _conditions.Clear();
    }

    #region 事件相关

    /// <summary>
    /// Empty in the base state.
    /// </summary>
    public virtual void OnHitSuccess()
    {

    }

    #endregion

    #region 条件状态消息传递

    /// <summary>
    ///  状态发送消息到目标条件
    /// </summary>
    /// <param name="conType">条件类型</param>
    /// <param name="objs"></param>
    public virtual void SendMsgToCondition(ConditionType conType, params object[] objs)
    {
        // Every condition of the given type receives the same arguments; if none matches, nothing
        // is sent.
        for (int i = 0; i < _conditions.Count; i++)
        {
            if (_conditions[i].ConditionType == conType)
            {
                _conditions[i].ReceiveMsgFromState(objs);
            }
        }
    }

    /// <summary>
    /// 状态发送消息到目标状态
    /// </summary>
    /// <param name="stateType">状态类型</param>
    /// <param name="objs"></param>
    public virtual void SendMsgToState(StateType stateType, params object[] objs)
    {
        for (int i = 0; i < ToStates.Count; i++)
        {
            // Targets are matched by the integer StateType stored in their AIStateData, compared
            // with the enum's numeric value.
            if (ToStates[i]._aiStateData.StateType == (int)stateType)
            {
                ToStates[i].ReceiveMsgFromState(objs);
            }
        }
    }

    /// <summary>
    /// 接收来自条件状态的消息
    /// </summary>
    /// <param name="objs"></param>
    public virtual void ReceiveMsgFromState(params object[] objs)
    {

    }
    #endregion

}
