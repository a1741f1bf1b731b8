using UnityEngine;
using System.Globalization;

/// <summary>
/// Describes one game system from a comma-separated line of twelve columns. Init reads integers
/// with int.Parse, two enum columns through Convert2EnumType, three flags with bool.Parse and the
/// position with float.Parse, skipping any empty column so it keeps its default. The description is
/// copied raw. ToString and GetString write all twelve values back in Init's order, with commas or
/// tabs.
/// </summary>
public class SystemData : IClassInit<SystemData>{

	private int _Id;

	public int Id
	{
		get{ return _Id; }
		set{ _Id = value; }
	}

	private SystemType _SystemType;

	public SystemType SystemType
	{
		get{ return _SystemType; }
		set{ _SystemType = value; }
	}

	private string _Descript;

	public string Descript
	{
		get{ return _Descript; }
		set{ _Descript = value; }
	}

	private int _UnlockLevel;

	public int UnlockLevel
	{
		get{ return _UnlockLevel; }
		set{ _UnlockLevel = value; }
	}

	private int _GuideId;

	public int GuideId
	{
		get{ return _GuideId; }
		set{ _GuideId = value; }
	}

	private float _MainTownGuidePos;

	public float MainTownGuidePos
	{
		get{ return _MainTownGuidePos; }
		set{ _MainTownGuidePos = value; }
	}

	private GuideListenerMsg _GuideListenerMsg;

	public GuideListenerMsg GuideListenerMsg
	{
		get{ return _GuideListenerMsg; }
		set{ _GuideListenerMsg = value; }
	}

	private bool _JustUnlock;

	public bool JustUnlock
	{
		get{ return _JustUnlock; }
		set{ _JustUnlock = value; }
	}

	private bool _NeedPreLoad;

	public bool NeedPreLoad
	{
		get{ return _NeedPreLoad; }
		set{ _NeedPreLoad = value; }
	}

	private bool _IsOnMap;

	public bool IsOnMap
	{
		get{ return _IsOnMap; }
		set{ _IsOnMap = value; }
	}

	private int _CanOpenHudWhenLock;

	public int CanOpenHudWhenLock
	{
		get{ return _CanOpenHudWhenLock; }
		set{ _CanOpenHudWhenLock = value; }
	}

	private int _NewCondition;

	public int NewCondition
	{
		get{ return _NewCondition; }
		set{ _NewCondition = value; }
	}

	public SystemData Init(string _param)
	{
		// Twelve fields are needed, or the indexing below throws IndexOutOfRangeException; any
		// later fields are ignored.
		string[] arr = _param.Split(',');
		if( !string.IsNullOrEmpty( arr[0] ) )		_Id = int.Parse(arr[0]);
		// The enum column is converted only when non-empty, so a blank column leaves SystemType at
		// its default value.
		if( !string.IsNullOrEmpty( arr[1] ) )		_SystemType = arr[1].Convert2EnumType<SystemType>();

		// Descript is copied as written and cannot contain a comma, because the line was split on
		// commas.
		_Descript = arr[2];
		if( !string.IsNullOrEmpty( arr[3] ) )		_UnlockLevel = int.Parse(arr[3]);
		if( !string.IsNullOrEmpty( arr[4] ) )		_GuideId = int.Parse(arr[4]);
		// MainTownGuidePos is parsed as a float with the invariant culture.
		if( !string.IsNullOrEmpty( arr[5] ) )		_MainTownGuidePos = float.Parse(arr[5], CultureInfo.InvariantCulture);
		// GuideListenerMsg follows the same rule as SystemType: blank means the enum default.
		if( !string.IsNullOrEmpty( arr[6] ) )		_GuideListenerMsg = arr[6].Convert2EnumType<GuideListenerMsg>();
		// The three flag columns need "true" or "false" in any letter case; "1" or "0" throws
		// FormatException, and a blank column leaves the flag false.
		if( !string.IsNullOrEmpty( arr[7] ) )		_JustUnlock = bool.Parse(arr[7]);
		if( !string.IsNullOrEmpty( arr[8] ) )		_NeedPreLoad = bool.Parse(arr[8]);
		if( !string.IsNullOrEmpty( arr[9] ) )		_IsOnMap = bool.Parse(arr[9]);
		// CanOpenHudWhenLock is an int, not a bool, so its column must hold a number such as 0 or
		// 1; the text "true" would throw here.
		if( !string.IsNullOrEmpty( arr[10] ) )		_CanOpenHudWhenLock = int.Parse(arr[10]);
		if( !string.IsNullOrEmpty( arr[11] ) )		_NewCondition = int.Parse(arr[11]);

		return this;
	}

	public override string ToString()
	{
		// The booleans print as "True" or "False" and the enums by their names.
		return Id + "," + SystemType + "," + Descript + "," + UnlockLevel + "," + GuideId + "," + MainTownGuidePos + "," + GuideListenerMsg + "," + JustUnlock + "," + NeedPreLoad + "," + IsOnMap + "," + CanOpenHudWhenLock + "," + NewCondition;
	}

	public string GetString()
	{
		return Id + "\t" + SystemType + "\t" + Descript + "\t" + UnlockLevel + "\t" + GuideId + "\t" + MainTownGuidePos + "\t" + GuideListenerMsg + "\t" + JustUnlock + "\t" + NeedPreLoad + "\t" + IsOnMap + "\t" + CanOpenHudWhenLock + "\t" + NewCondition;
	}
}
