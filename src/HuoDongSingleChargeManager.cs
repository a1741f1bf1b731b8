/*
 * Tracks progress in the single-charge activity for each item ID, using a save dictionary entry
 * that holds ChargeCount (capped at the item's TotalChargeCount) and GetRewardsCount.
 * SaveSingleChargeInfo advances ChargeCount when a purchase's Id matches an item's BuyDataID, and
 * SaveGetSingleChargeRewardsInfo advances GetRewardsCount when a reward is claimed. Each write
 * changes both WebServerMonitor.LoginData and ProxyUser.RecLogin, then sets SaveLoginMsgPerFrame.
 * GetSingleChargeItemState reads the two counts to pick the item's state.
 * ReqUpdateSingleChargeSaveInfo clears both dictionaries whenever the server's activity ID differs
 * from the ID stored in PlayerPrefs.
 */
using System.Collections.Generic;
using UnityEngine;

public class HuoDongSingleChargeManager : Singleton<HuoDongSingleChargeManager>
{
    /// <summary>
    /// Builds eight items; items 1 and 2 share BuyDataID 9, so one purchase of that product
    /// advances both through the loop in SaveSingleChargeInfo.
    /// </summary>
    public SingleChargeActivity TestCreate()
    {
        var activity = new SingleChargeActivity();
        activity.ActivityInfo = new HuoDong();
        activity.ActivityInfo.StartTime = "2018-1-1 10:00:00";
        activity.ActivityInfo.EndTime = "2018-11-1 10:00:00";
        activity.ActivityInfo.Id = 2;
        activity.ActivityInfo.HuoDongStyle = 2;
        activity.ActivityInfo.Title = "单笔充值test";

        var singleChargeItemInfo1 = new SingleChargeItemInfo() { ID = 1, BuyDataID = 9, TotalChargeCount = 1, Rewards = "1:1;2:2;3:3", Description = "1" };
        var singleChargeItemInfo2 = new SingleChargeItemInfo() { ID = 2, BuyDataID = 9, TotalChargeCount = 1, Rewards = "1:2;2:2;3:3", Description = "2" };
        var singleChargeItemInfo3 = new SingleChargeItemInfo() { ID = 3, BuyDataID = 10, TotalChargeCount = 2, Rewards = "1:3;2:2;3:3", Description = "3" };
        var singleChargeItemInfo4 = new SingleChargeItemInfo() { ID = 4, BuyDataID = 11, TotalChargeCount = 3, Rewards = "1:4;2:2;3:3", Description = "4" };
        var singleChargeItemInfo5 = new SingleChargeItemInfo() { ID = 5, BuyDataID = 12, TotalChargeCount = 4, Rewards = "1:5;2:2;3:3", Description = "5" };
        var singleChargeItemInfo6 = new SingleChargeItemInfo() { ID = 6, BuyDataID = 37, TotalChargeCount = 3, Rewards = "1:6;2:2;3:3", Description = "6" };
        var singleChargeItemInfo7 = new SingleChargeItemInfo() { ID = 7, BuyDataID = 38, TotalChargeCount = 2, Rewards = "1:7;2:2;3:3", Description = "7" };
        var singleChargeItemInfo8 = new SingleChargeItemInfo() { ID = 8, BuyDataID = 10006, TotalChargeCount = 1, Rewards = "1:8;2:2;3:3", Description = "8" };
        activity.SingleChargeList = new List<SingleChargeItemInfo>();
        activity.SingleChargeList.Add(singleChargeItemInfo1);
        activity.SingleChargeList.Add(singleChargeItemInfo2);
        activity.SingleChargeList.Add(singleChargeItemInfo3);
        activity.SingleChargeList.Add(singleChargeItemInfo4);
        activity.SingleChargeList.Add(singleChargeItemInfo5);
        activity.SingleChargeList.Add(singleChargeItemInfo6);
        activity.SingleChargeList.Add(singleChargeItemInfo7);
        activity.SingleChargeList.Add(singleChargeItemInfo8);
        return activity;
    }

