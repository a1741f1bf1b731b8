/*
 * Runs the spend-to-earn activity: exchanging an entry's reward items, recording which entries
 * were claimed, and tracking which currency each activity consumes. A claim is a chain.
 * ReqExchangeItemHuoDongXiaoHao sends an item exchange whose success callback sends the gift
 * request. The gift reply records the entry in UserInfo.XiaoHaoHasGet and broadcasts. The activity
 * and entry ids travel through that chain in _huoDongId and _huoDongItemId.
 * RefreshLoginDataForXiaoHao removes records for activities the server no longer lists. The
 * save-data methods keep, in player prefs, the first consumed item id per activity. When that item
 * changes, the matching consumption statistics are reset.
 */
using System;
using System.Collections.Generic;
using PG;
using UnityEngine;
using Newtonsoft.Json;
using Broadcast;

public class PxHuoDong : PxBase
{
    public PxHuoDong()
        : base()
    {

    }
    /// <summary>
    /// Set before the exchange request and read by the success callback and the gift reply handler;
    /// a new claim before the reply overwrites them.
    /// </summary>
    private int _huoDongId;
    private int _huoDongItemId;

    public override void Init()
    {
        base.Init();
    }

    public override bool AddListener()
    {
        if (!base.AddListener())
        {
            return false;
        }

        Broadcast.BroadcastMsg.Instance.AddListener<RecWebBase>(WEB_MSG_TYPE.REQ_GAIN_HUODONG_XIAOHAO_GIFT.ToString(), OnGainHuoDongXiaoHao);
        return true;
    }

    public override bool ReleaseListener()
    {
        if (!base.ReleaseListener())
        {
            return false;
        }

        Broadcast.BroadcastMsg.Instance.ReleaseListener<RecWebBase>(WEB_MSG_TYPE.REQ_GAIN_HUODONG_XIAOHAO_GIFT.ToString(), OnGainHuoDongXiaoHao);
        return true;
    }

    public override void Update()
    {
        base.Update();
    }

    #region 消耗赠送(消耗活动)

    public void ReqExchangeItemHuoDongXiaoHao(int huoDongId, int id)
    {
        for (int i = 0; i < ProxyUser.Instance.RecServerControl.ConsumeGainActivity.Count; i++)
        {
            // Looks up the activity by id, then the entry by id. If either is missing, nothing is
            // sent.
            if (ProxyUser.Instance.RecServerControl.ConsumeGainActivity[i].ActivityInfo.Id == huoDongId)
            {
                for (int j = 0; j < ProxyUser.Instance.RecServerControl.ConsumeGainActivity[i].ConsumeGainItem.Count; j++)
                {
                    if (ProxyUser.Instance.RecServerControl.ConsumeGainActivity[i].ConsumeGainItem[j].ID == id)
                    {
                        // The entry's GainItem string is split with ';' and ':' into id/num
                        // structs; duplicate item ids would make matMap.Add throw.
                        List<NewItemStruct> gainItemStructs = ExchangeItemData.ParseStrToNewItemStructList(
                            ProxyUser.Instance.RecServerControl.ConsumeGainActivity[i].ConsumeGainItem[j].GainItem, ';', ':');

                        Dictionary<int, int> matMap = new Dictionary<int, int>();
                        for (int num = 0; num < gainItemStructs.Count; ++num)
                        {
                            matMap.Add((int)gainItemStructs[num].id, (int)gainItemStructs[num].num);
                        }

                        _huoDongId = huoDongId;
                        _huoDongItemId = id;
                        // The gift request is sent only from _reqExchangeItemSuccess, after this
                        // exchange succeeds.
                        ProxyUser.Instance.ReqExchangeItem(SourceGetChineseType.任务及活动, SourceGetChineseType.任务及活动,
                            SourceUseChineseType.NONE, SourceUseChineseType.NONE, null, matMap, 1f, false, _reqExchangeItemSuccess);
                        break;
                    }
                }
                break;
            }
        }
    }

    private void _reqExchangeItemSuccess()
    {
        ReqHuoDongXiaoHaoGainGift(_huoDongId, _huoDongItemId);
    }

    private void ReqHuoDongXiaoHaoGainGift(int huodongId, int itemId)
    {
        // The fields are set again so a direct call still leaves the reply handler the right ids.
        _huoDongId = huodongId;
        _huoDongItemId = itemId;

        ReqGainHuoDongXiaoHaoGift req = new ReqGainHuoDongXiaoHaoGift();
        req.HuoDongId = huodongId;
        req.ItemId = itemId;
        req.HttpRequest();
    }

    /// <summary>
    /// Creates the activity's list if needed. Returns true only when the entry was newly added;
    /// null login data or an entry already claimed returns false.
    /// </summary>
    public bool OnChangeHuoDongXiaoHao(RecLogin loginData, int huoDongId, int itemId)
    {
        if (loginData == null)
        {
            return false;
        }

        if (!loginData.UserInfo.XiaoHaoHasGet.ContainsKey(huoDongId))
        {
            loginData.UserInfo.XiaoHaoHasGet.Add(huoDongId, new List<int>());
        }

        if (!loginData.UserInfo.XiaoHaoHasGet[huoDongId].Contains(itemId))
        {
            loginData.UserInfo.XiaoHaoHasGet[huoDongId].Add(itemId);
        }
        else
        {
            return false;
        }

        return true;
    }

