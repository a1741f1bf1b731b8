/*
 * Carries saved player preferences forward from older app versions, through one lazily created
 * shared instance. VersionCorrect checks a stored correction marker: if it is empty, it reads
 * configured keys, guide keys and system-unlock keys through PGPlayerPrefs and writes each back
 * through PlayerPrefsUtil, then stores the current version as the marker.
 * ServerLoginVersionCorrect works on login data: it moves legacy-named keys to their current names
 * and turns finished daily task ids into task keys. It can also raise a one-shot flag that
 * InitLevelScene later uses to send a single exchange request.
 */
using System;
using System.Collections.Generic;

public class VersionCorrectScript
{
    private static VersionCorrectScript _instance;

    public static VersionCorrectScript Instance
    {
        get
        {
            // The instance is created on first access and the same one is returned after that.
            if (_instance == null)
            {
                _instance = new VersionCorrectScript();
            }
            return _instance;
        }
    }

    public void VersionCorrect()
    {
        string SaveVer = PGPlayerPrefs.GetString(PlayerPrefsEnum2.CurCorrectVersion.ToString(), string.Empty);
        // An empty marker means no correction has been recorded yet, so the keys are saved again.
        if (SaveVer == string.Empty)
        {
            foreach (PlayerPrefsEnumData item in DataManager.PlayerPrefsEnumData)
            {
                // Only entries whose Open value is nonzero are saved again, each under its enum
                // name.
                if (item.Open != 0)
                {

                    string _k = ((PlayerPrefsEnum)item.Id).ToString();
                    ResaveKey(_k, item);
                }
            }

            // One GuideId can appear on several rows, so ids are collected without repeats. For
            // example, ids 3, 3 and 5 give the keys Guide_3 and Guide_5.
            List<int> _guideIds = new List<int>();
            foreach (GuideData item in DataManager.GuideData)
            {
                if (_guideIds.Contains(item.GuideId) == false)
                {
                    _guideIds.Add(item.GuideId);
                }
            }

            foreach (int item in _guideIds)
            {
                ResaveKey(PlayerPrefsEnum.Guide_.ToString() + item.ToString(), DataManager.GetPlayerPrefsEnumDataByType(PlayerPrefsEnum.Guide_));
            }


            // One key is made for each SystemType value, named SystemUnlock_ plus the value's
            // name. All of them share the SystemUnlock_ save type.
            foreach (SystemType item in Enum.GetValues(typeof(SystemType)))
            {
                ResaveKey(PlayerPrefsEnum.SystemUnlock_.ToString() + item, DataManager.GetPlayerPrefsEnumDataByType(PlayerPrefsEnum.SystemUnlock_));
            }
        }
        // The marker is written on every call, so the save-again step runs only while the marker
        // is still empty.
        PGPlayerPrefs.SetString(PlayerPrefsEnum2.CurCorrectVersion.ToString(), ConfigManager.Instance.Version);
    }


    public void ServerLoginVersionCorrect(RecLogin recLogin)
    {
        // An empty Version in the login data means the legacy key names are still in use and must
        // be moved.
        if (PlayerPrefsUtil.GetString(PlayerPrefsEnum.Version.ToString(), string.Empty, false, recLogin) == string.Empty)
        {
            Swap("ShuangXiuNotMaxTime", PlayerPrefsEnum.SXTime.ToString(), "String", recLogin);
            Swap("WeekRewardReceiveTime", PlayerPrefsEnum.WeekRT.ToString(), "String", recLogin);
            Swap("BeautyRefreshInfo", PlayerPrefsEnum.LoveT.ToString(), "String", recLogin);
            Swap("TiLiNotMaxTime", PlayerPrefsEnum.TiLiT.ToString(), "String", recLogin);
            Swap("DailyTaskRefreshTime", PlayerPrefsEnum.DTaskT.ToString(), "String", recLogin);
            Swap("ShakeTreeRefreshTime", PlayerPrefsEnum.DSHAKETREET.ToString(), "String", recLogin);
            Swap("JiFenShaiLastOpponentFightOver", PlayerPrefsEnum.JFS_Over.ToString(), "String", recLogin);
            Swap("JiFenShaiHandRefreshTime", PlayerPrefsEnum.JFS_HT.ToString(), "String", recLogin);
            Swap("JueDouChangLastOpponentFightOver", PlayerPrefsEnum.JDC_Over.ToString(), "String", recLogin);

            Swap("JiFenShaiLastOpponentUserId", PlayerPrefsEnum.JFS_LOUId.ToString(), "Int", recLogin);
            Swap("JiFenShaiLastOpponentTeamZDL", PlayerPrefsEnum.JFS_LOTZDL.ToString(), "Int", recLogin);
            Swap("JiFenShaiHandRefreshCount", PlayerPrefsEnum.JFS_HC.ToString(), "Int", recLogin);
            Swap("JueDouChangLastOpponentUserId", PlayerPrefsEnum.JDC_LOUId.ToString(), "Int", recLogin);

            // Old statistics keys use the enum name. New ones use DVal_ plus the numeric value, so
            // a value of 2 goes to DVal_2.
            foreach (var item in Enum.GetValues(typeof(UserStatisticsType)))
            {
                Swap("USER_STATISTICS_TYPE_" + item.ToString(), PlayerPrefsEnum.DVal.ToString() + "_" + (int)item, "Int", recLogin);
            }
        }

        if (recLogin.UserInfo.HasFinishDailyTaskIds != null && recLogin.UserInfo.HasFinishDailyTaskIds.Count > 0)
        {
            // The list is rebuilt only when ids are present. Ids with no DailyTaskData entry are
            // skipped.
            recLogin.UserInfo.HasFinishDailyTasks = new List<string>();
            for (int i = 0; i < recLogin.UserInfo.HasFinishDailyTaskIds.Count; i++)
            {
                DailyTaskData _dailyTaskData = DataManager.DailyTaskData.GetObject(recLogin.UserInfo.HasFinishDailyTaskIds[i]);
                if (_dailyTaskData != null)
                {
                    string _dailyTaskDataKey = Common.GetDailyTaskKey(_dailyTaskData);
                    if (recLogin.UserInfo.HasFinishDailyTasks.Contains(_dailyTaskDataKey) == false)
                    {
                        recLogin.UserInfo.HasFinishDailyTasks.Add(_dailyTaskDataKey);
                    }
                }
            }
            // Runs after the conversion, so the ids are not converted again.
            WebServerMonitor.Instance.ClearHasFinishDailyTaskIds();
        }






        // The version is read from WebServerMonitor's login data, not from the recLogin argument.
        string _lastVerStr = PlayerPrefsUtil.GetString(PlayerPrefsEnum.Version.ToString(), string.Empty, false, WebServerMonitor.Instance.LoginData);
        if (string.IsNullOrEmpty(_lastVerStr) == false)
        {
            // Under Common.GetVersionValue's ordering, this matches a last version below 1.1.0
            // when the running version is at least 1.1.0.
            if (Common.GetVersionValue(_lastVerStr) < Common.GetVersionValue("1.1.0") && Common.GetVersionValue(ConfigManager.Instance.Version) >= Common.GetVersionValue("1.1.0"))
            {
                _giveHunShiGuideGift = true;
            }


            if (Common.GetVersionValue(_lastVerStr) < Common.GetVersionValue("1.2.0"))
            {
                // When the last version is below 1.2.0, EliteCount is set to the static daily
                // limit.
                recLogin.UserInfo.EliteCount = (int)Common.GetStaticData(StaticDataEnum.ELITE_DAILY_LIMIT);
            }




        }


    }



