/// <summary>
/// Key-value preference store with typed get and set for int, float and string. Each getter takes a
/// default (0, 0f or empty string) for missing keys, and there are also key deletion and Save.
/// </summary>
public interface IPlayerPrefs
{
	void SetInt(string _key, int _value);
	int GetInt(string _key, int _defaultValue = 0);
	void SetFloat(string _key, float _value);
	float GetFloat(string _key, float _defaultValue = 0f);
	void SetString(string _key, string _value);
	string GetString(string _key, string _defaultValue = "");
	bool HasKey(string _key);
	void DeleteKey(string _key);
	void DeleteAll();
	void Save();
}
