/*
 * Holds one level's configuration row, parsed from a comma-separated line by Init and written back
 * out by the string builders at the end of the class. Init fills the private fields by fixed
 * column position, 0 to 45, and the public properties expose them. Derived views (spawn ids, round
 * plots, star conditions, map ids, per-round move ranges) parse the raw strings lazily and cache
 * the result in protected fields. Those caches are filled once, so they must be read only after
 * Init or the setters have stored the source strings. ParagraphData does the same for a
 * nine-column row.
 */
using UnityEngine;
using System;
using System.Globalization;
using System.Collections.Generic;

//战斗Level数据
/// <summary>
/// Level数据结构
/// </summary>
public class NewLevelData : ICloneable, IClassInit<NewLevelData>
{
    #region 属性字段

    /// <summary>
    /// Columns 0 to 2 of the row read by Init. An empty column leaves the value as it was, which is
    /// 0 on a new instance.
    /// </summary>
    int _Id;
    int _ChapterId;
    int _LevelIndex;

    /// <summary>
    /// Columns 3 and 4, converted from text by Convert2EnumType. ToString writes them by name,
    /// while the editor strings write them as their int values.
    /// </summary>
    LevelModeType _LevelModeType;
    LevelSystemType _LevelSystemType;

    /// <summary>
    /// Columns 5 to 8, copied as text with no check. An empty column becomes an empty string, not
    /// null.
    /// </summary>
    string _Name;
    string _NameNoIp;
    string _ChapterName;
    string _IconName;

    /// <summary>
    /// Columns 9 and 10 hold '|'-separated groups of ';'-separated values, read by GetSpawnIDLst
    /// and RoundMoveRangeXMap. Column 11 is the integer LimitTime.
    /// </summary>
    string _RoundSpawnerIds;
    string _RoundMoveRangeXs;
    int _LimitTime;

    /// <summary>
    /// Column 12, a '|'-separated id list parsed by MapArr.
    /// </summary>
    string _Maps;

    /// <summary>
    /// Columns 13 and 14. RoundPlot is split on '|' by RoundPlotArr, while RoundDiePlot is kept as
    /// raw text.
    /// </summary>
    string _RoundPlot;
    string _RoundDiePlot;

    int _PassLevelPlot;

    /// <summary>
    /// Columns 16 to 19 and 22 are copied as text; Init does not parse them any further.
    /// </summary>
    string _RewardItems;
    string _MaybeDropItems;

    string _MapItemPos;

    string _MapUI;

    /// <summary>
    /// Column 20, a ';'-separated list parsed by StarConditionsArr. Column 21 is the integer
    /// UnlockLevel.
    /// </summary>
    string _StarConditions;
    int _UnlockLevel;

    string _FirstPassRewardItems;
    /// <summary>
    /// Columns 23 to 26, each parsed as an int only when the column is non-empty.
    /// </summary>
    int _LevelPersonLimit;
    int _CostTiLi;
    int _PassLimit;

    int _RecommendedFighting;

    string _AppointCharacterIds;
    /// <summary>
    /// Column 28, parsed with bool.Parse. It must read True or False in any letter case; any other
    /// non-empty text throws FormatException.
    /// </summary>
    bool _ReturnCharacter;

    float _StreetOffsetY1;
    float _StreetOffsetY2;
    /// <summary>
    /// Columns 31 to 33 are integers; column 34 holds NextLevelAwardsTip as text.
    /// </summary>
    int _LyingToInvincible;

    int _CanMopById;
    //Boss Gift数据
    int _PopGiftId;

    string _NextLevelAwardsTip;
    int _LoadLevelPlot;

    string _CameraFilterName;
    /// <summary>
    /// Column 37, parsed with the invariant culture like the street offsets.
    /// </summary>
    float _CameraFilterStrength;

    string _MaoXianTip;

    /// <summary>
    /// Column 39, parsed with bool.Parse like ReturnCharacter.
    /// </summary>
    bool _HaveNextLevelBtn;

    string _UnlockElite;

