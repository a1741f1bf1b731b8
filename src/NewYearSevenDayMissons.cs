/// <summary>
/// Holds one mission row read from nine comma-separated columns by position. Id, Days, EventType
/// and EventValue are parsed as int, and the other five columns are stored as raw text. An empty
/// numeric column is skipped and leaves 0 on a new object, and a line with fewer than nine fields
/// throws IndexOutOfRangeException. A comma inside either description shifts EventValue's parse
/// onto text, which throws FormatException unless that text is a number. ToString writes the nine
/// values back with commas in input order, and GetString uses tabs.
/// </summary>
public class NewYearSevenDayMissons : IClassInit<NewYearSevenDayMissons> {
	private int _Id;
	public int Id {
		get {
			return _Id;
		}
		set {
			_Id = value;
		}
	}
	private int _Days;
	public int Days {
		get {
			return _Days;
		}
		set {
			_Days = value;
		}
	}
	private int _EventType;
	public int EventType {
		get {
			return _EventType;
		}
		set {
			_EventType = value;
		}
	}
	private string _MIssionDescribe;
	public string MIssionDescribe {
		get {
			return _MIssionDescribe;
		}
		set {
			_MIssionDescribe = value;
		}
	}
	private string _MIssionDescribeNoIP;
	public string MIssionDescribeNoIP {
		get {
			return _MIssionDescribeNoIP;
		}
		set {
			_MIssionDescribeNoIP = value;
		}
	}
	private int _EventValue;
	public int EventValue {
		get {
			return _EventValue;
		}
		set {
			_EventValue = value;
		}
	}
	private string _MissionReward;
	public string MissionReward {
		get {
			return _MissionReward;
		}
		set {
			_MissionReward = value;
		}
	}
	private string _GoToHud;
	public string GoToHud {
		get {
			return _GoToHud;
		}
		set {
			_GoToHud = value;
		}
	}
	private string _Param;
	public string Param {
		get {
			return _Param;
		}
		set {
			_Param = value;
		}
	}
	public NewYearSevenDayMissons Init(string _param)
	{
		string[] _paramArray = _param.Split(',');
		if (!string.IsNullOrEmpty(_paramArray[0])){
			_Id = int.Parse(_paramArray[0]);
		}
		if (!string.IsNullOrEmpty(_paramArray[1])){
			_Days = int.Parse(_paramArray[1]);
		}
		if (!string.IsNullOrEmpty(_paramArray[2])){
			_EventType = int.Parse(_paramArray[2]);
		}
		_MIssionDescribe = _paramArray[3];
		_MIssionDescribeNoIP = _paramArray[4];
		if (!string.IsNullOrEmpty(_paramArray[5])){
			_EventValue = int.Parse(_paramArray[5]);
		}
		_MissionReward = _paramArray[6];
		_GoToHud = _paramArray[7];
		_Param = _paramArray[8];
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
