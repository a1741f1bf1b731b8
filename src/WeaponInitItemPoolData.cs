/*
 * Holds one weapon pool row linking a lottery group type to a '|'-separated string of pool group
 * ids; Init fills both from a comma-separated line, and PoolGroup turns the string into integers
 * on first read.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

public class WeaponInitItemPoolData : IClassInit<WeaponInitItemPoolData>
{
	#region 字段
	private LOTTERYGROUP_TYPE _Type;
	private string _ItemPoolGroup;
	#endregion
    private IList<int> itemPoolGroup;
	public WeaponInitItemPoolData()
	{
	}
    #region 方法
    public IList<int> PoolGroup
    {
        get
        {
            if (itemPoolGroup == null)
            {
                // Cached after the first read, so later changes to ItemPoolGroup or another Init
                // call do not refresh it.
                itemPoolGroup = Util.GetIntLstFromString(ItemPoolGroup, '|');
            }
            return itemPoolGroup;
        }
    }
    #endregion

    #region 属性方法

    public LOTTERYGROUP_TYPE Type
	{
		get
		{
			return this._Type;
		}
		set
		{
			this._Type = value;
		}

	}

	public string ItemPoolGroup
	{
		get
		{
			return this._ItemPoolGroup;
		}
		set
		{
			this._ItemPoolGroup = value;
		}

	}

	#endregion

	/// <summary>
	/// Needs at least two fields or indexing throws; an empty first field keeps Type unchanged.
	/// </summary>
	public WeaponInitItemPoolData Init (string _param)
	{
		string[] _paramArray = _param.Split(',');

		if (!string.IsNullOrEmpty( _paramArray[0]))
		{
			this._Type = _paramArray[0].Convert2EnumType<LOTTERYGROUP_TYPE>();
		}

		this._ItemPoolGroup =  _paramArray[1];

		return this;
	}

	public override string ToString()
	{
		return Type + "," + ItemPoolGroup;
	}

	public string GetString()
	{
		return Type + "\t" + ItemPoolGroup;
	}

}
