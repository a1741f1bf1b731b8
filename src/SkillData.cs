/*
 * Holds one skill table row as 40 values that Init parses from a comma-separated line by fixed
 * column position. ToString writes them back in the same order joined by commas, and GetString
 * joins them by tabs. Adding or moving a column means editing Init, both writers and the field
 * list together. Numeric, bool, enum and float columns are parsed, while the text columns are
 * stored unparsed. Clone is a shallow memberwise copy.
 */
using System;
using System.Globalization;
using UnityEngine;

public class SkillData : ICloneable, IClassInit<SkillData>
{
    /// <summary>
    /// Fields start at their defaults. Init leaves any empty numeric, bool, enum or float column at
    /// that default on a fresh instance.
    /// </summary>
    public SkillData()
    {
    }

    object ICloneable.Clone()
    {
        return Clone();
    }

    /// <summary>
    /// Every field is a number, bool, enum or immutable string, so the memberwise copy shares no
    /// mutable state with its source.
    /// </summary>
    public SkillData Clone()
    {
        return (SkillData)MemberwiseClone();
    }

    public int Id
    {
        get { return _Id; }
        set { _Id = value; }
    }

    public int Index
    {
        get { return _Index; }
        set { _Index = value; }
    }

    public int DamageType
    {
        get { return _DamageType; }
        set { _DamageType = value; }
    }

    public string Name
    {
        get { return _Name; }
        set { _Name = value; }
    }

    public string Descript
    {
        get { return _Descript; }
        set { _Descript = value; }
    }

    public string KeynoteDescript
    {
        get { return _KeynoteDescript; }
        set { _KeynoteDescript = value; }
    }

    public string IconName
    {
        get { return _IconName; }
        set { _IconName = value; }
    }

    /// <summary>
    /// Init stores this column as raw text without parsing it. It can hold no commas, because the
    /// row is split on them.
    /// </summary>
    public string UseSkillRange
    {
        get { return _UseSkillRange; }
        set { _UseSkillRange = value; }
    }

    public int CDType
    {
        get { return _CDType; }
        set { _CDType = value; }
    }

    public int CoolDown
    {
        get { return _CoolDown; }
        set { _CoolDown = value; }
    }

    public CDTriggerType CoolDownTriggerType
    {
        get { return _CoolDownTriggerType; }
        set { _CoolDownTriggerType = value; }
    }

    public int MagicCost
    {
        get { return _MagicCost; }
        set { _MagicCost = value; }
    }

    public int GainEnergyPoint
    {
        get { return _GainEnergyPoint; }
        set { _GainEnergyPoint = value; }
    }

    /// <summary>
    /// Comp1 to Comp4 come from columns 13 to 16 and Comp1Count to Comp4Count from columns 17 to
    /// 20. The four values are listed before all four counts, not alternating with them.
    /// </summary>
    public int Comp1
    {
        get { return _Comp1; }
        set { _Comp1 = value; }
    }

    public int Comp2
    {
        get { return _Comp2; }
        set { _Comp2 = value; }
    }

    public int Comp3
    {
        get { return _Comp3; }
        set { _Comp3 = value; }
    }

    public int Comp4
    {
        get { return _Comp4; }
        set { _Comp4 = value; }
    }

    public int Comp1Count
    {
        get { return _Comp1Count; }
        set { _Comp1Count = value; }
    }

    public int Comp2Count
    {
        get { return _Comp2Count; }
        set { _Comp2Count = value; }
    }

    public int Comp3Count
    {
        get { return _Comp3Count; }
        set { _Comp3Count = value; }
    }

    public int Comp4Count
    {
        get { return _Comp4Count; }
        set { _Comp4Count = value; }
    }

    public int InitBeHitLevel
    {
        get { return _InitBeHitLevel; }
        set { _InitBeHitLevel = value; }
    }

    public string BeHitLevel
    {
        get { return _BeHitLevel; }
        set { _BeHitLevel = value; }
    }

    public int LinkSkill
    {
        get { return _LinkSkill; }
        set { _LinkSkill = value; }
    }

