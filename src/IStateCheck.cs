/*
 * State machine host that lists transitions for an enum state and switches to a new IState.
 */
using System.Collections.Generic;

public interface IStateCheck<T, TEnum>
{
	List<Transition<T>> GetTransList(TEnum stateType);
	void ChangeState(IState<T> newState);
}
