/*
 * Reads a seven-day reward row of two integers and two raw text columns from a comma-separated
 * line, and writes it back joined by commas (ToString) or tabs (GetString).
 */
using UnityEngine;

public class SevenDaysActivtyReward : IClassInit<SevenDaysActivtyReward>{

	private int _Id;

	public int Id
	{
		get{ return _Id; }
		set{ _Id = value; }
	}

	private int _MissionScore;

	public int MissionScore
	{
		get{ return _MissionScore; }
		set{ _MissionScore = value; }
	}

	private string _MissionReward;

	public string MissionReward
	{
		get{ return _MissionReward; }
		set{ _MissionReward = value; }
	}

	private string _MIssionPic;

	public string MIssionPic
	{
		get{ return _MIssionPic; }
		set{ _MIssionPic = value; }
	}

	public SevenDaysActivtyReward Init(string _param)
	{
		// Four fields are needed or indexing throws IndexOutOfRangeException; an empty Id or
		// MissionScore column leaves that field at 0.
		string[] arr = _param.Split(',');
		if( !string.IsNullOrEmpty( arr[0] ) )		_Id = int.Parse(arr[0]);
		if( !string.IsNullOrEmpty( arr[1] ) )		_MissionScore = int.Parse(arr[1]);

		_MissionReward = arr[2];
		_MIssionPic = arr[3];

		return this;
	}

	public override string ToString()
	{
		return Id + "," + MissionScore + "," + MissionReward + "," + MIssionPic;
	}

	public string GetString()
	{
		return Id + "\t" + MissionScore + "\t" + MissionReward + "\t" + MIssionPic;
	}
}
