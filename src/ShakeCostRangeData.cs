/*
 * Holds one cost range row; Init reads three comma-separated fields, and CostRangeArr turns the
 * ';'-separated CostRange text into an int array on first read.
 */
using System;

using UnityEngine;

public class ShakeCostRangeData : IClassInit<ShakeCostRangeData>
{
    private int[] costRangeArr;
	#region 字段
	private int _ID;
	private string _CostRange;
	private int _RangeAddCost;
	#endregion

	public ShakeCostRangeData()
	{
	}

    #region 属性方法

	public int[] CostRangeArr
	{
		get
		{
            // Cached after the first read, so changing CostRange or calling Init again does not
            // rebuild the array.
            if (costRangeArr == null)
            {
                costRangeArr = Util.GetIntArrayFromString(CostRange, ';');
            }
            return costRangeArr;
		}
	}

	public int ID
	{
		get
		{
			return this._ID;
		}
		set
		{
			this._ID = value;
		}

	}

	public string CostRange
	{
		get
		{
			return this._CostRange;
		}
		set
		{
			this._CostRange = value;
		}

	}

	public int RangeAddCost
	{
		get
		{
			return this._RangeAddCost;
		}
		set
		{
			this._RangeAddCost = value;
		}

	}

	#endregion

	/// <summary>
	/// Needs at least three fields; CostRange keeps its ';' separators because only commas split
	/// the line.
	/// </summary>
	public ShakeCostRangeData Init (string _param)
	{
		string[] _paramArray = _param.Split(',');

		if (!string.IsNullOrEmpty( _paramArray[0]))
		{
			this._ID = int.Parse(_paramArray[0]);
		}

		this._CostRange =  _paramArray[1];

		if (!string.IsNullOrEmpty( _paramArray[2]))
		{
			this._RangeAddCost = int.Parse(_paramArray[2]);
		}

		return this;
	}

	public override string ToString()
	{
		return ID + "," + CostRange + "," + RangeAddCost;
	}

	public string GetString()
	{
		return ID + "\t" + CostRange + "\t" + RangeAddCost;
	}

}
