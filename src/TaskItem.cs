/*
 * Shows one task row in a scrolling task list and handles the player's actions on it. Init builds
 * five reusable reward slots once, SetData reads the player's progress and the task state and then
 * calls UpdateUI, which fills the labels, reward icons and state flags. A click goes through
 * Invoke_ClickSelf to either Invoke_GoTo, which opens the task's target screen or starts a
 * purchase, or Invoke_Get, which claims rewards and reports them. Init must run before SetData,
 * and SetData before UpdateUI, because UpdateUI reads the task data and the progress value those
 * calls store.
 */
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;
using DG.Tweening;
using System;

/// <summary>
/// 日常任务，挑战任务，活动任务，成就任务，大礼包任务item
/// </summary>
public class TaskItem : MonoBehaviour
{
    public DailyTaskType TaskType;    
    public UILabel TitleLbl;    
    public UILabel ProgressTitleLbl; 
    public UILabel ProgressLbl;
    public List<NewItem> RewardItems;
    public UILabel AddActiveValueLbl;
    public UILabel BtnGoLbl;
    public Transform RewardItemsRoot;
    public GameObject CanGetFlag;
    public GameObject GoToFlag;
    public GameObject FinishFlag;
    public GameObject UnFinishFlag;
    public TaskItemStateType TaskItemStateType;
    public GameObject HuoYueZhi;

    /// <summary>
    /// Set only by Init and read by every other method, so calling them before Init fails on a null
    /// task.
    /// </summary>
    private DailyTaskData _taskData;
    /// <summary>
    /// Filled by SetData; UpdateUI and Invoke_Get compare it with AchieveValue1 without reading it
    /// again.
    /// </summary>
    private int _curValue; //达成当前值 -- 可以得到的值
    public DailyTaskData TaskData { get { return _taskData; } }

    public UIDragScrollView DragScrollView;

    /// <summary>
    /// The screen that holds this list; it is passed to opened screens as the one to return to, and
    /// it is closed after navigation.
    /// </summary>
    private HudType m_CurHudType = HudType.HudTask;

    /// <summary>
    /// Keeps the scroll view, task and owning screen, and creates reward slots only when the list
    /// is null or empty, so a reused row keeps its existing slots.
    /// </summary>
    public void Init(UIScrollView scrollView, DailyTaskData taskData, HudType curHudType)
    {
        m_CurHudType = curHudType;
        DragScrollView.scrollView = scrollView;
        _taskData = taskData;
     
        if (RewardItems == null || RewardItems.Count == 0)
        {
            if (RewardItems == null)
            {
                RewardItems = new List<NewItem>();
            }
            // Five slots, one for each of the RewardId1..RewardId5 fields that UpdateRewardDisplay
            // can fill.
            for (int i = 0; i < 5; i++)
            {
                NewItem item = GameObject.Instantiate<NewItem>(PrefabLoader.Instance.NewItemPrefab);
                item.transform.parent = RewardItemsRoot.transform;
                item.transform.localPosition = Vector3.zero;
                item.transform.localScale = Vector3.one;
                item.gameObject.SetActive(false);
                item.m_alignment = AlignMentType.OnlyPicAndNum;
                //item只显示图片和数量，因此可以忽略数量角标触碰判定    
                UIDragScrollView dragView = item.m_spritebg.gameObject.AddComponent<UIDragScrollView>();     
                dragView.scrollView = scrollView;
                RewardItems.Add(item);
            }
        }
        
    }

    public void SetData()
    {
        // Progress is read from the user statistics before the state, and both are stored before
        // UpdateUI draws them.
        _curValue = ProxyUser.Instance.UserStatistics.GetStatistics(_taskData);

        TaskItemStateType = TaskManager.Instance.GetDailyTaskItemStateType(_taskData);
        UpdateUI();
    }

