using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using Xunit;

// The job "friends", two players in turn on one server stand-in (its WebSocket ChatHub): the first registers from the
// friends button and opens the friends' screen (jobs/friend-a.txt); the second registers, an empty search is refused,
// a search by id finds the first, who is asked (jobs/friend-b.txt); the first, back in the game, agrees and likes the
// new friend, a second like is refused, the friend's profile shows and asking him again is refused (jobs/friend-a2.txt);
// the first also writes to the friend, who is away, and blacklists him from his world chat greeting (sent in
// jobs/friend-b.txt, kept by the server), the blacklist tab lists him and he is taken off it; the second takes the TiLi
// given, taking again is refused, reads the message left for him and removes the friend from his profile, which shows
// the friend's team (jobs/friend-b2.txt); while he is in his chat with the first, both online at once, the first
// writes again and the message comes at once, and a marquee the server's operators set in gameserver.json plays on
// both and shows in the first's world chat (jobs/friend-a3.txt). The server's state holds the like given and taken, the friendship, blacklist
// and messages gone.
public class FriendJobTest
{
	// the text of the screen printed after the given command line
	internal static string ScreenAfter(string output, string command)
	{
		string rest = output.Substring(output.IndexOf(command));
		rest = rest.Substring(rest.IndexOf("> screen"));
		int end = rest.IndexOf("\n> ", 1);
		return end < 0 ? rest : rest.Substring(0, end);
	}

	// the TiLi shown in the town's top panel
	static int TiLi(string screen)
	{
		string rest = screen.Substring(screen.IndexOf("TiLiZhiLbl \"") + 12);
		return int.Parse(rest.Substring(0, rest.IndexOf('/')));
	}

