using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;
using Xunit;

// The job "martial arts": the player runs jobs/wuxue.txt on a fresh save folder (a new player: the town, two arts
// learned with books, levels and steps for silver, the refusals, the books' way to the shop, the slots, the art used in
// a battle) and the save
// holds the arts, the slots, the silver and the books left.
public class WuXueJobTest
{
	[Fact]
	public void ArtsLearnedLevelledSteppedAndEquippedForSilverAndBooks()
	{
		string save = Path.Combine(Path.GetTempPath(), "wuxue-job-" + Guid.NewGuid().ToString("N"));
		try
		{
			string dir = AppContext.BaseDirectory;
			string[] startJob = File.ReadAllLines(Path.Combine(dir, "jobs", "start.txt"));
			int town = Array.IndexOf(startJob, "# a town button: the bag");
			Assert.Equal(startJob.Take(town), File.ReadAllLines(Path.Combine(dir, "jobs", "wuxue.txt")).Skip(2).Take(town));
			string output = StartJobTest.RunPlayer("wuxue.txt", save, 300000);
			Assert.DoesNotContain("[Exception]", output);
			Assert.DoesNotContain("[Error] Broadcast", output);

			// the screen: the locked art, then learned (its step panel), the level at the cap, the new art shown
			string wuxue = output.Substring(output.IndexOf("> send HudRoot/AllHuds/ShowHudRoot/HudMain/MainBottomPanel Invoke_OpenWuXue"));
			Assert.Contains("CanStepFlag \"可学习\"", wuxue);
			Assert.Contains("CurMaxLvLbl \"[A12828]5[-][634037]/5[-]\"", wuxue);
			Assert.Matches(new Regex("^      HudGetWuGong$", RegexOptions.Multiline), wuxue);
			// the refusals: above the cap, the unpaid pack, the last step, no books (the ways to get them), too little
			// silver (the offer to buy it), a locked art on a slot
			foreach (string tip in new[] { "当前已经满级", "购买失败,请重新购买", "当前已经满阶", "绝学还未解锁" })
				Assert.Contains("[HudTips] " + tip, wuxue);
			// both packs, of full levels and of full steps, answered unpaid
			Assert.Equal(2, Regex.Matches(wuxue, "\\[HudTips\\] 购买失败,请重新购买").Count);
			Assert.Matches(new Regex("^      HudGoodsGetPath$", RegexOptions.Multiline), wuxue);
			// the books' way of the shop opens the shop on its items' tab; closed, back to the martial arts
			string way = BagJobTest.ScreenAfter(output, "send HudRoot/AllHuds/ShowHudRoot/HudGoodsGetPath/EquipDiaRightPanel/Grid/GoodsGetItemSmall Invoke_Click");
			Assert.Matches(new Regex("^      HudShop\n        DaoJvPanel$", RegexOptions.Multiline), way);
			Assert.DoesNotMatch(new Regex("^      HudGoodsGetPath$", RegexOptions.Multiline), way);
			Assert.Matches(new Regex("^      HudWuXue$", RegexOptions.Multiline), BagJobTest.ScreenAfter(output, "send HudRoot/AllHuds/ShowHudRoot/HudMain/NestCommonPanel Invoke_Close"));
			Assert.Contains("DescriptLbl \"当前所需铜钱不足\"", wuxue);
			// the battle: the art's button cools down after its use
			string battle = wuxue.Substring(wuxue.LastIndexOf("> screen"));
			Assert.Matches(new Regex("^        WuGongSkillBtn\n( {10}.*\n)*? {10}cooltime \"[1-9][0-9]*\"$", RegexOptions.Multiline), battle);

			JObject prefs = JObject.Parse(File.ReadAllText(Path.Combine(save, "PlayerPrefs.json")));
			JObject user = (JObject)JObject.Parse(Base64Code.DecodeBase64(prefs.Value<string>("REQ_LOGIN_WEB")))["UserInfo"];
			JObject start = (JObject)JObject.Parse(DataManager.UserInitData.GetObject((int)WEB_MSG_TYPE.REQ_LOGIN_WEB, true).JsonData)["UserInfo"];

			// 流云掌 at step 3, level 8; 金钟罩 at step 1, level 1; both on their slots
			Assert.Equal(new JObject { ["1103"] = 8, ["1201"] = 1 }, user["WuGong"]);
			Assert.Equal(new JArray(1103, 1201), user["EquipedWuGong"]);
			// 70 books: 10 + 20 + 30 + 10; silver: the start's, 560 from the guide levels, less two learnings (2000 each), two
			// steps (5000, 3000) and the levels 1..4 and 5..7 (300 a level each)
			Assert.Equal(0, user["Bag"].Value<int>("701"));
			Assert.Equal(70, start["Bag"].Value<int>("701"));
			Assert.Equal(start.Value<int>("Silver") + 560 - 2 * 2000 - 5000 - 3000 - 300 * (1 + 2 + 3 + 4 + 5 + 6 + 7), user.Value<int>("Silver"));
		}
		finally
		{
			if (Directory.Exists(save))
				Directory.Delete(save, true);
		}
	}
}
