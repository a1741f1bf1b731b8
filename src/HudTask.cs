/*
 * Runs the task HUD's tabs and their matching second-level panels. Init1 passes itself to every
 * panel and tab, builds the list of banned task types, and lays out only the allowed tabs. It then
 * opens the daily tab. Later requests from OpenPanel or GoTo search only the allowed tabs, and a
 * tab click opens the panels with that tab's TaskType and closes the rest.
 */
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using Newtonsoft.Json;
using UnityEngine;

public class HudTask : HudTabWinsBase
{
    public List<TaskTab> TaskTabs;
    public List<TaskSecondPanel> TaskSecondPanels;

    private List<TaskType> BanTaskTypes;

    /// <summary>
    /// Holds only the tabs that passed the ban check, in TaskTabs order. OpenPanel and OnClickTab
    /// use this list, not TaskTabs.
    /// </summary>
    private List<TaskTab> _taskOpenTabs = new List<TaskTab>();
    public bool Enable = true;

    public override void Init1()
    {
        base.Init1();
        for (int i = 0; i < TaskSecondPanels.Count; i++)
        {
            TaskSecondPanels[i].Init(this);
        }

        for (int i = 0; i < TaskTabs.Count; i++)
        {
            TaskTabs[i].Init(this);
        }

        HandleBanHuoDongTyps();
        SetHuoDongTabsDisplay();

        // If the daily type is banned or has no tab, nothing opens.
        OpenPanel(TaskType.MeiRiTask);
    }

    public void SetEnable(bool enable)
    {
        Enable = enable;
    }

    public void OpenPanel(TaskType taskType)
    {
        for (int i = 0; i < _taskOpenTabs.Count; i++)
        {
            if (_taskOpenTabs[i].TaskType == taskType)
            {
                _taskOpenTabs[i].Invoke_Open();
                break;
            }
        }
    }

    public override void AddListener()
    {
        base.AddListener();
        for (int i = 0; i < TaskSecondPanels.Count; i++)
        {
            TaskSecondPanels[i].AddListener();
        }
    }

    public override void ReleaseListener()
    {
        base.ReleaseListener();
        for (int i = 0; i < TaskSecondPanels.Count; i++)
        {
            TaskSecondPanels[i].ReleaseListener();
        }
    }

    private void HandleBanHuoDongTyps()
    {
        //新手活动开关关闭，隐藏之
        BanTaskTypes = new List<TaskType>();

        // The XinShou tab is hidden when its show flag is off, and the RiChang tab when server
        // time has not synced.
        if (!Common.ShowXingShouTaskFlag())
        {
            BanTaskTypes.Add(TaskType.XinShou);
        }

        if (!ServerTime.Instance.syncTimeFlag)
        {
            BanTaskTypes.Add(TaskType.RiChang);
        }
    }

    private void SetHuoDongTabsDisplay()
    {
        int k = 0;
        _taskOpenTabs.Clear();
        for (int i = 0; i < TaskTabs.Count; i++)
        {
            if (!BanTaskTypes.Contains(TaskTabs[i].TaskType))
            {
                _taskOpenTabs.Add(TaskTabs[i]);
                TaskTabs[i].gameObject.SetActive(true);
                // Visible tabs stack 66 units apart, so hidden ones leave no gap. For example,
                // with the second of three tabs banned, the others sit at y 0 and -66.
                TaskTabs[i].transform.localPosition = new Vector3(0, -66 * k, 0);
                k++;
            }
            else
            {
                TaskTabs[i].gameObject.SetActive(false);
            }
        }
    }

    private void OnServerTime()
    {
    }

    public override void OnClickTab(TabBase tTaskTab)
    {
        TaskTab tab = tTaskTab as TaskTab;

        for (int i = 0; i < _taskOpenTabs.Count; i++)
        {
            if (tab == _taskOpenTabs[i])
            {
                _taskOpenTabs[i].SetShow(true);
            }
            else
            {
                _taskOpenTabs[i].SetShow(false);
            }
        }

        // Every panel whose TaskType matches is opened, so two panels sharing a type would both
        // show.
        for (int i = 0; i < TaskSecondPanels.Count; i++)
        {
            if (TaskSecondPanels[i].TaskType == tab.TaskType)
            {
                TaskSecondPanels[i].OpenPanel();
            }
            else
            {
                TaskSecondPanels[i].ClosePanel();
            }
        }
    }

    public void SetTabTitle(TaskType taskType, string name)
    {
        for (int i = 0; i < TaskTabs.Count; i++)
        {
            if (TaskTabs[i].TaskType == taskType)
            {
                TaskTabs[i].ChangeTabTitle(name);
            }
        }
    }

    public override void Invoke_Close()
    {
        base.Invoke_Close();
        // Return is called on every panel after the base close, not only on the open one.
        for (int i = 0; i < TaskSecondPanels.Count; i++)
        {
            TaskSecondPanels[i].Return();
        }
    }

    public override void GoTo(string param)
    {
        base.GoTo(param);
        // The parameter must be the enum's integer text. Non-numeric text throws FormatException
        // from int.Parse.
        OpenPanel((TaskType)int.Parse(param));
    }
}