    string _CharpterLittleTitle;
    string _PreloadRes_SceneChar;
    string _PreloadRes_WuGong;

    /// <summary>
    /// Columns 44 and 45, the last two columns Init reads. The editor strings do not write them.
    /// </summary>
    int _LhsAirWallCharID;
    int _RhsAirWallCharID;    


    #endregion

    /// <summary>
    /// Leaves every field at its default. Init fills the fields afterwards and returns the same
    /// instance.
    /// </summary>
    public NewLevelData()
    {
        
    }

    /// <summary>
    /// Explicit ICloneable implementation that forwards to the typed Clone.
    /// </summary>
    object ICloneable.Clone()
    {
        return this.Clone();
    }

    /// <summary>
    /// MemberwiseClone is shallow, so the copy shares the cached arrays and the move-range
    /// dictionary with the source. Changing an element through one instance changes it for the
    /// other.
    /// </summary>
    public NewLevelData Clone()
    {
        return MemberwiseClone() as NewLevelData;
    }

    /// <summary>
    /// Splits RoundSpawnerIds into '|' groups and each group into ';' ints, keeping each id once in
    /// first-seen order. For example, groups that parse to 1,2 and 2,3 give [1, 2, 3]. A new list
    /// is built on every call, and the Contains check makes the cost grow with the square of the id
    /// count.
    /// </summary>
    public List<int> GetSpawnIDLst()
    {
        List<int> _spawnIdsList = new List<int>();

        string[] _strIdsArr = Util.GetStringArrayFromString(RoundSpawnerIds, '|');
        for (int i = 0, max = _strIdsArr.Length; i < max; i++)
        {
            int[] _idsArr = Util.GetIntArrayFromString(_strIdsArr[i], ';');
            for (int j = 0, max2 = _idsArr.Length; j < max2; j++)
            {
                if (!_spawnIdsList.Contains(_idsArr[j]))
                {
                    _spawnIdsList.Add(_idsArr[j]);
                }
            }
        }

        return _spawnIdsList;
    }

    /// <summary>
    /// Cache for RoundPlotArr; null until its first read.
    /// </summary>
    protected int[] roundPlotArr;

    public int[] RoundPlotArr
    {
        get
        {
            // Parsed once, so later changes to RoundPlot are not reflected in this array.
            if (roundPlotArr == null)
            {
                roundPlotArr = Util.GetIntArrayFromString(RoundPlot, '|');
            }
            return roundPlotArr;
        }
    }

    protected int[] starConditionsArr;

    public int[] StarConditionsArr
    {
        get
        {
            if (starConditionsArr == null)
            {
                // StarConditions uses ';' as its separator, unlike the '|' used by RoundPlot and
                // Maps.
                starConditionsArr = Util.GetIntArrayFromString(StarConditions, ';');
            }

            return starConditionsArr;
        }
    }

    protected int[] mapArr;

    public int[] MapArr
    {
        get
        {
            if (mapArr == null)
            {
                mapArr = Util.GetIntArrayFromString(Maps, '|');
            }

            return mapArr;
        }
    }

    /// <summary>
    /// Cache for RoundMoveRangeXMap, keyed by round index.
    /// </summary>
    protected Dictionary<int, Vector2> roundMoveRangeXMap;
    public Dictionary<int, Vector2> RoundMoveRangeXMap
    {
        get
        {
            // An empty cache counts as unbuilt, so a level whose string yields no groups is parsed
            // again on every read.
            if (roundMoveRangeXMap == null || roundMoveRangeXMap.Count == 0)
            {
                roundMoveRangeXMap = new Dictionary<int, Vector2>();

                // With no source string the getter returns null to the caller, but it leaves an
                // empty dictionary in the cache, so the next read tries again.
                if (RoundMoveRangeXs == null)
                {
                    return null;
                }
                string[] moveRange = Util.GetStringArrayFromString(RoundMoveRangeXs, '|');

                // Each '|' group gives one Vector2 (start, end) keyed by its position. For
                // example, groups that parse to 0,10 and 5,20 give {0: (0, 10), 1: (5, 20)}.
                // Values past the second are ignored, and a group with fewer than two values
                // throws IndexOutOfRangeException.
                for (int i = 0; i < moveRange.Length; i++)
                {
                    float[] xStartEnd = Util.GetFloatArrayFromString(moveRange[i], ';');
                    roundMoveRangeXMap.Add(i, new Vector2(xStartEnd[0], xStartEnd[1]));
                }
            }
            return roundMoveRangeXMap;
        }
    }

