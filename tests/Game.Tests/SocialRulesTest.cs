using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The rules of the friends, rank and money tree jobs, in-process: a friend request waits in the requests until it is
// agreed to, a blacklisting takes the player from the world chat, a friend message over the offline limit is not kept
// and those kept while away come back unread in their own time, the server's marquee on the login screen is dropped, a
// praise is allowed once a day, a shake's silver is the tree level's base output times the shake's rate, the tree's
// level box taken levels the tree once.
public class SocialRulesTest : InProcessTest
{
	[Fact]
	public void AFriendRequestWaitsUntilAgreedTo()
	{
		ProxyFriend friends = Singleton<ProxyFriend>.Instance;
		friends.RecFriendList = new RecFriendList();
		friends.RecFriendApplyList = new RecFriendApplyList();
		FriendInfo asker = new FriendInfo { UserId = 7, UserName = "甲" };

		// a request comes in: the asker waits among the requests, not yet a friend
		friends.OnRecFriendAddNotify(new RecFriendAddNotify { FriendInfo = asker });
		Assert.Equal(new[] { 7 }, friends.RecFriendApplyList.FriendList.Select(f => f.UserId));
		Assert.Empty(friends.RecFriendList.FriendList);

		// the server takes the agreement: the asker leaves the requests and becomes a friend, not yet liked
		friends.OnRecAgreeFriend(new RecAgreeFriend { Result = 1, UserId = 7, IsLike = false });
		Assert.Empty(friends.RecFriendApplyList.FriendList);
		MyFriendInfo friend = Assert.Single(friends.RecFriendList.FriendList);
		Assert.Same(asker, friend.FriendInfo);
		Assert.False(friend.IsLike);
	}

	[Fact]
	public void ABlacklistingTakesThePlayerFromTheWorldChat()
	{
		ProxyFriend friends = Singleton<ProxyFriend>.Instance;
		friends.RecFriendBlackList = new RecFriendBlackList { FriendList = new List<FriendInfo>() };
		friends.WorldChatMsgList.Clear();
		FriendInfo sender = new FriendInfo { UserId = 7, UserName = "甲" };
		friends.WorldChatMsgList.Add(new WorldChatStruct(new RecWorldChatNotify(sender, "幸会"), DateTime.Now, false, ChatItemType.WorldFriendChatMsg));

		// refused by the server: nobody is blacklisted
		friends.OnRecPullFriendBlack(new RecPullFriendBlack { Result = 0, UserId = 7 });
		Assert.Empty(friends.RecFriendBlackList.FriendList);
		// accepted: the player his world message names; taken off again
		friends.OnRecPullFriendBlack(new RecPullFriendBlack { Result = 1, UserId = 7 });
		Assert.Same(sender, Assert.Single(friends.RecFriendBlackList.FriendList));
		Assert.Contains("[HudTips] 拉黑成功", _log.ToString());
		friends.OnRecPushFriendBlack(new RecPushFriendBlack { Result = 1, UserId = 7 });
		Assert.Empty(friends.RecFriendBlackList.FriendList);
	}

	[Fact]
	public void AFriendMessageOverTheOfflineLimitIsNotKept()
	{
		ProxyFriend friends = Singleton<ProxyFriend>.Instance;
		friends.FriendChatDic.Clear();
		friends.ReqFriendChat(7, 9001, "改日再叙");
		friends.ReqFriendChat(7, 9002, "再会");

		// the first is kept as sent and read; the second is over the friend's offline limit
		friends.OnRecFriendChat(new RecFriendChat { Result = 1, UserId = 7, UniId = 9001, Content = "改日再叙" });
		friends.OnRecFriendChat(new RecFriendChat { Result = 5, UserId = 7, UniId = 9002, Content = "再会" });
		FriendChatStruct sent = Assert.Single(friends.FriendChatDic[7]);
		Assert.True(sent.IsSelf && sent.IsRead);
		Assert.Contains("[HudTips] 离线消息已达到最大发送次数", _log.ToString());

		// the messages kept while away follow, unread, each in its own time
		RecFriendChatOffLineNotify away = new RecFriendChatOffLineNotify();
		away.Msg[7] = new List<RecFriendChatStruct> { new RecFriendChatStruct { Content = "幸会", Time = "2026-01-02 03:04:05" } };
		friends.OnRecFriendChatOffLineNotify(away);
		FriendChatStruct kept = friends.FriendChatDic[7][1];
		Assert.Equal("幸会", kept.Content);
		Assert.Equal(new DateTime(2026, 1, 2, 3, 4, 5), kept.StartTime);
		Assert.False(kept.IsSelf || kept.IsRead);
	}

