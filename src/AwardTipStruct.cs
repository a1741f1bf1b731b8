/*
 * Holds the display data for one award tip, fixed at construction: two sprite paths, a title,
 * level text, tip text and an integer index. Read-only properties expose these values, and the two
 * sprite properties turn their stored paths into sprites only when read.
 */
using UnityEngine;

public class AwardTipStruct
{
    private int duanWeiIndex;
    string AwardIconpath = string.Empty;
    string AwardNameIconPath = string.Empty;
    string AwardTitleName = string.Empty;
    string AwardLevel = string.Empty;
    string tip = string.Empty;

    public AwardTipStruct(string _AwardIconpath, string _AwardNameIconPath, string _AwardTitleName, string _AwardLevel, string _tip,int _DuanWeiIndex)
    {
        AwardIconpath = _AwardIconpath;
        AwardNameIconPath = _AwardNameIconPath;
        AwardTitleName = _AwardTitleName;
        AwardLevel = _AwardLevel;
        tip = _tip;
        duanWeiIndex = _DuanWeiIndex;
    }

    /// <summary>
    /// Calls Common.GetSpriteFromResources again on every read instead of caching the sprite; a
    /// null or empty path returns null without trying a load.
    /// </summary>
    public Sprite AwardIconSprite
    {
        get
        {
            Sprite sp = null;
            if (!(string.IsNullOrEmpty(AwardIconpath)))
            {
                sp = Common.GetSpriteFromResources(AwardIconpath);
            }

            return sp;
        }
    }

    /// <summary>
    /// Uses the same on-demand load as AwardIconSprite, with the name-icon path.
    /// </summary>
    public Sprite AwardNameIconSprite
    {
        get
        {
            Sprite sp = null;
            if (!(string.IsNullOrEmpty(AwardNameIconPath)))
            {
                sp = Common.GetSpriteFromResources(AwardNameIconPath);
            }

            return sp;
        }
    }

    public string TitleName
    {
        get
        {
            return AwardTitleName;
        }

    }

    public string AwardLevelName
    {
        get
        {
            return AwardLevel;
        }
    }

    public string Tip
    {
        get
        {
            return tip;
        }
    }

    public int DuanWeiIndex
    {
        get
        {
            return duanWeiIndex;
        }
    }
}