    public bool AddActivityData(HudHuoDongBase hudHuoDong)
    {
        var activity = ProxyUser.Instance.RecServerControl.SingleChargeActivity;
        // A missing activity or an Id of 0 adds no tab and returns false without calling
        // HuoDongManager.
        if (activity == null || activity.ActivityInfo.Id == 0)
        {
            return false;
        }

        var activityDatas = new System.Collections.Generic.List<SingleChargeActivity>();
        activityDatas.Add(activity);

        // The HuoDongStyle value fills both int arguments, and the panel prefab name is
        // "SingleChargeTaskPanel".
        return (bool)Singleton<HuoDongManager>.Instance.AddActivityData_Multi<HuoDongSingleChargePanel, SingleChargeActivity>(hudHuoDong, activityDatas,
            (int)HuoDongStyle.SingleCharge, (int)HuoDongStyle.SingleCharge, "SingleChargeTaskPanel", RedPointType.活动_单充);
    }

    //自己的保存服务器当前活动的充值和领取信息
    public SingleChargeItemState GetSingleChargeItemState(SingleChargeItemInfo itemInfo)
    {
        // Example with TotalChargeCount 3: got 3 gives HasGot; charged 2 and got 2 gives Charge
        // (nothing left to claim); charged 2 and got 1 gives Get. An ID not in the dictionary
        // reads as 0 and 0, which gives Charge.
        var curCharge = GetChargeProgress(itemInfo.ID);
        var curGot = GetGotProgress(itemInfo.ID);

        if (curGot >= itemInfo.TotalChargeCount)
        {
            return SingleChargeItemState.HasGot;
        }

        if (curGot == curCharge)
        {
            return SingleChargeItemState.Charge;
        }

        return SingleChargeItemState.Get;
    }

    public int GetChargeProgress(int ID)
    {
        SingleChargeItemSaveInfo singleChargeItemSaveInfo;
        // An ID with no save entry counts as 0 charges.
        if (ProxyUser.Instance.RecLogin.UserInfo.SingleChargeInfo.ChargeItemsInfoDic.TryGetValue(ID, out singleChargeItemSaveInfo))
        {
            return (int)singleChargeItemSaveInfo.ChargeCount;
        }
        return 0;
    }

    public int GetGotProgress(int ID)
    {
        SingleChargeItemSaveInfo singleChargeItemSaveInfo;
        if (ProxyUser.Instance.RecLogin.UserInfo.SingleChargeInfo.ChargeItemsInfoDic.TryGetValue(ID, out singleChargeItemSaveInfo))
        {
            return (int)singleChargeItemSaveInfo.GetRewardsCount;
        }

        return 0;
    }

    public void SaveGetSingleChargeRewardsInfo(int ID)
    {
        // LoginData and RecLogin get the same increment, and the flag then asks for the login data
        // to be saved.
        _UpdateGetRewardsChargeInfo(ID, WebServerMonitor.Instance.LoginData);
        _UpdateGetRewardsChargeInfo(ID, ProxyUser.Instance.RecLogin);
        WebServerMonitor.Instance.SaveLoginMsgPerFrame = true;
    }

    private void _UpdateGetRewardsChargeInfo(int ID, RecLogin recLogin)
    {
        // An entry for ID must already exist, created by _UpdateChargeInfo when a charge is
        // recorded; if the key is missing, the dictionary indexer throws KeyNotFoundException.
        recLogin.UserInfo.SingleChargeInfo.ChargeItemsInfoDic[ID].GetRewardsCount += 1;
    }

