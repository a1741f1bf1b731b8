/*
 * Holds one daily-task table row as 30 typed values that Init reads from a comma-separated line by
 * fixed column position. ToString writes the same values back in that order joined by commas, and
 * GetString joins them by tabs. Any change to a column must be made in Init, both writers and the
 * field list together. ConvertRewardsToDic folds the five reward id and count slots into one
 * dictionary, which it keeps in a protected field and reuses on every call. Clone makes a shallow
 * copy, so a clone shares that dictionary with its source once it has been built.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class DailyTaskData : ICloneable, IClassInit<DailyTaskData>
{
    /// <summary>
    /// Leaves every field at its default. Init skips empty numeric, bool and enum columns, so on a
    /// fresh instance those fields stay 0, false or the enum's zero value.
    /// </summary>
    public DailyTaskData()
    {
        
    }

    object ICloneable.Clone()
    {
        return Clone();
    }

    /// <summary>
    /// MemberwiseClone copies every field. Value fields are duplicated and strings, being
    /// immutable, can be shared. rewardsDic is copied as a reference, so once it is built both
    /// objects hold the same dictionary.
    /// </summary>
    public DailyTaskData Clone()
    {
        return (DailyTaskData)MemberwiseClone();
    }
    
    public int Id
    {
        get { return _Id; }
        set { _Id = value; }
    }

    public string Title
    {
        get { return _Title; }
        set { _Title = value; }
    }

    public string Descript
    {
        get { return _Descript; }
        set { _Descript = value; }
    }

    public DailyTaskType DailyTaskType
    {
        get { return _DailyTaskType; }
        set { _DailyTaskType = value; }
    }

    public int Date
    {
        get { return _Date; }
        set { _Date = value; }
    }

    public TaskAchieveType TaskAchieveType
    {
        get { return _TaskAchieveType; }
        set { _TaskAchieveType = value; }
    }

    public int AchieveValue1
    {
        get { return _AchieveValue1; }
        set { _AchieveValue1 = value; }
    }

    public int AchieveValue2
    {
        get { return _AchieveValue2; }
        set { _AchieveValue2 = value; }
    }

    public int Level
    {
        get { return _Level; }
        set { _Level = value; }
    }

    public int RewardId1
    {
        get { return _RewardId1; }
        set { _RewardId1 = value; }
    }

    public int RewardNum1
    {
        get { return _RewardNum1; }
        set { _RewardNum1 = value; }
    }

    /// <summary>
    /// Init parses the five Switch flags and ToString and GetString write them, but
    /// ConvertRewardsToDic never reads them. A slot's reward is counted whatever its flag holds.
    /// </summary>
    public bool Switch1
    {
        get { return _Switch1; }
        set { _Switch1 = value; }
    }

    public int RewardId2
    {
        get { return _RewardId2; }
        set { _RewardId2 = value; }
    }

    public int RewardNum2
    {
        get { return _RewardNum2; }
        set { _RewardNum2 = value; }
    }

    public bool Switch2
    {
        get { return _Switch2; }
        set { _Switch2 = value; }
    }

    public int RewardId3
    {
        get { return _RewardId3; }
        set { _RewardId3 = value; }
    }

    public int RewardNum3
    {
        get { return _RewardNum3; }
        set { _RewardNum3 = value; }
    }

    public bool Switch3
    {
        get { return _Switch3; }
        set { _Switch3 = value; }
    }

    public int RewardId4
    {
        get { return _RewardId4; }
        set { _RewardId4 = value; }
    }

    public int RewardNum4
    {
        get { return _RewardNum4; }
        set { _RewardNum4 = value; }
    }

    public bool Switch4
    {
        get { return _Switch4; }
        set { _Switch4 = value; }
    }

    public int RewardId5
    {
        get { return _RewardId5; }
        set { _RewardId5 = value; }
    }

    public int RewardNum5
    {
        get { return _RewardNum5; }
        set { _RewardNum5 = value; }
    }

    public bool Switch5
    {
        get { return _Switch5; }
        set { _Switch5 = value; }
    }

    public string GoToHud
    {
        get { return _GoToHud; }
        set { _GoToHud = value; }
    }

    public string GoToParam
    {
        get { return _GoToParam; }
        set { _GoToParam = value; }
    }

    public int RewardActiveValueNum
    {
        get { return _RewardActiveValueNum; }
        set { _RewardActiveValueNum = value; }
    }

    public string ProgressTitle
    {
        get { return _ProgressTitle; }
        set { _ProgressTitle = value; }
    }

    public string ProgressShow
    {
        get { return _ProgressShow; }
        set { _ProgressShow = value; }
    }

    public string AdditionalKey
    {
        get { return _AdditionalKey; }
        set { _AdditionalKey = value; }
    }

    /// <summary>
    /// Backs ConvertRewardsToDic: it is created on the first call, then cleared and refilled on
    /// each later call. A map returned earlier therefore changes when the method runs again on this
    /// object or on a clone that shares it.
    /// </summary>
    protected Dictionary<int, int> rewardsDic;
    /// <summary>
    /// Walks the five RewardIdN/RewardNumN slots in order and folds them into one map from reward
    /// id to total count. Example: slot 1 = (1001, 5), slot 2 = (0, 3), slot 3 = (1001, 2), slot 4
    /// = (2002, 1) gives {1001: 7, 2002: 1}. Slot 2 is skipped for its zero id, and the two 1001
    /// entries are summed.
    /// </summary>
    public Dictionary<int, int> ConvertRewardsToDic()
    {
        if (rewardsDic == null)
            rewardsDic = new Dictionary<int, int>();

        // Clearing is needed because the dictionary is reused. Without it a second call would add
        // the same amounts again, turning {1001: 5} into {1001: 10}.
        rewardsDic.Clear();
        // A slot counts only when both its id and its count are non-zero. A negative count passes
        // this test and is added, which lowers the total for that id.
        if (RewardId1 != 0 && RewardNum1 != 0)
        {
            if (!rewardsDic.ContainsKey(RewardId1))
            {
                rewardsDic.Add(RewardId1, RewardNum1);
            }
            else
            {
                // A repeated id adds to the existing entry instead of calling Add, which would
                // throw ArgumentException for a duplicate key.
                rewardsDic[RewardId1] += RewardNum1;
            }
        }

        if (RewardId2 != 0 && RewardNum2 != 0)
        {
            if (!rewardsDic.ContainsKey(RewardId2))
            {
                rewardsDic.Add(RewardId2, RewardNum2);
            }
            else
            {
                rewardsDic[RewardId2] += RewardNum2;
            }
        }

        if (RewardId3 != 0 && RewardNum3 != 0)
        {
            if (!rewardsDic.ContainsKey(RewardId3))
            {
                rewardsDic.Add(RewardId3, RewardNum3);
            }
            else
            {
                rewardsDic[RewardId3] += RewardNum3;
            }
        }

        if (RewardId4 != 0 && RewardNum4 != 0)
        {
            if (!rewardsDic.ContainsKey(RewardId4))
            {
                rewardsDic.Add(RewardId4, RewardNum4);
            }
            else
            {
                rewardsDic[RewardId4] += RewardNum4;
            }
        }

        if (RewardId5 != 0 && RewardNum5 != 0)
        {
            if (!rewardsDic.ContainsKey(RewardId5))
            {
                rewardsDic.Add(RewardId5, RewardNum5);
            }
            else
            {
                rewardsDic[RewardId5] += RewardNum5;
            }
        }

        // Returns the cached instance itself, not a copy. Edits the caller makes stay in it until
        // the next call clears it.
        return rewardsDic;
    }
    /// <summary>
    /// Fills this object from one comma-separated line by column position, 0 to 29. With fewer than
    /// 30 columns, the first missing index throws IndexOutOfRangeException after the earlier fields
    /// have already been set. Columns past 29 are ignored. Split does not honour quotes, so no text
    /// column may contain a comma.
    /// </summary>
    public DailyTaskData Init(string _param)
    {
        string[] args = _param.Split(',');
        // Empty numeric, bool and enum columns are skipped and keep the field's current value,
        // which on a reused instance is the previous row's value. Non-numeric text throws
        // FormatException, and numbers outside int range throw OverflowException.
        if (!string.IsNullOrEmpty(args[0])) _Id = int.Parse(args[0]);
        // Text columns are stored as they are, so an empty column gives an empty string rather
        // than null.
        _Title = args[1];
        _Descript = args[2];
        if (!string.IsNullOrEmpty(args[3])) _DailyTaskType = Ex.Convert2EnumType<DailyTaskType>(args[3]);
        if (!string.IsNullOrEmpty(args[4])) _Date = int.Parse(args[4]);
        if (!string.IsNullOrEmpty(args[5])) _TaskAchieveType = Ex.Convert2EnumType<TaskAchieveType>(args[5]);
        if (!string.IsNullOrEmpty(args[6])) _AchieveValue1 = int.Parse(args[6]);
        if (!string.IsNullOrEmpty(args[7])) _AchieveValue2 = int.Parse(args[7]);
        if (!string.IsNullOrEmpty(args[8])) _Level = int.Parse(args[8]);
        if (!string.IsNullOrEmpty(args[9])) _RewardId1 = int.Parse(args[9]);
        if (!string.IsNullOrEmpty(args[10])) _RewardNum1 = int.Parse(args[10]);
        // bool.Parse accepts true or false in any letter case and ignores surrounding whitespace.
        // Anything else, such as 1 or 0, throws FormatException.
        if (!string.IsNullOrEmpty(args[11])) _Switch1 = bool.Parse(args[11]);
        if (!string.IsNullOrEmpty(args[12])) _RewardId2 = int.Parse(args[12]);
        if (!string.IsNullOrEmpty(args[13])) _RewardNum2 = int.Parse(args[13]);
        if (!string.IsNullOrEmpty(args[14])) _Switch2 = bool.Parse(args[14]);
        if (!string.IsNullOrEmpty(args[15])) _RewardId3 = int.Parse(args[15]);
        if (!string.IsNullOrEmpty(args[16])) _RewardNum3 = int.Parse(args[16]);
        if (!string.IsNullOrEmpty(args[17])) _Switch3 = bool.Parse(args[17]);
        if (!string.IsNullOrEmpty(args[18])) _RewardId4 = int.Parse(args[18]);
        if (!string.IsNullOrEmpty(args[19])) _RewardNum4 = int.Parse(args[19]);
        if (!string.IsNullOrEmpty(args[20])) _Switch4 = bool.Parse(args[20]);
        if (!string.IsNullOrEmpty(args[21])) _RewardId5 = int.Parse(args[21]);
        if (!string.IsNullOrEmpty(args[22])) _RewardNum5 = int.Parse(args[22]);
        if (!string.IsNullOrEmpty(args[23])) _Switch5 = bool.Parse(args[23]);
        _GoToHud = args[24];
        _GoToParam = args[25];
        if (!string.IsNullOrEmpty(args[26])) _RewardActiveValueNum = int.Parse(args[26]);
        _ProgressTitle = args[27];
        _ProgressShow = args[28];
        _AdditionalKey = args[29];
        // Returning this lets a caller construct and fill in one expression, as in new
        // DailyTaskData().Init(line).
        return this;
    }

    /// <summary>
    /// Writes the 30 values in Init's column order joined by commas. Bools come out as True or
    /// False, which bool.Parse reads back; enums use their ToString; null strings become empty
    /// columns.
    /// </summary>
    public override string ToString()
    {
        return Id + "," + 
        Title + "," + 
        Descript + "," + 
        DailyTaskType + "," + 
        Date + "," + 
        TaskAchieveType + "," + 
        AchieveValue1 + "," + 
        AchieveValue2 + "," + 
        Level + "," + 
        RewardId1 + "," + 
        RewardNum1 + "," + 
        Switch1 + "," + 
        RewardId2 + "," + 
        RewardNum2 + "," + 
        Switch2 + "," + 
        RewardId3 + "," + 
        RewardNum3 + "," + 
        Switch3 + "," + 
        RewardId4 + "," + 
        RewardNum4 + "," + 
        Switch4 + "," + 
        RewardId5 + "," + 
        RewardNum5 + "," + 
        Switch5 + "," + 
        GoToHud + "," + 
        GoToParam + "," + 
        RewardActiveValueNum + "," + 
        ProgressTitle + "," + 
        ProgressShow + "," + 
        AdditionalKey;
    }

    /// <summary>
    /// Writes the same 30 values in the same order as ToString, separated by tabs.
    /// </summary>
    public string GetString()
    {
        return Id + "\t" +
        Title + "\t" +
        Descript + "\t" +
        DailyTaskType + "\t" +
        Date + "\t" +
        TaskAchieveType + "\t" +
        AchieveValue1 + "\t" +
        AchieveValue2 + "\t" +
        Level + "\t" +
        RewardId1 + "\t" +
        RewardNum1 + "\t" +
        Switch1 + "\t" +
        RewardId2 + "\t" +
        RewardNum2 + "\t" +
        Switch2 + "\t" +
        RewardId3 + "\t" +
        RewardNum3 + "\t" +
        Switch3 + "\t" +
        RewardId4 + "\t" +
        RewardNum4 + "\t" +
        Switch4 + "\t" +
        RewardId5 + "\t" +
        RewardNum5 + "\t" +
        Switch5 + "\t" +
        GoToHud + "\t" +
        GoToParam + "\t" +
        RewardActiveValueNum + "\t" +
        ProgressTitle + "\t" +
        ProgressShow + "\t" +
        AdditionalKey;
    }
    #region 字段列表

    /// <summary>
    /// Backing fields, one per column. Init assigns these directly instead of going through the
    /// property setters.
    /// </summary>
    private int _Id;
    private string _Title;
    private string _Descript;
    private DailyTaskType _DailyTaskType;
    private int _Date;
    private TaskAchieveType _TaskAchieveType;
    private int _AchieveValue1;
    private int _AchieveValue2;
    private int _Level;
    private int _RewardId1;
    private int _RewardNum1;
    private bool _Switch1;
    private int _RewardId2;
    private int _RewardNum2;
    private bool _Switch2;
    private int _RewardId3;
    private int _RewardNum3;
    private bool _Switch3;
    private int _RewardId4;
    private int _RewardNum4;
    private bool _Switch4;
    private int _RewardId5;
    private int _RewardNum5;
    private bool _Switch5;
    private string _GoToHud;
    private string _GoToParam;
    private int _RewardActiveValueNum;
    private string _ProgressTitle;
    private string _ProgressShow;
    private string _AdditionalKey;
    #endregion
}
