using UnityEngine;

/// <summary>
/// State machine of one owner over FSState states: SMUpdate runs the current state's Execute,
/// ChangeState exits the current state and enters the new one. The owner forwards its
/// enable/disable/destroy events, which go on to the current state.
/// </summary>
public class FSStateMachine<T> where T : MonoBehaviour
{
    private readonly T _owner;
    private FSState<T> _currentState;

    public FSStateMachine(T owner)
    {
        _owner = owner;
    }

    public FSState<T> CurrentState()
    {
        return _currentState;
    }

    /// <summary>
    /// Makes state current (its OnAwake runs); OnStart then starts it as the entry state.
    /// </summary>
    public void SetCurrentState(FSState<T> state)
    {
        _currentState = state;
        if (_currentState != null)
        {
            _currentState.OnAwake();
        }
    }

    /// <summary>
    /// Starts the entry state: its OnStart, then Enter.
    /// </summary>
    public void OnStart()
    {
        if (_currentState != null)
        {
            _currentState.OnStart();
            _currentState.Enter(_owner);
        }
    }

    public void SMUpdate()
    {
        if (_currentState != null)
        {
            _currentState.Execute(_owner);
        }
    }

    public void ChangeState(FSState<T> newState)
    {
        if (newState == null)
        {
            return;
        }
        if (_currentState != null)
        {
            _currentState.Exit(_owner);
        }
        _currentState = newState;
        _currentState.OnAwake();
        _currentState.Enter(_owner);
    }

    public void OnEnable()
    {
        if (_currentState != null)
        {
            _currentState.OnEnable();
        }
    }

    public void OnDisable()
    {
        if (_currentState != null)
        {
            _currentState.OnDisable();
        }
    }

    public void OnDestroy()
    {
        if (_currentState != null)
        {
            _currentState.OnDestroy();
        }
    }
}
