/*
 * Builds and orders the task list for one DailyTaskType. Init creates TaskItem instances from
 * TaskManager data on first use, or again for ChongZhiTask after a server change, and sorts them
 * by Level. It then refreshes each item's state, groups the items by state and stacks them 95
 * units apart. AddListener and ReleaseListener must be called in pairs; while listening, a
 * finished-task message re-sorts the items and slides them to their new slots, and statistics
 * messages rerun Init. The optional DailyTaskActiveValuePanel is initialized and subscribed
 * alongside the list.
 */
using System.Collections.Generic;

using UnityEngine;
using DG.Tweening;

public class DailyTaskPanel : MonoBehaviour
{
    public UIGrid TaskItemsRoot;
    public DailyTaskType DailyTaskType = DailyTaskType.MeiRiTask;
    public string ItemName = "DailyTaskItem";
    public UIScrollView ScrollView;
    public DailyTaskActiveValuePanel DailyTaskActiveValuePanel;

    private TaskItem taskItemPrefab;
    public TaskItem TaskItemPrefab
    {
        get
        {
            if (null == taskItemPrefab)
            {
                // Loaded once from the Hud items folder by ItemName and cached; the loaded object
                // must carry a TaskItem component.
                taskItemPrefab = (GameRunningData.Instance.Load(ResourceType.Hud + "/$Items/" + ItemName, CacheResType.None) as GameObject).GetComponent<TaskItem>();
            }
            return taskItemPrefab;
        }
    }


    private List<TaskItem> _taskItems = new List<TaskItem>();

    public void Init(HudType curHudType = HudType.HudTask, int otherParam = -1, string additionalKey = "")
    {
        List<DailyTaskData> taskDatas = new List<DailyTaskData>();
        // Existing items are reused on later calls, so only their state and order are refreshed. A
        // full rebuild happens only when the list is empty, or when a ChongZhiTask panel sees
        // ChangeServerFlag.
        if (_taskItems == null ||
            _taskItems.Count == 0 ||
            (DailyTaskType == DailyTaskType.ChongZhiTask && TaskManager.Instance.ChangeServerFlag))
        {
            if (_taskItems != null && _taskItems.Count > 0)
            {
                for (int i = 0; i < _taskItems.Count; i++)
                {
                    Destroy(_taskItems[i].gameObject);
                }
                _taskItems.Clear();
            }

            TaskManager.Instance.GetTaskDatasByType(DailyTaskType, ref taskDatas, otherParam, additionalKey);
            DailyTaskData tempTaskData = null;
            // Orders by Level, highest first: levels [1, 3, 2] become [3, 1, 2] after i = 0 and
            // [3, 2, 1] after i = 1.
            for (int i = 0; i < taskDatas.Count; i++)
            {
                for (int j = i; j < taskDatas.Count; j++)
                {
                    if (taskDatas[i].Level < taskDatas[j].Level)
                    {
                        tempTaskData = taskDatas[i];
                        taskDatas[i] = taskDatas[j];
                        taskDatas[j] = tempTaskData;
                    }
                }
            }
            for (int i = 0; i < taskDatas.Count; i++)
            {
                TaskItem taskItem = Instantiate(TaskItemPrefab);
                taskItem.transform.parent = TaskItemsRoot.transform;
                taskItem.transform.localScale = Vector3.one;
                // Items stay hidden until UpdateUI has sorted them, and are then shown at their
                // final positions.
                taskItem.gameObject.SetActive(false);
                taskItem.Init(ScrollView, taskDatas[i], curHudType);
                taskItem.gameObject.SetActive(false);
                _taskItems.Add(taskItem);
            }

            // Cleared after any rebuild, whatever the panel type.
            TaskManager.Instance.ChangeServerFlag = false;
        }

        UpdateUI();

        for (int i = 0; i < _taskItems.Count; i++)
        {
            _taskItems[i].gameObject.SetActive(true);
            _taskItems[i].transform.localPosition = new Vector3(0, -95 * i, 0);
        }

        if(DailyTaskActiveValuePanel != null)
        {
            DailyTaskActiveValuePanel.Init();
        }

        // Cancelling first means repeated Init calls within 0.1 s leave only one pending scroll
        // view reset.
        CancelInvoke("ResetPosition");
        Invoke("ResetPosition",0.1f);
        
    }

