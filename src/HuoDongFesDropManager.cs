/*
 * Runs the festival drop activity. For a given level type, it builds the reward text to show,
 * picking each drop item's reward tier from how many times that item has already dropped. It also
 * keeps the player's per-item drop counts and rank points in two login records, WebServerMonitor's
 * LoginData and ProxyUser's RecLogin. Each change is written to both, and a save is flagged. A
 * request method stores the total it sends, and the broadcast handler registered by AddListener
 * copies that total into both records. Another request stores the rank list the server returns for
 * FesDropRankInfo.
 */
using PG;
using UnityEngine;
using System.Collections.Generic;
using Broadcast;

/// <summary>
/// 节日掉落活动管理器
/// </summary>
public class HuoDongFesDropManager : Singleton<HuoDongFesDropManager>
{
    /// <summary>
    /// 测试用
    /// </summary>
    public LevelFesDropActivity TestCreateAct()
    {
        // Builds a sample activity with three level types that all share the same two drop
        // entries.
        LevelFesDropActivity testAct = new LevelFesDropActivity();
        testAct.ActivityInfo = new HuoDong();
        testAct.ActivityInfo.StartTime = "2018-1-1 10:00:00";
        testAct.ActivityInfo.EndTime = "2018-11-1 10:00:00";
        testAct.ActivityInfo.Id = 1;

        // Each entry has the form "itemId#tier|tier", and each tier has four ';'-separated
        // numbers. The first number is the drop-count limit for that tier.
        List<string> FesRewardsLst = new List<string>()
        {
            "1#10;1;1;1|20;2;1;1",
            "2#15;1;1;2|20;2;1;30"
        };

        FesDropItemInfo testInfo = new FesDropItemInfo()
        {
            LevelSystemType = (int)LevelSystemType.AdventureLevel,
            ShowRewards = "1|2",
            FesRewardsLst = FesRewardsLst
        };
        FesDropItemInfo testInfo2 = new FesDropItemInfo()
        {
            LevelSystemType = (int)LevelSystemType.EliteLevel,
            ShowRewards = "2|3",
            FesRewardsLst = FesRewardsLst
        };
        FesDropItemInfo testInfo3 = new FesDropItemInfo()
        {
            LevelSystemType = (int)LevelSystemType.AdventureLevel_Hard,
            ShowRewards = "3|4",
            FesRewardsLst = FesRewardsLst
        };

        testAct.FesDropInfoLst = new List<FesDropItemInfo>();
        testAct.FesDropInfoLst.Add(testInfo);
        testAct.FesDropInfoLst.Add(testInfo2);
        testAct.FesDropInfoLst.Add(testInfo3);

        return testAct;
    }


    public bool TryGetActRewards(LevelSystemType levelSt, out string showRewardsStr, out string fesRewardsStr)
    {
        showRewardsStr = string.Empty;
        fesRewardsStr = string.Empty;
        // Returns false, with both outputs left empty, when there is no activity or
        // FilterActivityWithDropTime reports true.
        LevelFesDropActivity fesActivity = ProxyUser.Instance.RecServerControl.FesDropActivity;
        if (fesActivity == null)
        {
            return false;
        }
        if (fesActivity.FilterActivityWithDropTime())
        {
            return false;
        }
        // Drop counts per item id, added to by GetFesDropItem. An item with no entry is treated as
        // 0.
        Dictionary<int, int> saveInfoDic = ProxyUser.Instance.RecLogin.UserInfo.FesDropSaveInfo;
        FesDropItemInfo itemInfo = null;
        for (int i = 0, cnt = fesActivity.FesDropInfoLst.Count; i < cnt; i++)
        {
            itemInfo = fesActivity.FesDropInfoLst[i];
            // Only the first entry matching the level type is used, and the method returns true
            // even if none of its drop entries are valid.
            if (itemInfo.LevelSystemType == (int)levelSt)
            {
                showRewardsStr = itemInfo.ShowRewards;
                List<string> dropInfoLst = itemInfo.FesRewardsLst;
                string dropInfoStr;
                int itemId;
                string[] dropStrArr = null;
                string[] disPlayItemStrArr = null;
                System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
                for (int i2 = 0, cnt2 = dropInfoLst.Count; i2 < cnt2; i2++)
                {
                    dropInfoStr = dropInfoLst[i2];
                    // An entry without exactly one '#' is logged and skipped. An entry whose id
                    // isn't an integer is skipped without a log.
                    dropStrArr = dropInfoStr.Split('#');
                    if (dropStrArr.Length != 2)
                    {
                        Debug.LogError(string.Format("掉落配置出错,配置:{0}", dropInfoStr));
                        continue;
                    }
                    if (int.TryParse(dropStrArr[0], out itemId))
                    {
                        int saveTimes = 0;
                        saveInfoDic.TryGetValue(itemId, out saveTimes);
                        disPlayItemStrArr = dropStrArr[1].Split('|');
                        // The last tier is the default when the drop count is above every limit.
                        string tempDropStr = disPlayItemStrArr[disPlayItemStrArr.Length - 1];
                        string[] tempDropStrArr = null;
                        for (int j = 0, cnt3 = disPlayItemStrArr.Length; j < cnt3; j++)
                        {
                            tempDropStrArr = disPlayItemStrArr[j].Split(';');
                            int showSaveTimes = 0;
                            if (int.TryParse(tempDropStrArr[0], out showSaveTimes))
                            {
                                // Tiers are checked in listed order, and the first one whose limit
                                // is at least the drop count wins. With "10;1;1;1|20;2;1;1", a
                                // count of 0 picks the first tier, 12 picks the second and 25
                                // falls back to the second.
                                if (saveTimes <= showSaveTimes)
                                {
                                    tempDropStr = disPlayItemStrArr[j];
                                    break;
                                }
                            }
                        }
                        // The tier's limit is replaced by the item id. For a count of 12,
                        // "20;2;1;1" becomes "1;2;1;1|", which is the four-field shape
                        // ParseFesRewards reads.
                        stringBuilder.Append(string.Format("{0}{1}|", itemId.ToString(), tempDropStr.Substring(tempDropStr.IndexOf(';'))));
                    }
                }
                if (stringBuilder.Length > 0)
                {
                    // Drops the trailing '|', so two items give, for example, "1;2;1;1|2;1;1;2".
                    stringBuilder.Remove(stringBuilder.Length - 1, 1);
                }
                fesRewardsStr = stringBuilder.ToString();
                return true;
            }
        }
        return false;
    }