    public void UpdateUI()
    {
        TitleLbl.text = TaskManager.Instance.GetDailyTaskTitle(_taskData);
        ProgressTitleLbl.text = _taskData.ProgressTitle + ":";
        string color = string.Empty;
        // NGUI colour tags: the first colour is used once the current value reaches the target,
        // the second otherwise, and "[-]" closes the tag.
        if (_curValue >= _taskData.AchieveValue1)
        {
            color = "[008058]";
        }
        else
        {
            color = "[A12828]";
        }

        // For the three charge task types the target goes through Convert2CurMoney before
        // formatting, while other tasks show the raw target value.
        if(TaskData.DailyTaskType == DailyTaskType.ChongZhiTask ||
            TaskData.DailyTaskType == DailyTaskType.XinShouChongZhiTask ||
            TaskData.DailyTaskType == DailyTaskType.ContinueChargeTask)
        {
            ProgressLbl.text = color + string.Format(_taskData.ProgressShow, Common.GetEasyNumStr(_curValue),
            Singleton<ProxyLocalPay>.Instance.Convert2CurMoney(_taskData.AchieveValue1)) + "[-]";
        }
        else
        {
            ProgressLbl.text = color + string.Format(_taskData.ProgressShow, Common.GetEasyNumStr(_curValue), _taskData.AchieveValue1) + "[-]";
        }

        // This task id replaces the formatted progress with fixed text, keeping the same colour.
        if(TaskData.Id == 71)
        {
            ProgressLbl.text = color + "无限期" + "[-]";
        }

        if (_taskData.DailyTaskType == DailyTaskType.BigLiBaoTask)
        {
            // For gift pack tasks, AdditionalKey is split on '|' and its second part is parsed as
            // a BuyData id, and that entry's name becomes the button text.
            BuyData tData = DataManager.GetBuyDataByID(int.Parse(_taskData.AdditionalKey.Split('|')[1]));
            if (tData != null)
            {
                BtnGoLbl.text = tData.Name;
            }
        }
        AddActiveValueLbl.text = "+" + _taskData.RewardActiveValueNum;
        // The active value marker is hidden when the task gives no active value.
        if (HuoYueZhi != null)
        {
            if (_taskData.RewardActiveValueNum == 0)
            {
                HuoYueZhi.gameObject.SetActive(false);
            }
            else
            {
                HuoYueZhi.gameObject.SetActive(true);
            }
        }

        UpdateRewardDisplay();

        // Each known state shows exactly one of the four flags; any other state leaves the flags
        // as they were.
        if (TaskItemStateType == TaskItemStateType.HasGet)
        {
            CanGetFlag.SetActive(false);
            GoToFlag.SetActive(false);
            FinishFlag.SetActive(true);
            UnFinishFlag.SetActive(false);
        }
        else if (TaskItemStateType == TaskItemStateType.NeedToDo)
        {
            CanGetFlag.SetActive(false);
            GoToFlag.SetActive(true);
            FinishFlag.SetActive(false);
            UnFinishFlag.SetActive(false);
        }
        else if (TaskItemStateType == TaskItemStateType.CanGet)
        {
            CanGetFlag.SetActive(true);
            GoToFlag.SetActive(false);
            FinishFlag.SetActive(false);
            UnFinishFlag.SetActive(false);
        }
        else if (TaskItemStateType == TaskItemStateType.UnFinished)
        {
            CanGetFlag.SetActive(false);
            GoToFlag.SetActive(false);
            FinishFlag.SetActive(false);
            UnFinishFlag.SetActive(true);
        }
    }

