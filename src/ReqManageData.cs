/*
 * Declares request and reply types for uploading and downloading saved data and for fetching game
 * state, rankings and server lists. Each request class derives from ReqWebBase and overrides
 * HttpRequest to choose a WEB_MSG_TYPE, sometimes also setting MustWebServer, before handing off
 * to the base method. Requests that need parameters also override CreateRequest to add form fields
 * to the request the base builds. Reply classes derive from RecWebBase and hold only public
 * fields, except GameData. GameData's properties cap currency values and keep audio volumes in
 * PlayerPrefsUtil rather than in the object.
 */
using System.Collections.Generic;

public class ReqUpLoadData : ReqWebBase
{
    public int DataType;
    public string Data;

    public ReqUpLoadData() { }

    public override void HttpRequest()
    {
        // Both fields are assigned before base.HttpRequest() so they are already in place when the
        // base method runs. Calling the base first would run it before these values are set.
        MustWebServer = true;
        WebMsgType = WEB_MSG_TYPE.REQ_UPLOAD_DATA;
        base.HttpRequest();
    }

    public override BestHTTP.HTTPRequest CreateRequest()
    {
        BestHTTP.HTTPRequest req = base.CreateRequest();
        // DataType is sent as its ToString() text and Data is passed through unchanged, under
        // mixed-case keys.
        req.AddField("DataType", DataType.ToString());
        req.AddField("Data", Data);
        return req;
    }

}

public class RecUpLoadData : RecWebBase
{

}

public class ReqDownLoadData : ReqWebBase
{
    /// <summary>
    /// This is typed as LoadDataType, while the upload request uses a plain int under the same
    /// DataType form key.
    /// </summary>
    public LoadDataType DataType;

    public ReqDownLoadData() { }

    public override void HttpRequest()
    {
        MustWebServer = true;
        WebMsgType = WEB_MSG_TYPE.REQ_DOWNLOAD_DATA;
        base.HttpRequest();
    }

    public override BestHTTP.HTTPRequest CreateRequest()
    {
        BestHTTP.HTTPRequest req = base.CreateRequest();
        // Only DataType is posted, as the text its ToString() returns.
        req.AddField("DataType", DataType.ToString());
        return req;
    }

}

public class RecDownLoadData : RecWebBase
{
    public LoadDataType DataType;
    public string Data;
}

#region AppSite Server Api
public class ReqGetAchievementData : ReqWebBase
{
    public ReqGetAchievementData() { }

    public override void HttpRequest()
    {
        // This request does not set MustWebServer and has no CreateRequest override, so only what
        // the base class builds is sent.
        WebMsgType = WEB_MSG_TYPE.REQ_GET_ACHIEVEMENT_DATA;
        base.HttpRequest();
    }
}

public class RecGetAchievementData : RecWebBase
{
    public Achievement_Data gamedata;
}

public class Achievement_Data
{
    public List<int> ReceivedAchievement;
    public int AchievementKill;
    public int AchievementBoss;
    public float AchievementPlayTime;
    public int AchievementWeaponOwn;
    public int AchievementWeaponUpgrades;
    public int AchievementHeroUpgrades;
}

public class ReqGetCharacterData : ReqWebBase
{
    public ReqGetCharacterData() { }

    public override void HttpRequest()
    {
        WebMsgType = WEB_MSG_TYPE.REQ_GET_CHARACTER_DATA;
        base.HttpRequest();
    }
}

public class RecGetCharacterData : RecWebBase
{
    public Character_Data gamedata;
}

public class Character_Data
{
    public List<int> NewHeroUnlockedShow;
    public Dictionary<int, int> HerosUpgradesFlag;
    public List<int> CharactersBuyFlag;
    public int LevelHeroId;
    public int HeroId;
    public int HeroLevel;
    public List<int> FinishedGuideZoneID;
    public int BuyHeroID;
    public Dictionary<int, Fragment> HeroFragments;
}

public class ReqGetCoinData : ReqWebBase
{
    public ReqGetCoinData() { }

    public override void HttpRequest()
    {
        WebMsgType = WEB_MSG_TYPE.REQ_GET_COIN_DATA;
        base.HttpRequest();
    }
}

public class RecGetCoinData : RecWebBase
{
    public CoinData gamedata;
}

public class CoinData
{
    public int GoldSize;
    public int GemSize;
}

public class ReqGetDailyData : ReqWebBase
{
    public ReqGetDailyData() { }

    public override void HttpRequest()
    {
        WebMsgType = WEB_MSG_TYPE.REQ_GET_DAILY_DATA;
        base.HttpRequest();
    }
}

public class RecGetDailyData : RecWebBase
{
    public Daily_Data gamedata;
}
public class Daily_Data
{
    public int ShowDailyAwards;
    public bool DailyAwardsHasReceived;
    public int Last_Award_Which;
    public Dictionary<int, int> DailyTask;
    public List<int> ReceivedDaily;
}

