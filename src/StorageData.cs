using UnityEngine;

/// <summary>
/// Reads one storage tab row from a comma-separated line: an integer Id, a tab name, a capacity
/// limit and a lock flag. ToString and GetString write them back with commas or tabs.
/// </summary>
public class StorageData : IClassInit<StorageData>{

	private int _Id;

	public int Id
	{
		get{ return _Id; }
		set{ _Id = value; }
	}

	private string _TabName;

	public string TabName
	{
		get{ return _TabName; }
		set{ _TabName = value; }
	}

	private int _UpperlimitNum;

	public int UpperlimitNum
	{
		get{ return _UpperlimitNum; }
		set{ _UpperlimitNum = value; }
	}

	private bool _LockOrNot;

	public bool LockOrNot
	{
		get{ return _LockOrNot; }
		set{ _LockOrNot = value; }
	}

	public StorageData Init(string _param)
	{
		string[] arr = _param.Split(',');
		if( !string.IsNullOrEmpty( arr[0] ) )		_Id = int.Parse(arr[0]);

		_TabName = arr[1];
		if( !string.IsNullOrEmpty( arr[2] ) )		_UpperlimitNum = int.Parse(arr[2]);
		// bool.Parse accepts "true" or "false" in any letter case; "1" or "yes" throws
		// FormatException, and an empty column leaves the flag false.
		if( !string.IsNullOrEmpty( arr[3] ) )		_LockOrNot = bool.Parse(arr[3]);

		return this;
	}

	public override string ToString()
	{
		return Id + "," + TabName + "," + UpperlimitNum + "," + LockOrNot;
	}

	public string GetString()
	{
		return Id + "\t" + TabName + "\t" + UpperlimitNum + "\t" + LockOrNot;
	}
}
