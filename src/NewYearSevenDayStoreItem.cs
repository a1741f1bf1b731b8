/// <summary>
/// Holds one store-item row read from six comma-separated columns by position. KeyID, Id and Weight
/// are parsed as int, while Rewards, Cost and LimitBuyCount stay raw strings. A comma inside
/// Rewards moves Weight's parse onto the rest of that text, which throws FormatException unless it
/// is a number, while a comma in Cost only shifts LimitBuyCount. An empty numeric column leaves 0
/// on a new object, and a shorter line throws IndexOutOfRangeException. ToString joins the values
/// with commas in input order, and GetString uses tabs.
/// </summary>
public class NewYearSevenDayStoreItem : IClassInit<NewYearSevenDayStoreItem> {
	private int _KeyID;
	public int KeyID {
		get {
			return _KeyID;
		}
		set {
			_KeyID = value;
		}
	}
	private int _Id;
	public int Id {
		get {
			return _Id;
		}
		set {
			_Id = value;
		}
	}
	private string _Rewards;
	public string Rewards {
		get {
			return _Rewards;
		}
		set {
			_Rewards = value;
		}
	}
	private int _Weight;
	public int Weight {
		get {
			return _Weight;
		}
		set {
			_Weight = value;
		}
	}
	private string _Cost;
	public string Cost {
		get {
			return _Cost;
		}
		set {
			_Cost = value;
		}
	}
	private string _LimitBuyCount;
	public string LimitBuyCount {
		get {
			return _LimitBuyCount;
		}
		set {
			_LimitBuyCount = value;
		}
	}
	public NewYearSevenDayStoreItem Init(string _param)
	{
		string[] _paramArray = _param.Split(',');
		if (!string.IsNullOrEmpty(_paramArray[0])){
			_KeyID = int.Parse(_paramArray[0]);
		}
		if (!string.IsNullOrEmpty(_paramArray[1])){
			_Id = int.Parse(_paramArray[1]);
		}
		_Rewards = _paramArray[2];
		if (!string.IsNullOrEmpty(_paramArray[3])){
			_Weight = int.Parse(_paramArray[3]);
		}
		_Cost = _paramArray[4];
		_LimitBuyCount = _paramArray[5];
		return this;
	}
	public override string ToString()
	{
		return KeyID + "," + Id + "," + Rewards + "," + Weight + "," + Cost + "," + LimitBuyCount;
	}
	public string GetString()
	{
		return KeyID + "\t" + Id + "\t" + Rewards + "\t" + Weight + "\t" + Cost + "\t" + LimitBuyCount;
	}
}
