/*
 * Holds one PvP award row read from seven comma-separated columns by position, and ToString writes
 * the values back with tabs in the same order. Num is kept in an EncryptInt field behind an int
 * property. The fourth column is passed to Ex.Convert2EnumType<PvpAwardsNumType> rather than
 * int.Parse.
 */
using System;

public class PVPAwardsData : IClassInit<PVPAwardsData> {
	private int _Id;
	public int Id {
		get {
			return _Id;
		}
		set {
			_Id = value;
		}
	}
	private int _AwardType;
	public int AwardType {
		get {
			return _AwardType;
		}
		set {
			_AwardType = value;
		}
	}
	private EncryptInt _Num;
	public int Num {
		get {
			return _Num;
		}
		set {
			_Num = value;
		}
	}
	private PvpAwardsNumType _PvpAwardsNumType;
	public PvpAwardsNumType PvpAwardsNumType {
		get {
			return _PvpAwardsNumType;
		}
		set {
			_PvpAwardsNumType = value;
		}
	}
	private int _time;
	public int time {
		get {
			return _time;
		}
		set {
			_time = value;
		}
	}
	private int _AwardID;
	public int AwardID {
		get {
			return _AwardID;
		}
		set {
			_AwardID = value;
		}
	}
	private string _message;
	public string message {
		get {
			return _message;
		}
		set {
			_message = value;
		}
	}
	public PVPAwardsData Init(string _param)
	{
		// A line with fewer than seven fields throws IndexOutOfRangeException. An empty numeric or
		// fourth column is skipped, leaving 0 or the enum's zero value on a new object.
		string[] _paramArray = _param.Split(',');
		if (!string.IsNullOrEmpty(_paramArray[0])){
			_Id = int.Parse(_paramArray[0]);
		}
		if (!string.IsNullOrEmpty(_paramArray[1])){
			_AwardType = int.Parse(_paramArray[1]);
		}
		if (!string.IsNullOrEmpty(_paramArray[2])){
			_Num = int.Parse(_paramArray[2]);
		}
		if (!string.IsNullOrEmpty(_paramArray[3])){
			_PvpAwardsNumType = Ex.Convert2EnumType<PvpAwardsNumType>(_paramArray[3]);
		}
		if (!string.IsNullOrEmpty(_paramArray[4])){
			_time = int.Parse(_paramArray[4]);
		}
		if (!string.IsNullOrEmpty(_paramArray[5])){
			_AwardID = int.Parse(_paramArray[5]);
		}
		// message is the last column read, and any split pieces after it are ignored, so a comma
		// inside the message cuts it off at that comma.
		_message = _paramArray[6];
		return this;
	}
	public override string ToString()
	{
		return Id + "\t" + AwardType + "\t" + Num + "\t" + PvpAwardsNumType + "\t" + time + "\t" + AwardID + "\t" + message;
	}
}