    private void OnGainHuoDongXiaoHao(RecWebBase msg)
    {
        if (msg != null && msg.Result != 0)
        {
            return;
        }
        
        // The broadcast fires only for a newly recorded entry, so a repeated reply does not
        // announce the gift twice.
        if (OnChangeHuoDongXiaoHao(ProxyUser.Instance.RecLogin, _huoDongId, _huoDongItemId))
        {
            PGDebug.LogError("成功修改好数据~~");
            BroadcastMsg.Instance.Broadcast<int, int>(MSG_HUD.HUODONG_XIAOHAO_GIFT.ToString(), _huoDongId, _huoDongItemId);
        }
    }

    // 临时方法，活动下架数据消失，不该再记录该种数据
    public void RefreshLoginDataForXiaoHao()
    {
        // Pruning happens only if at least one activity has entries. If the server lists none,
        // stored records are kept.
        bool anyActivityItems = false;
        if (ProxyUser.Instance.RecServerControl.ConsumeGainActivity != null)
        {
            for (int i = 0; i < ProxyUser.Instance.RecServerControl.ConsumeGainActivity.Count; ++i)
            {
                if (ProxyUser.Instance.RecServerControl.ConsumeGainActivity[i].ConsumeGainItem != null && ProxyUser.Instance.RecServerControl.ConsumeGainActivity[i].ConsumeGainItem.Count > 0)
                {
                    anyActivityItems = true;
                    break;
                }
            }
        }

        if (anyActivityItems)
        {
            // 需要清存档的数据列表
            List<int> removeIdList = new List<int>();
            if (ProxyUser.Instance.RecLogin.UserInfo.XiaoHaoHasGet != null)
            {
                foreach (KeyValuePair<int, List<int>> itemr in ProxyUser.Instance.RecLogin.UserInfo.XiaoHaoHasGet)
                {
                    // A stored activity id is kept when any current activity has the same id; the
                    // rest are collected for removal.
                    bool add = true;
                    for (int i = 0; i < ProxyUser.Instance.RecServerControl.ConsumeGainActivity.Count; ++i)
                    {
                        if (ProxyUser.Instance.RecServerControl.ConsumeGainActivity[i].ActivityInfo.Id == itemr.Key)
                        {
                            add = false;
                            break;
                        }
                    }

                    if (add && !removeIdList.Contains(itemr.Key))
                    {
                        removeIdList.Add(itemr.Key);
                    }
                }
            }

            bool couldSave = false;
            // Each stale id is removed from both WebServerMonitor's login data and ProxyUser's
            // login data, and either removal requests a save.
            for (int i = 0; i < removeIdList.Count; i++)
            {
                if (WebServerMonitor.Instance.LoginData.UserInfo.XiaoHaoHasGet != null && 
                    WebServerMonitor.Instance.LoginData.UserInfo.XiaoHaoHasGet.ContainsKey(removeIdList[i]))
                {
                    WebServerMonitor.Instance.LoginData.UserInfo.XiaoHaoHasGet.Remove(removeIdList[i]);
                    PGDebug.LogError("remove : " + removeIdList[i]);
                    couldSave = true;
                }
                if (ProxyUser.Instance.RecLogin.UserInfo.XiaoHaoHasGet != null &&
                    ProxyUser.Instance.RecLogin.UserInfo.XiaoHaoHasGet.ContainsKey(removeIdList[i]))
                {
                    ProxyUser.Instance.RecLogin.UserInfo.XiaoHaoHasGet.Remove(removeIdList[i]);
                    couldSave = true;
                }
            }
            if (couldSave)
            {
                PGDebug.LogError("消耗活动存档数据发生变化了");
                // Marks the login data to be saved rather than saving here.
                WebServerMonitor.Instance.SaveLoginMsgPerFrame = true;
            }
        }
    }

