/*
 * Supplies device, server, channel, time, version and user values to the collect layer by reading
 * them from other singletons and constants on every property access. Nothing is cached, so each
 * read reflects the current state. ExDatetime adds a conversion from DateTime to whole seconds
 * since 1970 UTC.
 */
using UnityEngine;
using System;

public class PGCollectDependData : IPGCollectDependData
{

    #region IPGCollectData implementation

    public string DeviceID
    {
        get
        {
            return Common.GetReallyDeviceId();
        }
    }

    public string DeviceModel
    {
        get
        {
            return Common.GetDeviceModel();
        }
    }

    public string OS
    {
        get
        {
            return Common.GetOS();
        }
    }

    public string IDG
    {
        get
        {
            return Constant.IDG;
        }
    }

    public int ServerID
    {
        get
        {
            return ProxyUser.Instance.ServerId;
        }
    }

    public int ChannelID
    {
        get
        {
            return CallJavaManager.Instance.GetChannelID();
        }
    }

    public long Ticks
    {
        get
        {
            // Despite the name, the value is in seconds, as computed by UnixTicks from the server
            // time.
            return ServerTime.Instance.GetTime(true).UnixTicks();
        }
    }

    public string SecretKey
    {
        get
        {
            return Constant.SECRET_KEY;
        }
    }

    public string ThirdPartyAccount
    {
        get
        {
            return string.Empty;
        }
    }

    public string GameVersion
    {
        get
        {
            return ConfigManager.Instance.Version;
        }
    }

    public string Platform
    {
        get
        {
            return ConfigManager.Instance.GetPlatform();
        }
    }

    public int UserID
    {
        get
        {
            return ProxyUser.Instance.UserId;
        }
    }
    #endregion

}

public static class ExDatetime
{
    /// <summary>
    /// 基础时间
    /// </summary>
    private static DateTime baseTime = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
    /// <summary>
    /// 基础时间
    /// </summary>
    public static DateTime BaseTime
    {
        get
        {
            return baseTime;
        }
    }
    /// <summary>
    /// 以Time的基础时间为0的时间戳
    /// </summary>
    public static long UnixTicks(this DateTime _time)
    {
        // The value is converted to UTC first, with an Unspecified kind treated as local. The cast
        // truncates toward zero: 90.7 seconds after 1970-01-01 UTC yields 90, and times before
        // 1970 give negative values.
        return (long)(_time.ToUniversalTime() - BaseTime).TotalSeconds;
    }
}
