/*
 * Holds one static setting row: Init reads an id, an enum key, a description and a raw value from
 * a comma-separated line. ItemPoolList parses the value as a lottery pool on first read and caches
 * it; a value whose entries do not split into seven or eight parts yields an empty list.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

public class Static2Data : IClassInit<Static2Data>
{
	#region 字段
	private int _Id;
	private StaticDataEnum _StaticDataEnum;
	private string _Descript;
	private string _Value;
	#endregion
    private List<HeroLotteryStruct> itemPoolList;
	public Static2Data()
	{
	}
    #region 方法
     public List<HeroLotteryStruct> ItemPoolList
    {
        get
        {
            if (itemPoolList == null)
            {
               
                // i counts accepted entries only, so IndexId equals the entry's position in
                // itemPoolList.
                int i = 0;
                itemPoolList = new List<HeroLotteryStruct>();
                string[] strArray = Value.GetStringArrayFromString('|');
                for (int j = 0; j < strArray.Length; j++)
                {
                    string[] tempArray = strArray[j].GetStringArrayFromString(';');
                    // Seven parts give BroadcastId -10000, eight read it from the last part, and
                    // other counts are dropped. Parts 3001,10,20,100,0,false,1 give ItemId 3001, a
                    // 10 to 20 quantity, weight 100, group 1 and IndexId i.
                    if (tempArray.Length == 7)
                    {
                        HeroLotteryStruct item = new HeroLotteryStruct(int.Parse(tempArray[0]), int.Parse(tempArray[1]), int.Parse(tempArray[2]),int.Parse(tempArray[3]), int.Parse(tempArray[4]),bool.Parse(tempArray[5]), int.Parse(tempArray[6]), -10000, i);
                        itemPoolList.Add(item);
                        ++i;
                    }
                    if (tempArray.Length == 8)
                    {
                        HeroLotteryStruct tempItem = new HeroLotteryStruct(int.Parse(tempArray[0]), int.Parse(tempArray[1]), int.Parse(tempArray[2]),int.Parse(tempArray[3]),  int.Parse(tempArray[4]), bool.Parse(tempArray[5]), int.Parse(tempArray[6]), int.Parse(tempArray[7]), i);
                        itemPoolList.Add(tempItem);
                        ++i;
                    }
                }
            }

            return itemPoolList;
        }
    }
    #endregion

    #region 属性方法

    public int Id
	{
		get
		{
			return this._Id;
		}
		set
		{
			this._Id = value;
		}

	}

	public StaticDataEnum StaticDataEnum
	{
		get
		{
			return this._StaticDataEnum;
		}
		set
		{
			this._StaticDataEnum = value;
		}

	}

	public string Descript
	{
		get
		{
			return this._Descript;
		}
		set
		{
			this._Descript = value;
		}

	}

	public string Value
	{
		get
		{
			return this._Value;
		}
		set
		{
			this._Value = value;
		}

	}

	#endregion

	/// <summary>
	/// Needs at least four fields; any text in Value after a comma is cut off, so pool entries
	/// stored here rely on '|' and ';' alone.
	/// </summary>
	public Static2Data Init (string _param)
	{
		string[] _paramArray = _param.Split(',');

		if (!string.IsNullOrEmpty( _paramArray[0]))
		{
			this._Id = int.Parse(_paramArray[0]);
		}

		if (!string.IsNullOrEmpty( _paramArray[1]))
		{
			this._StaticDataEnum = _paramArray[1].Convert2EnumType<StaticDataEnum>();
		}

		this._Descript =  _paramArray[2];

		this._Value =  _paramArray[3];

		return this;
	}

	public override string ToString()
	{
		return Id + "," + StaticDataEnum + "," + Descript + "," + Value;
	}

	public string GetString()
	{
		return Id + "\t" + StaticDataEnum + "\t" + Descript + "\t" + Value;
	}
   
}
