using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;
using Xunit;

// The job "the bag": the player runs jobs/bag.txt on a fresh save folder (a new player, the town, the bag): the
// treasure box opened into its rewards, the choose-one gift refused without a choice and then used twice for the
// chosen fragments, a reward's detail, an item's Go to its screen, the places that give the
// hero's fragments and the next one's team screen; the save holds what the bag gave and took.
public class BagJobTest
{
	// the screen printed after the command line that starts with "> " + command (its last use, or its first)
	internal static string ScreenAfter(string output, string command, bool first = false)
	{
		int at = first ? output.IndexOf("> " + command) : output.LastIndexOf("> " + command);
		Assert.True(at >= 0, "no step " + command);
		int screen = output.IndexOf("> screen", at);
		Assert.True(screen >= 0, "no screen after " + command);
		int end = output.IndexOf("\n> ", screen + 1);
		return end < 0 ? output.Substring(screen) : output.Substring(screen, end - screen);
	}

	internal static string Label(string screen, string name)
	{
		Match m = Regex.Match(screen, "^ *" + Regex.Escape(name) + " \"([^\"]*)\"", RegexOptions.Multiline);
		Assert.True(m.Success, "no label " + name);
		return m.Groups[1].Value;
	}

	[Fact]
	public void TreasureBoxAndChooseOneGiftFillTheBagAndGoToOpensTheItemsScreen()
	{
		string save = Path.Combine(Path.GetTempPath(), "bag-job-" + Guid.NewGuid().ToString("N"));
		try
		{
			string output = StartJobTest.RunPlayer("bag.txt", save, 120000);
			Assert.DoesNotContain("[Exception]", output);
			Assert.DoesNotContain("[Error] Broadcast", output);

			// the bag opens on the gift page: the treasure box and the choose-one gift
			string bag = ScreenAfter(output, "send HudRoot/AllHuds/ShowHudRoot/HudMain/MainBottomPanel Invoke_OpenBag");
			Assert.EndsWith("2[-]/100", Label(bag, "m_LimitLbl"));
			int silver = int.Parse(Label(bag, "SilverNum"));
			// the treasure box shows what it gives; a second one is not taken (one held)
			string box = ScreenAfter(output, "send HudRoot/AllHuds/ShowHudRoot/HudUseBagItem Invoke_AddItemOnce");
			Assert.Contains("m_NameLbl \"铜钱\"", box);
			Assert.Equal("1", Label(box.Substring(box.IndexOf("HudUseBagItem")), "m_CurUseNumLbl"));
			Assert.Contains("HudMultiAwards", ScreenAfter(output, "send HudRoot/AllHuds/ShowHudRoot/HudUseBagItem Invoke_Use"));
			// a reward pressed: its detail over the rewards
			string detail = ScreenAfter(output, "send HudRoot/AllHuds/ShowHudRoot/HudMultiAwards/m_ItemsRoot/Item3#0 OpenDetailPanel");
			Assert.Matches(new Regex("^      HudMultiAwards$", RegexOptions.Multiline), detail);
			Assert.Equal("铜钱", Label(detail.Substring(detail.IndexOf("HudItemDetail")), "Name"));
			// the choose-one gift: refused with no choice; two uses taken, not three
			Assert.Contains("[HudTips] 请选择要领取的奖励！", output);
			string gift = ScreenAfter(output, "send HudRoot/AllHuds/ShowHudRoot/HudSelectAward Invoke_AddItemOnce");
			Assert.Equal("侠客自选礼包", Label(gift, "TitleLab"));
			Assert.Equal("2", Label(gift.Substring(gift.IndexOf("HudSelectAward")), "m_CurUseNumLbl"));
			// Go of the breakthrough pill opens the heroes' screen, the bag closed
			string heroes = ScreenAfter(output, "click HudRoot/AllHuds/ShowHudRoot/HudUseBagItem/m_EventTrigger");
			Assert.Matches(new Regex("^      HudXiaKe$", RegexOptions.Multiline), heroes);
			Assert.DoesNotMatch(new Regex("^      Hud(Bag|UseBagItem)$", RegexOptions.Multiline), heroes);
			// the hero's fragments: the 10 held and the stages that drop them, the next one first
			string ways = ScreenAfter(output, "send HudRoot/AllHuds/ShowHudRoot/HudXiaKe/XiaKeRightPanel Invoke_ClickCard");
			ways = ways.Substring(ways.IndexOf("      HudGoodsGetPath"));
			Assert.Equal("萧寒碎片", Label(ways, "NameLbl"));
			Assert.Contains(" 10[-]", Label(ways, "HasNumberLbl"));
			string[] stages = ways.Split("            GoodsGetItem\n").Skip(1).Select(row => Label(row, "TitleLbl")).ToArray();
			Assert.Equal(new[] { "1-2 林间伏击", "1-3 破庙夜战", "1-6 夜探山寨", "1-9 聚义厅前" }, stages);
			// a stage not cleared with three stars refused; the next stage's team screen opened
			Assert.Contains("[HudTips] 关卡三星通关才能扫荡", output);
			string last = output.Substring(output.LastIndexOf("> screen"));
			Assert.Equal("1-2 林间伏击", Label(last, "LevelNameLbl"));
			Assert.DoesNotMatch(new Regex("^      Hud(GoodsGetPath|XiaKe)$", RegexOptions.Multiline), last);

			JObject prefs = JObject.Parse(File.ReadAllText(Path.Combine(save, "PlayerPrefs.json")));
			JObject user = (JObject)JObject.Parse(Base64Code.DecodeBase64(prefs.Value<string>("REQ_LOGIN_WEB")))["UserInfo"];
			JObject start = (JObject)JObject.Parse(DataManager.UserInitData.GetObject((int)WEB_MSG_TYPE.REQ_LOGIN_WEB, true).JsonData)["UserInfo"];
			// the box: 5000 silver, its count down to none; the gifts: 2 x 5 fragments of the first hero
			Assert.Equal(silver + 5000, user.Value<int>("Silver"));
			Assert.Equal(0, user["TreasureSaveInfo"]["TreasureBoxSaveInfo2"]["5501"].Value<int>("Num"));
			Assert.Equal(0, user["Bag"].Value<int?>("5001") ?? 0);
			Assert.Equal((start["Bag"].Value<int?>("101") ?? 0) + 10, user["Bag"].Value<int>("101"));
		}
		finally
		{
			if (Directory.Exists(save))
				Directory.Delete(save, true);
		}
	}
}
