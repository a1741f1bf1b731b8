/*
 * Shows one tab per consume-gain activity from the server control data, each with its own cloned
 * DailyTaskPanel. SetData builds the tab names and click callbacks, rebuilds the panels through
 * CreateTaskPanel, then initialises TabsController and its red points. Clicking a tab shows that
 * activity's panel, dates and description. Panels are recycled through a pool rather than
 * destroyed, and _taskPanels, _redPointIds and _huoDongDatas stay index-aligned with the activity
 * list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class XiaoHaoPanel : HuoDongSecondPanel
{
    private Dictionary<int, List<DailyTaskData>> _xiaoHaoTaskDatas;

    private List<DailyTaskPanel> _taskPanels = new List<DailyTaskPanel>();
    /// <summary>
    /// Hidden panels kept for reuse by the next CreateTaskPanel.
    /// </summary>
    private List<DailyTaskPanel> _taskPanelsPool = new List<DailyTaskPanel>();

    public TabsController TabsController;
    public DailyTaskPanel TaskPanelPref;
    public GameObject ContentRoot;
    public UILabel RiQiLbl;
    public UILabel DescriptLbl;

    private List<int> _redPointIds = new List<int>();
    private List<HuoDong> _huoDongDatas = new List<HuoDong>();

    public override void Init(HudHuoDongBase manager)
    {
        base.Init(manager);
        _huoDongType = HuoDongType.XiaoHao;

        // The template is hidden, so its clones start inactive until a tab shows them.
        TaskPanelPref.gameObject.SetActive(false);
        
        _xiaoHaoTaskDatas = TaskManager.Instance.XiaohaoTaskDatas;
        if (_xiaoHaoTaskDatas != null)
        {
            SetData();
        }
    }

    public override bool FilterActivity()
    {
        // Filtered out (true) when the control data is missing, has not been requested, or has no
        // consume-gain activities.
        if (ProxyUser.Instance.RecServerControl == null)
            return true;
        if(!ProxyUser.Instance.HasReqServerControl)
            return true;
        if(ProxyUser.Instance.RecServerControl.ConsumeGainActivity == null ||
            ProxyUser.Instance.RecServerControl.ConsumeGainActivity.Count == 0 )
            return true;

        return false;
    }

    public override void AddListener()
    {
        base.AddListener();
        // Only panels present at this moment get listeners; panels created by a later SetData are
        // not registered here.
        for (int i = 0; i < _taskPanels.Count; i++)
        {
            _taskPanels[i].AddListener();
        }
    }
    public override void ReleaseListener()
    {
        base.ReleaseListener();
        for (int i = 0; i < _taskPanels.Count; i++)
        {
            _taskPanels[i].ReleaseListener();
        }
    }

    public override void SetData()
    {
        base.SetData();

        if (ProxyUser.Instance.RecServerControl.ConsumeGainActivity == null ||
            ProxyUser.Instance.RecServerControl.ConsumeGainActivity.Count == 0)
            return;


        // 设置标签名字
        List<String> tabNameLst = new List<string>();
        List<Action<int>> onClickLst = new List<Action<int>>();
        for (int i = 0; i < ProxyUser.Instance.RecServerControl.ConsumeGainActivity.Count; i++)
        {
            tabNameLst.Add(ProxyUser.Instance.RecServerControl.ConsumeGainActivity[i].ActivityInfo.Title);
            onClickLst.Add(OnTabClick);
        }
        Manager.SetTabTitle(_huoDongType, ProxyUser.Instance.RecServerControl.ConsumeGainActivity[0].ActivityTitle);

        // CreateTaskPanel must run first: it fills _redPointIds, which SetRedPoint reads one entry
        // per tab.
        CreateTaskPanel();
        TabsController.Init(tabNameLst, onClickLst);
        TabsController.SetRedPoint(RedPointType.活动_消耗类型, _redPointIds);
    }

    // 创建对应的 面板
    private void CreateTaskPanel()
    {
        // 回池
        for (int i = 0; i < _taskPanels.Count; i++)
        {
            // The Contains check keeps a panel from being pooled twice.
            if (!_taskPanelsPool.Contains(_taskPanels[i]))
            {
                _taskPanelsPool.Add(_taskPanels[i]);
                _taskPanels[i].gameObject.SetActive(false);
            }
        }
        _taskPanels.Clear();
        _redPointIds.Clear();
        _huoDongDatas.Clear();


        for (int i = 0; i < ProxyUser.Instance.RecServerControl.ConsumeGainActivity.Count; i++)
        {
            DailyTaskPanel taskPanel = null;

            // Reuses the oldest pooled panel before instantiating a new clone from TaskPanelPref.
            if (_taskPanelsPool.Count > 0)
            {
                taskPanel = _taskPanelsPool[0];
                _taskPanelsPool.RemoveAt(0);
            }

            if (taskPanel == null)  
            {
                taskPanel = GameObject.Instantiate(TaskPanelPref.gameObject).GetComponent<DailyTaskPanel>();
            }
            
            
            taskPanel.transform.parent = ContentRoot.transform;
            taskPanel.transform.localScale = Vector3.one;
            taskPanel.transform.localPosition = Vector3.zero;
            
            // Only the first ConsumeGainItem's ConsumeItem string is parsed, with ';' and ':' as
            // separators; the first parsed item's id keys both the task panel and its red point.
            List<NewItemStruct> itemStructs = ExchangeItemData.ParseStrToNewItemStructList(ProxyUser.Instance.RecServerControl.ConsumeGainActivity[i].ConsumeGainItem[0].ConsumeItem, ';', ':');
            taskPanel.Init(HudType.HudHuoDong, (int)itemStructs[0].id, string.Empty);

            _redPointIds.Add((int)itemStructs[0].id);
            _huoDongDatas.Add(ProxyUser.Instance.RecServerControl.ConsumeGainActivity[i].ActivityInfo);

            // Every panel starts hidden; OnTabClick decides which one shows.
            taskPanel.gameObject.SetActive(false);
            _taskPanels.Add(taskPanel);
        }
    }

    public void OnTabClick(int index)
    {
        for (int i = 0; i < _taskPanels.Count; i++)
        {
            // Exactly the clicked panel is shown, and the labels take that activity's dates and
            // description. An index outside the list hides all panels and leaves the labels as
            // they were.
            if (i == index)
            {
                _taskPanels[i].gameObject.SetActive(true);

                RiQiLbl.text = Singleton<HuoDongManager>.Instance.FormatTimeUI(_huoDongDatas[i].StartTime, _huoDongDatas[i].EndTime, true, "活动时间");
                DescriptLbl.text = _huoDongDatas[i].Description;
            }
            else
            {
                _taskPanels[i].gameObject.SetActive(false);
            }
        }
    }
}
