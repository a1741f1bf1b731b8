using System;
using Xunit;

// The rules of the daily sign-in flags, in-process: a day's gift is taken once (WebServerMonitor.OnGetWeekDailyReward
// refuses a second claim that day), its row's VIP level doubles it; the no-loop gifts begin with the first day's and
// are taken once a day too. (The next server day's gifts: SignInJobTest.)
public class SignInRulesTest : InProcessTest
{
	// a claim as HudDailyAward / HudNoLoopDailyAward sends it; returns the reply's result
	static int Claim(ReqWebBase req)
	{
		int result = int.MinValue;
		req.ReqSuccessCallback = () => result = 0;
		req.ReqFailedCallback = r => result = r;
		req.HttpRequest();
		return result;
	}

	[Fact]
	public void TheDaysGiftIsTakenOnceAndDoubledFromItsVipLevel()
	{
		UserInfo saved = LevelRulesTest.Login();
		int silver = saved.Silver;
		saved.VipExp = 300;
		Assert.Equal(2, saved.VipLv);
		Assert.Equal(0, Claim(new ReqGetWeekDailyReward()));
		Assert.Equal(new[] { 1, silver + 20000 }, new[] { saved.WeekLoginRewardFlag, saved.Silver });
		Assert.True(saved.WeekLoginHasReward);
		// the same day again: refused, nothing given
		Assert.Equal(-10001, Claim(new ReqGetWeekDailyReward()));
		Assert.Equal(new[] { 1, silver + 20000 }, new[] { saved.WeekLoginRewardFlag, saved.Silver });
	}

	[Fact]
	public void TheNoLoopGiftsBeginWithTheFirstDaysOnce()
	{
		UserInfo saved = LevelRulesTest.Login();
		int silver = saved.Silver;
		Assert.Equal(0, Claim(new ReqGetWeekNoLoopDailyReward()));
		Assert.Equal(new[] { 1, silver + 10000 }, new[] { saved.WeekNoLoopLoginRewardFlag, saved.Silver });
		Assert.Equal(-10001, Claim(new ReqGetWeekNoLoopDailyReward()));
		Assert.Equal(new[] { 1, silver + 10000 }, new[] { saved.WeekNoLoopLoginRewardFlag, saved.Silver });
		// the weekly sign-in is a flag of its own
		Assert.Equal(0, saved.WeekLoginRewardFlag);
	}
}
