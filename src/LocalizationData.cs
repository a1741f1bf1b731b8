/// <summary>
/// Reads one localization row by position: Id as an int, then Key, Simplified and Traditional as
/// raw strings, so a comma inside a translation spills into the next column. ToString joins the
/// four values with commas in input order, and GetString uses tabs. A line with fewer than four
/// fields throws IndexOutOfRangeException.
/// </summary>
public class LocalizationData : IClassInit<LocalizationData> {
	private int _Id;
	public int Id {
		get {
			return _Id;
		}
		set {
			_Id = value;
		}
	}
	private string _Key;
	public string Key {
		get {
			return _Key;
		}
		set {
			_Key = value;
		}
	}
	private string _Simplified;
	public string Simplified {
		get {
			return _Simplified;
		}
		set {
			_Simplified = value;
		}
	}
	private string _Traditional;
	public string Traditional {
		get {
			return _Traditional;
		}
		set {
			_Traditional = value;
		}
	}
	public LocalizationData Init(string _param)
	{
		string[] _paramArray = _param.Split(',');
		if (!string.IsNullOrEmpty(_paramArray[0])){
			_Id = int.Parse(_paramArray[0]);
		}
		_Key = _paramArray[1];
		_Simplified = _paramArray[2];
		_Traditional = _paramArray[3];
		return this;
	}
	public override string ToString()
	{
		return Id + "," + Key + "," + Simplified + "," + Traditional;
	}
	public string GetString()
	{
		return Id + "\t" + Key + "\t" + Simplified + "\t" + Traditional;
	}
}
