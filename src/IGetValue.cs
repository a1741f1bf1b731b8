/// <summary>
/// Value source loaded from a string by Parse and read back as string or float.
/// </summary>
public interface IGetValue
{
	string GetResultWithString(object[] methodParams);
	float GetResultWithFloat(object[] methodParams);
	void Parse(string datats);
}