    public void AddListener()
    {
        if(DailyTaskActiveValuePanel != null)
        {
            DailyTaskActiveValuePanel.AddListener();
        }

        Broadcast.BroadcastMsg.Instance.AddListener<DailyTaskData>(MSG_HUD.FINISH_TASK_FLAG.ToString(), OnFinishTaskFlag);
        Broadcast.BroadcastMsg.Instance.AddListener<UserStatisticsType>(MSG_HUD.ADD_STATISTICS.ToString(), OnAddStatistics);
        Broadcast.BroadcastMsg.Instance.AddListener<UserStatisticsType>(MSG_HUD.CLEAR_STATISTICS.ToString(), OnAddStatistics);
    }
    public void ReleaseListener()
    {
        if (DailyTaskActiveValuePanel != null)
        {
            DailyTaskActiveValuePanel.ReleaseListener();
        }

        Broadcast.BroadcastMsg.Instance.ReleaseListener<DailyTaskData>(MSG_HUD.FINISH_TASK_FLAG.ToString(), OnFinishTaskFlag);
        Broadcast.BroadcastMsg.Instance.ReleaseListener<UserStatisticsType>(MSG_HUD.ADD_STATISTICS.ToString(), OnAddStatistics);
        Broadcast.BroadcastMsg.Instance.ReleaseListener<UserStatisticsType>(MSG_HUD.CLEAR_STATISTICS.ToString(), OnAddStatistics);
    }

    private void UpdateUI()
    {
        for (int i = 0; i < _taskItems.Count; i++)
        {
            
            _taskItems[i].SetData();
        }
        sortTask();
    }

    /// <summary>
    /// 任务排序
    /// </summary>
    private void sortTask()
    {
        int m = 0;

        int n = 0;

        int j = 0;

        int z = _taskItems.Count;

        for (int i = 0; i < z; i++)
        {
            if (_taskItems[i].TaskItemStateType == TaskItemStateType.DoneButNotCollect)
            {

                _taskItems.Insert(m, _taskItems[i]);

                _taskItems.RemoveAt(i + 1);


                m++;
                n++;
                j++;


            }
            else if (_taskItems[i].TaskItemStateType == TaskItemStateType.NeedToDo || _taskItems[i].TaskItemStateType == TaskItemStateType.UnFinished)
            {
                _taskItems.Insert(n, _taskItems[i]);

                _taskItems.RemoveAt(i + 1);

                n++;
                j++;
            }
            else
            {
                _taskItems.Insert(j, _taskItems[i]);

                _taskItems.RemoveAt(i + 1);

                j++;
            }

           
        }
    }
#region 响应事件

    private void OnFinishTaskFlag(DailyTaskData dailyTaskData)
    {
        UpdateUI();

        for (int i = 0; i < _taskItems.Count; i++)
        {
            // MoveTo slides each item to its sorted slot, where Init places items there directly.
            _taskItems[i].MoveTo(-95 * i);
            _taskItems[i].gameObject.SetActive(true);
        }

        AudioManager.PlaySound(AudioManager.GainGoldFilePath, 0.1f, 1f);

    }

    /// <summary>
    /// Handles both ADD_STATISTICS and CLEAR_STATISTICS; Init runs with its default HudTask, -1 and
    /// empty key arguments.
    /// </summary>
    private void OnAddStatistics(UserStatisticsType type)
    {
        this.Init();
    }

#endregion
    private void ResetPosition()
    {
        ScrollView.ResetPosition();
    }
}
