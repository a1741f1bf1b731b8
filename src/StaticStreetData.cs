using UnityEngine;
using System.Globalization;

/// <summary>
/// Reads one street spawn row from a comma-separated line: two integer ids and an X and Y position
/// as floats. ToString writes the four values back separated by tabs.
/// </summary>
public class StaticStreetData : IClassInit<StaticStreetData>{

	private int _StreetId;

	public int StreetId
	{
		get{ return _StreetId; }
		set{ _StreetId = value; }
	}

	private int _StreetObjId;

	public int StreetObjId
	{
		get{ return _StreetObjId; }
		set{ _StreetObjId = value; }
	}

	private float _SpawnX;

	public float SpawnX
	{
		get{ return _SpawnX; }
		set{ _SpawnX = value; }
	}

	private float _SpawnY;

	public float SpawnY
	{
		get{ return _SpawnY; }
		set{ _SpawnY = value; }
	}

	public StaticStreetData Init(string _param)
	{
		// Four fields are required; an empty column leaves its field at 0.
		string[] arr = _param.Split(',');
		if( !string.IsNullOrEmpty( arr[0] ) )		_StreetId = int.Parse(arr[0]);
		if( !string.IsNullOrEmpty( arr[1] ) )		_StreetObjId = int.Parse(arr[1]);
		// Both coordinates use the invariant culture, so "2.5" parses as 2.5 on every device,
		// while a locale-style "2,5" would already have been split at the comma.
		if( !string.IsNullOrEmpty( arr[2] ) )		_SpawnX = float.Parse(arr[2], CultureInfo.InvariantCulture);
		if( !string.IsNullOrEmpty( arr[3] ) )		_SpawnY = float.Parse(arr[3], CultureInfo.InvariantCulture);

		return this;
	}

	public override string ToString()
	{
		return StreetId + "\t" + StreetObjId + "\t" + SpawnX + "\t" + SpawnY;
	}
}
