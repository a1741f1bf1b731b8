/// <summary>
/// Reads one server row from four comma-separated columns. Id and ServerType are parsed as int and
/// leave 0 on a new object when empty, while ServerName and Address stay raw strings. A shorter
/// line throws IndexOutOfRangeException, and ToString joins the values with tabs.
/// </summary>
public class NetworkData : IClassInit<NetworkData> {
	private int _Id;
	public int Id {
		get {
			return _Id;
		}
		set {
			_Id = value;
		}
	}
	private string _ServerName;
	public string ServerName {
		get {
			return _ServerName;
		}
		set {
			_ServerName = value;
		}
	}
	private int _ServerType;
	public int ServerType {
		get {
			return _ServerType;
		}
		set {
			_ServerType = value;
		}
	}
	private string _Address;
	public string Address {
		get {
			return _Address;
		}
		set {
			_Address = value;
		}
	}
	public NetworkData Init(string _param)
	{
		string[] _paramArray = _param.Split(',');
		if (!string.IsNullOrEmpty(_paramArray[0])){
			_Id = int.Parse(_paramArray[0]);
		}
		_ServerName = _paramArray[1];
		if (!string.IsNullOrEmpty(_paramArray[2])){
			_ServerType = int.Parse(_paramArray[2]);
		}
		_Address = _paramArray[3];
		return this;
	}
	public override string ToString()
	{
		return Id + "\t" + ServerName + "\t" + ServerType + "\t" + Address;
	}
}
