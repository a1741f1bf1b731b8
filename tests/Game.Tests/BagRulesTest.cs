using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// The rules of the bag's gifts, in-process: a box gives the rewards of its row (one of a group by weight, the same
// for the same seed) and shows what it gives; an exchange that takes more than is held is refused and changes nothing;
// the places that give an item are the levels whose rewards name it.
public class BagRulesTest : InProcessTest
{
	static string Text(List<NewItemStruct> items)
	{
		return string.Join("|", items.Select(i => (int)i.id + ";" + (int)i.num));
	}

	[Fact]
	public void BoxGivesTheRewardsOfItsRowOnePerGroupTheSameForTheSameSeed()
	{
		// the new player's box: what HudUseBagItem shows of it (its GiftData) is what it gives
		NewItemData box = DataManager.NewItemData.GetObject(5501);
		Assert.Equal(string.Join("|", DataManager.GetSelectGiftData(5501).ShowItems), Text(Common.GetRewardsByID(box.RewrdDataID, true, 7)));

		// the chest: one of the two stones of its group, the same one for the same seed, either for some seed
		NewItemData chest = DataManager.NewItemData.GetObject(4330);
		HashSet<string> drawn = new HashSet<string>();
		for (int seed = 0; seed < 40; seed++)
		{
			string once = Text(Common.GetRewardsByID(chest.RewrdDataID, true, seed));
			Assert.Equal(once, Text(Common.GetRewardsByID(chest.RewrdDataID, true, seed)));
			drawn.Add(once);
		}
		Assert.Equal(new[] { "4301;2", "4310;2" }, drawn.OrderBy(s => s));
	}

	// the exchange a used gift sends (no screens here: without the reward pop-up); returns the reply's result
	internal static int Exchange(int giftId, int count, int gainId, int gain)
	{
		int result = 0;
		ProxyUser.Instance.ReqExchangeItem(SourceGetChineseType.NONE, SourceGetChineseType.NONE, SourceUseChineseType.NONE, SourceUseChineseType.NONE,
			new Dictionary<int, int> { { giftId, count } }, new Dictionary<int, int> { { gainId, gain } }, 1f, false, () => result = 1, r => result = r, false);
		return result;
	}

	[Fact]
	public void UsingMoreGiftsThanHeldIsRefusedAndChangesNothing()
	{
		UserInfo user = Login();
		int gifts = user.Bag[5001], fragments = user.Bag.ContainsKey(102) ? (int)user.Bag[102] : 0;
		Assert.True(gifts > 0, "no gift in the new player's bag");

		Assert.Equal((int)ResultErrNum.ExchangeNotEnoughItem, Exchange(5001, gifts + 1, 102, 5 * (gifts + 1)));
		Assert.Equal(gifts, (int)user.Bag[5001]);
		Assert.Equal(fragments, (int)user.Bag[102]);

		Assert.Equal(1, Exchange(5001, gifts, 102, 5 * gifts));
		Assert.Equal(0, user.Bag.ContainsKey(5001) ? (int)user.Bag[5001] : 0);
		Assert.Equal(fragments + 5 * gifts, (int)user.Bag[102]);
		Assert.Equal(fragments + 5 * gifts, (int)ProxyUser.Instance.RecLogin.UserInfo.Bag[102]);
	}

	[Fact]
	public void DropMapListsTheLevelsWhoseFixedRewardsNameTheItem()
	{
		// the fixed rewards read as the result screen reads them ("id;num|id;num")
		foreach (NewLevelData level in DataManager.NewLevelData)
			foreach (Vector2 reward in Common.GetRewardItemsByStr(level.RewardItems, '|', ';'))
				Assert.Contains(level, DataManager.LevelItemDropMap[(int)reward.x]);
		Assert.False(DataManager.LevelItemDropMap.ContainsKey(0), "a level listed for no item");
	}
}
