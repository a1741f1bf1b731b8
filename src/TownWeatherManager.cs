/*
 * Chooses day or night for the town from the server clock and pushes that choice to every
 * registered TownWeatherItem. InitWeather runs at Start and again on the GET_SERVER_TIME_SUCCESS
 * and ONLY_SHOW_MAIN broadcasts, and it calls SetWeather only when the clock-based type differs
 * from the stored one. SetWeather can replace the type based on which stages the player has, then
 * calls SetByWeather on each item. Items join and leave through AddWeatherItem and
 * RemoveWeatherItem.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 城镇天气管理器
/// </summary>
public class TownWeatherManager : MonoBehaviour
{
    private static TownWeatherManager _instance;

    private WeatherType _tempWeatherType;
    private WeatherType _weatherType = WeatherType.None;
    public List<TownWeatherItem> TownWeatherItem = new List<TownWeatherItem>();

    public static TownWeatherManager Instance
    {
        get
        {
            return _instance;
        }
    }

    void Awake()
    {
        // The last instance to wake becomes Instance.
        _instance = this;
    }

    void Start ()
    {
        InitWeather();

        Broadcast.BroadcastMsg.Instance.AddListener(MSG_HUD.GET_SERVER_TIME_SUCCESS.ToString(), InitWeather);
        Broadcast.BroadcastMsg.Instance.AddListener(MSG_HUD.ONLY_SHOW_MAIN.ToString(), InitWeather);
    }

    /// <summary>
    /// 当销毁时
    /// </summary>
    void OnDestroy()
    {
        Broadcast.BroadcastMsg.Instance.ReleaseListener(MSG_HUD.GET_SERVER_TIME_SUCCESS.ToString(), InitWeather);
        Broadcast.BroadcastMsg.Instance.ReleaseListener(MSG_HUD.ONLY_SHOW_MAIN.ToString(), InitWeather);
    }

    public void InitWeather()
    {
        int nowHour = ServerTime.Instance.GetTime(true).Hour;

        //当前时间6点至18点
        if (nowHour > 5 && nowHour < 19)
        {
            _tempWeatherType = WeatherType.Day;
        }
        //当前时间19点至凌晨6点
        else
        {
            _tempWeatherType = WeatherType.Night;
        }

        //要显示的天气与当前相同
        if (_tempWeatherType == _weatherType)
            return;

        _weatherType = _tempWeatherType;

        SetWeather(_weatherType);
    }

    public WeatherType WeatherType { get { return _weatherType; } }

    public void SetWeather(WeatherType weatherType)
    {
        _weatherType = weatherType;
        if (ProxyUser.Instance.RecLogin.UserInfo != null)
        {
            // Players with stage 1 but not 2 get Day, and those with 2 but not 3 get Night;
            // everyone else keeps the requested type. The stored type is the overridden one, so a
            // later InitWeather whose clock type differs calls SetWeather again, which reapplies
            // the same override.
            if (ProxyUser.Instance.RecLogin.UserInfo.StageDic.ContainsKey(1) && !ProxyUser.Instance.RecLogin.UserInfo.StageDic.ContainsKey(2))
            {
                _weatherType = WeatherType.Day;
            }
            else if (ProxyUser.Instance.RecLogin.UserInfo.StageDic.ContainsKey(2) 
                && !ProxyUser.Instance.RecLogin.UserInfo.StageDic.ContainsKey(3))
            {
                _weatherType = WeatherType.Night;
            }
        }

        foreach (var item in TownWeatherItem)
        {
            item.SetByWeather(_weatherType);
        }
    }

    public void AddWeatherItem(TownWeatherItem item)
    {
        // Duplicates are ignored, so each item is updated once per SetWeather.
        if (!TownWeatherItem.Contains(item))
        {
            TownWeatherItem.Add(item);
        }
    }

    public void RemoveWeatherItem(TownWeatherItem item)
    {
        if (TownWeatherItem.Contains(item))
        {
            TownWeatherItem.Remove(item);
        }
    }
}