    public List<Vector4> ParseFesRewards(string fesRewardsStr)
    {
        if (string.IsNullOrEmpty(fesRewardsStr))
        {
            return null;
        }
        List<Vector4> rewardsInfo = new List<Vector4>();
        // Returns null for null or empty input. Otherwise, each '|' part becomes a Vector4 of item
        // id, item count, reward count and first reward count, in that order.
        string[] fesRewardsStrArr = fesRewardsStr.Split('|');
        for (int i = 0, cnt = fesRewardsStrArr.Length; i < cnt; i++)
        {
            string[] tempStrArr = fesRewardsStrArr[i].Split(';');
            // Parts without exactly four fields are skipped. The fields themselves are read with
            // int.Parse, which throws on text that isn't an integer.
            if (tempStrArr.Length != 4)
            {
                continue;
            }
            int itemId = int.Parse(tempStrArr[0]);
            int itemCnt = int.Parse(tempStrArr[1]);
            int rewardCount = int.Parse(tempStrArr[2]);
            int firstRewardCount = int.Parse(tempStrArr[3]);
            rewardsInfo.Add(new Vector4(itemId, itemCnt, rewardCount, firstRewardCount));
        }

        return rewardsInfo;
    }

    public void GotoActivity(LevelSystemType lst)
    {
        if (HudMain.Instance != null)
        {
            // Cleared before the level screen opens.
            HudMain.Instance.NeedHideHudFirst = false;
        }
        // Both adventure types open the level map and switch it to the matching mode. Elite opens
        // its own screen asynchronously, and other types open nothing.
        switch (lst)
        {
            case LevelSystemType.AdventureLevel:
                {
                    HudLevelMap fesDropHud = (HudManager.Instance.OpenHud(HudType.HudLevelMap, false)) as HudLevelMap;
                    fesDropHud.GotoMode(LevelSystemType.AdventureLevel);
                    break;
                }
            case LevelSystemType.AdventureLevel_Hard:
                {
                    HudLevelMap fesDropHud = (HudManager.Instance.OpenHud(HudType.HudLevelMap, false)) as HudLevelMap;
                    fesDropHud.GotoMode(LevelSystemType.AdventureLevel_Hard);
                    break;
                }
            case LevelSystemType.EliteLevel:
                {
                    HudManager.Instance.OpenHudAsync(HudType.HudEliteLevel, false);
                    break;
                }
        }
        // Sets the return target so the level screens come back to the festival drop screen.
        // HudMain.Instance is null-checked here, as above.
        if (HudMain.Instance != null)
        {
            HudMain.Instance.NestCommonPanel.formerHud = HudType.HudFesDrop;
        }
    }

    public void AddListener()
    {
        BroadcastMsg.Instance.AddListener<RecWebBase>(WEB_MSG_TYPE.REQ_UPDATE_FESTIVAL_DROP_INTEGRAL.ToString(), _OnUpdateFesDropIntegral);
        BroadcastMsg.Instance.AddListener<RecWebBase>(WEB_MSG_TYPE.REQ_FESTIVAL_DROP_RANK_LIST.ToString(), _OnGetRankList);
    }

    public void ReleaseListener()
    {
        BroadcastMsg.Instance.ReleaseListener<RecWebBase>(WEB_MSG_TYPE.REQ_UPDATE_FESTIVAL_DROP_INTEGRAL.ToString(), _OnUpdateFesDropIntegral);
        BroadcastMsg.Instance.ReleaseListener<RecWebBase>(WEB_MSG_TYPE.REQ_FESTIVAL_DROP_RANK_LIST.ToString(), _OnGetRankList);
    }

