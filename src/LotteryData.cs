/*
 * Holds one lottery table row: Init splits a comma-separated line into six columns, parses the
 * numeric ones and keeps the two id columns as EncryptInt. The LotteryId and GiftBagId properties
 * convert between EncryptInt and int on every get and set, so callers work with plain ints.
 * ToString writes the six values in column order joined by tabs. Clone is a shallow memberwise
 * copy.
 */
using System;
using UnityEngine;

public class LotteryData : ICloneable, IClassInit<LotteryData>
{
    public LotteryData()
    {
    }

    object ICloneable.Clone()
    {
        return Clone();
    }

    public LotteryData Clone()
    {
        return (LotteryData)MemberwiseClone();
    }

    public int Id
    {
        get { return _Id; }
        set { _Id = value; }
    }

    public int LotteryId
    {
        get { return (int)_LotteryId; }
        set { _LotteryId = (EncryptInt)value; }
    }

    public int GiftBagId
    {
        get { return (int)_GiftBagId; }
        set { _GiftBagId = (EncryptInt)value; }
    }

    public string Pic
    {
        get { return _Pic; }
        set { _Pic = value; }
    }

    public string Title
    {
        get { return _Title; }
        set { _Title = value; }
    }

    public int ShowLevel
    {
        get { return _ShowLevel; }
        set { _ShowLevel = value; }
    }

    /// <summary>
    /// Needs at least six columns; with fewer, IndexOutOfRangeException is thrown after the earlier
    /// fields are set. Empty numeric columns keep the field's current value.
    /// </summary>
    public LotteryData Init(string _param)
    {
        string[] args = _param.Split(',');
        if (!string.IsNullOrEmpty(args[0])) _Id = int.Parse(args[0]);
        if (!string.IsNullOrEmpty(args[1])) _LotteryId = (EncryptInt)int.Parse(args[1]);
        if (!string.IsNullOrEmpty(args[2])) _GiftBagId = (EncryptInt)int.Parse(args[2]);
        _Pic = args[3];
        _Title = args[4];
        if (!string.IsNullOrEmpty(args[5])) _ShowLevel = int.Parse(args[5]);
        return this;
    }

    public override string ToString()
    {
        return Id + "\t" + 
        LotteryId + "\t" + 
        GiftBagId + "\t" + 
        Pic + "\t" + 
        Title + "\t" + 
        ShowLevel;
    }

    #region 字段列表

    private int _Id;
    private EncryptInt _LotteryId;
    private EncryptInt _GiftBagId;
    private string _Pic;
    private string _Title;
    private int _ShowLevel;
    #endregion
}
