/*
 * Displays and edits one AI state as a draggable node in a state-graph editor. Init binds the
 * StateBase and clears any old controls. Each frame, Update writes the node's position back into
 * the state, removes the node once its Id leaves the manager's States, and applies the shared
 * scale slider. CreateGUIControl and GUI store and read per-property controls by name. The mouse
 * handlers open a right-click menu to add, delete or retype the state, keep middle-button flags,
 * and pass double clicks on so that two double-clicked nodes get linked.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class StateGUIItem : MonoBehaviour
{
    public UILabel TitleLbl;
    public Transform Content;
    public UI2DSprite Background;
    public StateBase State;
    public UIDragObject UIDragObject;
    private Dictionary<string, StateGUIControlBase> _allGUIControls;
    public bool MouseButtonDownButton2;
    public bool MouseButtonUpButton2;
    public bool MouseDoubleClick;
    public UIDragObject DragObject;
    public bool Drag;
    int timerIndex;

    /// <summary>
    /// Must run before CreateGUIControl, because the control dictionary is only created here.
    /// Calling it again destroys the controls made since the last call.
    /// </summary>
    public void Init(StateBase state, bool drag)
    {
        State = state;
        Drag = drag;
        DragObject.enabled = drag;
        // The int state type is cast to StateChineseType and its enum name becomes the title; a
        // value with no matching member prints as its number.
        TitleLbl.text = ((StateChineseType)state.AIStateData.StateType).ToString();

        if (_allGUIControls != null)
        {
            foreach (var i in _allGUIControls)
            {
                Destroy(i.Value.gameObject);
            }
        }
        _allGUIControls = new Dictionary<string, StateGUIControlBase>();
    }

    void Update()
    {
        // The state's stored position follows the node's local position while it is dragged.
        State.Position.x = transform.localPosition.x;
        State.Position.y = transform.localPosition.y;
        // The node destroys itself once its state's Id is no longer a key in the manager's States;
        // a null Manager skips this check.
        if (State.Manager != null && !State.Manager.States.ContainsKey(State.AIStateData.Id))
        {
            Destroy(gameObject);
        }
        if (State.Using)
        {
            TitleLbl.color = new Color(0, 1, 0, 1);
        }
        else
        {
            TitleLbl.color = new Color(1, 1, 1, 1);
        }

        // All three axes take the controller's GuiScaleValue, which its slider keeps between 0 and
        // 0.6.
        transform.localScale = new Vector3(SingleGameGUIController.Instance.StateGUIController.GuiScaleValue, SingleGameGUIController.Instance.StateGUIController.GuiScaleValue, SingleGameGUIController.Instance.StateGUIController.GuiScaleValue);
    }

    public StateGUIControlBase CreateGUIControl(string propertyName, GuiControlType type, string value, Vector3 position)
    {
        var stateGUIControl = SingleGameGUIController.Instance.StateGUIController.CreateStateGUIControl(Content, type, value, position);
        // Dictionary.Add throws on a repeated propertyName, so each property can be created only
        // once per Init.
        _allGUIControls.Add(propertyName, stateGUIControl);
        return stateGUIControl;
    }

    public void SetBackgroundHeight()
    {
        // Each absolute value is truncated to int separately; for example, _curVetical -120.5 and
        // a content y of -40 give 120 + 40 = 160.
        Background.height = (int)Mathf.Abs(State.StateParam._curVetical) + (int)Mathf.Abs(Content.localPosition.y);
    }

    public string GUI(string propertyName)
    {
        // Throws KeyNotFoundException for a name that CreateGUIControl never registered.
        return _allGUIControls[propertyName].GUI();
    }

    public void Invoke_Click()
    {
        // Reacts only to a right-button release. A node without dragging hands the state to
        // PlotDirectorEditController; a draggable node builds the context menu.
        if (Input.GetMouseButtonUp(1))
        {
            if (!Drag)
            {
                SingleGameGUIController.Instance.PlotDirectorEditController.Change(State);
                return;
            }
            else
            {
                List<GUIMenuData> datas = new List<GUIMenuData>();
                var guiMenuData1 = new GUIMenuData();
                guiMenuData1.Descript = "添加状态";
                guiMenuData1.callBack = () =>
                {
                    State.Manager.AddDefaultState(State);
                    SingleGameGUIController.Instance.StateNGUIMenu.gameObject.SetActive(false);
                };
                datas.Add(guiMenuData1);
                // AIBehaviorNothing and AIBehaviorHit states get no delete entry, and the check
                // inside the loop below also gives them no type-change entries.
                if (State.AIStateData.StateType != (int)StateType.AIBehaviorNothing && State.AIStateData.StateType != (int)StateType.AIBehaviorHit)
                {
                    var guiMenuData2 = new GUIMenuData();
                    guiMenuData2.Descript = "删除状态";
                    guiMenuData2.callBack = () =>
                    {
                        State.Manager.RemoveState(State);
                        SingleGameGUIController.Instance.StateNGUIMenu.gameObject.SetActive(false);
                    };
                    datas.Add(guiMenuData2);
                }

                foreach (StateType type in Enum.GetValues(typeof(StateType)))
                {
                    if (State.AIStateData.StateType == (int)StateType.AIBehaviorNothing || State.AIStateData.StateType == (int)StateType.AIBehaviorHit)
                    {
                        continue;
                    }
                    // A new GUIMenuData is made each pass, so each callback reads its own Typee.
                    var guiMenuData = new GUIMenuData();
                    guiMenuData.Typee = (int)type;
                    guiMenuData.Descript = ((StateChineseType)type).ToString();
                    // Retyping rebuilds the state: the type and a fresh default parameter string
                    // go into the same AIStateData. A new StateBase replaces the old one under the
                    // same Id, and it keeps this GUI item and the old position.
                    guiMenuData.callBack = () =>
                    {
                        State.AIStateData.StateType = guiMenuData.Typee;
                        var stateParameter = StateFactory.Instance.CreateStateParam((StateType)State.AIStateData.StateType);
                        State.AIStateData.StateParam = stateParameter.ToString();
                        State.StateChineseType = (StateChineseType)State.AIStateData.StateType;
                        var state = StateFactory.Instance.CreateState(State.AIStateData, State.WorldGoods, State.Manager);
                        state.StateGUIItem = this;
                        state.Manager.States[State.AIStateData.Id] = state;
                        state.Position = State.Position;

                        // Every state whose ToStates holds the old state has the entry at IndexOf,
                        // and the condition at that index, pointed at the new state, and the
                        // transition is redrawn.
                        foreach (var i in state.Manager.States)
                        {
                            if (i.Value.ToStates.Contains(State))
                            {
                                int index = i.Value.ToStates.IndexOf(State);
                                i.Value.ToStates[index] = state;
                                i.Value.Conditions[index].ToState = state;
                                SingleGameGUIController.Instance.StateGUIController.DrawTransition(i.Value, state);
                            }
                        }
                        // The new state takes over the old outgoing lists, and each condition's
                        // State is re-pointed so that it belongs to the new state.
                        state.ToStates = State.ToStates;
                        state.Conditions = State.Conditions;
                        state.UpdateToStatesData();
                        foreach (var condition in state.Conditions)
                        {
                            condition.State = state;
                        }

                        SingleGameGUIController.Instance.StateNGUIMenu.gameObject.SetActive(false);
                    };
                    datas.Add(guiMenuData);
                }
                // The menu opens 50 units right of the node, offset by the controller's position.
                // clickIndex 1 makes it close on a left-button or middle-button release.
                SingleGameGUIController.Instance.StateNGUIMenu.Open(datas, new Vector2(State.Position.x, State.Position.y) + (Vector2)SingleGameGUIController.Instance.StateGUIController.transform.localPosition + new Vector2(50, 0), "状态操作", 1, false);
            }
        }

        if (Input.GetMouseButtonUp(2))
        {
            // A middle-button release resets both flags that Invoke_Press and Invoke_Release set.
            MouseButtonUpButton2 = false;
            MouseButtonDownButton2 = false;
        }
    }

    public void Invoke_Press()
    {
        if (Input.GetMouseButtonDown(2))
        {
            MouseButtonDownButton2 = true;
            MouseButtonUpButton2 = false;
        }
    }

    public void Invoke_Release()
    {
        if (Input.GetMouseButtonUp(2))
        {
            MouseButtonUpButton2 = true;
        }
    }

    public void Invoke_MouseDoubleClick()
    {
        // Cancelling the old timer and starting a new one keeps MouseDoubleClick true for the
        // interval 2 after the latest double click.
        GameRunningData.Instance.RemoveTimer(timerIndex);
        MouseDoubleClick = true;
        timerIndex = GameRunningData.Instance.Timer(2, () =>
        {
            MouseDoubleClick = false;
        });
        if (!Drag)
        {
            SingleGameGUIController.Instance.PlotDirectorEditController.OnMouseDoubleClick(State);
        }
        else
        {
            // The controller looks for another node whose flag is still set; double-clicking A and
            // then B within that time adds a condition from A to B.
            SingleGameGUIController.Instance.StateGUIController.OnMouseDoubleClick(State);
        }
    }

    public void Fold(bool fold = false)
    {
        // Folding hides every control and shrinks the background to 30; unfolding shows them and
        // recomputes the height from the content.
        if (fold)
        {
            foreach (var i in _allGUIControls)
            {
                i.Value.gameObject.SetActive(false);
            }
            Background.height =  30;
        }
        else
        {
            foreach (var i in _allGUIControls)
            {
                i.Value.gameObject.SetActive(true);
            }
            SetBackgroundHeight();
        }
    }
}
