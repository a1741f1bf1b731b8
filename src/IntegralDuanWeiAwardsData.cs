/// <summary>
/// Holds one award row read from a comma-separated line. Init takes seven columns by position,
/// parsing five as int and keeping AwardName and scores as raw text. Gemnum and Points are stored
/// in EncryptInt fields behind int properties, so every read and write goes through that type's
/// conversions to and from int. An empty numeric column leaves 0 on a new object, and a line with
/// fewer than seven fields throws IndexOutOfRangeException. ToString joins the values with tabs.
/// </summary>
public class IntegralDuanWeiAwardsData : IClassInit<IntegralDuanWeiAwardsData> {
	private int _Id;
	public int Id {
		get {
			return _Id;
		}
		set {
			_Id = value;
		}
	}
	private int _LevelStar;
	public int LevelStar {
		get {
			return _LevelStar;
		}
		set {
			_LevelStar = value;
		}
	}
	private string _AwardName;
	public string AwardName {
		get {
			return _AwardName;
		}
		set {
			_AwardName = value;
		}
	}
	private string _scores;
	public string scores {
		get {
			return _scores;
		}
		set {
			_scores = value;
		}
	}
	private EncryptInt _Gemnum;
	public int Gemnum {
		get {
			return _Gemnum;
		}
		set {
			_Gemnum = value;
		}
	}
	private EncryptInt _Points;
	public int Points {
		get {
			return _Points;
		}
		set {
			_Points = value;
		}
	}
	private int _random;
	public int random {
		get {
			return _random;
		}
		set {
			_random = value;
		}
	}
	public IntegralDuanWeiAwardsData Init(string _param)
	{
		string[] _paramArray = _param.Split(',');
		if (!string.IsNullOrEmpty(_paramArray[0])){
			_Id = int.Parse(_paramArray[0]);
		}
		if (!string.IsNullOrEmpty(_paramArray[1])){
			_LevelStar = int.Parse(_paramArray[1]);
		}
		_AwardName = _paramArray[2];
		_scores = _paramArray[3];
		if (!string.IsNullOrEmpty(_paramArray[4])){
			_Gemnum = int.Parse(_paramArray[4]);
		}
		if (!string.IsNullOrEmpty(_paramArray[5])){
			_Points = int.Parse(_paramArray[5]);
		}
		if (!string.IsNullOrEmpty(_paramArray[6])){
			_random = int.Parse(_paramArray[6]);
		}
		return this;
	}
	public override string ToString()
	{
		return Id + "\t" + LevelStar + "\t" + AwardName + "\t" + scores + "\t" + Gemnum + "\t" + Points + "\t" + random;
	}
}
