/*
 * Turns one comma-separated shop row into four integers and a float discount, returning the same
 * object from Init so creation and filling chain together. ToString and GetString write the five
 * values in column order, with commas or tabs between them.
 */
using UnityEngine;

public class RoyalDuelShopData : IClassInit<RoyalDuelShopData>{

	private int _Id;

	public int Id
	{
		get{ return _Id; }
		set{ _Id = value; }
	}

	private int _PageType;

	public int PageType
	{
		get{ return _PageType; }
		set{ _PageType = value; }
	}

	private int _HoleIndex;

	public int HoleIndex
	{
		get{ return _HoleIndex; }
		set{ _HoleIndex = value; }
	}

	private int _GroupId;

	public int GroupId
	{
		get{ return _GroupId; }
		set{ _GroupId = value; }
	}

	private float _DisCount;

	public float DisCount
	{
		get{ return _DisCount; }
		set{ _DisCount = value; }
	}

	public RoyalDuelShopData Init(string _param)
	{
		// The line needs five fields or the indexing throws IndexOutOfRangeException; extra fields
		// are ignored.
		string[] arr = _param.Split(',');
		// Each numeric column is parsed only when non-empty, so a blank column leaves its field at
		// 0 (or 0f for the discount) instead of throwing.
		if( !string.IsNullOrEmpty( arr[0] ) )		_Id = int.Parse(arr[0]);
		if( !string.IsNullOrEmpty( arr[1] ) )		_PageType = int.Parse(arr[1]);
		if( !string.IsNullOrEmpty( arr[2] ) )		_HoleIndex = int.Parse(arr[2]);
		if( !string.IsNullOrEmpty( arr[3] ) )		_GroupId = int.Parse(arr[3]);
		// The discount is parsed with the invariant culture, so "0.8" reads the same on every device.
		if( !string.IsNullOrEmpty( arr[4] ) )		_DisCount = float.Parse(arr[4], System.Globalization.CultureInfo.InvariantCulture);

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
}
