/*
 * Parses one shop item-group row from a comma-separated line: five integer columns and three text
 * columns kept as written. Init returns the same object, and ToString and GetString write all
 * eight values back in Init's column order, separated by commas or tabs.
 */
using UnityEngine;

public class RoyalDuelShopItemGroupData : IClassInit<RoyalDuelShopItemGroupData>{

	private int _KeyID;

	public int KeyID
	{
		get{ return _KeyID; }
		set{ _KeyID = value; }
	}
	private int _Id;

	public int Id
	{
		get{ return _Id; }
		set{ _Id = value; }
	}

	private string _Rewards;

	public string Rewards
	{
		get{ return _Rewards; }
		set{ _Rewards = value; }
	}

	private int _Weight;

	public int Weight
	{
		get{ return _Weight; }
		set{ _Weight = value; }
	}

	private int _PassLayer;

	public int PassLayer
	{
		get{ return _PassLayer; }
		set{ _PassLayer = value; }
	}

	private int _ContinueDay;

	public int ContinueDay
	{
		get{ return _ContinueDay; }
		set{ _ContinueDay = value; }
	}

	private string _Cost;

	public string Cost
	{
		get{ return _Cost; }
		set{ _Cost = value; }
	}

	private string _LimitBuyCount;

	public string LimitBuyCount
	{
		get{ return _LimitBuyCount; }
		set{ _LimitBuyCount = value; }
	}

	public RoyalDuelShopItemGroupData Init(string _param)
	{
		// Eight fields are required; fewer throws IndexOutOfRangeException.
		string[] arr = _param.Split(',');
		// Column 0 is KeyID and column 1 is Id, so this row's Id is the second value on the line,
		// not the first.
		if( !string.IsNullOrEmpty( arr[0] ) )		_KeyID = int.Parse(arr[0]);
		if( !string.IsNullOrEmpty( arr[1] ) )		_Id = int.Parse(arr[1]);

		// Rewards sits between integer columns and is copied raw; empty integer columns around it
		// leave their fields at 0.
		_Rewards = arr[2];

		if( !string.IsNullOrEmpty( arr[3] ) )		_Weight = int.Parse(arr[3]);
		if( !string.IsNullOrEmpty( arr[4] ) )		_PassLayer = int.Parse(arr[4]);
		if( !string.IsNullOrEmpty( arr[5] ) )		_ContinueDay = int.Parse(arr[5]);

		// Cost and LimitBuyCount are kept as text and never parsed here, so any structure inside
		// them is left for the code that reads these properties.
		_Cost = arr[6];
		_LimitBuyCount = arr[7];

		return this;
	}

	public override string ToString()
	{
		return KeyID + "," + Id + "," + Rewards + "," + Weight + "," + PassLayer + "," + ContinueDay + "," + Cost + "," + LimitBuyCount;
	}

	public string GetString()
	{
		return KeyID + "\t" + Id + "\t" + Rewards + "\t" + Weight + "\t" + PassLayer + "\t" + ContinueDay + "\t" + Cost + "\t" + LimitBuyCount;
	}
}
