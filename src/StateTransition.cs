/*
 * Names the link object after its start and end states joined by "->".
 */
using UnityEngine;

/// <summary>
/// 状态编辑器里两个状态框之间的连线
/// </summary>
public class StateTransition : MonoBehaviour
{
    public void Init(StateBase startState, StateBase endState)
    {
        name = startState + "->" + endState;
    }
}