	[Fact]
	public void TheServersMarqueeOnTheLoginScreenIsDropped()
	{
		// the first scene, the login screen: the marquee neither plays nor joins the chat's notices
		Assert.Equal(0, UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex);
		int notices = 0;
		Broadcast.Callback<SystemChatStruct, bool> count = (c, top) => notices++;
		Broadcast.BroadcastMsg.Instance.AddListener<SystemChatStruct, bool>(MSG_HUD.REQ_SEND_SYSTEM_GONGGAO.ToString(), count);
		try
		{
			ProxyUser.Instance.Init();
			new RecWorldBroadCastTips { opc = WEBSOCKET_MSG_TYPE.RecWorldBroadCast, m_BroadCastTips = new BroadcastTip("华山论剑", BroadcastTipPriority.System) }.Broadcast();
		}
		finally
		{
			Broadcast.BroadcastMsg.Instance.ReleaseListener<SystemChatStruct, bool>(MSG_HUD.REQ_SEND_SYSTEM_GONGGAO.ToString(), count);
		}
		Assert.Equal(0, notices);
		Assert.Contains("[Error] 在登录界面，不进行广播", _log.ToString());
	}

	[Fact]
	public void APraiseIsAllowedOnceADay()
	{
		LevelRulesTest.Login();
		ProxyUser.Instance.RecCombatPowerRankList = new RecCombatPowerRankList
		{
			ranklist = { new CombatPowerRankInfo { uid = 7, name = "甲", cp = 9000 }, new CombatPowerRankInfo { uid = 8, name = "乙", cp = 8000 } },
			urank = 3,
		};
		PaiHangBangRank rank = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("Hud/PaiHangBangRank")).GetComponent<PaiHangBangRank>();
		rank.UpdateUI();
		Assert.Empty(rank.DianZanLst);
		Assert.True(rank.ZanCollection[7] && rank.ZanCollection[8]);

		// player 7 praised today (as the praise's answer saves it): today's one praise is spent, 7 can't be praised again
		PlayerPrefsUtil.SetString(PlayerPrefsEnum.DianZanList.ToString(), "7");
		PlayerPrefsUtil.SetString(PlayerPrefsEnum.LastDianZanTime.ToString(), ServerTime.Instance.GetTime(true).ToString("yyyy-MM-dd HH:mm:ss"));
		rank.InitZanCondition();
		Assert.Equal(new[] { 7 }, rank.DianZanLst);
		Assert.True(rank.DianZanLst.Count >= Common.DianZanCiShu, "a second praise is allowed the same day");
		Assert.False(rank.ZanCollection[7]);

		// the next day the praise is allowed again
		PlayerPrefsUtil.SetString(PlayerPrefsEnum.LastDianZanTime.ToString(), ServerTime.Instance.GetTime(true).AddDays(-1).ToString("yyyy-MM-dd HH:mm:ss"));
		rank.InitZanCondition();
		Assert.Empty(rank.DianZanLst);
		Assert.True(rank.ZanCollection[7]);
		UnityEngine.Object.DestroyImmediate(rank.gameObject);
	}

	[Fact]
	public void AShakesSilverIsTheTreeLevelsOutputTimesItsRate()
	{
		// the base output grows with the tree's level, as the table says
		Assert.Equal(1000, DataManager.GetShakeBaseOutPut(1, 1));
		Assert.Equal(2000, DataManager.GetShakeBaseOutPut(1, 2));
		// the server's rate 0.2: 20 of each 100 shakes burst with a rate of its map, the others give the base once
		ShakeRule rule = new ShakeRule();
		Dictionary<int, float> map = new Dictionary<int, float> { { 60, 2f }, { 30, 3f }, { 10, 5f } };
		rule.SetRate(0.2f, map);
		List<float> rates = Enumerable.Range(0, 100).Select(i => rule.GetRate()).ToList();
		Assert.Equal(80, rates.Count(r => r == 1f));
		Assert.All(rates.Where(r => r != 1f), r => Assert.Contains(r, map.Values));
	}

	[Fact]
	public void TheLevelBoxTakenLevelsTheTreeOnce()
	{
		// 120 shakes on a level 1 tree: its level box (100 exp) is reached
		UserInfo user = Login(info => info["ShakeTreeInfo"] = new Newtonsoft.Json.Linq.JObject
		{
			["Level"] = 1, ["Exp"] = 120, ["FreeCount"] = 3, ["ShakeCount"] = 120, ["ZhaoCaiTieCount"] = 0,
			["TimeRewardsId"] = new Newtonsoft.Json.Linq.JArray(), ["LevelRewardsId"] = new Newtonsoft.Json.Linq.JArray(),
		});
		int taken = 0;
		ProxyShakeTree.instance.ReqFinishShakeLevelBoxFlag(1, () => taken++);
		// the tree is level 2, the level's exp spent, in the save and on the client; the same box again changes nothing
		ProxyShakeTree.instance.ReqFinishShakeLevelBoxFlag(1, () => taken++);
		Assert.Equal(2, taken);
		foreach (ShakeTreeSaveInfo tree in new[] { user.ShakeTreeInfo, ProxyUser.Instance.RecLogin.UserInfo.ShakeTreeInfo })
		{
			Assert.Equal(2, (int)tree.Level);
			Assert.Equal(20, (int)tree.Exp);
			Assert.Equal(new[] { 1 }, tree.LevelRewardsId);
		}
	}
}
