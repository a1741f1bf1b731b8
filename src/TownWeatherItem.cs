/*
 * Switches sets of objects and sprite tints on one town element to match the current weather. Each
 * TownWeatherItem registers with the weather manager in Start and unregisters in OnDestroy.
 * SetByWeather turns on the entries whose type matches and turns off the rest. An entry tints the
 * main sprites only when it is active and the element's system button, if there is one, can be
 * opened.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 天气统一管理挂载到图片上的
/// </summary>
public class TownWeatherItem : MonoBehaviour
{
    public List<UI2DSprite> MainSprites;
    public List<WeatherItemShow> WeatherItemShows;
    public bool UpdateOnEnable;

    private SystemBtn _systemBtn;
    public SystemBtn SystemBtn
    {
        get
        {
            return _systemBtn;
        }
    }
    // Use this for initialization
    void Start()
    {
        TownWeatherManager.Instance.AddWeatherItem(this);
        if (UpdateOnEnable)
        {
            SetByWeather(TownWeatherManager.Instance.WeatherType);
        }
        if (_systemBtn == null) {
            _systemBtn = GetComponent<SystemBtn>();
        }
    }

    void OnDestroy()
    {
        TownWeatherManager.Instance.RemoveWeatherItem(this);
    }

    public void SetByWeather(WeatherType weatherType)
    {
        for (int i = 0; i < WeatherItemShows.Count; i++)
        {
            if (WeatherItemShows[i].WeatherType == weatherType)
            {
                WeatherItemShows[i].SetActive(this, (true));
            }
            else
            {
                WeatherItemShows[i].SetActive(this, (false));
            }
        }
    }
}

[System.Serializable]
public class WeatherItemShow
{
    public WeatherType WeatherType;
    public Color MainSpriteColor;
    public List<GameObject> Shows;


    public void SetActive(TownWeatherItem townWeatherItem, bool active = false)
    {
        for (int i = 0; i < Shows.Count; i++)
        {
            if (Shows[i] != null)
            {
                Shows[i].SetActive(active);
            }
        }

        // With no SystemBtn, an active entry always applies its tint.
        bool ltemp = true;
        if (townWeatherItem.SystemBtn != null) {
            if (Common.CanOpenHudWhenLock(townWeatherItem.SystemBtn.SystemType) ||
                SystemUtil.IsUnlockSystem(townWeatherItem.SystemBtn.SystemType)) {
                ltemp = true;
            }
            else {
                ltemp = false;
            }
        }



        // Inactive entries never touch colours, so the tint comes only from matching entries. If
        // none matches, the previous colours stay; if two match, the later one in the list wins.
        if (ltemp && active)
        {
            for (int i = 0; i < townWeatherItem.MainSprites.Count; i++)
            {
                if (townWeatherItem.MainSprites[i] != null)
                {
                    townWeatherItem.MainSprites[i].color = MainSpriteColor;
                }
            }
        }
    }
}
