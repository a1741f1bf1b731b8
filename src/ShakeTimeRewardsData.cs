/*
 * Holds one reward row tied to a shake count. Init reads three comma-separated fields;
 * AwardIdNumDict and BoxRewardArray each parse NumberReward on first read, one into an id-to-count
 * dictionary and one into its raw '|' entries, and cache them separately.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

public class ShakeTimeRewardsData : IClassInit<ShakeTimeRewardsData>
{
	#region 字段
	private int _ID;
	private int _ShakeNumber;
	private string _NumberReward;
	#endregion
    private Dictionary<int, int> awardIdNumDict;
    protected string[] boxRewardArray;
	#region 方法

	public ShakeTimeRewardsData()
	{
	}
    public Dictionary<int, int> AwardIdNumDict
    {
        get
        {
            if (awardIdNumDict == null)
            {
                // The first integer of each entry is the key and the second the count; a repeated
                // id makes Dictionary.Add throw.
                awardIdNumDict = new Dictionary<int, int>();
                string[] tempArr = Util.GetStringArrayFromString(NumberReward, '|');
                for (int i = 0; i < tempArr.Length; i++)
                {
                    int[] tempAwardArr = Util.GetIntArrayFromString(tempArr[i], ';');
                    EncryptInt tp1 = tempAwardArr[0];
                    EncryptInt tp2 = tempAwardArr[1];
                    awardIdNumDict.Add(tp1, tp2);
                }
            }

            return awardIdNumDict;
        }
        set
        {
            // The cache then holds the given dictionary itself; assigning null makes the next read
            // rebuild it from NumberReward.
            awardIdNumDict = new Dictionary<int, int>();
            awardIdNumDict=value;
        }
    }
    public  string[] BoxRewardArray
    {
        get
        {
            // Cached on its own, so setting AwardIdNumDict does not change these entries, nor does
            // a later change to NumberReward.
            if (boxRewardArray == null)
            {
                boxRewardArray = Util.GetStringArrayFromString(NumberReward, '|');
            }
            return boxRewardArray;
        }
    }
    #endregion

    #region 属性方法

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

	public int ShakeNumber
	{
		get
		{
			return this._ShakeNumber;
		}
		set
		{
			this._ShakeNumber = value;
		}

	}

	public string NumberReward
	{
		get
		{
			return this._NumberReward;
		}
		set
		{
			this._NumberReward = value;
		}

	}

	#endregion

	/// <summary>
	/// Needs at least three fields or indexing throws.
	/// </summary>
	public ShakeTimeRewardsData Init (string _param)
	{
		string[] _paramArray = _param.Split(',');

		if (!string.IsNullOrEmpty( _paramArray[0]))
		{
			this._ID = int.Parse(_paramArray[0]);
		}

		if (!string.IsNullOrEmpty( _paramArray[1]))
		{
			this._ShakeNumber = int.Parse(_paramArray[1]);
		}

		this._NumberReward =  _paramArray[2];

		return this;
	}

	public override string ToString()
	{
		return ID + "," + ShakeNumber + "," + NumberReward;
	}

	public string GetString()
	{
		return ID + "\t" + ShakeNumber + "\t" + NumberReward;
	}

}
