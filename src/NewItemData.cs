/// <summary>
/// Holds one item row parsed from twenty-one comma-separated columns by fixed position: ten int
/// columns, one bool and ten kept as raw text. Every column after a text field depends on that text
/// holding no comma. For example, one stray comma in Comment moves ItemValue's parse onto
/// GetPathDescript's text, which throws FormatException unless it is a number. An empty numeric
/// column is skipped, leaving 0 or false on a new object, and NeedFx accepts only true or false
/// text. ToString writes all twenty-one values back with commas in input order, and GetString uses
/// tabs.
/// </summary>
public class NewItemData : IClassInit<NewItemData> {
	private int _Id;
	public int Id {
		get {
			return _Id;
		}
		set {
			_Id = value;
		}
	}
	private int _ItemType;
	public int ItemType {
		get {
			return _ItemType;
		}
		set {
			_ItemType = value;
		}
	}
	private int _ItemQuality;
	public int ItemQuality {
		get {
			return _ItemQuality;
		}
		set {
			_ItemQuality = value;
		}
	}
	private string _Name;
	public string Name {
		get {
			return _Name;
		}
		set {
			_Name = value;
		}
	}
	private string _NameNoIp;
	public string NameNoIp {
		get {
			return _NameNoIp;
		}
		set {
			_NameNoIp = value;
		}
	}
	private string _IconName;
	public string IconName {
		get {
			return _IconName;
		}
		set {
			_IconName = value;
		}
	}
	private string _Comment;
	public string Comment {
		get {
			return _Comment;
		}
		set {
			_Comment = value;
		}
	}
	private string _CommentNoIp;
	public string CommentNoIp {
		get {
			return _CommentNoIp;
		}
		set {
			_CommentNoIp = value;
		}
	}
	private string _GetPathDescript;
	public string GetPathDescript {
		get {
			return _GetPathDescript;
		}
		set {
			_GetPathDescript = value;
		}
	}
	private int _ItemValue;
	public int ItemValue {
		get {
			return _ItemValue;
		}
		set {
			_ItemValue = value;
		}
	}
	private int _AttackAdd;
	public int AttackAdd {
		get {
			return _AttackAdd;
		}
		set {
			_AttackAdd = value;
		}
	}
	private int _DefenceAdd;
	public int DefenceAdd {
		get {
			return _DefenceAdd;
		}
		set {
			_DefenceAdd = value;
		}
	}
	private int _HealthAdd;
	public int HealthAdd {
		get {
			return _HealthAdd;
		}
		set {
			_HealthAdd = value;
		}
	}
	private int _Price;
	public int Price {
		get {
			return _Price;
		}
		set {
			_Price = value;
		}
	}
	private int _RewrdDataID;
	public int RewrdDataID {
		get {
			return _RewrdDataID;
		}
		set {
			_RewrdDataID = value;
		}
	}
	private int _TabId;
	public int TabId {
		get {
			return _TabId;
		}
		set {
			_TabId = value;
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
	private string _GoToParam;
	public string GoToParam {
		get {
			return _GoToParam;
		}
		set {
			_GoToParam = value;
		}
	}
	private string _ButtonText;
	public string ButtonText {
		get {
			return _ButtonText;
		}
		set {
			_ButtonText = value;
		}
	}
	private string _TabCellNum;
	public string TabCellNum {
		get {
			return _TabCellNum;
		}
		set {
			_TabCellNum = value;
		}
	}
	private bool _NeedFx;
	public bool NeedFx {
		get {
			return _NeedFx;
		}
		set {
			_NeedFx = value;
		}
	}
	public NewItemData Init(string _param)
	{
		string[] _paramArray = _param.Split(',');
		if (!string.IsNullOrEmpty(_paramArray[0])){
			_Id = int.Parse(_paramArray[0]);
		}
		if (!string.IsNullOrEmpty(_paramArray[1])){
			_ItemType = int.Parse(_paramArray[1]);
		}
		if (!string.IsNullOrEmpty(_paramArray[2])){
			_ItemQuality = int.Parse(_paramArray[2]);
		}
		_Name = _paramArray[3];
		_NameNoIp = _paramArray[4];
		_IconName = _paramArray[5];
		_Comment = _paramArray[6];
		_CommentNoIp = _paramArray[7];
		_GetPathDescript = _paramArray[8];
		if (!string.IsNullOrEmpty(_paramArray[9])){
			_ItemValue = int.Parse(_paramArray[9]);
		}
		if (!string.IsNullOrEmpty(_paramArray[10])){
			_AttackAdd = int.Parse(_paramArray[10]);
		}
		if (!string.IsNullOrEmpty(_paramArray[11])){
			_DefenceAdd = int.Parse(_paramArray[11]);
		}
		if (!string.IsNullOrEmpty(_paramArray[12])){
			_HealthAdd = int.Parse(_paramArray[12]);
		}
		if (!string.IsNullOrEmpty(_paramArray[13])){
			_Price = int.Parse(_paramArray[13]);
		}
		if (!string.IsNullOrEmpty(_paramArray[14])){
			_RewrdDataID = int.Parse(_paramArray[14]);
		}
		if (!string.IsNullOrEmpty(_paramArray[15])){
			_TabId = int.Parse(_paramArray[15]);
		}
		_GoToHud = _paramArray[16];
		_GoToParam = _paramArray[17];
		_ButtonText = _paramArray[18];
		_TabCellNum = _paramArray[19];
		if (!string.IsNullOrEmpty(_paramArray[20])){
			_NeedFx = bool.Parse(_paramArray[20]);
		}
		return this;
	}
	public override string ToString()
	{
		return Id + "," + ItemType + "," + ItemQuality + "," + Name + "," + NameNoIp + "," + IconName + "," + Comment + "," + CommentNoIp + "," + GetPathDescript + "," + ItemValue + "," + AttackAdd + "," + DefenceAdd + "," + HealthAdd + "," + Price + "," + RewrdDataID + "," + TabId + "," + GoToHud + "," + GoToParam + "," + ButtonText + "," + TabCellNum + "," + NeedFx;
	}
	public string GetString()
	{
		return Id + "\t" + ItemType + "\t" + ItemQuality + "\t" + Name + "\t" + NameNoIp + "\t" + IconName + "\t" + Comment + "\t" + CommentNoIp + "\t" + GetPathDescript + "\t" + ItemValue + "\t" + AttackAdd + "\t" + DefenceAdd + "\t" + HealthAdd + "\t" + Price + "\t" + RewrdDataID + "\t" + TabId + "\t" + GoToHud + "\t" + GoToParam + "\t" + ButtonText + "\t" + TabCellNum + "\t" + NeedFx;
	}
}
