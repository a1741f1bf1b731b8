using UnityEngine;

/// <summary>
/// Reads one summon row from a comma-separated line: two integer ids, an enum converted by
/// Convert2EnumType, and a raw relevance text. Init returns the same object, and ToString and
/// GetString write the four values in column order, with commas or tabs.
/// </summary>
public class SummonCharacterdata : IClassInit<SummonCharacterdata>{

	private int _Id;

	public int Id
	{
		get{ return _Id; }
		set{ _Id = value; }
	}

	private int _SceneChaId;

	public int SceneChaId
	{
		get{ return _SceneChaId; }
		set{ _SceneChaId = value; }
	}

	private RelevanceType _RelevanceType;

	public RelevanceType RelevanceType
	{
		get{ return _RelevanceType; }
		set{ _RelevanceType = value; }
	}

	private string _RelevanceLst;

	public string RelevanceLst
	{
		get{ return _RelevanceLst; }
		set{ _RelevanceLst = value; }
	}

	public SummonCharacterdata Init(string _param)
	{
		// Four fields are needed; fewer throws IndexOutOfRangeException.
		string[] arr = _param.Split(',');
		if( !string.IsNullOrEmpty( arr[0] ) )		_Id = int.Parse(arr[0]);
		if( !string.IsNullOrEmpty( arr[1] ) )		_SceneChaId = int.Parse(arr[1]);
		// The enum is only converted when the column has text; a blank column leaves the field at
		// the enum's default value.
		if( !string.IsNullOrEmpty( arr[2] ) )		_RelevanceType = arr[2].Convert2EnumType<RelevanceType>();

		// RelevanceLst is stored as one string with no splitting here.
		_RelevanceLst = arr[3];

		return this;
	}

	public override string ToString()
	{
		return Id + "," + SceneChaId + "," + RelevanceType + "," + RelevanceLst;
	}

	public string GetString()
	{
		return Id + "\t" + SceneChaId + "\t" + RelevanceType + "\t" + RelevanceLst;
	}
}
