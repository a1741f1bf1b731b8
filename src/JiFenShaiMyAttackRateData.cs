/*
 * Parses one comma-separated line into an id, a raw FCRate string and two float rates. ToString
 * writes them back tab-separated in the same order. The globalization import serves only the two
 * float parses in Init.
 */
using System.Globalization;

/// <summary>
/// Four-column row; FCRate stays a string while the two rates are parsed with the invariant culture's
/// float rules.
/// </summary>
public class JiFenShaiMyAttackRateData : IClassInit<JiFenShaiMyAttackRateData> {
	private int _Id;
	public int Id {
		get {
			return _Id;
		}
		set {
			_Id = value;
		}
	}
	private string _FCRate;
	public string FCRate {
		get {
			return _FCRate;
		}
		set {
			_FCRate = value;
		}
	}
	private float _AttackRate;
	public float AttackRate {
		get {
			return _AttackRate;
		}
		set {
			_AttackRate = value;
		}
	}
	private float _HealthRate;
	public float HealthRate {
		get {
			return _HealthRate;
		}
		set {
			_HealthRate = value;
		}
	}
	public JiFenShaiMyAttackRateData Init(string _param)
	{
		// A line with fewer than four fields throws IndexOutOfRangeException, and an empty rate
		// column leaves 0 on a new object.
		string[] _paramArray = _param.Split(',');
		if (!string.IsNullOrEmpty(_paramArray[0])){
			_Id = int.Parse(_paramArray[0]);
		}
		_FCRate = _paramArray[1];
		if (!string.IsNullOrEmpty(_paramArray[2])){
			_AttackRate = float.Parse(_paramArray[2], CultureInfo.InvariantCulture);
		}
		if (!string.IsNullOrEmpty(_paramArray[3])){
			_HealthRate = float.Parse(_paramArray[3], CultureInfo.InvariantCulture);
		}
		return this;
	}
	public override string ToString()
	{
		return Id + "\t" + FCRate + "\t" + AttackRate + "\t" + HealthRate;
	}
}
