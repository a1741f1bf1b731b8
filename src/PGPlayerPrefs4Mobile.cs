/// <summary>
/// IPlayerPrefs over PGPlayerPrefs, handed to the analytics client's post cache.
/// </summary>
public class PGPlayerPrefs4Mobile : IPlayerPrefs
{
    /// <summary>
    /// Writes go only to the device through PGPlayerPrefs, never into the save tags that
    /// PlayerPrefsUtil keeps, so cached values stay on this device.
    /// </summary>
    public void SetInt(string _key, int _value)
    {
        PGPlayerPrefs.SetInt(_key, _value);
    }

    /// <summary>
    /// Missing keys read 0 here, 0f for floats and an empty string for strings, the same defaults
    /// PGPlayerPrefs uses.
    /// </summary>
    public int GetInt(string _key, int _defaultValue = 0)
    {
        return PGPlayerPrefs.GetInt(_key, _defaultValue);
    }

    public void SetFloat(string _key, float _value)
    {
        PGPlayerPrefs.SetFloat(_key, _value);
    }

    public float GetFloat(string _key, float _defaultValue = 0f)
    {
        return PGPlayerPrefs.GetFloat(_key, _defaultValue);
    }

    public void SetString(string _key, string _value)
    {
        PGPlayerPrefs.SetString(_key, _value);
    }

    public string GetString(string _key, string _defaultValue = "")
    {
        return PGPlayerPrefs.GetString(_key, _defaultValue);
    }

    public bool HasKey(string _key)
    {
        return PGPlayerPrefs.HasKey(_key);
    }

    public void DeleteKey(string _key)
    {
        PGPlayerPrefs.DeleteKey(_key);
    }

    /// <summary>
    /// Clears all of the game's device keys, not only the cache's.
    /// </summary>
    public void DeleteAll()
    {
        PGPlayerPrefs.DeleteAll();
    }

    /// <summary>
    /// Flushes pending writes to disk.
    /// </summary>
    public void Save()
    {
        PGPlayerPrefs.Save();
    }
}