public class ReqGetGameData : ReqWebBase
{
    public ReqGetGameData() { }

    public override void HttpRequest()
    {
        WebMsgType = WEB_MSG_TYPE.REQ_GET_GAME_DATA;
        base.HttpRequest();
    }
}

public class RecGetGameData : RecWebBase
{
    public GameStaticData  gamedata;
}

/// <summary>
/// Holds currency totals with upper caps, plus audio volumes that read and write PlayerPrefsUtil
/// directly. Because the volumes live under fixed keys and not in fields, every GameData instance
/// sees the same volume values.
/// </summary>
public class GameData
{
    #region config data

    private int _GoldSize;
    private int _GemSize;


    /// <summary>
    /// Values above 99999999 are stored as 99999999, so setting 100000050 keeps 99999999. There is
    /// no lower bound, so a negative amount is stored as given.
    /// </summary>
    public int GoldSize
    {
        get
        {
            return _GoldSize;
        }

        set
        {
            if (value > 99999999)
            {
                value = 99999999;
            }
            _GoldSize = value;
        }
    }

    /// <summary>
    /// Same scheme with a cap of 999999: setting 1000000 stores 999999, and negative values pass
    /// through unchanged.
    /// </summary>
    public int GemSize
    {
        get
        {
            return _GemSize;
        }

        set
        {
            if (value > 999999)
            {
                value = 999999;
            }
            _GemSize = value;
        }
    }

    /// <summary>
    /// The getter reads the Music key on every access and falls back to 1f when nothing is stored.
    /// </summary>
    public float musicVolume
    {
        get { return PlayerPrefsUtil.GetFloat(PlayerPrefsEnum.Music.ToString(), 1f, false, null); }
        set
        {
            // Comparing against the current getter result skips the write when the value is
            // unchanged. The test is exact float equality, so assigning 0.5f twice writes only
            // once.
            if (musicVolume != value)
            {
                PlayerPrefsUtil.SetFloat(PlayerPrefsEnum.Music.ToString(), value, false);
            }
        }
    }

    /// <summary>
    /// Mirrors musicVolume under the Sound key, with the same 1f fallback and the same
    /// skip-if-equal write.
    /// </summary>
    public float soundVolume
    {
        get { return PlayerPrefsUtil.GetFloat(PlayerPrefsEnum.Sound.ToString(), 1f, false, null); }
        set
        {
            if (soundVolume != value)
            {
                PlayerPrefsUtil.SetFloat(PlayerPrefsEnum.Sound.ToString(), value, false);
            }
        }
    }

    public Dictionary<int, Fragment> HeroFragments { get; set; }
    public Dictionary<int, Fragment> WeaponFragments { get; set; }

    public string m_ServerTime { get; set; }

    #endregion
}


public class ReqGetHunShi : ReqWebBase
{
    public int HunShiType;
    public int Exp;
    /// <summary>
    /// Number starts at 1, so a caller that sets only HunShiType and Exp still sends number=1.
    /// </summary>
    public int Number = 1;
    public ReqGetHunShi() { }

    public override void HttpRequest()
    {
        WebMsgType = WEB_MSG_TYPE.REQ_GET_HUNSHI;
        base.HttpRequest();
    }

    public override BestHTTP.HTTPRequest CreateRequest()
    {
        BestHTTP.HTTPRequest req = base.CreateRequest();
        // All three values go out as decimal text under lowercase keys. Note that the C# field
        // names are capitalised while the form keys are not.
        req.AddField("hunshitype", this.HunShiType.ToString());
        req.AddField("exp", Exp.ToString());
        req.AddField("number", Number.ToString());
        return req;
    }
}

public class RecGetHunShi: RecWebBase
{

}

public class ReqGetIntegralData : ReqWebBase
{
    public ReqGetIntegralData() { }

    public override void HttpRequest()
    {
        WebMsgType = WEB_MSG_TYPE.REQ_GET_INTEGRAL_DATA;
        // Unlike most fetches in this file, this one sets MustWebServer. Both assignments come
        // before the base call.
        MustWebServer = true;
        base.HttpRequest();
    }
}

public class RecGetIntegralData : RecWebBase
{
    public List<IntegralRankData> ranklist;
}

public class IntegralRankData
{
    public int uid;
    public int lv;
    public string chars;
    public int point;
    public int cp;
    public string name;
    public int rank;
    public int attack;
    public int defence;
    public int health;
}

public class ReqGetLevelData : ReqWebBase
{
    public ReqGetLevelData() { }
    public override void HttpRequest()
    {
        WebMsgType = WEB_MSG_TYPE.REQ_GET_LEVEL_DATA;
        base.HttpRequest();
    }
}

public class RecGetLevelData : RecWebBase
{
    public Level_Data gamedata;
}

