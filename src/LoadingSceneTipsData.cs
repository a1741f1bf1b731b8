/// <summary>
/// Reads one tip row from four comma-separated columns by position. The two int columns leave 0 on
/// a new object when empty, and Tips and TipsNoIp are kept as raw strings. A shorter line throws
/// IndexOutOfRangeException, and ToString joins the values with tabs.
/// </summary>
public class LoadingSceneTipsData : IClassInit<LoadingSceneTipsData> {
	private int _Id;
	public int Id {
		get {
			return _Id;
		}
		set {
			_Id = value;
		}
	}
	private int _CardId;
	public int CardId {
		get {
			return _CardId;
		}
		set {
			_CardId = value;
		}
	}
	private string _Tips;
	public string Tips {
		get {
			return _Tips;
		}
		set {
			_Tips = value;
		}
	}
	private string _TipsNoIp;
	public string TipsNoIp {
		get {
			return _TipsNoIp;
		}
		set {
			_TipsNoIp = value;
		}
	}
	public LoadingSceneTipsData Init(string _param)
	{
		string[] _paramArray = _param.Split(',');
		if (!string.IsNullOrEmpty(_paramArray[0])){
			_Id = int.Parse(_paramArray[0]);
		}
		if (!string.IsNullOrEmpty(_paramArray[1])){
			_CardId = int.Parse(_paramArray[1]);
		}
		_Tips = _paramArray[2];
		_TipsNoIp = _paramArray[3];
		return this;
	}
	public override string ToString()
	{
		return Id + "\t" + CardId + "\t" + Tips + "\t" + TipsNoIp;
	}
}
