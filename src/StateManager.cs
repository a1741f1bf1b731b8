using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds a set of state displays (tab pages) and the name of the current one. prefsKey and
/// isPrefsSave say whether, and under which PlayerPrefs key, the chosen page is remembered.
/// Work queued with FinalAppend runs at the end of the frame's updates.
/// </summary>
public class StateManager : MonoBehaviour
{
    public string prefsKey = string.Empty;
    public bool isPrefsSave;

    [NonSerialized]
    public string currentStateName = string.Empty;

    protected List<StateDisplay> _states = new List<StateDisplay>();
    private readonly List<Action> _finalActions = new List<Action>();

    protected virtual void Awake()
    {
    }

    public virtual void Start()
    {
    }

    /// <summary>
    /// Back to no current state.
    /// </summary>
    public virtual void Return()
    {
        currentStateName = string.Empty;
        _finalActions.Clear();
    }

    public void AddState(StateDisplay state)
    {
        if (state != null && !_states.Contains(state))
        {
            _states.Add(state);
        }
    }

    public void FinalAppend(Action action)
    {
        if (action != null)
        {
            _finalActions.Add(action);
        }
    }

    void LateUpdate()
    {
        if (_finalActions.Count == 0)
        {
            return;
        }
        Action[] actions = _finalActions.ToArray();
        _finalActions.Clear();
        for (int i = 0; i < actions.Length; i++)
        {
            actions[i]();
        }
    }
}
