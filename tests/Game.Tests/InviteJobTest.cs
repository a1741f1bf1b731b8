using System;
using System.IO;
using Newtonsoft.Json.Linq;
using Xunit;

// The job "invite" (jobs/invite-a.txt, then jobs/invite-b.txt on another save folder, one server stand-in): the first
// player clears chapter 1 and shares, so the server counts it an old player; the second enters its id on the share
// screen and gets the invite award once, which the server counts for the first.
public class InviteJobTest
{
	[Fact]
	public void OldPlayersIdBringsTheInviteAward()
	{
		VipJobTest.StartsAsTheStartJob("invite-a.txt");
		VipJobTest.StartsAsTheStartJob("invite-b.txt");
		string first = VipJobTest.Temp("invite-a"), second = VipJobTest.Temp("invite-b");
		try
		{
			using (GameServerRun server = new GameServerRun())
			{
				string a = StartJobTest.RunPlayer("invite-a.txt", first, 300000);
				VipJobTest.NoErrors(a);
				Assert.Equal("10001", VipJobTest.LabelAfter(a, "Invoke_OpenShare", "MyAccountID"));
				string b = StartJobTest.RunPlayer("invite-b.txt", second, 300000);
				VipJobTest.NoErrors(b);
				Assert.Contains("[HudTips] 领取奖励成功", b);
				// after the award the tip stands in the input's place, opened again too
				string award = BagJobTest.ScreenAfter(b, "send HudRoot/AllHuds/ShowHudRoot/HudShare Invoke_Ok");
				Assert.Contains("        TipRoot\n", award);
				Assert.DoesNotContain("        InputRoot\n", award);
				string again = BagJobTest.ScreenAfter(b, "send HudRoot/AllHuds/ShowHudRoot/HudMain/MainBottomPanel Invoke_OpenShare");
				Assert.Contains("        TipRoot\n", again);
				Assert.DoesNotContain("        InputRoot\n", again);

				// the first player cleared chapter 1 and is an old player; the second's award is counted for it
				Assert.True(VipJobTest.SavedUser(VipJobTest.Prefs(first))["StageDic"]["9"] != null);
				JObject users = (JObject)JObject.Parse(File.ReadAllText(Path.Combine(server.DataDir, "state.json")))["Users"];
				Assert.True(users["10001"].Value<bool>("OldPlayer"));
				Assert.Equal(1, users["10001"].Value<int>("InviteCount"));
				Assert.True(users["10002"].Value<bool>("InviteAwarded"));
				// the invite award (gameserver.json's InviteAwards, 50 gold and 5000 silver) on the new player's 120 and 20560
				JObject user = VipJobTest.SavedUser(VipJobTest.Prefs(second));
				Assert.Equal(170, user.Value<int>("Gold"));
				Assert.Equal(25560, user.Value<int>("Silver"));
				Assert.Equal(1, VipJobTest.Prefs(second).Value<int>("InviteAwards"));
			}
		}
		finally
		{
			foreach (string dir in new[] { first, second })
				if (Directory.Exists(dir))
					Directory.Delete(dir, true);
		}
	}
}
