/*
 * Save-data containers for a gift-pack record, the seven-day and new-year celebrations, and
 * gift-pack items. The constructors and the field initializer create every dictionary, plus the
 * nested shop info, empty, so code can add entries to a fresh object without null checks.
 */
using System.Collections.Generic;

public class BigLiBaoInfo
{
	public int Id;
	public Dictionary<int, BigLiBaoItemInfo> BigLiBaoItemdic = new Dictionary<int, BigLiBaoItemInfo>();
}

public class SevenDayCelebrationSaveInfo
{
	public int Integral;
	public Dictionary<int, SevenDayRewardStatus> RewardDic;
	public Dictionary<int, SevenDayCeleStatus> Itemdic;

	public SevenDayCelebrationSaveInfo()
	{
		Itemdic = new Dictionary<int, SevenDayCeleStatus>();
		RewardDic = new Dictionary<int, SevenDayRewardStatus>();
	}
}

public class NewYearCelebrationSaveInfo
{
	public int Integral;
	public int HasGetCount;
	public Dictionary<int, SevenDayCeleStatus> Itemdic;
	public NewYearShopSaveInfo NewYearShopSaveInfo;

	public NewYearCelebrationSaveInfo()
	{
		Itemdic = new Dictionary<int, SevenDayCeleStatus>();
		this.NewYearShopSaveInfo = new NewYearShopSaveInfo();
	}
}

public class BigLiBaoItemInfo
{
	public int Id;
	public int BuyCount;
	public int Type;
	public int GetCount;
	public int Sum;
	public int BuyId;

	/// <summary>
	/// Arguments are stored in order: count goes to BuyCount, _sum to Sum and _buyId to BuyId.
	/// </summary>
	public BigLiBaoItemInfo(int id, int count, int type, int getCount, int _sum, int _buyId)
	{
		Id = id;
		BuyCount = count;
		Type = type;
		GetCount = getCount;
		Sum = _sum;
		BuyId = _buyId;
	}
}
