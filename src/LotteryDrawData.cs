/*
 * Holds one lottery draw row and turns its packed string columns into typed lists on demand. Init
 * splits a comma-separated line into eight fields. ShowItems, ItemPoolList, ItemPoolFor10CountList
 * and ShowItem2List each parse their column on first read and cache the result, so the source
 * string must be set before that read. The lookup methods scan the parsed pools to find an item's
 * group or the positions of every entry sharing a group. ToString and GetString write the raw
 * fields back in Init's order, separated by commas or tabs.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

public class LotteryDrawData : IClassInit<LotteryDrawData>
{
	#region 字段
	private int _ID;
	private LOTTERYDRAW_TYPE _Type;
	private string _ShowItem;
	private string _ItemPool;
	private string _ItemPoolFor10Count;
	private bool _IsProbabilityUp;
    private bool _IsActivity;
    private string _ShowItem2;
    #endregion

    /// <summary>
    /// Caches for the parsed columns; each stays null until its property is first read, and nothing
    /// in this class resets them.
    /// </summary>
    private IList<ItemStruct> showItems;
    private List<HeroLotteryStruct> itemPoolList;
    private List<HeroLotteryStruct> itemPoolFor10Count;
    private List<ShowItemStruct> showItem2List;
    /// <summary>
    /// An item shown for a draw: an id plus a flag, both read from one ShowItem entry.
    /// </summary>
    public struct ItemStruct
    {
        public int Id;
        public bool IsUnCommon;
        public ItemStruct(int _id, bool _isUnCommon)
        {
            Id = _id;
            IsUnCommon = _isUnCommon;
        }
    }
    #region 构造器
    public LotteryDrawData()
	{
	}
    #endregion

    #region 方法
    public IList<ItemStruct> ShowItems
    {
        get
        {
            if (showItems == null)
            {
                showItems = new List<ItemStruct>();
                string[] temArr = Util.GetStringArrayFromString(ShowItem, '|');
                for (int i = 0; i < temArr.Length; i++)
                {
                    string[] temStrArr = Util.GetStringArrayFromString(temArr[i], ';');
                    // Each '|'-separated entry is split on ';' into an id and a boolean, so parts
                    // 1001 and true give ItemStruct(1001, true). An entry with fewer than two
                    // parts throws on indexing, and text that is not a number or boolean throws
                    // from the parse.
                    ItemStruct showItem = new ItemStruct(int.Parse(temStrArr[0]), bool.Parse(temStrArr[1]));
                    showItems.Add(showItem);
                }
            }
            return showItems;
        }
    }

    public List<HeroLotteryStruct> ItemPoolList
    {
        get
        {
            if (itemPoolList == null)
            {
               
                // i counts only the entries accepted below, so IndexId equals the entry's position
                // in itemPoolList even when malformed entries are skipped.
                int i = 0;
                itemPoolList = new List<HeroLotteryStruct>();
                string[] strArray = ItemPool.GetStringArrayFromString('|');
                for (int j = 0; j < strArray.Length; j++)
                {
                    string[] tempArray = strArray[j].GetStringArrayFromString(';');
                    // Seven parts give BroadcastId -10000 and eight take it from the last part;
                    // any other count is dropped without error. Parts 101,1,3,50,0,true,2 become
                    // ItemId 101, quantity 1 to 3, weight 50, Times 0, UnCommon true, group 2 and
                    // IndexId i.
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

    public List<HeroLotteryStruct> ItemPoolFor10CountList
    {
        get
        {
            if (itemPoolFor10Count == null)
            {
                // Built exactly like ItemPoolList but from the ItemPoolFor10Count column, with its
                // own IndexId count starting at zero.
                int i = 0;
                itemPoolFor10Count = new List<HeroLotteryStruct>();
                string[] strArray = ItemPoolFor10Count.GetStringArrayFromString('|');
                for(int j=0; j<strArray.Length; j++)
                {
                    string[] tempArray = strArray[j].GetStringArrayFromString(';');
                    if (tempArray.Length == 7)
                    {
                        HeroLotteryStruct item = new HeroLotteryStruct(int.Parse(tempArray[0]), int.Parse(tempArray[1]), int.Parse(tempArray[2]),int.Parse(tempArray[3]), int.Parse(tempArray[4]),bool.Parse(tempArray[5]), int.Parse(tempArray[6]), -10000, i);
                        itemPoolFor10Count.Add(item);
                        ++i;
                    }
                    if (tempArray.Length == 8)
                    {
                        HeroLotteryStruct tempItem = new HeroLotteryStruct(int.Parse(tempArray[0]), int.Parse(tempArray[1]), int.Parse(tempArray[2]), int.Parse(tempArray[3]), int.Parse(tempArray[4]), bool.Parse(tempArray[5]), int.Parse(tempArray[6]), int.Parse(tempArray[7]), i);
                        itemPoolFor10Count.Add(tempItem);
                        ++i;
                    }
                }
            }
            return itemPoolFor10Count;
        }
    }
    public List<ShowItemStruct> ShowItem2List
    {
      
        get
        {
                  if (showItem2List == null)
                  {
                      showItem2List = new List<ShowItemStruct>();
                      string[] strArray222 = ShowItem2.GetStringArrayFromString('|');
                      for (int k = 0, itemCount = strArray222.Length; k < itemCount; k++)
                      {
                          string[] tempArray = strArray222[k].GetStringArrayFromString(';');
                          // Each entry must split into at least three integers, read as item id,
                          // show type and line feed; parts 2001,1,0 give ShowItemStruct(2001, 1,
                          // 0).
                          ShowItemStruct temp = new ShowItemStruct(int.Parse(tempArray[0]), int.Parse(tempArray[1]),
                                                                   int.Parse(tempArray[2]));
                          showItem2List.Add(temp);
                      }
                  }
                  
                  return showItem2List;
        }
    }
    /// <summary>
    /// Linear scan returning the GroupId of the first entry with this ItemId, or -1 if none
    /// matches; the first call also triggers ItemPoolList's parse.
    /// </summary>
    public int GetGroupIdInItemPool(int _id)
    {
        for(int i=0; i<ItemPoolList.Count; i++)
        {
            if(_id == ItemPoolList[i].ItemId)
            {
                return ItemPoolList[i].GroupId;
            }
        }
        return -1;
    }
    /// <summary>
    /// Same lookup over ItemPoolFor10CountList.
    /// </summary>
    public int GetGroupIdInItemPoolFor10Count(int _id)
    {
        for (int i = 0; i < ItemPoolFor10CountList.Count; i++)
        {
            if (_id == ItemPoolFor10CountList[i].ItemId)
            {
                return ItemPoolFor10CountList[i].GroupId;
            }
        }
        return -1;
    }
    /// <summary>
    /// Collects list positions, not item ids, of every entry in the group, in pool order; groups
    /// 2,1,2 with _groupId 2 give [0, 2], and no match gives an empty list.
    /// </summary>
    public List<int> GetSameGroupIndexInItemPool(int _groupId)
    {
        List<int> arrayList = new List<int>();
        for (int i = 0; i < ItemPoolList.Count; i++)
        {
            if (_groupId == ItemPoolList[i].GroupId)
            {
                arrayList.Add(i);
            }
        }
        return arrayList;
    }
    /// <summary>
    /// Same as GetSameGroupIndexInItemPool but over ItemPoolFor10CountList.
    /// </summary>
    public List<int> GetSameGroupIndexInItemPoolFor10Count(int _groupId)
    {
        List<int> arrayList = new List<int>();
        for (int i = 0; i < ItemPoolFor10CountList.Count; i++)
        {
            if (_groupId == ItemPoolFor10CountList[i].GroupId)
            {
                arrayList.Add(i);
            }
        }
        return arrayList;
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

	public LOTTERYDRAW_TYPE Type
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

	public string ShowItem
	{
		get
		{
			return this._ShowItem;
		}
		set
		{
			this._ShowItem = value;
		}

	}

	public string ItemPool
	{
		get
		{
			return this._ItemPool;
		}
		set
		{
			this._ItemPool = value;
		}

	}

	public string ItemPoolFor10Count
	{
		get
		{
			return this._ItemPoolFor10Count;
		}
		set
		{
			this._ItemPoolFor10Count = value;
		}

	}

	public bool IsProbabilityUp
	{
		get
		{
			return this._IsProbabilityUp;
		}
		set
		{
			this._IsProbabilityUp = value;
		}

	}

	public bool IsActivity
	{
		get
		{
			return this._IsActivity;
		}
		set
		{
			this._IsActivity = value;
		}

	}

	public string ShowItem2
	{
		get
		{
			return this._ShowItem2;
		}
		set
		{
			this._ShowItem2 = value;
		}

	}

	#endregion

	/// <summary>
	/// Needs at least eight comma-separated fields or indexing throws. Empty ID, Type and boolean
	/// fields keep their current values, while the string columns are stored as given; the packed
	/// columns survive the split because they use '|' and ';' rather than commas.
	/// </summary>
	public LotteryDrawData Init (string _param)
	{
		string[] _paramArray = _param.Split(',');

		if (!string.IsNullOrEmpty( _paramArray[0]))
		{
			this._ID = int.Parse(_paramArray[0]);
		}

		if (!string.IsNullOrEmpty( _paramArray[1]))
		{
			this._Type = _paramArray[1].Convert2EnumType<LOTTERYDRAW_TYPE>();
		}

		this._ShowItem =  _paramArray[2];

		this._ItemPool =  _paramArray[3];

		this._ItemPoolFor10Count =  _paramArray[4];

		if (!string.IsNullOrEmpty( _paramArray[5]))
		{
			this._IsProbabilityUp = Boolean.Parse(_paramArray[5]);
		}

		if (!string.IsNullOrEmpty( _paramArray[6]))
		{
			this._IsActivity = Boolean.Parse(_paramArray[6]);
		}

		this._ShowItem2 =  _paramArray[7];

		return this;
	}

	/// <summary>
	/// Joins the raw fields in Init's order with commas; booleans print as True or False, which
	/// Boolean.Parse reads back.
	/// </summary>
	public override string ToString()
	{
		return ID + "," + Type + "," + ShowItem + "," + ItemPool + "," + ItemPoolFor10Count + "," + IsProbabilityUp + "," + IsActivity + "," + ShowItem2;
	}

	/// <summary>
	/// Same fields as ToString, separated by tabs.
	/// </summary>
	public string GetString()
	{
		return ID + "\t" + Type + "\t" + ShowItem + "\t" + ItemPool + "\t" + ItemPoolFor10Count + "\t" + IsProbabilityUp + "\t" + IsActivity + "\t" + ShowItem2;
	}

}