    /// <summary>
    /// 根据奖励配置刷新奖励物品
    /// </summary>
    private void UpdateRewardDisplay()
    {
        // Only non-zero reward ids are collected, in field order, so the shown slots have no gaps;
        // for example, if RewardId1 is 0 and RewardId2 is 5, slot 0 shows reward 5.
        List<Vector2> lstRewardInfo = new List<Vector2>();
        List<bool> lstIsShowKey = new List<bool>();  //新手大礼包特有参数
        if (_taskData.RewardId1 != 0) { lstRewardInfo.Add(new Vector2(_taskData.RewardId1, _taskData.RewardNum1)); lstIsShowKey.Add(_taskData.Switch1); }
        if (_taskData.RewardId2 != 0) { lstRewardInfo.Add(new Vector2(_taskData.RewardId2, _taskData.RewardNum2)); lstIsShowKey.Add(_taskData.Switch2); }
        if (_taskData.RewardId3 != 0) { lstRewardInfo.Add(new Vector2(_taskData.RewardId3, _taskData.RewardNum3)); lstIsShowKey.Add(_taskData.Switch3); }
        if (_taskData.RewardId4 != 0) { lstRewardInfo.Add(new Vector2(_taskData.RewardId4, _taskData.RewardNum4)); lstIsShowKey.Add(_taskData.Switch4); }
        if (_taskData.RewardId5 != 0) { lstRewardInfo.Add(new Vector2(_taskData.RewardId5, _taskData.RewardNum5)); lstIsShowKey.Add(_taskData.Switch5); }

        for (int i = 0; i < RewardItems.Count; i++)
        {
            if (i < lstRewardInfo.Count)
            {
                // The id and count come back from Vector2 floats as ints; the last flag turns on
                // the key mark only for gift pack tasks whose matching Switch field is set.
                RewardItems[i].Init((int)lstRewardInfo[i].x, (int)lstRewardInfo[i].y, false, true, _taskData.DailyTaskType == DailyTaskType.BigLiBaoTask && lstIsShowKey[i]);
                RewardItems[i].gameObject.SetActive(true);
            }
            else
            {
                RewardItems[i].gameObject.SetActive(false);
            }
        }

        //排版
        for (int i = 0; i < lstRewardInfo.Count; i++)
        {
            RewardItems[i].transform.localScale = Vector3.one;
            // Slots are placed 64 units apart starting at x = 0, so the third reward sits at x =
            // 128.
            RewardItems[i].transform.localPosition = new Vector3(i * 64, 0, 0);
        }

    }

    private float _t;
    /// <summary>
    /// Tweens the row to (0, posY, 0) over 0.5 seconds with an InOutQuad ease, so x and z also go
    /// back to 0.
    /// </summary>
    public void MoveTo(float posY)
    {
        _t = 0.5f;
        transform.DOLocalMove(new Vector3(0, posY, 0), _t).SetEase(Ease.InOutQuad);
    }

    #region
    /// <summary>
    /// Purchase success callback passed in Invoke_GoTo: it clears IsProcess, hands the result to
    /// ProxyUser and then redraws the row from fresh data.
    /// </summary>
    public void BuyByRmbSuccess(PayStateInfo payStateInfo)
    {
        payStateInfo.IsProcess = false; ;
        ProxyUser.Instance.BuyByRmbSuccess(payStateInfo);
        SetData();
    }

    /// <summary>
    /// Counts one more purchase for the entry keyed by the task Level, or adds a new entry with a
    /// count of 1 built from AchieveValue1 and both '|' parts of AdditionalKey.
    /// </summary>
    public void SaveItemsInfo(UserInfo saveInfo)
    {
        if (saveInfo.BigLiBaoInfo.BigLiBaoItemdic.ContainsKey(_taskData.Level))
        {
            saveInfo.BigLiBaoInfo.BigLiBaoItemdic[_taskData.Level].BuyCount++;
        }
        else
        {
            saveInfo.BigLiBaoInfo.BigLiBaoItemdic.Add(_taskData.Level, new BigLiBaoItemInfo(_taskData.Level
                                                                                            , 1
                                                                                            , int.Parse(_taskData.AdditionalKey.Split('|')[0])
                                                                                            , 0
                                                                                            , _taskData.AchieveValue1
                                                                                            ,int.Parse(_taskData.AdditionalKey.Split('|')[1])));
        }
    }
    #endregion

