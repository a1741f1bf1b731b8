/*
 * Save data for treasure boxes and the shake-tree feature.
 */
using System;
using System.Collections.Generic;

[Obsolete("this class is obselete, use TreasureBoxData2 instead")]
public class TreasureBoxData
{
	public int ID;
	public int Seed;
}

public class TreasureBoxData2
{
	public int ID;
	public int Seed;
	public EncryptInt Num;
	public int HasOpenedNum;
}

public class TreasureBag
{
	[Obsolete("this member is obselete, use TreasureBoxSaveInfo2 instead")]
	public Dictionary<int, List<TreasureBoxData>> TreasureBoxSaveInfo;
	/// <summary>
	/// Each key maps to one TreasureBoxData2 holding a count and an opened tally, where the
	/// obsolete form kept a list of boxes per key.
	/// </summary>
	public Dictionary<int, TreasureBoxData2> TreasureBoxSaveInfo2;

	public TreasureBag()
	{
		// Both dictionaries, including the obsolete one, start empty.
		TreasureBoxSaveInfo = new Dictionary<int, List<TreasureBoxData>>();
		TreasureBoxSaveInfo2 = new Dictionary<int, TreasureBoxData2>();
	}
}

public class ShakeTreeSaveInfo
{
	public EncryptInt Level;
	public EncryptInt Exp;
	public EncryptInt FreeCount;
	public EncryptInt ShakeCount;
	public EncryptInt ZhaoCaiTieCount;
	public string LastFreeTime;
	/// <summary>
	/// These lists are never created here, so they stay null on a new object until assigned.
	/// </summary>
	public List<int> TimeRewardsId;
	public List<int> LevelRewardsId;
}