    /// <summary>
    /// Set during login and cleared when InitLevelScene uses it, so the gift request is sent at
    /// most once.
    /// </summary>
    private bool _giveHunShiGuideGift;

    public void InitLevelScene()
    {
        if (_giveHunShiGuideGift)
        {
            HunShiGuideGift();
            _giveHunShiGuideGift = false;
        }
    }

    public void HunShiGuideGift()
    {
        // The request is sent only if stage key 12 exists. It passes an empty get dictionary and
        // one entry in the use dictionary.
        if (ProxyUser.Instance.RecLogin.UserInfo.StageDic.ContainsKey(12))
        {
            Dictionary<int, int> _get = new Dictionary<int, int>();
            Dictionary<int, int> _useDic = new Dictionary<int, int>();

            _useDic.Add(1001, 7);

            ProxyUser.Instance.ReqExchangeItem(SourceGetChineseType.NONE, SourceGetChineseType.NONE, SourceUseChineseType.NONE, SourceUseChineseType.NONE, _get, _useDic, 1f, false, null, null, true, true, false);
        }
    }

    /// <summary>
    /// Copies oldKey to newKey using the type that saveType names, then removes oldKey. Does
    /// nothing if oldKey is absent.
    /// </summary>
    public void Swap(string oldKey, string newKey, string saveType, RecLogin recLogin)
    {
        if (PlayerPrefsUtil.HasKey(oldKey, false, recLogin))
        {
            if (saveType == "String")
            {
                string _str = PlayerPrefsUtil.GetString(oldKey, string.Empty, false, recLogin);
                PlayerPrefsUtil.SetString(newKey, _str);
            }
            else if (saveType == "Int")
            {
                int _int = PlayerPrefsUtil.GetInt(oldKey, 0, false, recLogin);
                PlayerPrefsUtil.SetInt(newKey, _int);
            }
            else if (saveType == "Float")
            {
                float _float = PlayerPrefsUtil.GetFloat(oldKey, 0, false, recLogin);
                PlayerPrefsUtil.SetFloat(newKey, _float);
            }

            // Removing the old key means a later call finds nothing to move.
            PlayerPrefsUtil.DeleteKey(oldKey);
        }
    }


    /// <summary>
    /// Reads the raw value through PGPlayerPrefs and writes it again through PlayerPrefsUtil.
    /// Nothing happens if the key is missing or the save type matches none of the three branches.
    /// </summary>
    public void ResaveKey(string key, PlayerPrefsEnumData data)
    {
        if (PGPlayerPrefs.HasKey(key))
        {
            if (data.SaveType == "String")
            {
                PlayerPrefsUtil.SetString(key, PGPlayerPrefs.GetString(key, string.Empty));
            }
            else if (data.SaveType == "Int")
            {
                PlayerPrefsUtil.SetInt(key, PGPlayerPrefs.GetInt(key, 0));
            }
            else if (data.SaveType == "Float")
            {
                PlayerPrefsUtil.SetFloat(key, PGPlayerPrefs.GetFloat(key, 0));
            }
        }
    }
}
