/*
 * Reads and writes per-player counters stored through PlayerPrefsUtil, each under its category
 * prefix joined by '_' to a type name or task progress key. The seven-day, new-year and head-frame
 * Add methods share one rule. With isAdd, addCount is added; otherwise addCount replaces the
 * value, and isMax keeps the old value when it is larger. Head-frame updates also grant any frame
 * item that has just become unlocked. Daily-task statistics resolve a DailyTaskData, either passed
 * in or looked up by type, and read some task kinds from live user data. They broadcast a HUD
 * message after each change or clear.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Broadcast;

public class UserStatistics
{
    public void Init()
    {
    }

    public void AddListener()
    {

    }

    public void ReleaseListener()
    {
    }

    // 获取7天统计
    public int GetSevenDayStatistics(SevenDaysActivty sevenDaysActivty)
    {
        SevenDayCeleType type = (SevenDayCeleType)sevenDaysActivty.EventType;
        // The activity's EventType is cast to SevenDayCeleType, so its number must match that enum
        // for the right key to be read.
        return PlayerPrefsUtil.GetInt(PlayerPrefsEnum.SevenDayCele + "_" + type.ToString());
    }

    // 获取7天统计
    public int GetSevenDayStatistics(SevenDayCeleType type)
    {
        return PlayerPrefsUtil.GetInt(PlayerPrefsEnum.SevenDayCele + "_" + type.ToString());
    }

    public void AddSevenDayStatistics(SevenDayCeleType type, int addCount = 0, bool isAdd = false, bool isMax = false)
    {
        // Example with a stored 5 and addCount 3: isAdd gives 8, a plain set gives 3, and a set
        // with isMax keeps 5.
        int valueOld = GetSevenDayStatistics(type);
        int valueNew = valueOld;

        if (isAdd)
            valueNew += addCount;
        else
        {
            valueNew = addCount;

            if (isMax&&valueNew < valueOld)
                valueNew = valueOld;
        }

        PlayerPrefsUtil.SetInt(PlayerPrefsEnum.SevenDayCele + "_" + type.ToString(), valueNew);
    }

    // 清空7天统计
    public void ClearSevenDayStatistics()
    {
        // Every enum value is written back as 0 rather than deleted.
        foreach (SevenDayCeleType celeType in Enum.GetValues(typeof(SevenDayCeleType)))
        {
            PlayerPrefsUtil.SetInt(PlayerPrefsEnum.SevenDayCele + "_" + celeType.ToString(), 0);
        }
    }

    // 获取7天统计
    public int GetSevenDayStatistics(NewYearSevenDayMissons sevenDaysActivty)
    {
        // Same cast rule as the seven-day overload, against NewYearCeleType.
        NewYearCeleType type = (NewYearCeleType)sevenDaysActivty.EventType;
        return PlayerPrefsUtil.GetInt(PlayerPrefsEnum.NewYearSevenDayCele + "_" + type.ToString());
    }

    // 获取7天统计
    public int GetSevenDayStatistics(NewYearCeleType type)
    {
        return PlayerPrefsUtil.GetInt(PlayerPrefsEnum.NewYearSevenDayCele + "_" + type.ToString());
    }

    public void AddSevenDayStatistics(NewYearCeleType type, int addCount = 0, bool isAdd = false, bool isMax = false)
    {
        int valueOld = GetSevenDayStatistics(type);
        int valueNew = valueOld;

        if (isAdd)
            valueNew += addCount;
        else
        {
            valueNew = addCount;

            if (isMax && valueNew < valueOld)
                valueNew = valueOld;
        }

        PlayerPrefsUtil.SetInt(PlayerPrefsEnum.NewYearSevenDayCele + "_" + type.ToString(), valueNew);
    }

    // 清空7天统计
    public void ClearNewYearSevenDayStatistics()
    {
        foreach (NewYearCeleType celeType in Enum.GetValues(typeof(NewYearCeleType)))
        {
            PlayerPrefsUtil.SetInt(PlayerPrefsEnum.NewYearSevenDayCele + "_" + celeType.ToString(), 0);
        }
    }

    //获取头像锁定框类型状态
    public int GetHeadFrameStatistics(HeadFrameType type)
    {
        return PlayerPrefsUtil.GetInt(PlayerPrefsEnum.HeadFrame + "_" + type.ToString(), 0,false, WebServerMonitor.Instance.LoginData);
    }

    //设置头像锁定框类型状态
    public void AddHeadFrameStatistics(HeadFrameType type,int addCount = 0, bool isAdd = false, bool isMax = false)
    {
        int valueOld = GetHeadFrameStatistics(type);
        int valueNew = valueOld;

        if (isAdd)
            valueNew += addCount;
        else
        {
            valueNew = addCount;

            if (isMax && valueNew < valueOld)
                valueNew = valueOld;
        }

        PlayerPrefsUtil.SetInt(PlayerPrefsEnum.HeadFrame + "_" + type.ToString(), valueNew, false);

        // Scans every IdentityFrame row unlocked by this type. It grants the row's item once
        // ProxyFriend reports the frame unlocked, skipping items already in the login data's
        // LimitedBag.
        for (int i = 0; i < DataManager.IdentityFrame.Count; i++)
        {
            if (DataManager.IdentityFrame[i].UnlockType == (int)type)
            {
                if (Singleton<ProxyFriend>.Instance.CheckHeadFrameStatus(DataManager.IdentityFrame[i].ID) && !WebServerMonitor.Instance.LoginData.UserInfo.LimitedBag.ContainsKey(DataManager.IdentityFrame[i].ItemId))
                {
                    // The unlock tip is shown only when the loaded scene is named Level; the item
                    // is granted in any scene.
                    if (Application.loadedLevelName == "Level")
                        HudTitleTips.Instance.PlayTitleTip(DataManager.IdentityFrame[i].ItemId, "称号已解锁");

                    Dictionary<int, System.Collections.Generic.List<LimitedGoods>> itemToAdd = new Dictionary<int, System.Collections.Generic.List<LimitedGoods>>();
                    System.Collections.Generic.List<LimitedGoods> aList = new System.Collections.Generic.List<LimitedGoods>();
                    // A single LimitedGoods entry is sent under the frame's ItemId.
                    aList.Add(new LimitedGoods(-1, string.Empty, string.Empty, 1));
                    itemToAdd.Add(DataManager.IdentityFrame[i].ItemId, aList);
                    Dictionary<int, int> logItemList = new Dictionary<int, int>();
                    ProxyUser.Instance.ReqAddItems(ref logItemList, null, itemToAdd);

                    // The follow-up request runs only when the user's RecLogin exists.
                    if (ProxyUser.Instance.RecLogin != null)
                        ProxyUser.Instance.ReqAttackDefenceHealth();
                }
            }
        }
    }




    public int GetStatistics(DailyTaskData dailyTaskData)
    {
        int value = 0;
        // A null task reads as 0.
        if (dailyTaskData != null)
        {
            switch (dailyTaskData.TaskAchieveType)
            {
                #region 活动任务
                case TaskAchieveType.ContinueChargeFinal:
                    {
                        value = HuoDongContinueChargeManager.Instance.GetStatistics_ContinueFinal(dailyTaskData);
                    }
                    break;
                #endregion
                #region 特殊玩法
                case TaskAchieveType.ZhaoMu:
                    {
                        value = ProxyUser.Instance.RecLogin.UserInfo.LotteryPoolSaveInfos.LotterySpecialCount;
                    }
                    break;
                case TaskAchieveType.BigLiBao:
                    // BigLiBao progress is the buy count of the gift entry keyed by the task's
                    // Level, or 0 when no such entry exists.
                    if (ProxyUser.Instance.RecLogin.UserInfo.BigLiBaoInfo.BigLiBaoItemdic.ContainsKey(dailyTaskData.Level))
                    {
                        value = ProxyUser.Instance.RecLogin.UserInfo.BigLiBaoInfo.BigLiBaoItemdic[dailyTaskData.Level].BuyCount;
                    }
                    else
                    {
                        value = 0;
                    }
                    break;
                #endregion
                default:
                    {
                        // All other task kinds read the stored value under DVal plus the task's
                        // progress key.
                        value = PlayerPrefsUtil.GetInt(PlayerPrefsEnum.DVal + "_" + Common.GetDailyTaskProgressKey(dailyTaskData));
                    }
                    break;
            }
        }

        return value;
    }

    /// <summary>
    /// 添加统计
    /// specificDailyTaskData 指定统计任务
    /// additionalKey 发送者以及类型标识符
    /// </summary>
    public void AddStatistics(UserStatisticsType type, int addCount = 0, int param2 = 0, TaskAchieveType taskAchieveType = TaskAchieveType.Normal, bool setFixValue = false, DailyTaskData specificDailyTaskData = null, string additionalKey = "")
    {
        DailyTaskData dailyTaskData = null;
        // An explicit task wins. Otherwise the task is looked up from the statistic type, achieve
        // type, param2 and additionalKey.
        if (specificDailyTaskData != null)
        {
            dailyTaskData = specificDailyTaskData;
        }
        else
        {
            dailyTaskData = DataManager.GetDailyTaskDataById((int)type, taskAchieveType, param2, -1, additionalKey);
        }

        int valueOld = GetStatistics(dailyTaskData);
        int valueNew = valueOld;

        // setFixValue replaces the value; otherwise addCount is added, e.g. an old 4 plus 2 stores
        // 6.
        if (setFixValue)
            valueNew = addCount;
        else
            valueNew += addCount;

        // An unchanged value stops here with no write and no broadcast. The default addCount of 0
        // in add mode always ends here.
        if (valueOld == valueNew)
            return;

        // Without a resolved task nothing is stored, even though a new value was computed.
        if (dailyTaskData != null)
        {
            PlayerPrefsUtil.SetInt(PlayerPrefsEnum.DVal + "_" + Common.GetDailyTaskProgressKey(dailyTaskData), valueNew);
            BroadcastMsg.Instance.Broadcast(MSG_HUD.ADD_STATISTICS.ToString(), type);
        }
    }

	/// <summary>
	/// 清除统计
	/// </summary>
	public void ClearStatistics(UserStatisticsType type, int addCount = 0, int param2 = 0, TaskAchieveType taskAchieveType = TaskAchieveType.Normal, DailyTaskData specificDailyTaskData = null, string additionalKey = "")
	{
		DailyTaskData dailyTaskData = null;
        if (specificDailyTaskData != null)
        {
            dailyTaskData = specificDailyTaskData;
        }
        else
        {
            dailyTaskData = DataManager.GetDailyTaskDataById((int)type, taskAchieveType, param2, -1, additionalKey);
        }

		// Nothing is cleared or broadcast when no task resolves.
		if (dailyTaskData != null)
		{
            string key = Common.GetDailyTaskProgressKey(dailyTaskData);
            // Both branches delete the stored progress. Non-Normal tasks also drop the key from
            // the daily-task records of both the login data and the user's RecLogin.
            if (dailyTaskData.TaskAchieveType == TaskAchieveType.Normal)
            {
                PlayerPrefsUtil.DeleteKey(PlayerPrefsEnum.DVal + "_" + key);
            }
            else
            {
                PlayerPrefsUtil.DeleteKey(PlayerPrefsEnum.DVal + "_" + key);
                WebServerMonitor.Instance.DeleteHasDailyTasks(WebServerMonitor.Instance.LoginData, key);
                WebServerMonitor.Instance.DeleteHasDailyTasks(ProxyUser.Instance.RecLogin, key);
            }
            BroadcastMsg.Instance.Broadcast(MSG_HUD.CLEAR_STATISTICS.ToString(), type);
		}
	}
}
