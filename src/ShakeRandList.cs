/*
 * Holds one ranking entry, a rank text, a name and a silver count, read from a comma-separated
 * line and written back with commas or tabs.
 */
using UnityEngine;

public class ShakeRandList : IClassInit<ShakeRandList>{

	private string _UserRank;

	public string UserRank
	{
		get{ return _UserRank; }
		set{ _UserRank = value; }
	}

	private string _UserName;

	public string UserName
	{
		get{ return _UserName; }
		set{ _UserName = value; }
	}

	private int _GetSilver;

	public int GetSilver
	{
		get{ return _GetSilver; }
		set{ _GetSilver = value; }
	}

	public ShakeRandList Init(string _param)
	{
		string[] arr = _param.Split(',');
		// UserRank is text, yet it is only assigned when non-empty, so a blank first column leaves
		// it null rather than an empty string.
		if( !string.IsNullOrEmpty( arr[0] ) )		_UserRank = arr[0];

		_UserName = arr[1];
		 if( !string.IsNullOrEmpty( arr[2] ) )		_GetSilver = int.Parse(arr[2]);

		return this;
	}

	public override string ToString()
	{
		return UserRank + "," + UserName + "," + GetSilver;
	}

	public string GetString()
	{
		return UserRank + "\t" + UserName + "\t" + GetSilver;
	}
}
