/*
 * Runs one-time conversions of saved login data and keeps mail read state, with PlayerPrefs flags
 * recording which conversions have run. Mail state lives in two UserInfo copies,
 * WebServerMonitor's LoginData and ProxyUser's RecLogin; writes and deletes go to both and then
 * raise SaveLoginMsgPerFrame, while reads use RecLogin only. Stage records are converted from
 * StageInfo into StageProgress, which packs star flags and pass count into one int. The star
 * helpers here map LevelStarConditionType values onto LEVEL_STAR_TYPE flags for it.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using System.Runtime.InteropServices;

public class ProxySaveInfoConvert: Singleton<ProxySaveInfoConvert>
{
    /// <summary>
    /// Mail keys are this prefix followed by the mail Id.
    /// </summary>
    string m_MailPrefix = PlayerPrefsEnum.MailID_New.ToString();

    public void UpdateMailLatestSaveInfo(List<MailBean> mailLst)
    {
        // On the first run (flag 0), mail entries move out of NetWorkPlayerTags for both copies
        // and the flag becomes 1; pruning then runs on every call.
        int convertInt = PlayerPrefsUtil.GetInt(PlayerPrefsEnum.MailSaveInfoConvert.ToString(), 0, false, WebServerMonitor.Instance.LoginData);
        if(convertInt == 0)
        {
            WebServerMonitor.Instance.LoginData.UserInfo.MailSaveInfoDic = _FilterMailSaveInfo(WebServerMonitor.Instance.LoginData.UserInfo);
            ProxyUser.Instance.RecLogin.UserInfo.MailSaveInfoDic = _FilterMailSaveInfo(ProxyUser.Instance.RecLogin.UserInfo);

            PlayerPrefsUtil.SetInt(PlayerPrefsEnum.MailSaveInfoConvert.ToString(), 1, false);
        }

        _FilterOutofDateMails(WebServerMonitor.Instance.LoginData.UserInfo, mailLst);
        _FilterOutofDateMails(ProxyUser.Instance.RecLogin.UserInfo, mailLst);

        WebServerMonitor.Instance.SaveLoginMsgPerFrame = true;
    }

    Dictionary<string, int> _FilterMailSaveInfo(UserInfo userInfo)
    {
        Dictionary<string, int> mailSaveInfoDic = new Dictionary<string, int>();
        Dictionary<string, string> rightTags = new Dictionary<string, string>();
        // Tags without the mail prefix are kept, and NetWorkPlayerTags is replaced by them.
        // Prefixed tags become mail entries, with an unparsable value stored as 0.
        foreach(var v in userInfo.NetWorkPlayerTags)
        {
            if (!v.Key.StartsWith(m_MailPrefix))
            {
                rightTags.Add(v.Key, v.Value);
            }
            else
            {
                int res = 0;
                int.TryParse(v.Value, out res);
                mailSaveInfoDic.Add(v.Key, res);
            }
        }

        userInfo.NetWorkPlayerTags = rightTags;

        return mailSaveInfoDic;
    }

    /// <summary>
    /// Keeps only the keys of mails still in mailLst: with mails 5 and 7 and saved keys for 5 and
    /// 9, only the key for 5 survives. A null list leaves the dictionary unchanged.
    /// </summary>
    void _FilterOutofDateMails(UserInfo userInfo, List<MailBean> mailLst)
    {
        if (mailLst == null)
        {
            return;
        }
        Dictionary<string, int> mailInfoDic = new Dictionary<string, int>();
        for(int i =0, count = mailLst.Count; i < count; i++)
        {
            string targetKey = m_MailPrefix + mailLst[i].Id;
            int mailValue = 0;
            // Listed mails with no saved value stay absent, so GetMailIDSaveInfo reports 0 for
            // them.
            if(userInfo.MailSaveInfoDic.TryGetValue(targetKey, out mailValue))
            {
                mailInfoDic.Add(targetKey, mailValue);
            }
        }
        userInfo.MailSaveInfoDic = mailInfoDic;
    }

    public void SetMailIDSaveInfo(string mailKey, int mailValue)
    {
        _SetMailSaveInfo(WebServerMonitor.Instance.LoginData.UserInfo, mailKey, mailValue);
        _SetMailSaveInfo(ProxyUser.Instance.RecLogin.UserInfo, mailKey, mailValue);
        WebServerMonitor.Instance.SaveLoginMsgPerFrame = true;
    }

    void _SetMailSaveInfo(UserInfo userInfo, string mailKey, int mailValue)
    {
        userInfo.MailSaveInfoDic[mailKey] = mailValue;
    }


    public int GetMailIDSaveInfo(string mailKey)
    {
        int mailValue = 0;
        ProxyUser.Instance.RecLogin.UserInfo.MailSaveInfoDic.TryGetValue(mailKey, out mailValue);

        return mailValue;
    }

    public void DeleteMailKey(string mailKey)
    {
        WebServerMonitor.Instance.LoginData.UserInfo.MailSaveInfoDic.Remove(mailKey);
        ProxyUser.Instance.RecLogin.UserInfo.MailSaveInfoDic.Remove(mailKey);
        WebServerMonitor.Instance.SaveLoginMsgPerFrame = true;
    }

    public void HandleLoginSaveInfoConvert()
    {
        HandleBagItems();
    }

    public void HandleBagItems()
    {
        // Any flag value other than 1 runs the conversion, which rebuilds Bag without the four IDs
        // in the list and then sets the flag.
        int convertInt = PlayerPrefsUtil.GetInt(PlayerPrefsEnum.BagSaveInfoConvert.ToString(), 0, false, WebServerMonitor.Instance.LoginData);

        if(convertInt != 1)
        {
            Dictionary<int, EncryptInt> tmpBag = new Dictionary<int, EncryptInt>();
            List<int> invalidIDLst = new List<int>() { 4312, 4311, 4314, 4313 };
            foreach(var v in WebServerMonitor.Instance.LoginData.UserInfo.Bag)
            {
                if (!invalidIDLst.Contains(v.Key))
                {
                    tmpBag.Add(v.Key, v.Value);
                }
            }
            WebServerMonitor.Instance.LoginData.UserInfo.Bag = tmpBag;
            WebServerMonitor.Instance.SaveLoginMsgPerFrame = true;
            PlayerPrefsUtil.SetInt(PlayerPrefsEnum.BagSaveInfoConvert.ToString(), 1, false);
        }

    }

    public void HandleRoyalDuel()
    {
        // Has the same body and the same BagSaveInfoConvert flag as HandleBagItems, so whichever
        // runs first makes the other skip.
        int convertInt = PlayerPrefsUtil.GetInt(PlayerPrefsEnum.BagSaveInfoConvert.ToString(), 0, false, WebServerMonitor.Instance.LoginData);

        if (convertInt != 1)
        {
            Dictionary<int, EncryptInt> tmpBag = new Dictionary<int, EncryptInt>();
            List<int> invalidIDLst = new List<int>() { 4312, 4311, 4314, 4313 };
            foreach (var v in WebServerMonitor.Instance.LoginData.UserInfo.Bag)
            {
                if (!invalidIDLst.Contains(v.Key))
                {
                    tmpBag.Add(v.Key, v.Value);
                }
            }
            WebServerMonitor.Instance.LoginData.UserInfo.Bag = tmpBag;
            WebServerMonitor.Instance.SaveLoginMsgPerFrame = true;
            PlayerPrefsUtil.SetInt(PlayerPrefsEnum.BagSaveInfoConvert.ToString(), 1, false);
        }
    }

    public void HandleStageSaveInfo()
    {
        int hasConvert = PlayerPrefsUtil.GetInt(PlayerPrefsEnum.StageSaveInfoConvert.ToString(), 0, false, WebServerMonitor.Instance.LoginData);
        // Here the done value is 2, so a flag of 0 or 1 still converts. The old Stage dictionary
        // is emptied after conversion, and the save flag is raised on every call.
        if (hasConvert != 2)
        {
            _ConvertStageInfoToProgress(WebServerMonitor.Instance.LoginData.UserInfo);
            WebServerMonitor.Instance.LoginData.UserInfo.Stage?.Clear();
            PlayerPrefsUtil.SetInt(PlayerPrefsEnum.StageSaveInfoConvert.ToString(), 2, false);
        }
        WebServerMonitor.Instance.SaveLoginMsgPerFrame = true;
    }

    void _ConvertStageInfoToProgress(UserInfo userInfo)
    {
        Dictionary<int, StageInfo> stageDic = userInfo.Stage;
        // With no stage records, StageDic is left as it was.
        if (stageDic == null || stageDic.Count == 0)
        {
            return;
        }

        Dictionary<int, StageProgress> stageProgDic = new Dictionary<int, StageProgress>();
        foreach (var v in stageDic)
        {
            stageProgDic.Add(v.Key, new StageProgress(v.Value));
        }
        userInfo.StageDic = stageProgDic;
    }

    #region 大地图转换
    public LEVEL_STAR_TYPE ConvertStarCondToStarType(LevelStarConditionType starCond)
    {
        LEVEL_STAR_TYPE starType = LEVEL_STAR_TYPE.None;
        // Maps by member name, so a condition matches the LEVEL_STAR_TYPE member spelled the same
        // way.
        EnumUtil.TryParse<LEVEL_STAR_TYPE>(starCond.ToString(), out starType);

        return starType;
    }

    public LEVEL_STAR_TYPE ConvertStarCondLstToStarType(List<LevelStarConditionType> starCondLst)
    {
        LEVEL_STAR_TYPE starType = LEVEL_STAR_TYPE.None;
        if (starCondLst == null)
        {
            return starType;
        }

        for (int i = 0, count = starCondLst.Count; i < count; i++)
        {
            // Flags are ORed as shorts, so conditions mapping to 1 and 4 give 5, and repeated
            // conditions add nothing.
            starType = (LEVEL_STAR_TYPE)((short)starType | (short)ConvertStarCondToStarType(starCondLst[i]));
        }

        return starType;
    }

    public List<LEVEL_STAR_TYPE> GetStarTypeLst(LEVEL_STAR_TYPE starType)
    {
        List<LEVEL_STAR_TYPE> starTypeLst = new List<LEVEL_STAR_TYPE>();

        if (starType == (short)LEVEL_STAR_TYPE.None)
        {
            return starTypeLst;
        }

        foreach (LEVEL_STAR_TYPE v in System.Enum.GetValues(typeof(LEVEL_STAR_TYPE)))
        {
            // A member is listed when all its bits are set in starType, in the order
            // Enum.GetValues returns. None is excluded and gives an empty list.
            if ((((short)v & (short)starType) == (short)v) && (v != (short)LEVEL_STAR_TYPE.None))
            {
                starTypeLst.Add(v);
            }
        }

        return starTypeLst;
    }
    #endregion

}

/// <summary>
/// The explicit layout overlays fields: StageData spans bytes 0-3, LevelStarType starts at byte 0
/// and PassCount sits at bytes 2-3, so writing either view changes StageData. Only StageData is
/// written to JSON, under "s". With a two-byte star type on a little-endian platform, flags 5 and
/// pass count 3 store 3 * 65536 + 5 = 196613.
/// </summary>
[StructLayout(LayoutKind.Explicit)]
public class StageProgress
{
    [NonSerialized]
    [FieldOffset(0)]
    public LEVEL_STAR_TYPE LevelStarType;

    [NonSerialized]
    [FieldOffset(2)]
    public short PassCount;

    [FieldOffset(0), JsonProperty("s")]
    public int StageData;

    public StageProgress() { }

    public StageProgress(int _stageData)
    {
        StageData = _stageData;
    }

    public StageProgress(LEVEL_STAR_TYPE _lvStarType, int _passCount)
    {
        LevelStarType = _lvStarType;
        PassCount = (short)_passCount;
    }

    public StageProgress(StageInfo stageInfo)
    {
        // Converts an old StageInfo record, combining its star condition list into flags.
        LevelStarType = Singleton<ProxySaveInfoConvert>.Instance.ConvertStarCondLstToStarType(stageInfo.StarConditionType);
        PassCount = (short)stageInfo.PassCount;
    }

    #region 状态
    /// <summary>
    /// Recomputed from the flags on each read, building a new list each time.
    /// </summary>
    [JsonIgnore]
    public int StarCount
    {
        get
        {
            return Singleton<ProxySaveInfoConvert>.Instance.GetStarTypeLst(LevelStarType).Count;
        }
    }

    [JsonIgnore]
    public List<LEVEL_STAR_TYPE> StarLst
    {
        get
        {
            return Singleton<ProxySaveInfoConvert>.Instance.GetStarTypeLst(LevelStarType);
        }
    }
    #endregion 

    /// <summary>
    /// Adds new star flags without clearing earned ones and adds to the pass count, which as a
    /// short wraps past 32767 in an unchecked context.
    /// </summary>
    public void Pass(LEVEL_STAR_TYPE _lvStarType, int _count)
    {
        LevelStarType |= _lvStarType;
        PassCount += (short)_count;
    }

    public bool Contains(LevelStarConditionType starCondType)
    {
        LEVEL_STAR_TYPE starType = Singleton<ProxySaveInfoConvert>.Instance.ConvertStarCondToStarType(starCondType);

        // True only when every bit of the mapped flag is set; a condition that maps to a flag with
        // no bits always passes.
        return ((short)starType & (short)LevelStarType) == (short)starType;
    }
}