    /// <summary>
    /// Gift pack tasks start a store purchase; all other tasks navigate to the screen named by
    /// GoToHud.
    /// </summary>
    public void Invoke_GoTo()
    {
        if (_taskData.DailyTaskType == DailyTaskType.BigLiBaoTask)
        {
            BuyData tData = DataManager.GetBuyDataByID(int.Parse(_taskData.AdditionalKey.Split('|')[1]));
            if(tData != null)
            {
                PGIAPManager.sharedInstance.BuyItemTrigger(tData.Id, new EventResultWithPayStateInfo(BuyByRmbSuccess), new EventResultWithPayStateInfo(ProxyUser.Instance.BuyByRmbFailed));
            }
            
        }
        else
        {
            HudType tHudType = HudType.None;
            // Finds the HudType whose enum name matches GoToHud exactly; if none matches, the
            // value stays HudType.None.
            foreach (HudType t in Enum.GetValues(typeof(HudType)))
            {
                if (t.ToString() == _taskData.GoToHud)
                {
                    tHudType = t;
                    break;
                }
            }
            // If any system that maps to the target screen is locked, a tip is shown and nothing
            // opens.
            foreach(var t in Common.SystemToHudsDict)
            {
                if(t.Value == tHudType )
                {
                    if(!SystemUtil.IsUnlockSystem(t.Key))
                    {
                        HudTips.Instance.PlayTip(SystemUtil.GetLockTip(t.Key), 1f);
                        return;
                    }
                }
                
            }

            HudBase tHud = null;
            if(tHudType == HudType.HudNewLottery)
            {
                // The lottery screen opens only after its pool has loaded, and it is opened
                // asynchronously; its mode and return screen are set in the callback, and the
                // current screen is not closed on this path.
                Singleton<LotteryPoolManager>.Instance.InitLotteryPool(() =>
                {
                    HudManager.Instance.OpenHudAsync(HudType.HudNewLottery,
                        false, (_hud) => {
                        HudNewLottery hudNewLottery = _hud as HudNewLottery;
                        hudNewLottery.LotteryType = LotteryType.Normal;
                        hudNewLottery.formerHud = m_CurHudType;
                    }, true);
                },LotteryType.Normal);

               
               
            }
            else
            {
                // Opened synchronously; the current screen is closed only if the target opened,
                // and nested screens record it as their return screen.
                tHud = HudManager.Instance.OpenHud(tHudType, false, null, true); 
                if (tHud != null)
                {
                    tHud.GoTo(_taskData.GoToParam);
                    if(tHud.HudLevelType == HudLevelType.Nest)
                    {
                        HudMain.Instance.NestCommonPanel.formerHud = m_CurHudType;
                    }
                    HudManager.Instance.CloseHud(m_CurHudType);
                }
            }
           
        }
    }

