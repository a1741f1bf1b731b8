/// <summary>
/// Object-string serializer: turns an object into a string and a string back into T.
/// </summary>
public interface ISerialize
{
	T DeserializeObject<T>(string _srcValue);
	string SerializeObject(object _obj);
}
