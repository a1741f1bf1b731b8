/*
 * Holds one row of the weapon store grouping table: a page number, a page type, a slot index, a
 * goods group and a discount. Init parses five comma-separated fields and returns this. ToString
 * and GetString emit them in the same order, with commas or with tabs.
 */
using UnityEngine;
using System.Globalization;


// 武器页面表
// 编号	页面类型	坑位编号	商品组	折扣
// INT	Enum-WeaponStorePageType	Int	INT	INT

[ReadOnly("文件", @"武器商店分组.csv")]
public class WeaponStoreData : IClassInit<WeaponStoreData>
{
    private int _Id; ///<页面编号

    /// <summary>
    /// The page type is stored as a plain int; it is not converted to an enum here.
    /// </summary>
    private int _PageType; ///<页面类型

    private int _HoleIndex; ///<页面坑位

    private int _GroupId; ///<商品组

    /// <summary>
    /// Parsed with float.Parse, so a cell such as 0.8 is accepted as well as a whole number.
    /// </summary>
    private float _DisCount; ///<折扣(最后显示时*10)

		#region IIndex Members
    public int Id
    {
        get{ return _Id; }
				set{ _Id = value; }
    }

    public int PageType
    {
        get{ return _PageType; }
				set{ _PageType = value; }
    }

    public int HoleIndex
    {
        get{ return _HoleIndex; }
				set{ _HoleIndex = value; }
    }

    public int GroupId
    {
        get{ return _GroupId; }
				set{ _GroupId = value; }
    }

    public float DisCount
    {
        get{ return _DisCount; }
				set{ _DisCount = value; }
    }

		#endregion

    #region ICsv Members

    public WeaponStoreData Init(string _param)
    {
        // Five fields are needed, or indexing throws. A blank cell is skipped and leaves its field
        // unchanged.
        string[] strArray = _param.Split(',');
        if (!string.IsNullOrEmpty(strArray[0]))
            _Id = int.Parse(strArray[0]);
        if (!string.IsNullOrEmpty(strArray[1]))
            _PageType = int.Parse(strArray[1]);
        if (!string.IsNullOrEmpty(strArray[2]))
            _HoleIndex = int.Parse(strArray[2]);
        if (!string.IsNullOrEmpty(strArray[3]))
            _GroupId = int.Parse(strArray[3]);
        // float.Parse uses the invariant culture, so "0.8" parses the same on every locale.
        if (!string.IsNullOrEmpty(strArray[4]))
            _DisCount = float.Parse(strArray[4], CultureInfo.InvariantCulture);
        return this;
    }

    public override string ToString()
    {
        return Id + "," + PageType + "," + HoleIndex + "," + GroupId + "," + DisCount;
    }

    public string GetString()
    {
        return Id + "\t" + PageType + "\t" + HoleIndex + "\t" + GroupId + "\t" + DisCount;
    }

    #endregion
}
