/// <summary>
/// Five-column store row; DisCount is parsed as an invariant-culture float.
/// </summary>
public class NewYearSevenDayStore : IClassInit<NewYearSevenDayStore> {
	private int _Id;
	public int Id {
		get {
			return _Id;
		}
		set {
			_Id = value;
		}
	}
	private int _PageType;
	public int PageType {
		get {
			return _PageType;
		}
		set {
			_PageType = value;
		}
	}
	private int _HoleIndex;
	public int HoleIndex {
		get {
			return _HoleIndex;
		}
		set {
			_HoleIndex = value;
		}
	}
	private int _GroupId;
	public int GroupId {
		get {
			return _GroupId;
		}
		set {
			_GroupId = value;
		}
	}
	private float _DisCount;
	public float DisCount {
		get {
			return _DisCount;
		}
		set {
			_DisCount = value;
		}
	}
	/// <summary>
	/// Columns are read by position, so a line with fewer than five fields throws
	/// IndexOutOfRangeException. An empty column is skipped and leaves that field's previous value,
	/// which is 0 on a new object.
	/// </summary>
	public NewYearSevenDayStore Init(string _param)
	{
		string[] _paramArray = _param.Split(',');
		if (!string.IsNullOrEmpty(_paramArray[0])){
			_Id = int.Parse(_paramArray[0]);
		}
		if (!string.IsNullOrEmpty(_paramArray[1])){
			_PageType = int.Parse(_paramArray[1]);
		}
		if (!string.IsNullOrEmpty(_paramArray[2])){
			_HoleIndex = int.Parse(_paramArray[2]);
		}
		if (!string.IsNullOrEmpty(_paramArray[3])){
			_GroupId = int.Parse(_paramArray[3]);
		}
		if (!string.IsNullOrEmpty(_paramArray[4])){
			// "0.8" is parsed with the invariant culture, so a dot is always the decimal separator.
			_DisCount = float.Parse(_paramArray[4], System.Globalization.CultureInfo.InvariantCulture);
		}
		return this;
	}
	/// <summary>
	/// Writes the five values back with commas in the order Init reads them, so the output keeps
	/// the same column layout.
	/// </summary>
	public override string ToString()
	{
		return Id + "," + PageType + "," + HoleIndex + "," + GroupId + "," + DisCount;
	}
	/// <summary>
	/// Holds the same five values as ToString, joined with tabs instead of commas.
	/// </summary>
	public string GetString()
	{
		return Id + "\t" + PageType + "\t" + HoleIndex + "\t" + GroupId + "\t" + DisCount;
	}
}
