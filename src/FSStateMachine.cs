/// <summary>
/// State machine of one owner: SMUpdate runs the current state's Execute, ChangeState exits the
/// current state and enters the new one. The owner forwards its enable/disable/destroy events.
/// </summary>
public class FSStateMachine<T>
{
    private readonly T _owner;
    private FSState<T> _currentState;
    private bool _started;
    private bool _running;

    public FSStateMachine(T owner)
    {
        _owner = owner;
    }

    public FSState<T> CurrentState()
    {
        return _currentState;
    }

    /// <summary>
    /// Sets the current state without Enter; OnStart enters it.
    /// </summary>
    public void SetCurrentState(FSState<T> state)
    {
        _currentState = state;
    }

    public void OnStart()
    {
        _started = true;
        _running = true;
        if (_currentState != null)
        {
            _currentState.Enter(_owner);
        }
    }

    public void SMUpdate()
    {
        if (_running && _currentState != null)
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
        _currentState.Enter(_owner);
    }

    public void OnEnable()
    {
        _running = _started;
    }

    public void OnDisable()
    {
        _running = false;
    }

    /// <summary>
    /// Leaves the current state for good.
    /// </summary>
    public void OnDestroy()
    {
        if (_currentState != null)
        {
            _currentState.Exit(_owner);
        }
        _currentState = null;
        _started = false;
        _running = false;
    }
}
