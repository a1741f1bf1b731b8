using System.Collections.Generic;
using System.Globalization;

/// <summary>
/// 玩家存档标记: keys that belong to the player's account are also kept in the save, in
/// UserInfo.NetWorkPlayerTags, so they travel with it (ReqSaveUserTags writes them on the server
/// side). isAccountBind marks the account-binding keys (UserId, UserName, LoginPWD, SName ...),
/// which are read before any save is loaded and therefore live on the device first.
/// Every write also goes to the device store, so a read finds the value in either place; but a
/// key the client's loaded save no longer has (a daily value cleared) is gone, not read from the device.
/// </summary>
public static class PlayerPrefsUtil
{
    #region Set
    public static void SetInt(string key, int value, bool isAccountBind = false)
    {
        PGPlayerPrefs.SetInt(key, value);
        _setTag(key, value.ToString(CultureInfo.InvariantCulture), isAccountBind);
    }

    public static void SetFloat(string key, float value, bool isAccountBind = false)
    {
        PGPlayerPrefs.SetFloat(key, value);
        _setTag(key, value.ToString("R", CultureInfo.InvariantCulture), isAccountBind);
    }

    public static void SetString(string key, string value, bool isAccountBind = false)
    {
        PGPlayerPrefs.SetString(key, value);
        _setTag(key, value, isAccountBind);
    }
    #endregion

    #region Get
    /// <summary>
    /// recLogin names the save to read (the server copy or the client copy); null means the
    /// client's current save.
    /// </summary>
    public static int GetInt(string key, int defaultValue = 0, bool isAccountBind = false, RecLogin recLogin = null)
    {
        string tag;
        if (_tryGetTag(key, isAccountBind, recLogin, true, out tag))
        {
            int i;
            if (int.TryParse(tag, NumberStyles.Integer, CultureInfo.InvariantCulture, out i))
            {
                return i;
            }
            float f;
            if (float.TryParse(tag, NumberStyles.Float, CultureInfo.InvariantCulture, out f))
            {
                return (int)f;
            }
        }
        if (_onDevice(key, isAccountBind, recLogin))
        {
            return PGPlayerPrefs.GetInt(key, defaultValue);
        }
        if (_tryGetTag(key, isAccountBind, recLogin, false, out tag))
        {
            int i;
            if (int.TryParse(tag, NumberStyles.Integer, CultureInfo.InvariantCulture, out i))
            {
                return i;
            }
        }
        return defaultValue;
    }

    public static float GetFloat(string key, float defaultValue = 0f, bool isAccountBind = false, RecLogin recLogin = null)
    {
        string tag;
        float f;
        if (_tryGetTag(key, isAccountBind, recLogin, true, out tag)
            && float.TryParse(tag, NumberStyles.Float, CultureInfo.InvariantCulture, out f))
        {
            return f;
        }
        if (_onDevice(key, isAccountBind, recLogin))
        {
            return PGPlayerPrefs.GetFloat(key, defaultValue);
        }
        if (_tryGetTag(key, isAccountBind, recLogin, false, out tag)
            && float.TryParse(tag, NumberStyles.Float, CultureInfo.InvariantCulture, out f))
        {
            return f;
        }
        return defaultValue;
    }

    public static string GetString(string key, string defaultValue = "", bool isAccountBind = false, RecLogin recLogin = null)
    {
        string tag;
        if (_tryGetTag(key, isAccountBind, recLogin, true, out tag))
        {
            return tag;
        }
        if (_onDevice(key, isAccountBind, recLogin))
        {
            return PGPlayerPrefs.GetString(key, defaultValue);
        }
        if (_tryGetTag(key, isAccountBind, recLogin, false, out tag))
        {
            return tag;
        }
        return defaultValue;
    }
    #endregion

    public static bool HasKey(string key, bool isAccountBind = false, RecLogin recLogin = null)
    {
        string tag;
        return _tryGetTag(key, isAccountBind, recLogin, true, out tag)
            || _onDevice(key, isAccountBind, recLogin)
            || _tryGetTag(key, isAccountBind, recLogin, false, out tag);
    }

    /// <summary>
    /// Removes the key from the device and from the client's copy of the save.
    /// </summary>
    public static void DeleteKey(string key)
    {
        PGPlayerPrefs.DeleteKey(key);
        Dictionary<string, string> tags = _tags(ProxyUser.Instance.RecLogin);
        if (tags != null)
        {
            tags.Remove(key);
        }
    }

    /// <summary>
    /// Save tags are read before the device for account keys (or for any key when a save is
    /// named), and after it for account-binding keys read with no save named.
    /// </summary>
    private static bool _tryGetTag(string key, bool isAccountBind, RecLogin recLogin, bool first, out string value)
    {
        value = null;
        if (key == null)
        {
            return false;
        }
        bool tagsFirst = !isAccountBind || recLogin != null;
        if (tagsFirst != first)
        {
            return false;
        }
        Dictionary<string, string> tags = _tags(recLogin ?? ProxyUser.Instance.RecLogin);
        return tags != null && tags.TryGetValue(key, out value) && value != null;
    }

    private static bool _onDevice(string key, bool isAccountBind, RecLogin recLogin)
    {
        return PGPlayerPrefs.HasKey(key) && (isAccountBind || recLogin != null || _tags(ProxyUser.Instance.RecLogin) == null);
    }

    private static Dictionary<string, string> _tags(RecLogin recLogin)
    {
        if (recLogin == null || recLogin.UserInfo == null)
        {
            return null;
        }
        return recLogin.UserInfo.NetWorkPlayerTags;
    }

    /// <summary>
    /// Account keys of a logged-in player are sent to the save as a user tag; ProxyUser copies
    /// the tag into the client's save when the reply comes.
    /// </summary>
    private static void _setTag(string key, string value, bool isAccountBind)
    {
        if (isAccountBind || key == null)
        {
            return;
        }
        RecLogin recLogin = ProxyUser.Instance.RecLogin;
        if (recLogin == null || recLogin.UserInfo == null)
        {
            return;
        }
        if (recLogin.UserInfo.NetWorkPlayerTags == null)
        {
            recLogin.UserInfo.NetWorkPlayerTags = new Dictionary<string, string>();
        }
        string old;
        if (recLogin.UserInfo.NetWorkPlayerTags.TryGetValue(key, out old) && old == value)
        {
            return;
        }
        ProxyUser.Instance.ReqSaveUserTags(key, value);
    }
}
