using UnityEngine;

/// <summary>
/// Reads one event-report row from a comma-separated line: an integer Id, two name texts, an
/// integer OnlyReportOnce and three raw parameter texts. ToString writes the seven values back
/// separated by tabs.
/// </summary>
public class TalkingData : IClassInit<TalkingData>{

	private int _Id;

	public int Id
	{
		get{ return _Id; }
		set{ _Id = value; }
	}

	private string _EventChineseName;

	public string EventChineseName
	{
		get{ return _EventChineseName; }
		set{ _EventChineseName = value; }
	}

	private string _EventName;

	public string EventName
	{
		get{ return _EventName; }
		set{ _EventName = value; }
	}

	private int _OnlyReportOnce;

	public int OnlyReportOnce
	{
		get{ return _OnlyReportOnce; }
		set{ _OnlyReportOnce = value; }
	}

	private string _Param1;

	public string Param1
	{
		get{ return _Param1; }
		set{ _Param1 = value; }
	}

	private string _Param2;

	public string Param2
	{
		get{ return _Param2; }
		set{ _Param2 = value; }
	}

	private string _Param3;

	public string Param3
	{
		get{ return _Param3; }
		set{ _Param3 = value; }
	}

	public TalkingData Init(string _param)
	{
		// Seven fields are required or indexing throws IndexOutOfRangeException.
		string[] arr = _param.Split(',');
		if( !string.IsNullOrEmpty( arr[0] ) )		_Id = int.Parse(arr[0]);

		_EventChineseName = arr[1];
		_EventName = arr[2];
		// OnlyReportOnce is parsed as an int, so its column must be numeric; a blank column leaves
		// it at 0.
		if( !string.IsNullOrEmpty( arr[3] ) )		_OnlyReportOnce = int.Parse(arr[3]);

		// The three parameter columns are stored as written, and an empty column becomes an empty
		// string.
		_Param1 = arr[4];
		_Param2 = arr[5];
		_Param3 = arr[6];

		return this;
	}

	public override string ToString()
	{
		// There is no GetString on this type; ToString joins the fields with tabs.
		return Id + "\t" + EventChineseName + "\t" + EventName + "\t" + OnlyReportOnce + "\t" + Param1 + "\t" + Param2 + "\t" + Param3;
	}
}