    public void ReqUpdateSaveInfo()
    {
        LevelFesDropActivity fesActivity = ProxyUser.Instance.RecServerControl.FesDropActivity;
        if (fesActivity == null)
        {
            return;
        }
        if (WebServerMonitor.Instance.LoginData == null)
        {
            return;
        }
        if (fesActivity.ActivityInfo.Id == 0)
        {
            return;
        }
        // ID不一样则需要清空
        int actId = PlayerPrefsUtil.GetInt(PlayerPrefsEnum.FesDropActID.ToString(), 0,false, WebServerMonitor.Instance.LoginData);
        // The activity id stored in player prefs is compared with the server's activity id. A new
        // id clears the saved drop counts, bag entry 25 and the rank points in both login records,
        // then stores the new id and flags a save.
        if (fesActivity.ActivityInfo.Id != actId)
        {
            _ResetSaveInfo(WebServerMonitor.Instance.LoginData);
            _ResetSaveInfo(ProxyUser.Instance.RecLogin);
            PlayerPrefsUtil.SetInt(PlayerPrefsEnum.FesDropActID.ToString(), fesActivity.ActivityInfo.Id, false);
            WebServerMonitor.Instance.SaveLoginMsgPerFrame = true;
        }
    }

    private void _ResetSaveInfo(RecLogin recLogin)
    {
        if (recLogin == null)
        {
            return;
        }
        recLogin.UserInfo.FesDropSaveInfo.Clear();
        // The bag entry is set to zero only if it already exists, and is never added.
        if (recLogin.UserInfo.Bag.ContainsKey(25))
        {
            recLogin.UserInfo.Bag[25] = 0;
        }
        recLogin.UserInfo.m_FesDropRankIntegral = 0;
    }

    public void GetFesDropItem(int itemID, int dropTimes)
    {
        // The same count is added to both login records so they stay equal, and a save is flagged
        // afterwards.
        _SaveFesDropItem(itemID, dropTimes, WebServerMonitor.Instance.LoginData);
        _SaveFesDropItem(itemID, dropTimes, ProxyUser.Instance.RecLogin);
        WebServerMonitor.Instance.SaveLoginMsgPerFrame = true;
    }

    private void _SaveFesDropItem(int itemID, int dropTimes, RecLogin recLogin)
    {
        // The entry starts at 0 when missing, so the first call stores dropTimes itself.
        if (!recLogin.UserInfo.FesDropSaveInfo.ContainsKey(itemID))
        {
            recLogin.UserInfo.FesDropSaveInfo.Add(itemID, 0);
        }
        recLogin.UserInfo.FesDropSaveInfo[itemID] += dropTimes;
    }

    public void ReqUpdateIntegral(int curTotalIntegral, Callback successCallback, System.Action<int> failedCallback)
    {
        // The total is stored before sending because _OnUpdateFesDropIntegral writes this stored
        // value, not data from the message, into both records.
        m_TotalRankIntegral = curTotalIntegral;
        ReqUpdateFesDropIntegral req = new ReqUpdateFesDropIntegral(curTotalIntegral);
        req.ReqSuccessCallback = successCallback;
        req.ReqFailedCallback = failedCallback;
        req.HttpRequest();
        // The wait panel opened here is closed by _OnUpdateFesDropIntegral.
        HudManager.Instance.OpenHud(HudType.HudWaitLoadPanel, false);
    }

    private void _OnUpdateFesDropIntegral(RecWebBase msg)
    {
        WebServerMonitor.Instance.LoginData.UserInfo.m_FesDropRankIntegral = m_TotalRankIntegral;
        ProxyUser.Instance.RecLogin.UserInfo.m_FesDropRankIntegral = m_TotalRankIntegral;
        WebServerMonitor.Instance.SaveLoginMsgPerFrame = true;
        HudManager.Instance.CloseHud(HudType.HudWaitLoadPanel, false);
    }

    public RecFesDropRankList FesDropRankInfo
    {
        get { return m_FesDropRankInfo; }
    }

    public void ReqGetRankList(Callback successCallback, System.Action<int> failedCallback
        )
    {
        ReqFesDropRankList req = new ReqFesDropRankList(ProxyUser.Instance.RecServerControl.FesDropActivity.ActivityInfo.Id);
        // The rank list is requested for the current activity's id, with ForceReq set.
        req.ForceReq = true;
        req.ReqSuccessCallback = successCallback;
        req.ReqFailedCallback = failedCallback;
        req.HttpRequest();
    }

    private void _OnGetRankList(RecWebBase msg)
    {
        // A message of another type leaves FesDropRankInfo null.
        this.m_FesDropRankInfo = msg as RecFesDropRankList;
    }
    private int m_TotalRankIntegral = 0;
    private RecFesDropRankList m_FesDropRankInfo;
}