	[Fact]
	public void SearchAskAgreeLikeTiLiAndRemove()
	{
		string first = Path.Combine(Path.GetTempPath(), "friend-job-" + Guid.NewGuid().ToString("N"));
		string second = Path.Combine(Path.GetTempPath(), "friend-job-2-" + Guid.NewGuid().ToString("N"));
		try
		{
			string dir = AppContext.BaseDirectory;
			string[] startJob = File.ReadAllLines(Path.Combine(dir, "jobs", "start.txt"));
			int town = Array.IndexOf(startJob, "# a town button: the bag");
			foreach (string job in new[] { "friend-a.txt", "friend-b.txt" })
				Assert.Equal(startJob.Take(town), File.ReadAllLines(Path.Combine(dir, "jobs", job)).Skip(2).Take(town));

			string a, b, a2, a3, b2;
			JObject server;
			string rules = Path.Combine(dir, "gameserver.json"), unchanged = File.ReadAllText(rules);
			const string marquee = "今晚戌时，华山论剑";
			using (GameServerRun run = new GameServerRun())
			{
				a = StartJobTest.RunPlayer("friend-a.txt", first, 300000);
				b = StartJobTest.RunPlayer("friend-b.txt", second, 300000);
				a2 = StartJobTest.RunPlayer("friend-a2.txt", first, 300000);
				// both online at once; the operators set the marquee while the first waits in his world chat
				try
				{
					Task<string> both = Task.Run(() => StartJobTest.RunPlayer("friend-a3.txt", first, 300000, line =>
					{
						if (line == "> live 5")
							File.WriteAllText(rules, unchanged.Replace("\"Marquee\": { \"content\": \"\"", "\"Marquee\": { \"content\": \"" + marquee + "\""));
					}));
					b2 = StartJobTest.RunPlayer("friend-b2.txt", second, 300000);
					a3 = both.Result;
				}
				finally
				{
					File.WriteAllText(rules, unchanged);
				}
				server = JObject.Parse(File.ReadAllText(Path.Combine(run.DataDir, "state.json")));
			}
			VipJobTest.NoErrors(a);
			VipJobTest.NoErrors(b);
			VipJobTest.NoErrors(a2);
			VipJobTest.NoErrors(a3);
			VipJobTest.NoErrors(b2);
			JObject users = (JObject)server["Users"];
			JObject one = (JObject)users["10001"], two = (JObject)users["10002"];

			// the first player's screen: no friends yet
			Assert.Contains("FriendOnlineLbl \"好友：0/0\"", ScreenAfter(a, "MainBottomPanel Invoke_Friend\n> wait 3\n> screen"));
			// the second: the recommendations, an empty search refused, the first player found and asked
			Assert.Contains("Tips \"推荐好友\"", ScreenAfter(b, "_tabBtns1 OnClick"));
			Assert.Contains("[HudTips] 请输入玩家ID！", b);
			string found = ScreenAfter(b, "InputString 10001");
			Assert.Contains("Tips \"搜索好友\"", found);
			Assert.Contains("NameLbl \"" + one.Value<string>("Name") + "\"", found);
			Assert.Contains("[HudTips] 申请成功", b);
			// the second's greeting in the world chat
			Assert.Contains("ContentLbl \"幸会幸会\"", ScreenAfter(b, "ChatContent 幸会幸会"));
			// the first again: the request, agreed to; the new friend liked once, a second like refused
			Assert.Contains("NameLbl \"" + two.Value<string>("Name") + "\"", ScreenAfter(a2, "_tabBtns2 OnClick"));
			string liked = ScreenAfter(a2, "Invoke_AutoLike");
			Assert.Contains("NameLbl \"" + two.Value<string>("Name") + "\"", liked);
			Assert.Contains("FriendOnlineLbl \"好友：0/1\"", liked);
			Assert.Contains("[HudTips] 点赞成功", a2);
			Assert.Contains("[HudTips] 当前所有好友已经赠送", a2);
			// the friend's profile from the server: his name and id, a friend, liked today, one like received
			string profile = ScreenAfter(a2, "Invoke_FriendInfo");
			Assert.Contains("UserNameLbl \"" + two.Value<string>("Name") + "\"", profile);
			Assert.Contains("IdLbl \"ID:10002\"", profile);
			Assert.Contains("FriendBtn \"删除好友\"", profile);
			Assert.Contains("LikeLbl \"已点赞\"", profile);
			Assert.Contains("UserLikeCountLbl \"1\"", profile);
			// asking a friend again is refused
			Assert.Contains("[HudTips] 已经是好友", a2.Substring(a2.IndexOf("InputString 10002")));

			// a message to the friend, who is away; his greeting kept by the server blacklists him; the blacklist lists him
			string chat = ScreenAfter(a2, "ChatContent 改日再叙");
			Assert.Contains("ChatNameLbl \"与" + two.Value<string>("Name") + "交谈中\"", chat);
			Assert.Contains("ContentLbl \"改日再叙\"", chat);
			string world = ScreenAfter(a2, "MainBottomPanel Invoke_Chat");
			Assert.Contains("NameLbl \"" + two.Value<string>("Name") + "\"", world);
			Assert.Contains("ContentLbl \"幸会幸会\"", world);
			Assert.Contains("[HudTips] 拉黑成功", a2);
			string black = ScreenAfter(a2, "_tabBtns3 OnClick");
			Assert.Contains("NameLbl \"" + two.Value<string>("Name") + "\"", black.Substring(black.IndexOf("_FriendBlackPanel")));
			string unblocked = ScreenAfter(a2, "Invoke_CancelBlack");
			Assert.Contains("NoTips", unblocked);
			Assert.DoesNotContain("FriendInfoItem(Clone)", unblocked);

			// the second again: the first player's TiLi taken (2 more), taking again refused; the friend removed
			string given = ScreenAfter(b2, "_MyFriendPanel Invoke_GetTiLi");
			Assert.Contains("NameLbl \"" + one.Value<string>("Name") + "\"", given.Substring(given.IndexOf("_GetTiLiPanel")));
			Assert.Contains("CanGetLbl \"今日可接收赠送40/40\"", given);
			string taken = ScreenAfter(b2, "[HudTips] 没有体力可领取！");
			Assert.Contains("CanGetLbl \"今日可接收赠送39/40\"", taken);
			Assert.Equal(TiLi(given) + 2, TiLi(taken));
			Assert.Contains("[HudTips] 没有体力可领取！", b2);
			// the message left while he was away; the next one, while both are online, comes at once; the marquee plays
			string left = ScreenAfter(b2, "MyFriendItem(Clone) Invoke_click");
			Assert.Contains("NameLbl \"" + one.Value<string>("Name") + "\"", left.Substring(left.IndexOf("FriendChatItem(Clone)")));
			Assert.Contains("ContentLbl \"改日再叙\"", left);
			Assert.DoesNotContain("ContentLbl \"久仰大名\"", left);
			Assert.Contains("ContentLbl \"久仰大名\"", ScreenAfter(a3, "SendChat"));
			string live = ScreenAfter(b2, "> live 15");
			Assert.Contains("ContentLbl \"久仰大名\"", live.Substring(live.IndexOf("FriendChatItem(Clone)")));
			Assert.Equal(marquee, BagJobTest.Label(live.Substring(live.IndexOf("HudBroadcastTips")), "m_ContentLbl"));
			// the marquee on the first player too, and among the notices of his world chat
			string world2 = ScreenAfter(a3, "> live 5");
			Assert.Equal(marquee, BagJobTest.Label(world2.Substring(world2.IndexOf("HudBroadcastTips")), "m_ContentLbl"));
			Assert.Matches("TypeLbl \"公告\"\n *ContentLbl \"" + marquee + "\"", world2);
			// the friend's profile with the team his logins uploaded; the friend removed
			string removed = ScreenAfter(b2, "HudDialog Invoke_Ok");
			Assert.Contains("NameLbl \"萧寒\"", removed.Substring(removed.IndexOf("HudFriendInfo")));
			Assert.Contains("FriendBtn \"添加好友\"", removed);
			Assert.Contains("[HudTips] 删除成功", b2);
			Assert.Contains("FriendOnlineLbl \"好友：0/0\"", b2.Substring(b2.LastIndexOf("> screen")));

			Assert.Empty(one["Friends"]);
			Assert.Empty(two["Friends"]);
			Assert.Empty(one["Applies"]);
			Assert.Empty(two["PendingLikes"]);
			Assert.Empty(one["Black"]);
			Assert.Empty(two["Offline"]);
			Assert.Equal(1, two.Value<int>("LikesReceived"));
			Assert.Equal(1, two.Value<int>("LikesTakenToday"));
		}
		finally
		{
			foreach (string d in new[] { first, second })
				if (Directory.Exists(d))
					Directory.Delete(d, true);
		}
	}
}