    #region field

    /// <summary>
    /// These are plain get/set wrappers over the fields above. Setting a source string does not
    /// refresh a cache that was already filled.
    /// </summary>
    public int Id
    {
        get
        {
            return _Id;
        }
        set
        {
            _Id = value;
        }
    }

    public int ChapterId
    {
        get
        {
            return _ChapterId;
        }
        set
        {
            _ChapterId = value;
        }
    }

    public int LevelIndex
    {
        get
        {
            return _LevelIndex;
        }
        set
        {
            _LevelIndex = value;
        }
    }

    public LevelModeType LevelModeType
    {
        get
        {
            return _LevelModeType;
        }
        set
        {
            _LevelModeType = value;
        }
    }

    public LevelSystemType LevelSystemType
    {
        get
        {
            return _LevelSystemType;
        }
        set
        {
            _LevelSystemType = value;
        }
    }

    public string Name
    {
        get
        {
            return _Name;
        }
        set
        {
            _Name = value;
        }
    }

    public string NameNoIp
    {
        get
        {
            return _NameNoIp;
        }
        set
        {
            _NameNoIp = value;
        }
    }

    public string ChapterName
    {
        get
        {
            return _ChapterName;
        }
        set
        {
            _ChapterName = value;
        }
    }

    public string IconName
    {
        get
        {
            return _IconName;
        }
        set
        {
            _IconName = value;
        }
    }

    public string RoundSpawnerIds
    {
        get
        {
            return _RoundSpawnerIds;
        }
        set
        {
            _RoundSpawnerIds = value;
        }
    }

    public string RoundMoveRangeXs
    {
        get
        {
            return _RoundMoveRangeXs;
        }
        set
        {
            _RoundMoveRangeXs = value;
        }
    }

    public int LimitTime
    {
        get
        {
            return _LimitTime;
        }
        set
        {
            _LimitTime = value;
        }
    }

    public string Maps
    {
        get
        {
            return _Maps;
        }
        set
        {
            _Maps = value;
        }
    }

    public string RoundPlot
    {
        get
        {
            return _RoundPlot;
        }
        set
        {
            _RoundPlot = value;
        }
    }

    public string RoundDiePlot
    {
        get
        {
            return _RoundDiePlot;
        }
        set
        {
            _RoundDiePlot = value;
        }
    }

    public int PassLevelPlot
    {
        get
        {
            return _PassLevelPlot;
        }
        set
        {
            _PassLevelPlot = value;
        }
    }

    public string RewardItems
    {
        get
        {
            return _RewardItems;
        }
        set
        {
            _RewardItems = value;
        }
    }

    public string MaybeDropItems
    {
        get
        {
            return _MaybeDropItems;
        }
        set
        {
            _MaybeDropItems = value;
        }
    }

    public string MapItemPos
    {
        get
        {
            return _MapItemPos;
        }
        set
        {
            _MapItemPos = value;
        }
    }

    public string MapUI
    {
        get
        {
            return _MapUI;
        }
        set
        {
            _MapUI = value;
        }
    }

    public string StarConditions
    {
        get
        {
            return _StarConditions;
        }
        set
        {
            _StarConditions = value;
        }
    }

    public int UnlockLevel
    {
        get
        {
            return _UnlockLevel;
        }
        set
        {
            _UnlockLevel = value;
        }
    }

    public string FirstPassRewardItems
    {
        get
        {
            return _FirstPassRewardItems;
        }
        set
        {
            _FirstPassRewardItems = value;
        }
    }

    public int LevelPersonLimit
    {
        get
        {
            return _LevelPersonLimit;
        }
        set
        {
            _LevelPersonLimit = value;
        }
    }

