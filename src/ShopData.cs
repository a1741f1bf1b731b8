/*
 * Reads one shop row of seven integer columns from a comma-separated line. Item id, item count,
 * price and reset price are held as EncryptInt and converted by explicit casts, so callers only
 * ever see and set plain ints. The remaining three stay ordinary ints.
 */
using UnityEngine;

public class ShopData : IClassInit<ShopData>{

	private int _Id;

	public int Id
	{
		get{ return _Id; }
		set{ _Id = value; }
	}

	private int _ShopType;

	public int ShopType
	{
		get{ return _ShopType; }
		set{ _ShopType = value; }
	}

	/// <summary>
	/// The getter casts EncryptInt to int and the setter casts int to EncryptInt, the same
	/// conversions Init applies.
	/// </summary>
	private EncryptInt _ItemID;

	public int ItemID
	{
		get{ return (int)_ItemID; }
		set{ _ItemID = (EncryptInt)value; }
	}

	private EncryptInt _ItemNum;

	public int ItemNum
	{
		get{ return (int)_ItemNum; }
		set{ _ItemNum = (EncryptInt)value; }
	}

	private EncryptInt _Price;

	public int Price
	{
		get{ return (int)_Price; }
		set{ _Price = (EncryptInt)value; }
	}

	private int _Hour;

	public int Hour
	{
		get{ return _Hour; }
		set{ _Hour = value; }
	}

	private EncryptInt _ResetPrice;

	public int ResetPrice
	{
		get{ return (int)_ResetPrice; }
		set{ _ResetPrice = (EncryptInt)value; }
	}

	public ShopData Init(string _param)
	{
		string[] arr = _param.Split(',');
		// Seven fields are needed; an empty column leaves its field at its default.
		if( !string.IsNullOrEmpty( arr[0] ) )		_Id = int.Parse(arr[0]);
		if( !string.IsNullOrEmpty( arr[1] ) )		_ShopType = int.Parse(arr[1]);
		// The text is parsed to an int first and only then cast to EncryptInt, so a bad number
		// fails in int.Parse before any cast.
		if( !string.IsNullOrEmpty( arr[2] ) )		_ItemID = (EncryptInt)int.Parse(arr[2]);
		if( !string.IsNullOrEmpty( arr[3] ) )		_ItemNum = (EncryptInt)int.Parse(arr[3]);
		if( !string.IsNullOrEmpty( arr[4] ) )		_Price = (EncryptInt)int.Parse(arr[4]);
		if( !string.IsNullOrEmpty( arr[5] ) )		_Hour = int.Parse(arr[5]);
		if( !string.IsNullOrEmpty( arr[6] ) )		_ResetPrice = (EncryptInt)int.Parse(arr[6]);

		return this;
	}

	public override string ToString()
	{
		// Unlike most row types, this one has no GetString, and ToString itself joins the fields
		// with tabs.
		return Id + "\t" + ShopType + "\t" + ItemID + "\t" + ItemNum + "\t" + Price + "\t" + Hour + "\t" + ResetPrice;
	}
}
