/// <summary>
/// Factory contract: Init builds a T from one string parameter and returns it.
/// </summary>
public interface IClassInit<T>
{
	T Init(string _param);
}
