/// <summary>
/// Holds five int columns, RewardItemA to RewardItemE, read by position from a comma-separated
/// line. Each column is parsed only when it is non-empty, so "3,,7,," gives A=3, B=0, C=7, D=0 and
/// E=0 on a new object. A line with fewer than five fields throws IndexOutOfRangeException.
/// ToString joins the five values with commas, giving 3,0,7,0,0 for that example, and GetString
/// joins them with tabs.
/// </summary>
public class NewYearSevenDayTotalReward : IClassInit<NewYearSevenDayTotalReward> {
	private int _RewardItemA;
	public int RewardItemA {
		get {
			return _RewardItemA;
		}
		set {
			_RewardItemA = value;
		}
	}
	private int _RewardItemB;
	public int RewardItemB {
		get {
			return _RewardItemB;
		}
		set {
			_RewardItemB = value;
		}
	}
	private int _RewardItemC;
	public int RewardItemC {
		get {
			return _RewardItemC;
		}
		set {
			_RewardItemC = value;
		}
	}
	private int _RewardItemD;
	public int RewardItemD {
		get {
			return _RewardItemD;
		}
		set {
			_RewardItemD = value;
		}
	}
	private int _RewardItemE;
	public int RewardItemE {
		get {
			return _RewardItemE;
		}
		set {
			_RewardItemE = value;
		}
	}
	public NewYearSevenDayTotalReward Init(string _param)
	{
		string[] _paramArray = _param.Split(',');
		if (!string.IsNullOrEmpty(_paramArray[0])){
			_RewardItemA = int.Parse(_paramArray[0]);
		}
		if (!string.IsNullOrEmpty(_paramArray[1])){
			_RewardItemB = int.Parse(_paramArray[1]);
		}
		if (!string.IsNullOrEmpty(_paramArray[2])){
			_RewardItemC = int.Parse(_paramArray[2]);
		}
		if (!string.IsNullOrEmpty(_paramArray[3])){
			_RewardItemD = int.Parse(_paramArray[3]);
		}
		if (!string.IsNullOrEmpty(_paramArray[4])){
			_RewardItemE = int.Parse(_paramArray[4]);
		}
		return this;
	}
	public override string ToString()
	{
		return RewardItemA + "," + RewardItemB + "," + RewardItemC + "," + RewardItemD + "," + RewardItemE;
	}
	public string GetString()
	{
		return RewardItemA + "\t" + RewardItemB + "\t" + RewardItemC + "\t" + RewardItemD + "\t" + RewardItemE;
	}
}