    public int CostTiLi
    {
        get
        {
            return _CostTiLi;
        }
        set
        {
            _CostTiLi = value;
        }
    }

    public int PassLimit
    {
        get
        {
            return _PassLimit;
        }
        set
        {
            _PassLimit = value;
        }
    }

    public int RecommendedFighting
    {
        get
        {
            return _RecommendedFighting;
        }
        set
        {
            _RecommendedFighting = value;
        }
    }

    public string AppointCharacterIds
    {
        get
        {
            return _AppointCharacterIds;
        }
        set
        {
            _AppointCharacterIds = value;
        }
    }

    public bool ReturnCharacter
    {
        get
        {
            return _ReturnCharacter;
        }
        set
        {
            _ReturnCharacter = value;
        }
    }

    public float StreetOffsetY1
    {
        get
        {
            return _StreetOffsetY1;
        }
        set
        {
            _StreetOffsetY1 = value;
        }
    }

    public float StreetOffsetY2
    {
        get
        {
            return _StreetOffsetY2;
        }
        set
        {
            _StreetOffsetY2 = value;
        }
    }

    public int LyingToInvincible
    {
        get
        {
            return _LyingToInvincible;
        }
        set
        {
            _LyingToInvincible = value;
        }
    }

    public int CanMopById
    {
        get
        {
            return _CanMopById;
        }
        set
        {
            _CanMopById = value;
        }
    }

    public int PopGiftId
    {
        get
        {
            return _PopGiftId;
        }
        set
        {
            _PopGiftId = value;
        }
    }

    public string NextLevelAwardsTip
    {
        get
        {
            return _NextLevelAwardsTip;
        }
        set
        {
            _NextLevelAwardsTip = value;
        }
    }

    public int LoadLevelPlot
    {
        get
        {
            return _LoadLevelPlot;
        }
        set
        {
            _LoadLevelPlot = value;
        }
    }

    public string CameraFilterName
    {
        get
        {
            return _CameraFilterName;
        }
        set
        {
            _CameraFilterName = value;
        }
    }

    public float CameraFilterStrength
    {
        get
        {
            return _CameraFilterStrength;
        }
        set
        {
            _CameraFilterStrength = value;
        }
    }

    public string MaoXianTip
    {
        get
        {
            return _MaoXianTip;
        }
        set
        {
            _MaoXianTip = value;
        }
    }

    public bool HaveNextLevelBtn
    {
        get
        {
            return _HaveNextLevelBtn;
        }
        set
        {
            _HaveNextLevelBtn = value;
        }
    }

    public string UnlockElite
    {
        get
        {
            return _UnlockElite;
        }
        set
        {
            _UnlockElite = value;
        }
    }

    public string CharpterLittleTitle
    {
        get
        {
            return _CharpterLittleTitle;
        }
        set
        {
            _CharpterLittleTitle = value;
        }
    }

    public string PreloadRes_SceneChar
    {
        get
        {
            return _PreloadRes_SceneChar;
        }
        set
        {
            _PreloadRes_SceneChar = value;
        }
    }

    public string PreloadRes_WuGong
    {
        get
        {
            return _PreloadRes_WuGong;
        }
        set
        {
            _PreloadRes_WuGong = value;
        }
    }

    public int LhsAirWallCharID
    {
        get
        {
            return _LhsAirWallCharID;
        }
        set
        {
            _LhsAirWallCharID = value;
        }
    }

    public int RhsAirWallCharID
    {
        get
        {
            return _RhsAirWallCharID;
        }
        set
        {
            _RhsAirWallCharID = value;
        }
    }
    #endregion



