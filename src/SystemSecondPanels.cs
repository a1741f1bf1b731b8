/*
 * Holds the settings HUD's second-level panels, keyed by an inspector-set Index. It opens one
 * while closing the others, tracks the current panel for close and server-control callbacks, and
 * sets the shared title.
 */
using System.Collections.Generic;
using UnityEngine;

public class SystemSecondPanels : MonoBehaviour
{
    public AccountManagePanel AccountManagePanel;

    public List<SystemSecondPanelStru> Panels;
    public UILabel Title;
    private HudSystemSetting _manager;
    public HudSystemSetting Manager => _manager;

    private SystemSecondPanelBase _curPanel;

    public void Init(HudSystemSetting manager)
    {
        _manager = manager;
        for (var i = 0; i < Panels.Count; i++)
        {
            Panels[i].Panel.Init(this);
        }
    }

    /// <summary>
    /// Panels are matched on their Index field. With duplicate indices the last match becomes
    /// current and sets the title, and an unmatched index leaves _curPanel unchanged while still
    /// closing every panel.
    /// </summary>
    public void OpenPanel(int index)
    {
        for (var i = 0; i < Panels.Count; i++)
        {
            if (index == Panels[i].Index)
            {
                Panels[i].Panel.OpenPanel();
                _curPanel = Panels[i].Panel;
                ChangeTitle(Panels[i].Name);
            }
            else
            {
                Panels[i].Panel.ClosePanel();
            }
        }
    }

    public void Invoke_Close()
    {
        // The container closes only when the current panel reports itself fully closed. Otherwise
        // the panel has just stepped back inside itself.
        if (_curPanel.ClosePanel())
        {
            _manager.MainPanel.SetActive(true);
            gameObject.SetActive(false);
        }
    }

    public void ChangeTitle(string name)
    {
        Title.text = name;
    }

    public void OnServerControlSuccess()
    {
        if (_curPanel != null)
        {
            _curPanel.OnServerControlSuccess();
        }
    }
}

/// <summary>
/// Serializable so the panel list can be filled in the inspector, with Index as the key used by
/// OpenPanel.
/// </summary>
[System.Serializable]
public class SystemSecondPanelStru
{
    public int Index;
    public string Name;
    public SystemSecondPanelBase Panel;
}
