using UnityEngine;
using System.Globalization;

/// <summary>
/// Reads one static setting row from a comma-separated line: an integer Id, an enum key, a text
/// description and a float value. ToString writes the four values with tabs between them.
/// </summary>
public class StaticData : IClassInit<StaticData>{

	private int _Id;

	public int Id
	{
		get{ return _Id; }
		set{ _Id = value; }
	}

	private StaticDataEnum _StaticDataEnum;

	public StaticDataEnum StaticDataEnum
	{
		get{ return _StaticDataEnum; }
		set{ _StaticDataEnum = value; }
	}

	private string _Descript;

	public string Descript
	{
		get{ return _Descript; }
		set{ _Descript = value; }
	}

	private float _Value;

	public float Value
	{
		get{ return _Value; }
		set{ _Value = value; }
	}

	public StaticData Init(string _param)
	{
		// The line needs four fields or indexing throws IndexOutOfRangeException.
		string[] arr = _param.Split(',');
		if( !string.IsNullOrEmpty( arr[0] ) )		_Id = int.Parse(arr[0]);
		// The enum is converted only when the column is non-empty; otherwise the field keeps the
		// enum's default value.
		if( !string.IsNullOrEmpty( arr[1] ) )		_StaticDataEnum = arr[1].Convert2EnumType<StaticDataEnum>();

		_Descript = arr[2];

		// Value uses float.Parse with the invariant culture, like the other float columns.
		if( !string.IsNullOrEmpty( arr[3] ) )		_Value = float.Parse(arr[3], CultureInfo.InvariantCulture);

		return this;
	}

	public override string ToString()
	{
		// The enum prints through its own ToString, and the fields are joined by tabs.
		return Id + "\t" + StaticDataEnum + "\t" + Descript + "\t" + Value;
	}
}