    //根据CSV初始化
    public NewLevelData Init(string _param)
    {
        // Columns are split on every comma with no quoting, so a text value containing a comma
        // shifts all later columns. The row must have at least 46 columns, or the index reads
        // throw IndexOutOfRangeException.
        string[] tmpArr = _param.Split(',');

        // Numeric and enum columns are parsed only when non-empty. An empty one keeps the current
        // value, so reusing an instance for a second row can carry values over. Malformed numbers
        // throw FormatException, and numbers out of int range throw OverflowException.
        if (!string.IsNullOrEmpty(tmpArr[0]))
        {
            _Id = int.Parse(tmpArr[0]);
        }
        if (!string.IsNullOrEmpty(tmpArr[1]))
        {
            _ChapterId = int.Parse(tmpArr[1]);
        }
        if (!string.IsNullOrEmpty(tmpArr[2]))
        {
            _LevelIndex = int.Parse(tmpArr[2]);
        }
        if (!string.IsNullOrEmpty(tmpArr[3]))
        {
            _LevelModeType = tmpArr[3].Convert2EnumType<LevelModeType>();
        }
        if (!string.IsNullOrEmpty(tmpArr[4]))
        {
            _LevelSystemType = tmpArr[4].Convert2EnumType<LevelSystemType>();
        }
        // Text columns are assigned directly, empty strings included.
        _Name = tmpArr[5];
        _NameNoIp = tmpArr[6];
        _ChapterName = tmpArr[7];
        _IconName = tmpArr[8];
        _RoundSpawnerIds = tmpArr[9];
        _RoundMoveRangeXs = tmpArr[10];
        if (!string.IsNullOrEmpty(tmpArr[11]))
        {
            _LimitTime = int.Parse(tmpArr[11]);
        }
        _Maps = tmpArr[12];
        _RoundPlot = tmpArr[13];
        _RoundDiePlot = tmpArr[14];
        if (!string.IsNullOrEmpty(tmpArr[15]))
        {
            _PassLevelPlot = int.Parse(tmpArr[15]);
        }
        _RewardItems = tmpArr[16];
        _MaybeDropItems = tmpArr[17];
        _MapItemPos = tmpArr[18];
        _MapUI = tmpArr[19];
        _StarConditions = tmpArr[20];
        if (!string.IsNullOrEmpty(tmpArr[21]))
        {
            _UnlockLevel = int.Parse(tmpArr[21]);
        }
        _FirstPassRewardItems = tmpArr[22];
        if (!string.IsNullOrEmpty(tmpArr[23]))
        {
            _LevelPersonLimit = int.Parse(tmpArr[23]);
        }
        if (!string.IsNullOrEmpty(tmpArr[24]))
        {
            _CostTiLi = int.Parse(tmpArr[24]);
        }
        if (!string.IsNullOrEmpty(tmpArr[25]))
        {
            _PassLimit = int.Parse(tmpArr[25]);
        }
        if (!string.IsNullOrEmpty(tmpArr[26]))
        {
            _RecommendedFighting = int.Parse(tmpArr[26]);
        }
        _AppointCharacterIds = tmpArr[27];
        if (!string.IsNullOrEmpty(tmpArr[28]))
        {
            _ReturnCharacter = bool.Parse(tmpArr[28]);
        }
        if (!string.IsNullOrEmpty(tmpArr[29]))
        {
            // float.Parse uses the invariant culture, so the decimal separator is always a dot; a
            // comma would break the comma-split row format.
            _StreetOffsetY1 = float.Parse(tmpArr[29], CultureInfo.InvariantCulture);
        }
        if (!string.IsNullOrEmpty(tmpArr[30]))
        {
            _StreetOffsetY2 = float.Parse(tmpArr[30], CultureInfo.InvariantCulture);
        }
        if (!string.IsNullOrEmpty(tmpArr[31]))
        {
            _LyingToInvincible = int.Parse(tmpArr[31]);
        }
        if (!string.IsNullOrEmpty(tmpArr[32]))
        {
            _CanMopById = int.Parse(tmpArr[32]);
        }
        if (!string.IsNullOrEmpty(tmpArr[33]))
        {
            _PopGiftId = int.Parse(tmpArr[33]);
        }
        _NextLevelAwardsTip = tmpArr[34];
        if (!string.IsNullOrEmpty(tmpArr[35]))
        {
            _LoadLevelPlot = int.Parse(tmpArr[35]);
        }
        _CameraFilterName = tmpArr[36];
        if (!string.IsNullOrEmpty(tmpArr[37]))
        {
            _CameraFilterStrength = float.Parse(tmpArr[37], CultureInfo.InvariantCulture);
        }
        _MaoXianTip = tmpArr[38];
        if (!string.IsNullOrEmpty(tmpArr[39]))
        {
            _HaveNextLevelBtn = bool.Parse(tmpArr[39]);
        }
        _UnlockElite = tmpArr[40];
        _CharpterLittleTitle = tmpArr[41];
        _PreloadRes_SceneChar = tmpArr[42];
        _PreloadRes_WuGong = tmpArr[43];
        if (!string.IsNullOrEmpty(tmpArr[44]))
        {
            _LhsAirWallCharID = int.Parse(tmpArr[44]);
        }
        if (!string.IsNullOrEmpty(tmpArr[45]))
        {
            _RhsAirWallCharID = int.Parse(tmpArr[45]);
        }
        // Returns this, so creating and parsing chain as new NewLevelData().Init(line).
        return this;
    }

#region ToString
    /// <summary>
    /// Writes the 46 values in Init's column order, comma-separated. Enums appear by name and bools
    /// as True/False. Floats are formatted with the current culture here, not the invariant culture
    /// Init reads with.
    /// </summary>
    public override string ToString()
    {
        string _param = Id + ","
            + ChapterId + ","
            + LevelIndex + ","
            + LevelModeType + ","
            + LevelSystemType + ","
            + Name + ","
            + NameNoIp + ","
            + ChapterName + ","
            + IconName + ","
            + RoundSpawnerIds + ","
            + RoundMoveRangeXs + ","
            + LimitTime + ","
            + Maps + ","
            + RoundPlot + ","
            + RoundDiePlot + ","
            + PassLevelPlot + ","
            + RewardItems + ","
            + MaybeDropItems + ","
            + MapItemPos + ","
            + MapUI + ","
            + StarConditions + ","
            + UnlockLevel + ","
            + FirstPassRewardItems + ","
            + LevelPersonLimit + ","
            + CostTiLi + ","
            + PassLimit + ","
            + RecommendedFighting + ","
            + AppointCharacterIds + ","
            + ReturnCharacter + ","
            + StreetOffsetY1 + ","
            + StreetOffsetY2 + ","
            + LyingToInvincible + ","
            + CanMopById + ","
            + PopGiftId + ","
            + NextLevelAwardsTip + ","
            + LoadLevelPlot + ","
            + CameraFilterName + ","
            + CameraFilterStrength + ","
            + MaoXianTip + ","
            + HaveNextLevelBtn + ","
            + UnlockElite + ","
            + CharpterLittleTitle + ","
            + PreloadRes_SceneChar + ","
            + PreloadRes_WuGong + ","
            + LhsAirWallCharID + ","
            + RhsAirWallCharID;
        return _param;
    }

