using UnityEngine;

/// <summary>
/// Reads one VIP level row from a comma-separated line of twelve columns. Exp and TiLiMaxValue are
/// held as EncryptInt and converted by explicit casts in their properties, so callers read and
/// write plain ints. The other integer columns are ordinary ints, and the five text columns are
/// copied raw. Init returns the same object, and ToString and GetString write all twelve values
/// back in column order, with commas or tabs.
/// </summary>
public class VipData : IClassInit<VipData>{

	private int _Id;

	public int Id
	{
		get{ return _Id; }
		set{ _Id = value; }
	}

	/// <summary>
	/// The getter casts to int and the setter casts back to EncryptInt; Init uses the same cast
	/// after parsing.
	/// </summary>
	private EncryptInt _Exp;

	public int Exp
	{
		get{ return (int)_Exp; }
		set{ _Exp = (EncryptInt)value; }
	}

	private EncryptInt _TiLiMaxValue;

	public int TiLiMaxValue
	{
		get{ return (int)_TiLiMaxValue; }
		set{ _TiLiMaxValue = (EncryptInt)value; }
	}

	private int _TiLiRecoverTime;

	public int TiLiRecoverTime
	{
		get{ return _TiLiRecoverTime; }
		set{ _TiLiRecoverTime = value; }
	}

	private int _GiftBagId;

	public int GiftBagId
	{
		get{ return _GiftBagId; }
		set{ _GiftBagId = value; }
	}

	private int _PreviewVipLv;

	public int PreviewVipLv
	{
		get{ return _PreviewVipLv; }
		set{ _PreviewVipLv = value; }
	}

	private string _GiftShow_Bag;

	public string GiftShow_Bag
	{
		get{ return _GiftShow_Bag; }
		set{ _GiftShow_Bag = value; }
	}

	private string _GiftShow_Privilege;

	public string GiftShow_Privilege
	{
		get{ return _GiftShow_Privilege; }
		set{ _GiftShow_Privilege = value; }
	}

	private string _Privilege_Tip;

	public string Privilege_Tip
	{
		get{ return _Privilege_Tip; }
		set{ _Privilege_Tip = value; }
	}

	private string _Privilege_Tip_NoIp;

	public string Privilege_Tip_NoIp
	{
		get{ return _Privilege_Tip_NoIp; }
		set{ _Privilege_Tip_NoIp = value; }
	}

	private int _MaxShowPriVipLv;

	public int MaxShowPriVipLv
	{
		get{ return _MaxShowPriVipLv; }
		set{ _MaxShowPriVipLv = value; }
	}

	private string _VipDailyAwards;

	public string VipDailyAwards
	{
		get{ return _VipDailyAwards; }
		set{ _VipDailyAwards = value; }
	}

	public VipData Init(string _param)
	{
		// Twelve fields are required; a shorter line throws IndexOutOfRangeException and extra
		// fields are ignored.
		string[] arr = _param.Split(',');
		if( !string.IsNullOrEmpty( arr[0] ) )		_Id = int.Parse(arr[0]);
		// The column is parsed to an int before the cast, so a non-numeric value fails in
		// int.Parse; a blank column leaves the field at its default.
		if( !string.IsNullOrEmpty( arr[1] ) )		_Exp = (EncryptInt)int.Parse(arr[1]);
		if( !string.IsNullOrEmpty( arr[2] ) )		_TiLiMaxValue = (EncryptInt)int.Parse(arr[2]);
		if( !string.IsNullOrEmpty( arr[3] ) )		_TiLiRecoverTime = int.Parse(arr[3]);
		if( !string.IsNullOrEmpty( arr[4] ) )		_GiftBagId = int.Parse(arr[4]);
		if( !string.IsNullOrEmpty( arr[5] ) )		_PreviewVipLv = int.Parse(arr[5]);

		// Four text columns follow at indexes 6 to 9 and are stored raw, an empty column staying
		// an empty string.
		_GiftShow_Bag = arr[6];
		_GiftShow_Privilege = arr[7];
		_Privilege_Tip = arr[8];
		_Privilege_Tip_NoIp = arr[9];
		// MaxShowPriVipLv is an integer placed between text columns, at index 10; a blank column
		// leaves it at 0.
		if( !string.IsNullOrEmpty( arr[10] ) )		_MaxShowPriVipLv = int.Parse(arr[10]);

		// The last column, index 11, is kept as text without parsing.
		_VipDailyAwards = arr[11];

		return this;
	}

	public override string ToString()
	{
		// Exp and TiLiMaxValue go through their int getters here, so the output shows the plain
		// numbers.
		return Id + "," + Exp + "," + TiLiMaxValue + "," + TiLiRecoverTime + "," + GiftBagId + "," + PreviewVipLv + "," + GiftShow_Bag + "," + GiftShow_Privilege + "," + Privilege_Tip + "," + Privilege_Tip_NoIp + "," + MaxShowPriVipLv + "," + VipDailyAwards;
	}

	public string GetString()
	{
		return Id + "\t" + Exp + "\t" + TiLiMaxValue + "\t" + TiLiRecoverTime + "\t" + GiftBagId + "\t" + PreviewVipLv + "\t" + GiftShow_Bag + "\t" + GiftShow_Privilege + "\t" + Privilege_Tip + "\t" + Privilege_Tip_NoIp + "\t" + MaxShowPriVipLv + "\t" + VipDailyAwards;
	}
}
