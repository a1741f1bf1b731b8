/*
 * Holds one icon row read from a comma-separated line. Init takes six columns by position and
 * returns the same object, so creating and filling can be chained. ToString writes the values back
 * with commas in that order, and GetString uses tabs.
 */
using System;
public class IdentityIcon : IClassInit<IdentityIcon> {
	private int _ID;
	public int ID {
		get {
			return _ID;
		}
		set {
			_ID = value;
		}
	}
	private int _ItemId;
	public int ItemId {
		get {
			return _ItemId;
		}
		set {
			_ItemId = value;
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
	private string _HeadPicName;
	public string HeadPicName {
		get {
			return _HeadPicName;
		}
		set {
			_HeadPicName = value;
		}
	}
	private string _Path;
	public string Path {
		get {
			return _Path;
		}
		set {
			_Path = value;
		}
	}
	private int _UnlockStar;
	public int UnlockStar {
		get {
			return _UnlockStar;
		}
		set {
			_UnlockStar = value;
		}
	}
	public IdentityIcon Init(string _param)
	{
		// A line with fewer than six fields throws IndexOutOfRangeException, and extra fields are
		// ignored. An empty numeric field skips its parse and leaves the previous value, which is
		// 0 on a new object.
		string[] _paramArray = _param.Split(',');
		if (!string.IsNullOrEmpty(_paramArray[0])){
			_ID = int.Parse(_paramArray[0]);
		}
		if (!string.IsNullOrEmpty(_paramArray[1])){
			_ItemId = int.Parse(_paramArray[1]);
		}
		if (!string.IsNullOrEmpty(_paramArray[2])){
			_CardId = int.Parse(_paramArray[2]);
		}
		// Text columns are stored as given. An empty field becomes an empty string, and a comma
		// inside a name moves every later column along by one.
		_HeadPicName = _paramArray[3];
		_Path = _paramArray[4];
		if (!string.IsNullOrEmpty(_paramArray[5])){
			_UnlockStar = int.Parse(_paramArray[5]);
		}
		return this;
	}
	public override string ToString()
	{
		return ID + "," + ItemId + "," + CardId + "," + HeadPicName + "," + Path + "," + UnlockStar;
	}
	public string GetString()
	{
		return ID + "\t" + ItemId + "\t" + CardId + "\t" + HeadPicName + "\t" + Path + "\t" + UnlockStar;
	}
}