    /// <summary>
    /// Same 46 fields as ToString, joined with tabs instead of commas.
    /// </summary>
    public string GetString()
    {
        string _param = Id + "\t"
            + ChapterId + "\t"
            + LevelIndex + "\t"
            + LevelModeType + "\t"
            + LevelSystemType + "\t"
            + Name + "\t"
            + NameNoIp + "\t"
            + ChapterName + "\t"
            + IconName + "\t"
            + RoundSpawnerIds + "\t"
            + RoundMoveRangeXs + "\t"
            + LimitTime + "\t"
            + Maps + "\t"
            + RoundPlot + "\t"
            + RoundDiePlot + "\t"
            + PassLevelPlot + "\t"
            + RewardItems + "\t"
            + MaybeDropItems + "\t"
            + MapItemPos + "\t"
            + MapUI + "\t"
            + StarConditions + "\t"
            + UnlockLevel + "\t"
            + FirstPassRewardItems + "\t"
            + LevelPersonLimit + "\t"
            + CostTiLi + "\t"
            + PassLimit + "\t"
            + RecommendedFighting + "\t"
            + AppointCharacterIds + "\t"
            + ReturnCharacter + "\t"
            + StreetOffsetY1 + "\t"
            + StreetOffsetY2 + "\t"
            + LyingToInvincible + "\t"
            + CanMopById + "\t"
            + PopGiftId + "\t"
            + NextLevelAwardsTip + "\t"
            + LoadLevelPlot + "\t"
            + CameraFilterName + "\t"
            + CameraFilterStrength + "\t"
            + MaoXianTip + "\t"
            + HaveNextLevelBtn + "\t"
            + UnlockElite + "\t"
            + CharpterLittleTitle + "\t"
            + PreloadRes_SceneChar + "\t"
            + PreloadRes_WuGong + "\t"
            + LhsAirWallCharID + "\t"
            + RhsAirWallCharID;
        return _param;
    }



