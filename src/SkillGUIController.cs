/*
 * Draws an immediate-mode skill test panel. It runs when the SkillTestBtn toggle is on and the
 * current fight mode is SingleTest or there is no fight manager or mode. The first OnGUI builds
 * the window rectangle and two data pages. Every frame it lays out a button per skill of the
 * player role, plus reset and save buttons. Once a skill is picked, a draggable window shows the
 * page chosen in its toolbar for that skill.
 */
using UnityEngine;
using System.Collections.Generic;

public class SkillGUIController : MonoBehaviour
{

    public GUIStyle GUIStyle;
    public GUIStyle GUIStyle2;

    /// <summary>
    /// Holds one page per tab: SkillGUI and SkillCompGUI are the only keys registered.
    /// </summary>
    private Dictionary<SkillGUIType, DataGUI> _dataGUIs;
    
    private Rect _windowRect;
    /// <summary>
    /// Set from Screen on the first OnGUI, so the default size follows the resolution
    /// at that moment.
    /// </summary>
    private Rect _defaultWindowRect;
    public Rect WindowRect
    {
        get
        {
            return _windowRect;
        }
    }

    /// <summary>
    /// The selected toolbar tab, used as the key into _dataGUIs.
    /// </summary>
    private SkillGUIType _selectGUIType;

    public float ToolBarHeight = 50;

    private bool _init;

    private SkillData _skillData;
    private CharacterBase _character;

   
    /// <summary>
    /// Text kept between frames for the small text area beside the skill buttons.
    /// </summary>
    private string _copyStr = string.Empty;
    
    public void OnGUI()
    {
        // With no fight manager or no current mode, the panel still draws; only a mode other than
        // SingleTest hides it.
        if (FightManager.Instance != null && FightManager.Instance.CurFightMode != null
            && FightManager.Instance.CurFightMode.FightModeType != FightModeType.SingleTest)
        {
            return;
        }

        if (!SingleGameGUIController.Instance.SkillTestBtn)
        {
            return;
        }


        if (!_init)
        {
            _defaultWindowRect = new Rect(Screen.width * 0.5f, 0, Screen.width * 0.6f, Screen.height * 0.9f);
            _windowRect = _defaultWindowRect;

            _dataGUIs = new Dictionary<SkillGUIType, DataGUI>();
            DataGUI gui = null;

            gui = new SkillDataGUI();
            gui.Init(this);
            _dataGUIs.Add(SkillGUIType.SkillGUI, gui);



            gui = null;

            gui = new SkillCompDataGUI();
            gui.Init(this);
            _dataGUIs.Add(SkillGUIType.SkillCompGUI, gui);
        }

        // Width and height snap back to the default every frame, while the position keeps any drag
        // made through DoWindow.
        _windowRect = new Rect(_windowRect.x, _windowRect.y, _defaultWindowRect.width, _defaultWindowRect.height);

        _character = CharacterManager.Instance.Role;
        if (_character != null)
        {
            float btnWidth = 120;
            float btnHeight = 50;
            float x = 900;
            float y = 0;
            _copyStr = GUI.TextArea(new Rect(x - btnWidth, y + btnHeight, btnWidth, btnHeight), _copyStr);


            
            // Lays out one button per skill across every list in SkillDatas.
            foreach (var item in _character.SkillCtrl.SkillDatas)
            {
                for (int i = 0; i < item.Value.Count; i++)
                {
                    // Clicking both selects the skill for the window and fires it through the
                    // network controller, facing the role's current direction.
                    if (GUI.Button(new Rect(x, y, btnWidth, btnHeight), item.Value[i].Name, GUIStyle2))
                    {
                        _skillData = item.Value[i];
                        _character.NetWorkCtrl.TriggerSkill(item.Value[i].Id, _character.Flipped, null);
                        
                    }
                    // Buttons go at x 900, 1020, 1140 and 1260; at 1260 the test fails, so the
                    // next button wraps back to 900 one row lower, giving four per row.
                    if (x < 1250)
                    {
                        x += btnWidth;
                    }
                    else
                    {
                        x = 900;
                        y += btnHeight;
                    }
                }
            }


            x = 0;
            y = Screen.height - btnHeight;
            // Clears the cached skill data and the object pool, then reloads the test scene in
            // SingleTest mode so the data is read again.
            if (GUI.Button(new Rect(x, y, btnWidth, btnHeight), "重置数据", GUIStyle2))
            {
                DataManager.SkillData = null;
                DataManager.SkillCompData = null;
                Singleton<PoolManager>.Instance.Clear();
                GameRunningData.Instance.ClickBattleFightModeType = FightModeType.SingleTest;
                HudLoading.Instance.ApplicationLoadLevel(SceneName.Test, true, true, 0, false);
            }
            x += btnWidth;
            if (GUI.Button(new Rect(x, y, btnWidth, btnHeight), "保存数据", GUIStyle2))
            {
                // Saves the skill data, then collects the Data of every skill component across all
                // component lists and saves those too.
                SaveEditorData.SaveSkillData(CharacterManager.Instance.Role.SkillCtrl.SkillDatas);

                List<SkillCompData> SkillComps = new List<SkillCompData>();
                foreach (var item in CharacterManager.Instance.Role.SkillCtrl.SkillCompCtrls)
                {
                    foreach (var skillcomp in item.Value)
                    {
                        SkillComps.Add(skillcomp.Data);
                    }
                }
                SaveEditorData.SaveSkillCompData(SkillComps);
            }
            x += btnWidth;
        }

        if (_character != null && _skillData != null)
        {
            // GUI.Window returns the moved rectangle, which is kept so dragging sticks.
            _windowRect = GUI.Window(0, _windowRect, DoWindow, string.Empty, GUIStyle);
        }

        // Set only after the first full pass, so the setup block above runs once.
        _init = true;
    }

    public void DoWindow(int windowId)
    {
        // The tab index is cast to SkillGUIType and used as a key into _dataGUIs, so the
        // SkillGUIChineseType names must line up with page types.
        _selectGUIType = (SkillGUIType)GUI.Toolbar(new Rect(0, 0, _windowRect.width, ToolBarHeight), (int)_selectGUIType, System.Enum.GetNames(typeof(SkillGUIChineseType)));

        _dataGUIs[_selectGUIType].OnGUI(_skillData, CharacterManager.Instance.Role);

        // A drag rectangle far larger than the window lets any part of it start a drag.
        GUI.DragWindow(new Rect(0, 0, 10000, 10000));
    }


    
}