    /// <summary>
    /// Does nothing when the bag is full, so a claim never goes ahead without room for the items.
    /// </summary>
    public void Invoke_Get()
    {
        if (Singleton<ProxyBag>.Instance.CheckBagFull())
            return;

        Dictionary<int, int> rewards = new Dictionary<int, int>();
        // The active value is added under the ItemType.ActiveValue key, next to the item rewards,
        // so one request delivers all of them.
        if (_taskData.RewardActiveValueNum != 0) { rewards.Add((int)ItemType.ActiveValue, _taskData.RewardActiveValueNum); }
        if (_taskData.RewardId1 != 0) { rewards.Add(_taskData.RewardId1, _taskData.RewardNum1); }
        if (_taskData.RewardId2 != 0) { rewards.Add(_taskData.RewardId2, _taskData.RewardNum2); }
        if (_taskData.RewardId3 != 0) { rewards.Add(_taskData.RewardId3, _taskData.RewardNum3); }
        if (_taskData.RewardId4 != 0) { rewards.Add(_taskData.RewardId4, _taskData.RewardNum4); }
        if (_taskData.RewardId5 != 0) { rewards.Add(_taskData.RewardId5, _taskData.RewardNum5); }

        // The task type name is read through DailyTaskChineseType and used as the tip text for
        // this item exchange.
        ProxyUser.Instance.ExChangeItemTip = ((DailyTaskChineseType)_taskData.DailyTaskType).ToString();

        // The callback logs keys 1 and 2 (gold and diamonds, per the inline notes) from the same
        // dictionary that was passed in.
        ProxyUser.Instance.ReqAddItems(ref rewards, () =>
        {
            if (rewards.ContainsKey(1))//金币获取统计
                CollectInfoManager.OnSourcesOutputConsumpt(TalkingDataEvent.Gold_Get, SourceGetChineseType.任务及活动.ToString(), rewards[1]);
            if (rewards.ContainsKey(2))//钻石获取统计
                CollectInfoManager.OnSourcesOutputConsumpt(TalkingDataEvent.Silver_Get, SourceGetChineseType.任务及活动.ToString(), rewards[2]);
        });

        // Both branches record gift pack rewards in the two login records and mark login data for
        // saving; the first refreshes the row without ReqFinishTaskFlag, the second sends the
        // finish flag.
        if (_taskData.DailyTaskType == DailyTaskType.BigLiBaoTask && _curValue < _taskData.AchieveValue1)
        {
            Singleton<HuoDongBigLiBaoManager>.Instance.GetRewards(WebServerMonitor.Instance.LoginData, _taskData.Level);
            Singleton<HuoDongBigLiBaoManager>.Instance.GetRewards(ProxyUser.Instance.RecLogin, _taskData.Level);
            WebServerMonitor.Instance.SaveLoginMsgPerFrame = true;
            SetData();
        }
        else
        {
            if (_taskData.DailyTaskType == DailyTaskType.BigLiBaoTask)
            {
                Singleton<HuoDongBigLiBaoManager>.Instance.GetRewards(WebServerMonitor.Instance.LoginData, _taskData.Level);
                Singleton<HuoDongBigLiBaoManager>.Instance.GetRewards(ProxyUser.Instance.RecLogin, _taskData.Level);
                WebServerMonitor.Instance.SaveLoginMsgPerFrame = true;
            }

            ProxyUser.Instance.ReqFinishTaskFlag(_taskData);
        }

        if (_taskData.DailyTaskType == DailyTaskType.ChongZhiTask)
        {
            CollectInfoManager.TalkingDataEvent(TalkingDataEvent.RMB_HuoDong, _taskData.AchieveValue1 + "元", string.Empty, string.Empty);

            AccumulateChargeActitivy tActivity = null;
            AccumulateChargeActivityAwards tAwards = null;
            // Looks up the charge activity awards that match this task and reports them only when
            // a match is found.
            Singleton<HuoDongChongZhiManager>.Instance.TryGetChongZhiDataByDailyTaskData(_taskData, out tActivity, out tAwards);

            if (tAwards != null)
            {
                PGCollectClient.Instance.GetAccumulateChargeRewards(ProxyUser.Instance.RecLogin.UserInfo,
                    tAwards.ChargeNum, tAwards.Awards);
            }
        }

        if (_taskData.DailyTaskType == DailyTaskType.RiChangTask)
        {
            // Counts the daily tasks (-1 passed as the last argument) already in HasGet; if that
            // count equals the list length, including an empty list, the all-daily-tasks statistic
            // goes up by 1.
            List<DailyTaskData> dayTaskDatas = new List<DailyTaskData>();
            TaskManager.Instance.GetTaskDatasByType(_taskData.DailyTaskType, ref dayTaskDatas, -1);
            int hasGetCount = 0;
            for(int i = 0, length = dayTaskDatas.Count; i < length; i++)
            {
                TaskItemStateType taskItemStateType = TaskManager.Instance.GetDailyTaskItemStateType(dayTaskDatas[i]);
                if(taskItemStateType == TaskItemStateType.HasGet)
                {
                    hasGetCount++;
                }
            }
            if(hasGetCount == dayTaskDatas.Count)
            {
                //添加7日狂欢成就日常任务事件 --完成所有日常任务
                ProxyUser.Instance.UserStatistics.AddSevenDayStatistics(SevenDayCeleType.FinishAllRiChangCount, 1);
            }
        }
    }

    /// <summary>
    /// Row click handler: NeedToDo goes to the target and CanGet claims, while HasGet and any other
    /// state do nothing.
    /// </summary>
    public void Invoke_ClickSelf()
    {
        if (TaskItemStateType == TaskItemStateType.HasGet)
        {

        }
        else if (TaskItemStateType == TaskItemStateType.NeedToDo)
        {
            Invoke_GoTo();
        }
        else if (TaskItemStateType == TaskItemStateType.CanGet)
        {
            Invoke_Get();
        }
        else
        {

        }
    }
}