    /// <summary>
    /// Sdk上传订单后触发，缓存已充值了多少次。
    /// </summary>
    /// <param name="payItem"></param>
    public void SaveSingleChargeInfo(BuyData payItem)
    {
        if (payItem == null)
        {
            return;
        }
        var recServerActivity = ProxyUser.Instance.RecServerControl.SingleChargeActivity;
        if (recServerActivity == null)
        {
            return;
        }
        // Every item whose BuyDataID matches is advanced, not just the first. If nothing matches,
        // nothing is written and the save flag is left as it was.
        var count = recServerActivity.SingleChargeList.Count;
        for (int i = 0; i < count; i++)
        {
            SingleChargeItemInfo itemInfo = recServerActivity.SingleChargeList[i];
            if (recServerActivity.SingleChargeList[i].BuyDataID == payItem.Id)
            {
                _UpdateChargeInfo(WebServerMonitor.Instance.LoginData, itemInfo);
                _UpdateChargeInfo(ProxyUser.Instance.RecLogin, itemInfo);
                WebServerMonitor.Instance.SaveLoginMsgPerFrame = true;
            }
        }
    }

    private void _UpdateChargeInfo(RecLogin recLogin, SingleChargeItemInfo itemInfo)
    {
        // A new entry starts at 0 and 0, so the capped increment below gives 1.
        if (!recLogin.UserInfo.SingleChargeInfo.ChargeItemsInfoDic.ContainsKey(itemInfo.ID))
        {
            recLogin.UserInfo.SingleChargeInfo.ChargeItemsInfoDic.Add(itemInfo.ID, new SingleChargeItemSaveInfo()
            {
                ID = itemInfo.ID,
                ChargeCount = 0,
                GetRewardsCount = 0,
            });
        }
        // Example: with TotalChargeCount 2 and ChargeCount already 2, Min(2, 3) keeps it at 2, so
        // charges beyond the total are not counted.
        recLogin.UserInfo.SingleChargeInfo.ChargeItemsInfoDic[itemInfo.ID].ChargeCount
            = Mathf.Min(itemInfo.TotalChargeCount,
                        recLogin.UserInfo.SingleChargeInfo.ChargeItemsInfoDic[itemInfo.ID].ChargeCount + 1);

    }

    /// <summary>
    /// 储存的ID是否与拉去到的ID一致，可以交给服务器统一处理，是否清空保存的ID5
    /// </summary>
    public void ReqUpdateSingleChargeSaveInfo()
    {
        // Each early return leaves the saved charge data untouched.
        var recServerActivity = ProxyUser.Instance.RecServerControl.SingleChargeActivity;
        if (recServerActivity == null)
        {
            return;
        }
        if (WebServerMonitor.Instance.LoginData == null)
        {
            return;
        }
        if (recServerActivity.ActivityInfo.Id == 0)
        {
            return;
        }
        // Returns 0 when nothing is stored. Since an Id of 0 has already returned, a first run
        // with no stored ID always resets.
        var storageID = PlayerPrefsUtil.GetInt(PlayerPrefsEnum.SingleChargeID.ToString(), 0, false,
                                               WebServerMonitor.Instance.LoginData);
        if (recServerActivity.ActivityInfo.Id != storageID) //没找到存储的数据ID
        {
            _ResetSaveInfo(WebServerMonitor.Instance.LoginData);
            _ResetSaveInfo(ProxyUser.Instance.RecLogin);
            // Stores the new ID so later calls during the same activity skip the reset.
            PlayerPrefsUtil.SetInt(PlayerPrefsEnum.SingleChargeID.ToString(), recServerActivity.ActivityInfo.Id, false);

            WebServerMonitor.Instance.SaveLoginMsgPerFrame = true;
        }
    }

    private void _ResetSaveInfo(RecLogin recLogin)
    {
        // A null RecLogin is skipped, and clearing removes both the charge counts and the claim
        // counts for every item.
        if (recLogin == null)
        {
            return;
        }
        recLogin.UserInfo.SingleChargeInfo.ChargeItemsInfoDic.Clear();
    }
}
