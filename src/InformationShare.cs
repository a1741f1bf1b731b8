/*
 * Holds one share-message row read from a comma-separated line, with its int, string, bool and
 * float columns taken by position in Init. ToString writes the six values back with commas in
 * input order, and GetString uses tabs.
 */
using System;
using System.Globalization;
public class InformationShare : IClassInit<InformationShare> {
	private int _Id;
	public int Id {
		get {
			return _Id;
		}
		set {
			_Id = value;
		}
	}
	private string _Content;
	public string Content {
		get {
			return _Content;
		}
		set {
			_Content = value;
		}
	}
	private bool _IsHangOn;
	public bool IsHangOn {
		get {
			return _IsHangOn;
		}
		set {
			_IsHangOn = value;
		}
	}
	private float _HangonTime;
	public float HangonTime {
		get {
			return _HangonTime;
		}
		set {
			_HangonTime = value;
		}
	}
	private bool _IsOpen;
	public bool IsOpen {
		get {
			return _IsOpen;
		}
		set {
			_IsOpen = value;
		}
	}
	private int _Type;
	public int Type {
		get {
			return _Type;
		}
		set {
			_Type = value;
		}
	}
	public InformationShare Init(string _param)
	{
		// A line with fewer than six fields throws IndexOutOfRangeException, and a comma inside
		// Content pushes each later column onto the wrong field.
		string[] _paramArray = _param.Split(',');
		if (!string.IsNullOrEmpty(_paramArray[0])){
			_Id = int.Parse(_paramArray[0]);
		}
		_Content = _paramArray[1];
		if (!string.IsNullOrEmpty(_paramArray[2])){
			// bool.Parse accepts only true or false text, in any letter case, so a column holding
			// 1 or yes throws FormatException. An empty column leaves the flag false on a new
			// object.
			_IsHangOn = bool.Parse(_paramArray[2]);
		}
		if (!string.IsNullOrEmpty(_paramArray[3])){
			// float.Parse uses the invariant culture, so "1.5" reads the same even where the
			// device's decimal separator is a comma.
			_HangonTime = float.Parse(_paramArray[3], CultureInfo.InvariantCulture);
		}
		if (!string.IsNullOrEmpty(_paramArray[4])){
			_IsOpen = bool.Parse(_paramArray[4]);
		}
		if (!string.IsNullOrEmpty(_paramArray[5])){
			_Type = int.Parse(_paramArray[5]);
		}
		return this;
	}
	public override string ToString()
	{
		return Id + "," + Content + "," + IsHangOn + "," + HangonTime + "," + IsOpen + "," + Type;
	}
	public string GetString()
	{
		return Id + "\t" + Content + "\t" + IsHangOn + "\t" + HangonTime + "\t" + IsOpen + "\t" + Type;
	}
}