    /// <summary>
    /// Comma-separated like ToString, but it writes the two enums as ints and stops after
    /// PreloadRes_WuGong, giving 44 values.
    /// </summary>
    public string ToEditorString()
    {
        string _param = Id + ","
            + ChapterId + ","
            + LevelIndex + ","
            + (int)LevelModeType + ","
            + (int)LevelSystemType + ","
            + Name + ","
            + NameNoIp + ","
            + ChapterName + ","
            + IconName + ","
            + RoundSpawnerIds + ","
            + RoundMoveRangeXs + ","
            + LimitTime + ","
            + Maps + ","
            + RoundPlot + ","
            + RoundDiePlot + ","
            + PassLevelPlot + ","
            + RewardItems + ","
            + MaybeDropItems + ","
            + MapItemPos + ","
            + MapUI + ","
            + StarConditions + ","
            + UnlockLevel + ","
            + FirstPassRewardItems + ","
            + LevelPersonLimit + ","
            + CostTiLi + ","
            + PassLimit + ","
            + RecommendedFighting + ","
            + AppointCharacterIds + ","
            + ReturnCharacter + ","
            + StreetOffsetY1 + ","
            + StreetOffsetY2 + ","
            + LyingToInvincible + ","
            + CanMopById + ","
            + PopGiftId + ","
            + NextLevelAwardsTip + ","
            + LoadLevelPlot + ","
            + CameraFilterName + ","
            + CameraFilterStrength + ","
            + MaoXianTip + ","
            + HaveNextLevelBtn + ","
            + UnlockElite + ","
            + CharpterLittleTitle + ","
            + PreloadRes_SceneChar + ","
            + PreloadRes_WuGong;
        return _param;
    }

    /// <summary>
    /// Tab-separated counterpart of ToEditorString with the same 44 values.
    /// </summary>
    public string GetEditorString()
    {
        string _param = Id + "\t"
            + ChapterId + "\t"
            + LevelIndex + "\t"
            + (int)LevelModeType + "\t"
            + (int)LevelSystemType + "\t"
            + Name + "\t"
            + NameNoIp + "\t"
            + ChapterName + "\t"
            + IconName + "\t"
            + RoundSpawnerIds + "\t"
            + RoundMoveRangeXs + "\t"
            + LimitTime + "\t"
            + Maps + "\t"
            + RoundPlot + "\t"
            + RoundDiePlot + "\t"
            + PassLevelPlot + "\t"
            + RewardItems + "\t"
            + MaybeDropItems + "\t"
            + MapItemPos + "\t"
            + MapUI + "\t"
            + StarConditions + "\t"
            + UnlockLevel + "\t"
            + FirstPassRewardItems + "\t"
            + LevelPersonLimit + "\t"
            + CostTiLi + "\t"
            + PassLimit + "\t"
            + RecommendedFighting + "\t"
            + AppointCharacterIds + "\t"
            + ReturnCharacter + "\t"
            + StreetOffsetY1 + "\t"
            + StreetOffsetY2 + "\t"
            + LyingToInvincible + "\t"
            + CanMopById + "\t"
            + PopGiftId + "\t"
            + NextLevelAwardsTip + "\t"
            + LoadLevelPlot + "\t"
            + CameraFilterName + "\t"
            + CameraFilterStrength + "\t"
            + MaoXianTip + "\t"
            + HaveNextLevelBtn + "\t"
            + UnlockElite + "\t"
            + CharpterLittleTitle + "\t"
            + PreloadRes_SceneChar + "\t"
            + PreloadRes_WuGong;
        return _param;
    }
#endregion
}