public class Level_Data
{
    public int CurrLevel;
    public List<int> TJLScore;
    public int TJLSize;
    public Dictionary<int, int> LevelScore;
    public int LevelId;
}

public class ReqGetMrtData : ReqWebBase
{
    public ReqGetMrtData() { }

    public override void HttpRequest()
    {
        WebMsgType = WEB_MSG_TYPE.REQ_GET_MRT_DATA;
        MustWebServer = true;
        base.HttpRequest();
    }
}

public class RecGetMrtData : RecWebBase
{
    /// <summary>
    /// Rows are grouped by an int key, and each key maps to its own list of MrtData entries.
    /// </summary>
    public Dictionary<int, List<MrtData>> ranklist;
}

public class MrtData
{
    public int uid;
    public int rank;
    public int total;
    public int pvppoint;
    public float winrate;
    public string name;
    /// <summary>
    /// Each row carries exactly three fixed CardInfo slots rather than a list.
    /// </summary>
    public CardInfo card1;
    public CardInfo card2;
    public CardInfo card3;
}

public class ReqGetSeverList : ReqWebBase
{
    public ReqGetSeverList() { }

    public override void HttpRequest()
    {
        WebMsgType = WEB_MSG_TYPE.REQ_GET_SEVER_LIST;
        base.HttpRequest();
    }
}

public class RecGetSeverList : RecWebBase
{
    public List<ServerInfo> serverlist;
}

public class ServerInfo
{
    public string addr;
    public string name;
    public int status;
    public int type;
}

public class ReqGetRegServerList : ReqWebBase
{
    public ReqGetRegServerList() { }

    public override void HttpRequest()
    {
        WebMsgType = WEB_MSG_TYPE.REQ_GET_REG_SERVER;
        MustWebServer = true;
        base.HttpRequest();
    }

    public override BestHTTP.HTTPRequest CreateRequest()
    {
        BestHTTP.HTTPRequest req = base.CreateRequest();
        // plf is always the literal common. gamename is taken from the ConfigManager singleton and
        // converted with ToString() when the form is built, not when the object is constructed.
        req.AddField("plf", "common");
        req.AddField("gamename", ConfigManager.Instance.m_GameName.ToString());
        return req;
    }
}

public class RecGetRegSeverList : RecWebBase
{
    public List<RegServerInfo> serverlist;
}

public class RegServerInfo
{
    public int id;
    public string name;
    public int status;
}

public class ReqGetSystemData : ReqWebBase
{
    public ReqGetSystemData() { }

    public override void HttpRequest()
    {
        WebMsgType = WEB_MSG_TYPE.REQ_GET_SYSTEM_DATA;
        base.HttpRequest();
    }
}

public class RecGetSystemData : RecWebBase
{
    public System_Data gamedata;
}

public class System_Data
{
    public float musicVolume;
    public float soundVolume;
}

public class ReqGetUserIntegralData : ReqWebBase
{
    public string DeviceId;
    /// <summary>
    /// Channel defaults to unknown, so that text is sent when the caller leaves it alone. DeviceId
    /// has no default.
    /// </summary>
    public string Channel = "unknown";
    public ReqGetUserIntegralData() { }

    public override void HttpRequest()
    {
        WebMsgType = WEB_MSG_TYPE.REQ_GET_USER_INTEGRAL_DATA;
        MustWebServer = true;
        base.HttpRequest();
    }

    public override BestHTTP.HTTPRequest CreateRequest()
    {
        BestHTTP.HTTPRequest req = base.CreateRequest();
        // The values go out under the short keys deviceid and ch, not under the field names.
        req.AddField("deviceid", this.DeviceId);
        req.AddField("ch", this.Channel);
        return req;
    }
}

public class RecGetUserIntegralData : RecWebBase
{
    public UserIntegralData info;
}

public class UserIntegralData
{
    public int uid;
    public int point;
    public int cp;
    public CardInfo Card1;
    public CardInfo Card2;
    public CardInfo Card3;
    public int rank;
    public int metal;
    public Dictionary<int, int> flag;
    public int attack;
    public int defence;
    public int health;
    public int dc;
}

public class ReqGetUserOtherInfoData : ReqWebBase
{
    public ReqGetUserOtherInfoData() { }

    public override void HttpRequest()
    {
        WebMsgType = WEB_MSG_TYPE.REQ_GET_USER_OTHER_INFO_DATA;
        base.HttpRequest();
    }

}

public class RecGetUserOtherInfoData : RecWebBase
{
    public UserOther_Data gamedata;
}

public class UserOther_Data
{
    public int[] SlotTime;
    public int GrenadesCount;
    public int MedicalCount;
    public bool isGuide;
    public bool LuckyGiftIsBuy;
    public bool ADIsBuy;
    public bool EffectiveUser;
    public bool UniquePayingUser;
    public bool LastResult;
}

public class RecGetWeaponData : RecWebBase
{

}
#endregion
