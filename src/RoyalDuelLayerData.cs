/*
 * Builds one layer row from a comma-separated line and writes it back out. Init splits the text,
 * parses the five integer columns, copies the five text columns as they are, and returns the same
 * object so a loader can create and fill it in one expression. ToString and GetString emit the ten
 * values in the order Init reads them, joined by commas or by tabs.
 */
using UnityEngine;

public class RoyalDuelLayerData : IClassInit<RoyalDuelLayerData>{

	private int _Id;

	public int Id
	{
		get{ return _Id; }
		set{ _Id = value; }
	}

	private int _Layer;

	public int Layer
	{
		get{ return _Layer; }
		set{ _Layer = value; }
	}

	private int _EasyGroupId;

	public int EasyGroupId
	{
		get{ return _EasyGroupId; }
		set{ _EasyGroupId = value; }
	}

	private int _NormalGroupId;

	public int NormalGroupId
	{
		get{ return _NormalGroupId; }
		set{ _NormalGroupId = value; }
	}

	private int _DifficultGroupId;

	public int DifficultGroupId
	{
		get{ return _DifficultGroupId; }
		set{ _DifficultGroupId = value; }
	}

	private string _Awards;

	public string Awards
	{
		get{ return _Awards; }
		set{ _Awards = value; }
	}

	private string _TriggerRewards;

	public string TriggerRewards
	{
		get{ return _TriggerRewards; }
		set{ _TriggerRewards = value; }
	}

	private string _BuffGroup1;

	public string BuffGroup1
	{
		get{ return _BuffGroup1; }
		set{ _BuffGroup1 = value; }
	}

	private string _BuffGroup2;

	public string BuffGroup2
	{
		get{ return _BuffGroup2; }
		set{ _BuffGroup2 = value; }
	}

	private string _BuffGroup3;

	public string BuffGroup3
	{
		get{ return _BuffGroup3; }
		set{ _BuffGroup3 = value; }
	}

	public RoyalDuelLayerData Init(string _param)
	{
		// Split keeps empty entries, so a line needs ten fields (nine commas) or the indexing
		// below throws IndexOutOfRangeException; fields past the tenth are ignored.
		string[] arr = _param.Split(',');
		// An empty integer column is skipped and leaves the field at 0; text that is not a whole
		// number in int range makes int.Parse throw.
		if( !string.IsNullOrEmpty( arr[0] ) )		_Id = int.Parse(arr[0]);
		if( !string.IsNullOrEmpty( arr[1] ) )		_Layer = int.Parse(arr[1]);
		if( !string.IsNullOrEmpty( arr[2] ) )		_EasyGroupId = int.Parse(arr[2]);
		if( !string.IsNullOrEmpty( arr[3] ) )		_NormalGroupId = int.Parse(arr[3]);
		if( !string.IsNullOrEmpty( arr[4] ) )		_DifficultGroupId = int.Parse(arr[4]);

		// Text columns are stored raw, and an empty column stays an empty string; since the line
		// was split on commas, none of these can hold a comma.
		_Awards = arr[5];
		_TriggerRewards = arr[6];
		_BuffGroup1 = arr[7];
		_BuffGroup2 = arr[8];
		_BuffGroup3 = arr[9];

		return this;
	}

	public override string ToString()
	{
		return Id + "," + Layer + "," + EasyGroupId + "," + NormalGroupId + "," + DifficultGroupId + "," + Awards + "," + TriggerRewards + "," + BuffGroup1 + "," + BuffGroup2 + "," + BuffGroup3;
	}

	public string GetString()
	{
		return Id + "\t" + Layer + "\t" + EasyGroupId + "\t" + NormalGroupId + "\t" + DifficultGroupId + "\t" + Awards + "\t" + TriggerRewards + "\t" + BuffGroup1 + "\t" + BuffGroup2 + "\t" + BuffGroup3;
	}
}
