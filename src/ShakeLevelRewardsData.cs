/*
 * Holds one tree level row: Init reads five comma-separated fields, CanUpgrade decides whether a
 * player may advance past this level, and AwardIdNumDict parses the reward text into an
 * id-to-count dictionary once and caches it.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

public class ShakeLevelRewardsData : IClassInit<ShakeLevelRewardsData>
{
	#region 字段
	private int _ID;
	/// <summary>
	/// Kept as EncryptInt; the int properties and Init convert to and from it implicitly.
	/// </summary>
	private EncryptInt _ShakeLevel;
	private  EncryptInt _UpgradeExp;
	private int _CharacterLevel;
	private string _ShakeLevelReward;
	#endregion
    private Dictionary<int, int> awardIdNumDict; 
    #region 方法
    /// <summary>
    /// True only when all three hold: tree level below DataManager.MaxShakeLevel, user level at
    /// least CharacterLevel, and exp at least UpgradeExp. With CharacterLevel 10 and UpgradeExp
    /// 500, a level 10 user with 500 exp below the cap passes, while 499 exp fails.
    /// </summary>
    public bool CanUpgrade(int _userLevel, int _curExp, int _treeLevel)
    {
       return _treeLevel < DataManager.MaxShakeLevel && _userLevel>=CharacterLevel && !(_curExp < UpgradeExp);
    }
    public ShakeLevelRewardsData()
	{
	}
    public Dictionary<int, int> AwardIdNumDict
    {
        get
        {
            if (awardIdNumDict == null)
            {
                // Each '|' entry's first integer is the key and its second the count; a repeated
                // id makes Dictionary.Add throw, and an entry with fewer than two integers throws
                // on indexing.
                awardIdNumDict = new Dictionary<int, int>();
                string[] tempArr = Util.GetStringArrayFromString(ShakeLevelReward, '|');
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

	public int ShakeLevel
	{
		get
		{
			return this._ShakeLevel;
		}
		set
		{
			this._ShakeLevel = value;
		}

	}

	public int UpgradeExp
	{
		get
		{
			return this._UpgradeExp;
		}
		set
		{
			this._UpgradeExp = value;
		}

	}

	public int CharacterLevel
	{
		get
		{
			return this._CharacterLevel;
		}
		set
		{
			this._CharacterLevel = value;
		}

	}

	public string ShakeLevelReward
	{
		get
		{
			return this._ShakeLevelReward;
		}
		set
		{
			this._ShakeLevelReward = value;
		}

	}

	#endregion

	/// <summary>
	/// Needs at least five fields; empty numeric columns keep their current values.
	/// </summary>
	public ShakeLevelRewardsData Init (string _param)
	{
		string[] _paramArray = _param.Split(',');

		if (!string.IsNullOrEmpty( _paramArray[0]))
		{
			this._ID = int.Parse(_paramArray[0]);
		}

		if (!string.IsNullOrEmpty( _paramArray[1]))
		{
			this._ShakeLevel = int.Parse(_paramArray[1]);
		}

		if (!string.IsNullOrEmpty( _paramArray[2]))
		{
			this._UpgradeExp = int.Parse(_paramArray[2]);
		}

		if (!string.IsNullOrEmpty( _paramArray[3]))
		{
			this._CharacterLevel = int.Parse(_paramArray[3]);
		}

		this._ShakeLevelReward =  _paramArray[4];

		return this;
	}

	public override string ToString()
	{
		return ID + "," + ShakeLevel + "," + UpgradeExp + "," + CharacterLevel + "," + ShakeLevelReward;
	}

	public string GetString()
	{
		return ID + "\t" + ShakeLevel + "\t" + UpgradeExp + "\t" + CharacterLevel + "\t" + ShakeLevelReward;
	}

}