    public int CatchNum
    {
        get { return _CatchNum; }
        set { _CatchNum = value; }
    }

    public string SkillMoveDis
    {
        get { return _SkillMoveDis; }
        set { _SkillMoveDis = value; }
    }

    public string SkillMoveTime
    {
        get { return _SkillMoveTime; }
        set { _SkillMoveTime = value; }
    }

    public int DamageHealthLevel
    {
        get { return _DamageHealthLevel; }
        set { _DamageHealthLevel = value; }
    }

    public bool CanTriggerWhenHit
    {
        get { return _CanTriggerWhenHit; }
        set { _CanTriggerWhenHit = value; }
    }

    /// <summary>
    /// SkillDamageParam and PvpSkillDamageParam, columns 29 and 35, are the only float columns;
    /// every other numeric column is an int.
    /// </summary>
    public float SkillDamageParam
    {
        get { return _SkillDamageParam; }
        set { _SkillDamageParam = value; }
    }

    public int SkillDamageAdd
    {
        get { return _SkillDamageAdd; }
        set { _SkillDamageAdd = value; }
    }

    public bool CommitSuicideWhenAttack
    {
        get { return _CommitSuicideWhenAttack; }
        set { _CommitSuicideWhenAttack = value; }
    }

    public bool IsUltralSkill
    {
        get { return _IsUltralSkill; }
        set { _IsUltralSkill = value; }
    }

    public bool IsWuGong
    {
        get { return _IsWuGong; }
        set { _IsWuGong = value; }
    }

    public string WuGongEffect
    {
        get { return _WuGongEffect; }
        set { _WuGongEffect = value; }
    }

    public float PvpSkillDamageParam
    {
        get { return _PvpSkillDamageParam; }
        set { _PvpSkillDamageParam = value; }
    }

    public int ShakeLevel
    {
        get { return _ShakeLevel; }
        set { _ShakeLevel = value; }
    }

    /// <summary>
    /// CanMove is an int, not a bool: its column is read with int.Parse, so a value such as true in
    /// the table throws FormatException.
    /// </summary>
    public int CanMove
    {
        get { return _CanMove; }
        set { _CanMove = value; }
    }

    public bool CanCatchInvincible
    {
        get { return _CanCatchInvincible; }
        set { _CanCatchInvincible = value; }
    }

    public string KeyReleaseParam
    {
        get { return _KeyReleaseParam; }
        set { _KeyReleaseParam = value; }
    }