/// <summary>
/// One nine-column row. Init reads columns 0 to 8 by position with the same empty-column rule as
/// NewLevelData, and ToString writes them back tab-separated.
/// </summary>
public class ParagraphData : IClassInit<ParagraphData>
{
    int _Id;
    int _LevelStar;
    string _IconName;
    int _ParagraphType;
    string _AwardName;
    /// <summary>
    /// Raw '|'-separated score list; ScoresArr parses it on first read.
    /// </summary>
    string _scores;
    int _AwardID;
    int _random;
    QUALITY_EMUM _ItemQuality;

    public int Id
    {
        get
        {
            return _Id;
        }
        set
        {
            _Id = value;
        }
    }

    public int LevelStar
    {
        get
        {
            return _LevelStar;
        }
        set
        {
            _LevelStar = value;
        }
    }

    public string IconName
    {
        get
        {
            return _IconName;
        }
        set
        {
            _IconName = value;
        }
    }

    public int ParagraphType
    {
        get
        {
            return _ParagraphType;
        }
        set
        {
            _ParagraphType = value;
        }
    }

    public string AwardName
    {
        get
        {
            return _AwardName;
        }
        set
        {
            _AwardName = value;
        }
    }

    public string scores
    {
        get
        {
            return _scores;
        }
        set
        {
            _scores = value;
        }
    }

    public int AwardID
    {
        get
        {
            return _AwardID;
        }
        set
        {
            _AwardID = value;
        }
    }

    public int random
    {
        get
        {
            return _random;
        }
        set
        {
            _random = value;
        }
    }

    public QUALITY_EMUM ItemQuality
    {
        get
        {
            return _ItemQuality;
        }
        set
        {
            _ItemQuality = value;
        }
    }

    protected int[] scoresArr;

    public int[] ScoresArr
    {
        get
        {
            if (scoresArr == null)
            {
                // Built once from scores, so later assignments to scores leave the array
                // unchanged.
                scoresArr = Util.GetIntArrayFromString(scores, '|');
            }
            return scoresArr;
        }
    }

    public ParagraphData Init(string _param)
    {
        // Needs at least nine comma-separated columns, or the index reads throw. Empty numeric and
        // enum columns keep their current values.
        string[] tmpArr = _param.Split(',');

        if (!string.IsNullOrEmpty(tmpArr[0]))
        {
            _Id = int.Parse(tmpArr[0]);
        }
        if (!string.IsNullOrEmpty(tmpArr[1]))
        {
            _LevelStar = int.Parse(tmpArr[1]);
        }

        _IconName = tmpArr[2];

        if (!string.IsNullOrEmpty(tmpArr[3]))
        {
            _ParagraphType = int.Parse(tmpArr[3]);
        }
        _AwardName = tmpArr[4];

        _scores = tmpArr[5];


        if (!string.IsNullOrEmpty(tmpArr[6]))
        {
            _AwardID = int.Parse(tmpArr[6]);
        }

        if (!string.IsNullOrEmpty(tmpArr[7]))
        {
            _random = int.Parse(tmpArr[7]);
        }

        if (!string.IsNullOrEmpty(tmpArr[8]))
        {
            // Converted from text by Convert2EnumType; ToString writes it back by enum name.
            _ItemQuality = tmpArr[8].Convert2EnumType<QUALITY_EMUM>();
        }


        return this;
    }

    /// <summary>
    /// Tab-separated, unlike the comma-separated input Init expects.
    /// </summary>
    public override string ToString()
    {
        string _param = Id + "\t"
            + LevelStar + "\t"
            + IconName + "\t"
            + ParagraphType + "\t"
            + AwardName + "\t"
            + scores + "\t"
            + AwardID + "\t"
            + random + "\t"
            + ItemQuality;
        return _param;
    }
}
