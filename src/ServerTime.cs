using System;
using System.Globalization;
using PG;
using UnityEngine;

/// <summary>
/// 服务器时间: asks the time server (ServerPathTool SERVER_TIME, or SERVER_TIME_TEST with
/// ConfigManager.TestServerTime off production) once on first use and again on
/// TriggerRequestServerTime. GetTime is the local clock moved by the last known difference to the
/// server; before a sync it is the local clock. A sync broadcasts GET_SERVER_TIME_SUCCESS_TOSERVER.
/// </summary>
public class ServerTime
{
    private static ServerTime _instance;

    public static ServerTime Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new ServerTime();
                _instance.TriggerRequestServerTime();
            }
            return _instance;
        }
    }

    /// <summary>
    /// One-shot: set when the time moves, so the next day-string read skips its per-frame cache.
    /// </summary>
    public static bool IsTimely;

    /// <summary> The server time has been read at least once. </summary>
    public bool syncTimeFlag;

    /// <summary> The last request failed. </summary>
    public bool GetServerTimeError;

    private TimeSpan _offset = TimeSpan.Zero;
    private bool _requesting;
    private DateTime _cachedTime;
    private int _cachedFrame = -1;

    /// <summary>
    /// cachedTime lets calls within one frame share one reading.
    /// </summary>
    public DateTime GetTime(bool cachedTime = false)
    {
        int frame = Time.frameCount;
        if (cachedTime && _cachedFrame == frame)
        {
            return _cachedTime;
        }
        _cachedTime = DateTime.Now + _offset;
        _cachedFrame = frame;
        return _cachedTime;
    }

    public void TriggerRequestServerTime()
    {
        if (_requesting)
        {
            return;
        }
        string url;
        try
        {
            if (ConfigManager.Instance.PRD)
            {
                url = Singleton<ServerPathTool>.Instance.GetServerUrl(ServerUrlType.SERVER_TIME);
            }
            else
            {
                url = Singleton<ServerPathTool>.Instance.GetServerUrl(ServerUrlType.SERVER_TIME_TEST)
                    + Uri.EscapeDataString(ConfigManager.Instance.TestServerTime ?? string.Empty);
            }
            BestHTTP.HTTPRequest request = new BestHTTP.HTTPRequest(new Uri(url), _onResponse);
            request.Timeout = TimeSpan.FromSeconds(10);
            request.ConnectTimeout = TimeSpan.FromSeconds(10);
            _requesting = true;
            request.Send();
        }
        catch (Exception e)
        {
            _requesting = false;
            _fail("服务器时间请求失败: " + e.Message);
        }
    }

    private void _onResponse(BestHTTP.HTTPRequest request, BestHTTP.HTTPResponse response)
    {
        _requesting = false;
        if (Util.hasException(request, response))
        {
            _fail("服务器时间请求失败");
            return;
        }
        DateTime serverTime;
        if (!_tryParse(response.DataAsText, out serverTime))
        {
            _fail("服务器时间格式错误: " + response.DataAsText);
            return;
        }
        _offset = serverTime - DateTime.Now;
        _cachedFrame = -1;
        IsTimely = true;
        GetServerTimeError = false;
        syncTimeFlag = true;
        PGDebug.Log("服务器时间: " + serverTime.ToString("yyyy-MM-dd HH:mm:ss"));
        BroadcastMsg.Instance.Broadcast(MSG_HUD.GET_SERVER_TIME_SUCCESS_TOSERVER.ToString());
    }

    private void _fail(string message)
    {
        GetServerTimeError = true;
        PGDebug.LogError(message);
    }

    /// <summary>
    /// The reply is a date and time ("2019-01-05 12:00:00") or Unix seconds (or milliseconds).
    /// </summary>
    private static bool _tryParse(string text, out DateTime time)
    {
        time = DateTime.MinValue;
        if (string.IsNullOrEmpty(text))
        {
            return false;
        }
        string s = text.Trim().Trim('\uFEFF', '"').Trim();
        long number;
        if (long.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out number) && number > 0)
        {
            DateTimeOffset utc = number > 100000000000L
                ? DateTimeOffset.FromUnixTimeMilliseconds(number)
                : DateTimeOffset.FromUnixTimeSeconds(number);
            time = utc.LocalDateTime;
            return true;
        }
        return DateTime.TryParse(s, CultureInfo.InvariantCulture, DateTimeStyles.AllowWhiteSpaces, out time);
    }
}
