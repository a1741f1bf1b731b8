/*
 * Base transition in the AI state graph. Init stores the source state, the target state, the
 * condition type and the parameters, and Pass decides whether the transition may fire. Character,
 * Controller and Target are looked up from the source state through AIBehaviorUtil on every read
 * rather than cached. End and ReceiveMsgFromState let the owning state reset or feed data for each
 * run.
 */
using UnityEngine;

/// <summary>
/// 状态转移条件基类：连接 State 到 ToState，Pass() 为真时可以转移。
/// </summary>
public class ConditionBase
{
    protected StateBase _state;
    protected StateBase _toState;
    protected ConditionType _conditionType;
    protected ConditionParamBase _param;

    public ConditionGUIItem ConditionGUIItem;

    public StateBase State
    {
        get { return _state; }
        set { _state = value; }
    }

    public StateBase ToState
    {
        get { return _toState; }
        set { _toState = value; }
    }

    public ConditionType ConditionType
    {
        get { return _conditionType; }
        set { _conditionType = value; }
    }

    public ConditionParamBase Param
    {
        get { return _param; }
        set { _param = value; }
    }

    // 编辑器中画在两个状态中间
    public Vector2 Position
    {
        get
        {
            if (_state == null || _toState == null)
            {
                return Vector2.zero;
            }
            // Midpoint of the two states: states at (0, 0) and (100, 40) give (50, 20).
            return new Vector2((_state.Position.x + _toState.Position.x) / 2, (_state.Position.y + _toState.Position.y) / 2);
        }
    }

    protected CharacterBase Character
    {
        get { return AIBehaviorUtil.GetCharacter(_state); }
    }

    protected AIController Controller
    {
        get { return AIBehaviorUtil.GetController(_state); }
    }

    protected CharacterBase Target
    {
        get { return AIBehaviorUtil.GetTarget(_state); }
    }

    public virtual void Init(StateBase state, StateBase toState, ConditionType conditionType, ConditionParamBase param)
    {
        _state = state;
        _toState = toState;
        _conditionType = conditionType;
        _param = param;
    }

    public virtual bool Pass()
    {
        // An unoverridden condition always passes, so its transition can fire right away.
        return true;
    }

    // 所属状态被切走时调用，清掉条件里记下的东西
    public virtual void End()
    {
    }

    public virtual void ReceiveMsgFromState(params object[] objs)
    {
    }

    public virtual void OnGUI()
    {
        if (_param == null)
        {
            return;
        }
        // InitGUI runs before OnGUI on every call.
        _param.InitGUI();
        _param.OnGUI();
    }

    public void DestroyThis()
    {
        if (_param != null)
        {
            // Clears the parameter's CreateGUI flag and destroys the GUI item, while the states
            // and the parameter stay assigned.
            _param.CreateGUI = false;
        }
        if (ConditionGUIItem != null)
        {
            GameObject.Destroy(ConditionGUIItem.gameObject);
            ConditionGUIItem = null;
        }
    }
}
