/*
 * Tints the town's layered sprites and toggles time-of-day objects for a WeatherType. InitWeather
 * hides every JianBianLst sprite, maps Day, Dusk and Night to their inspector color lists once,
 * and shows Day. ShowWeather reads the selected list and gives each of the four sprite groups its
 * color by position. It shows only the JianBianLst entry whose index equals the enum value, then
 * activates one object group and deactivates the other two.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 天气城镇脚本
/// </summary>
public class WeatherTownScript : MonoBehaviour
{
    public List<UI2DSprite> CommonTownsSprites;
    public List<UI2DSprite> FirstTownsSprites;
    public List<UI2DSprite> SecondTownsSprites;
    public List<UI2DSprite> ThirdTownsSprites;

    public List<UI2DSprite> JianBianLst;

    public List<Color> DayColorLst;
    public List<Color> DuskColorLst;
    public List<Color> NightColorLst;

    public List<UI2DSprite> TownShadows;     //阴影列表

    public List<GameObject> DayTimeObjs;    //于白天显示的对象
    public List<GameObject> DuskTimeObjs;   //于黄昏显示的对象
    public List<GameObject> NightTimeObjs;  //于黑夜显示的对象

    private WeatherType _weatherType;
    /// <summary>
    /// Filled only by InitWeather, and ShowWeather reads it, so InitWeather must run first; a type
    /// with no entry, such as None, makes the dictionary indexer throw.
    /// </summary>
    private Dictionary<WeatherType, List<Color>> _colorCollection = new Dictionary<WeatherType, List<Color>>();

    public WeatherType WeatherType { get { return _weatherType; } }

    //-----------------------public----------------

    public void InitWeather()
    {
        for (int i = 0; i < JianBianLst.Count; i++)
        {
            JianBianLst[i].gameObject.SetActive(false);
        }
        // The count check stops repeated InitWeather calls from adding the same keys again, which
        // Dictionary.Add would reject with an exception.
        if (_colorCollection == null || _colorCollection.Count == 0)
        {
            _colorCollection.Add(WeatherType.Day, DayColorLst);
            _colorCollection.Add(WeatherType.Dusk, DuskColorLst);
            _colorCollection.Add(WeatherType.Night, NightColorLst);
        }
        ShowWeather(WeatherType.Day);
    }
        
	#region	显示天气效果

	/// <summary>
	/// 显示天气效果
	/// </summary>
	public void ShowWeather(WeatherType weatherType)
    {
        _weatherType = weatherType;

        // Each color list needs at least four entries: index 0 colors the common sprites, and 1 to
        // 3 color the first, second and third town layers.
        foreach (var townSprite in CommonTownsSprites)
        {
            townSprite.color = _colorCollection[_weatherType][0];
        }

        foreach (var townSprite in FirstTownsSprites)
        {
            townSprite.color = _colorCollection[_weatherType][1];
        }

        foreach (var townSprite in SecondTownsSprites)
        {
            townSprite.color = _colorCollection[_weatherType][2];
        }

        foreach (var townSprite in ThirdTownsSprites)
        {
            townSprite.color = _colorCollection[_weatherType][3];
        }

        // The enum's integer value selects the one JianBianLst entry to show; for example, a value
        // of 2 shows the third entry and hides the rest, and a value past the end of the list
        // hides them all.
        for (int i = 0; i < JianBianLst.Count; i++)
        {
            if (((int)_weatherType) == i)
            {
                JianBianLst[i].gameObject.SetActive(true);
            }
            else
            {
                JianBianLst[i].gameObject.SetActive(false);
            }
        }
        // The branch for the enum's zero value shows DayTimeObjs; each branch hides the other two
        // groups before showing its own.
        if (_weatherType == 0)
        {
            foreach (var dayObj in DuskTimeObjs)
            {
                dayObj.SetActive(false);
            }
            foreach (var nightObj in NightTimeObjs)
            {
                nightObj.SetActive(false);
            }
            foreach (var duskObj in DayTimeObjs)
            {
                duskObj.SetActive(true);
            }
        }
        else if (_weatherType == WeatherType.Dusk)
        {
            foreach (var dayObj in DayTimeObjs)
            {
                dayObj.SetActive(false);
            }
            foreach (var nightObj in NightTimeObjs)
            {
                nightObj.SetActive(false);
            }
            foreach (var duskObj in DuskTimeObjs)
            {
                duskObj.SetActive(true);
            }
        }
        else if (_weatherType == WeatherType.Night)
        {
            foreach (var dayObj in DayTimeObjs)
            {
                dayObj.SetActive(false);
            }
            foreach (var duskObj in DuskTimeObjs)
            {
                duskObj.SetActive(false);
            }
            foreach (var nightObj in NightTimeObjs)
            {
                nightObj.SetActive(true);
            }
        }
    }
	#endregion
}