    /// <summary>
    /// Fills this object from one comma-separated line by column position, 0 to 39. With fewer than
    /// 40 columns, the first missing index throws IndexOutOfRangeException after every earlier
    /// field has been set, leaving the object partly overwritten. Extra columns are ignored.
    /// </summary>
    public SkillData Init(string _param)
    {
        string[] args = _param.Split(',');
        // Empty numeric, bool, enum and float columns are skipped and keep the field's current
        // value, which on a reused instance is the previous row's value. Non-numeric text throws
        // FormatException, and values outside int range throw OverflowException.
        if (!string.IsNullOrEmpty(args[0])) _Id = int.Parse(args[0]);
        if (!string.IsNullOrEmpty(args[1])) _Index = int.Parse(args[1]);
        if (!string.IsNullOrEmpty(args[2])) _DamageType = int.Parse(args[2]);
        // Columns 3 to 7 are copied as text, so an empty column gives an empty string, not null.
        _Name = args[3];
        _Descript = args[4];
        _KeynoteDescript = args[5];
        _IconName = args[6];
        _UseSkillRange = args[7];
        if (!string.IsNullOrEmpty(args[8])) _CDType = int.Parse(args[8]);
        if (!string.IsNullOrEmpty(args[9])) _CoolDown = int.Parse(args[9]);
        if (!string.IsNullOrEmpty(args[10])) _CoolDownTriggerType = Ex.Convert2EnumType<CDTriggerType>(args[10]);
        if (!string.IsNullOrEmpty(args[11])) _MagicCost = int.Parse(args[11]);
        if (!string.IsNullOrEmpty(args[12])) _GainEnergyPoint = int.Parse(args[12]);
        if (!string.IsNullOrEmpty(args[13])) _Comp1 = int.Parse(args[13]);
        if (!string.IsNullOrEmpty(args[14])) _Comp2 = int.Parse(args[14]);
        if (!string.IsNullOrEmpty(args[15])) _Comp3 = int.Parse(args[15]);
        if (!string.IsNullOrEmpty(args[16])) _Comp4 = int.Parse(args[16]);
        if (!string.IsNullOrEmpty(args[17])) _Comp1Count = int.Parse(args[17]);
        if (!string.IsNullOrEmpty(args[18])) _Comp2Count = int.Parse(args[18]);
        if (!string.IsNullOrEmpty(args[19])) _Comp3Count = int.Parse(args[19]);
        if (!string.IsNullOrEmpty(args[20])) _Comp4Count = int.Parse(args[20]);
        if (!string.IsNullOrEmpty(args[21])) _InitBeHitLevel = int.Parse(args[21]);
        // Unlike InitBeHitLevel in column 21, column 22 is stored as raw text with no parsing.
        _BeHitLevel = args[22];
        if (!string.IsNullOrEmpty(args[23])) _LinkSkill = int.Parse(args[23]);
        if (!string.IsNullOrEmpty(args[24])) _CatchNum = int.Parse(args[24]);
        // Columns 25 and 26 are also kept as raw strings. Any list inside them must use a
        // separator other than a comma, since Split has already cut the row at every comma.
        _SkillMoveDis = args[25];
        _SkillMoveTime = args[26];
        if (!string.IsNullOrEmpty(args[27])) _DamageHealthLevel = int.Parse(args[27]);
        // bool.Parse reads true or false in any letter case and ignores surrounding whitespace;
        // other text, such as 1, throws FormatException. The same holds for columns 31 to 33 and
        // 38.
        if (!string.IsNullOrEmpty(args[28])) _CanTriggerWhenHit = bool.Parse(args[28]);
        // float.Parse uses the invariant culture, so "1.5" reads the same under any locale. A
        // decimal comma in the table would be split as a column separator.
        if (!string.IsNullOrEmpty(args[29])) _SkillDamageParam = float.Parse(args[29], CultureInfo.InvariantCulture);
        if (!string.IsNullOrEmpty(args[30])) _SkillDamageAdd = int.Parse(args[30]);
        if (!string.IsNullOrEmpty(args[31])) _CommitSuicideWhenAttack = bool.Parse(args[31]);
        if (!string.IsNullOrEmpty(args[32])) _IsUltralSkill = bool.Parse(args[32]);
        if (!string.IsNullOrEmpty(args[33])) _IsWuGong = bool.Parse(args[33]);
        _WuGongEffect = args[34];
        if (!string.IsNullOrEmpty(args[35])) _PvpSkillDamageParam = float.Parse(args[35], CultureInfo.InvariantCulture);
        if (!string.IsNullOrEmpty(args[36])) _ShakeLevel = int.Parse(args[36]);
        if (!string.IsNullOrEmpty(args[37])) _CanMove = int.Parse(args[37]);
        if (!string.IsNullOrEmpty(args[38])) _CanCatchInvincible = bool.Parse(args[38]);
        // Column 39 must exist, even if empty, for Init to complete. A line that ends at column 38
        // throws here after all other fields are set.
        _KeyReleaseParam = args[39];
        // Returns this so construction and filling fit in one expression, as in new
        // SkillData().Init(line).
        return this;
    }

