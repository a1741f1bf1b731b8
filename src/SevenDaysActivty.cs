/*
 * Holds one seven-day activity task row read from a comma-separated line. Init parses four integer
 * columns, stores the five text columns raw, and returns the same object. ToString and GetString
 * write the nine values back in the order Init reads them, with commas or with tabs between.
 */
using UnityEngine;

public class SevenDaysActivty : IClassInit<SevenDaysActivty>{

	private int _Id;

	public int Id
	{
		get{ return _Id; }
		set{ _Id = value; }
	}

	private int _Days;

	public int Days
	{
		get{ return _Days; }
		set{ _Days = value; }
	}

	private int _EventType;

	public int EventType
	{
		get{ return _EventType; }
		set{ _EventType = value; }
	}

	private string _MIssionDescribe;

	public string MIssionDescribe
	{
		get{ return _MIssionDescribe; }
		set{ _MIssionDescribe = value; }
	}

	private string _MIssionDescribeNoIP;

	public string MIssionDescribeNoIP
	{
		get{ return _MIssionDescribeNoIP; }
		set{ _MIssionDescribeNoIP = value; }
	}

	private int _EventValue;

	public int EventValue
	{
		get{ return _EventValue; }
		set{ _EventValue = value; }
	}

	private string _MissionReward;

	public string MissionReward
	{
		get{ return _MissionReward; }
		set{ _MissionReward = value; }
	}

	private string _GoToHud;

	public string GoToHud
	{
		get{ return _GoToHud; }
		set{ _GoToHud = value; }
	}

	private string _Param;

	public string Param
	{
		get{ return _Param; }
		set{ _Param = value; }
	}

	public SevenDaysActivty Init(string _param)
	{
		// A line needs nine fields; fewer throws IndexOutOfRangeException, and fields after the
		// ninth are ignored.
		string[] arr = _param.Split(',');
		// Empty integer columns are skipped and leave the field at 0; non-numeric text makes
		// int.Parse throw FormatException.
		if( !string.IsNullOrEmpty( arr[0] ) )		_Id = int.Parse(arr[0]);
		if( !string.IsNullOrEmpty( arr[1] ) )		_Days = int.Parse(arr[1]);
		if( !string.IsNullOrEmpty( arr[2] ) )		_EventType = int.Parse(arr[2]);

		// Both description columns are stored without any parsing; a comma inside either would
		// shift every later column by one.
		_MIssionDescribe = arr[3];
		_MIssionDescribeNoIP = arr[4];

		// EventValue comes after the two text columns, at index 5.
		if( !string.IsNullOrEmpty( arr[5] ) )		_EventValue = int.Parse(arr[5]);

		_MissionReward = arr[6];
		_GoToHud = arr[7];
		// _Param with a capital P is the field; _param is this method's argument, and the two
		// differ only in case.
		_Param = arr[8];

		return this;
	}

	public override string ToString()
	{
		return Id + "," + Days + "," + EventType + "," + MIssionDescribe + "," + MIssionDescribeNoIP + "," + EventValue + "," + MissionReward + "," + GoToHud + "," + Param;
	}

	public string GetString()
	{
		return Id + "\t" + Days + "\t" + EventType + "\t" + MIssionDescribe + "\t" + MIssionDescribeNoIP + "\t" + EventValue + "\t" + MissionReward + "\t" + GoToHud + "\t" + Param;
	}
}