    public Dictionary<int, int> GetHuoDongXiaoHaoSaveDatas()
    {
        // Without any activities, an empty map is returned and player prefs are not read.
        if (ProxyUser.Instance.RecServerControl.ConsumeGainActivity == null || ProxyUser.Instance.RecServerControl.ConsumeGainActivity.Count == 0)
        {
            return new Dictionary<int, int>();
        }

        bool resetSaveInfo = false;
        string str = PlayerPrefsUtil.GetString(PlayerPrefsEnum.HDXH_Id.ToString()); //"133_1|141_2|116_4"
        Dictionary<int, int> huodongXiaoHaoSaveId = new Dictionary<int, int>();
        if (string.IsNullOrEmpty(str))
        {
            resetSaveInfo = true;
        }
        string[] idIdSaves = str.GetStringArrayFromString('|');
        if (idIdSaves == null || idIdSaves.Length == 0)
        {
            resetSaveInfo = true;
        }
        if (!resetSaveInfo)
        {
            for (int i = 0; i < idIdSaves.Length; ++i)
            {
                // Each piece must split on '_' into exactly two ints, or it is skipped, and the
                // first piece for an activity id wins. Example: "133_1|141_2" gives {133: 1, 141:
                // 2}.
                int[] intarr = idIdSaves[i].GetIntArrayFromString('_');
                if (intarr == null || intarr.Length != 2)
                {
                    continue;
                }
                for (int j = 0; j < intarr.Length; ++j)
                {
                    if (!huodongXiaoHaoSaveId.ContainsKey(intarr[0]))
                    {
                        huodongXiaoHaoSaveId.Add(intarr[0], intarr[1]);
                    }
                }
            }
        }

        return huodongXiaoHaoSaveId;
    }
    public void HandleXiaoHaoHuoDongSaveData()
    {
        Dictionary<int, int> huodongXiaoHaoSaveId = new Dictionary<int, int>();
        huodongXiaoHaoSaveId = ProxyUser.Instance.PxHuoDong.GetHuoDongXiaoHaoSaveDatas();

        Dictionary<int, int> id = new Dictionary<int, int>();
        // Expects every listed activity to have at least one entry whose ConsumeItem parses to at
        // least one item. The first item id is the activity's tracked currency.
        for (int i = 0; i < ProxyUser.Instance.RecServerControl.ConsumeGainActivity.Count; ++i)
        {
            int _huodongid = ProxyUser.Instance.RecServerControl.ConsumeGainActivity[i].ActivityInfo.Id;

            List<NewItemStruct> consumeItemStructs = ExchangeItemData.ParseStrToNewItemStructList(
                ProxyUser.Instance.RecServerControl.ConsumeGainActivity[i].ConsumeGainItem[0].ConsumeItem, ';', ':');

            int itemId = (int)consumeItemStructs[0].id;
            if (!id.ContainsKey(_huodongid))
            {
                id.Add(_huodongid, itemId);
            }

            // New when the activity has no saved id or a different one. Example: saved 133 → 1
            // while activity 133 now consumes item 2.
            bool isNewData = false;
            if (huodongXiaoHaoSaveId.ContainsKey(_huodongid))
            {
                if (huodongXiaoHaoSaveId[_huodongid] != itemId)
                {
                    isNewData = true;
                }
            }
            else
            {
                isNewData = true;
            }

            if (isNewData)
            {
                // Only Gold, Silver and TiLiZhi add a statistic; other item ids go straight to the
                // daily task reset.
                if (itemId == (int)ItemType.Gold)
                {
                    ProxyUser.Instance.UserStatistics.AddStatistics(UserStatisticsType.XiaoHao, 0, (int)ItemType.Gold, TaskAchieveType.XiaoHaoItem);
                }
                else if (itemId == (int)ItemType.Silver)
                {
                    ProxyUser.Instance.UserStatistics.AddStatistics(UserStatisticsType.XiaoHao, 0, (int)ItemType.Silver, TaskAchieveType.XiaoHaoItem);
                }
                else if (itemId == (int)ItemType.TiLiZhi)
                {
                    ProxyUser.Instance.UserStatistics.AddStatistics(UserStatisticsType.XiaoHao, 0, (int)ItemType.TiLiZhi, TaskAchieveType.XiaoHaoItem);
                }
                for (int num = 0; num < DataManager.DailyTaskData.Count; ++num)
                {
                    // Clears statistics for daily tasks with the XiaoHaoActivity id, the
                    // XiaoHaoItem achieve type and AchieveValue2 equal to the new item id.
                    if (DataManager.DailyTaskData[num].Id == (int)DailyTaskID.XiaoHaoActivity && DataManager.DailyTaskData[num].TaskAchieveType == TaskAchieveType.XiaoHaoItem && DataManager.DailyTaskData[num].AchieveValue2 == itemId)
                    {
                        ProxyUser.Instance.UserStatistics.ClearStatistics(UserStatisticsType.XiaoHao, 0, 0, TaskAchieveType.XiaoHaoItem, DataManager.DailyTaskData[num]);
                    }
                }
            }
        }

        // 保存
        int written = 0;
        // Joins the pairs with '|' and no trailing separator, the same format the reader parses.
        // Example: {133: 1, 141: 2} becomes "133_1|141_2".
        string resultStr = string.Empty;
        foreach (KeyValuePair<int, int> item in id)
        {
            resultStr += item.Key + "_" + item.Value;
            written++;
            if (written < id.Count)
            {
                resultStr += "|";
            }
        }
        // Only current activities are written, so ids of activities no longer listed drop out of
        // the saved string.
        PlayerPrefsUtil.SetString(PlayerPrefsEnum.HDXH_Id.ToString(), resultStr);//"133_1|141_2|116_4"
    }

    #endregion
}
