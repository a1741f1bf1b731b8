/// <summary>
/// State over owner T: entered with the owner, updated with a time delta, then exited.
/// </summary>
public interface IState<T>
{
	void OnEnter(T t);
	void OnUpdate(float deltaTime);
	void OnExit();
}
