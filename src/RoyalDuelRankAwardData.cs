/*
 * Reads a rank-award row, an integer Id plus two raw text columns, from one comma-separated line,
 * and writes it back joined by commas (ToString) or tabs (GetString).
 */
using UnityEngine;

public class RoyalDuelRankAwardData : IClassInit<RoyalDuelRankAwardData>{

	private int _Id;

	public int Id
	{
		get{ return _Id; }
		set{ _Id = value; }
	}

	private string _RankRange;

	public string RankRange
	{
		get{ return _RankRange; }
		set{ _RankRange = value; }
	}

	private string _AwardItem;

	public string AwardItem
	{
		get{ return _AwardItem; }
		set{ _AwardItem = value; }
	}

	public RoyalDuelRankAwardData Init(string _param)
	{
		// A line with fewer than three fields throws IndexOutOfRangeException; an empty first
		// column leaves Id at 0.
		string[] arr = _param.Split(',');
		if( !string.IsNullOrEmpty( arr[0] ) )		_Id = int.Parse(arr[0]);

		_RankRange = arr[1];
		_AwardItem = arr[2];

		return this;
	}

	public override string ToString()
	{
		return Id + "," + RankRange + "," + AwardItem;
	}

	public string GetString()
	{
		return Id + "\t" + RankRange + "\t" + AwardItem;
	}
}