    /// <summary>
    /// Writes the 40 values in Init's column order joined by commas. Bools come out as True or
    /// False, which bool.Parse reads back; enums use their ToString; null strings become empty
    /// columns.
    /// </summary>
    public override string ToString()
    {
        return Id + "," + 
        Index + "," + 
        DamageType + "," + 
        Name + "," + 
        Descript + "," + 
        KeynoteDescript + "," + 
        IconName + "," + 
        UseSkillRange + "," + 
        CDType + "," + 
        CoolDown + "," + 
        CoolDownTriggerType + "," + 
        MagicCost + "," + 
        GainEnergyPoint + "," + 
        Comp1 + "," + 
        Comp2 + "," + 
        Comp3 + "," + 
        Comp4 + "," + 
        Comp1Count + "," + 
        Comp2Count + "," + 
        Comp3Count + "," + 
        Comp4Count + "," + 
        InitBeHitLevel + "," + 
        BeHitLevel + "," + 
        LinkSkill + "," + 
        CatchNum + "," + 
        SkillMoveDis + "," + 
        SkillMoveTime + "," + 
        DamageHealthLevel + "," + 
        CanTriggerWhenHit + "," + 
        SkillDamageParam + "," + 
        SkillDamageAdd + "," + 
        CommitSuicideWhenAttack + "," + 
        IsUltralSkill + "," + 
        IsWuGong + "," + 
        WuGongEffect + "," + 
        PvpSkillDamageParam + "," + 
        ShakeLevel + "," + 
        CanMove + "," + 
        CanCatchInvincible + "," + 
        KeyReleaseParam;
    }

    /// <summary>
    /// Writes the same 40 values in the same order as ToString, separated by tabs.
    /// </summary>
    public string GetString()
    {
        return Id + "\t" + 
        Index + "\t" + 
        DamageType + "\t" + 
        Name + "\t" + 
        Descript + "\t" + 
        KeynoteDescript + "\t" + 
        IconName + "\t" + 
        UseSkillRange + "\t" + 
        CDType + "\t" + 
        CoolDown + "\t" + 
        CoolDownTriggerType + "\t" + 
        MagicCost + "\t" + 
        GainEnergyPoint + "\t" + 
        Comp1 + "\t" + 
        Comp2 + "\t" + 
        Comp3 + "\t" + 
        Comp4 + "\t" + 
        Comp1Count + "\t" + 
        Comp2Count + "\t" + 
        Comp3Count + "\t" + 
        Comp4Count + "\t" + 
        InitBeHitLevel + "\t" + 
        BeHitLevel + "\t" + 
        LinkSkill + "\t" + 
        CatchNum + "\t" + 
        SkillMoveDis + "\t" + 
        SkillMoveTime + "\t" + 
        DamageHealthLevel + "\t" + 
        CanTriggerWhenHit + "\t" + 
        SkillDamageParam + "\t" + 
        SkillDamageAdd + "\t" + 
        CommitSuicideWhenAttack + "\t" + 
        IsUltralSkill + "\t" + 
        IsWuGong + "\t" + 
        WuGongEffect + "\t" + 
        PvpSkillDamageParam + "\t" + 
        ShakeLevel + "\t" + 
        CanMove + "\t" + 
        CanCatchInvincible + "\t" + 
        KeyReleaseParam;
    }

    #region 字段列表

    /// <summary>
    /// Backing fields, one per column in the same order. Init assigns them directly rather than
    /// through the property setters.
    /// </summary>
    private int _Id;
    private int _Index;
    private int _DamageType;
    private string _Name;
    private string _Descript;
    private string _KeynoteDescript;
    private string _IconName;
    private string _UseSkillRange;
    private int _CDType;
    private int _CoolDown;
    private CDTriggerType _CoolDownTriggerType;
    private int _MagicCost;
    private int _GainEnergyPoint;
    private int _Comp1;
    private int _Comp2;
    private int _Comp3;
    private int _Comp4;
    private int _Comp1Count;
    private int _Comp2Count;
    private int _Comp3Count;
    private int _Comp4Count;
    private int _InitBeHitLevel;
    private string _BeHitLevel;
    private int _LinkSkill;
    private int _CatchNum;
    private string _SkillMoveDis;
    private string _SkillMoveTime;
    private int _DamageHealthLevel;
    private bool _CanTriggerWhenHit;
    private float _SkillDamageParam;
    private int _SkillDamageAdd;
    private bool _CommitSuicideWhenAttack;
    private bool _IsUltralSkill;
    private bool _IsWuGong;
    private string _WuGongEffect;
    private float _PvpSkillDamageParam;
    private int _ShakeLevel;
    private int _CanMove;
    private bool _CanCatchInvincible;
    private string _KeyReleaseParam;
    #endregion
}
