using System;
using UnityEngine;

/// <summary>
/// Debug toggles for dynamic obstacles, invincibility and standing still; serialisable so they can
/// be saved and edited.
/// </summary>
[Serializable]
public class SettingData
{
    /// <summary>
    /// 有动态障碍
    /// </summary>
    public bool Obstacle;
    /// <summary>
    /// 无敌
    /// </summary>
    public bool Invincible;
    /// <summary>
    /// 静止
    /// </summary>
    public bool Static;
}
