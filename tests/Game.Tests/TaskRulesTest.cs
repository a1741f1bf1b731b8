using System;
using Xunit;

// The rules of a daily task, in-process: what the player did counts toward the task of its statistics type, the
// task can be taken once the count reaches its target, and the finish flag is kept under the task's key; the town's
// task point shows while a finished task waits; a new day clears the taken tasks, boxes, activity and the tasks' progress.
public class TaskRulesTest : InProcessTest
{
	[Fact]
	public void AnUpgradeFinishesTheUpgradesTaskWhichIsFlaggedOnceTaken()
	{
		UserInfo saved = LevelRulesTest.Login();
		DailyTaskData upgrade = DataManager.GetDailyTaskDataById((int)UserStatisticsType.EquipUpgrade, TaskAchieveType.Normal, 0);
		DailyTaskData draw = DataManager.GetDailyTaskDataById((int)UserStatisticsType.XiaKeZhaoMu, TaskAchieveType.Normal, 0);
		Assert.Equal(TaskItemStateType.NeedToDo, TaskManager.Instance.GetDailyTaskItemStateType(upgrade));

		// an upgrade counts for the upgrade's task only
		ProxyUser.Instance.UserStatistics.AddStatistics(UserStatisticsType.EquipUpgrade, 1);
		Assert.Equal(1, ProxyUser.Instance.UserStatistics.GetStatistics(upgrade));
		Assert.Equal(0, ProxyUser.Instance.UserStatistics.GetStatistics(draw));
		Assert.Equal(TaskItemStateType.CanGet, TaskManager.Instance.GetDailyTaskItemStateType(upgrade));
		Assert.Equal(TaskItemStateType.NeedToDo, TaskManager.Instance.GetDailyTaskItemStateType(draw));

		// taken: the flag under the task's key in the save and the client's copy; the task is done
		ProxyUser.Instance.ReqFinishTaskFlag(upgrade);
		string key = Common.GetDailyTaskKey(upgrade);
		Assert.Contains(key, saved.HasFinishDailyTasks);
		Assert.Contains(key, ProxyUser.Instance.RecLogin.UserInfo.HasFinishDailyTasks);
		Assert.Equal(TaskItemStateType.HasGet, TaskManager.Instance.GetDailyTaskItemStateType(upgrade));
		Assert.Equal(TaskItemStateType.NeedToDo, TaskManager.Instance.GetDailyTaskItemStateType(draw));
	}

	[Fact]
	public void TheTownsTaskPointShowsWhileAFinishedTaskWaits()
	{
		LevelRulesTest.Login();
		DailyTaskData upgrade = DataManager.GetDailyTaskDataById((int)UserStatisticsType.EquipUpgrade, TaskAchieveType.Normal, 0);
		Assert.False(RedPointManager.Instance.Pass(RedPointType.主界面_任务, 0), "a point with no task finished");
		ProxyUser.Instance.UserStatistics.AddStatistics(UserStatisticsType.EquipUpgrade, 1);
		Assert.True(RedPointManager.Instance.Pass(RedPointType.主界面_任务, 0), "no point for the finished task");
		ProxyUser.Instance.ReqFinishTaskFlag(upgrade);
		Assert.False(RedPointManager.Instance.Pass(RedPointType.主界面_任务, 0), "the point stays after the task is taken");
	}

	[Fact]
	public void ANewDayClearsTheDailyTasksFlagsAndActivity()
	{
		UserInfo saved = LevelRulesTest.Login();
		DailyTaskData upgrade = DataManager.GetDailyTaskDataById((int)UserStatisticsType.EquipUpgrade, TaskAchieveType.Normal, 0);
		ProxyUser.Instance.UserStatistics.AddStatistics(UserStatisticsType.EquipUpgrade, 1);
		ProxyUser.Instance.ReqFinishTaskFlag(upgrade);
		saved.ActiveValue = 20;
		saved.HasFinishBoxRewardIds.Add(1);

		// the server time synced on the next day (the day's tasks last refreshed yesterday): the save refreshed, logged in again
		saved.NetWorkPlayerTags[PlayerPrefsEnum.DTaskT.ToString()] = DateTime.Now.AddDays(-1).ToString("yyyy-MM-dd HH:mm:ss");
		bool synced = ServerTime.Instance.syncTimeFlag;
		ServerTime.Instance.syncTimeFlag = true;
		try
		{
			WebServerMonitor.Instance.HandleServerTime();
		}
		finally
		{
			ServerTime.Instance.syncTimeFlag = synced;
		}
		Assert.DoesNotContain(Common.GetDailyTaskKey(upgrade), saved.HasFinishDailyTasks);
		Assert.Empty(saved.HasFinishBoxRewardIds);
		Assert.Equal(0, saved.ActiveValue);
		// the day's progress: gone from the save, and the task counts from 0 again
		Assert.DoesNotContain(PlayerPrefsEnum.DVal + "_" + Common.GetDailyTaskProgressKey(upgrade), saved.NetWorkPlayerTags.Keys);
		Assert.Equal(0, ProxyUser.Instance.UserStatistics.GetStatistics(upgrade));
	}
}
