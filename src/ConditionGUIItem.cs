/*
 * Shows one condition, a link between two AI states, as an NGUI panel. The panel sits midway
 * between the two states and holds the condition's editable controls in a dictionary keyed by
 * property name. Init must run before CreateGUIControl so the dictionary exists. Each frame,
 * Update repositions and rescales the panel and destroys it once its condition is no longer
 * attached. A right-click menu can delete the condition or replace it with a new one of another
 * type.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class ConditionGUIItem : MonoBehaviour
{
    public UILabel TitleLbl;
    public Transform Content;
    public UI2DSprite Background;

    /// <summary>
    /// The condition shown here; Update uses its State and ToState for placement and its lifetime
    /// check.
    /// </summary>
    public ConditionBase Condition;
    
    /// <summary>
    /// Maps property names to the controls created for them; GUI and Fold both go through it.
    /// </summary>
    private Dictionary<string, StateGUIControlBase> _allGUIControls;

    public void Init(ConditionBase condition)
    {
        Condition = condition;
        // The title is the condition type cast to ConditionChineseType and rendered as that enum's
        // name.
        TitleLbl.text = ((ConditionChineseType)Condition.ConditionType).ToString();

        // On a repeat Init, the controls of the previous condition are destroyed and the map is
        // replaced, so old keys cannot collide with new ones.
        if (_allGUIControls != null)
        {
            foreach (var item in _allGUIControls)
            {
                Destroy(item.Value.gameObject);
                Debug.LogError("Delete " + item.Key);
            }
        }
        _allGUIControls = new Dictionary<string, StateGUIControlBase>();
    }

    void Update()
    {
        // Places the panel at the midpoint of the two states, e.g. (100,0) and (300,200) give
        // (200,100).
        transform.localPosition = new Vector3((Condition.State.Position.x + Condition.ToState.Position.x) / 2, (Condition.State.Position.y + Condition.ToState.Position.y) / 2, 0);
        // The panel removes itself once the source state's Id is missing from the manager or the
        // condition has left that state's list. Replacing the condition through the menu below
        // triggers this second case.
        if (!Condition.State.Manager.States.ContainsKey(Condition.State.AIStateData.Id) || !Condition.State.Conditions.Contains(Condition))
        {
            if (_allGUIControls != null)
            {
                foreach (var item in _allGUIControls)
                {
                    Destroy(item.Value.gameObject);
                }
            }
            Destroy(gameObject);
        }
        // Destroy is deferred to the end of the frame in Unity, so this line still runs on the
        // frame the panel is removed.
        transform.localScale = new Vector3(SingleGameGUIController.Instance.StateGUIController.GuiScaleValue, SingleGameGUIController.Instance.StateGUIController.GuiScaleValue, SingleGameGUIController.Instance.StateGUIController.GuiScaleValue);
    }

    public StateGUIControlBase CreateGUIControl(string propertyName, GuiControlType type, string value, Vector3 position)
    {
        StateGUIControlBase guiItem = SingleGameGUIController.Instance.StateGUIController.CreateStateGUIControl(Content, type, value, position);
        // Dictionary.Add throws ArgumentException if the property name is already present, so each
        // name can be created only once per Init.
        _allGUIControls.Add(propertyName, guiItem);
        return guiItem;
    }

    public void SetBackgroundHeight()
    {
        // Adds the absolute row offset of the condition's parameter to the content offset, e.g.
        // _curVetical -120 and Content y -40 give a height of 160.
        Background.height = (int)Mathf.Abs(Condition.Param._curVetical) + (int)Mathf.Abs(Content.localPosition.y);
    }

    public string GUI(string propertyName)
    {
        // The indexer throws KeyNotFoundException for a name that CreateGUIControl never added.
        return _allGUIControls[propertyName].GUI();
    }

    public void Invoke_Click()
    {
        // Responds only when the right mouse button is released.
        if (Input.GetMouseButtonUp(1))
        {
            List<GUIMenuData> menuDatas = new List<GUIMenuData>();
            GUIMenuData data = new GUIMenuData();

            data = new GUIMenuData();
            data.Descript = "删除条件";
            data.callBack = () =>
            {
                Condition.State.Manager.RemoveCondition(Condition);
                SingleGameGUIController.Instance.StateNGUIMenu.gameObject.SetActive(false);
            };
            menuDatas.Add(data);

            // Adds one menu entry per ConditionType value, storing its integer in Typee; each
            // lambda captures its own menuData.
            foreach (ConditionType type in Enum.GetValues(typeof(ConditionType)))
            {
                GUIMenuData menuData = new GUIMenuData();
                menuData.Typee = (int)type;
                menuData.Descript = ((ConditionChineseType)type).ToString();
                menuData.callBack = () =>
                {
                    Debug.LogError(type);
                    // The new parameter and type are first set on the current condition, then a
                    // separate condition is built for the same pair of states.
                    Condition.Param = StateFactory.Instance.CreateConditionParam((ConditionType)menuData.Typee, Condition, string.Empty);
                    Condition.Param.Condition = Condition;
                    Condition.ConditionType = (ConditionType)menuData.Typee;

                    ConditionBase condition = StateFactory.Instance.CreateCondition(Condition.State, Condition.ToState, (ConditionType)menuData.Typee, string.Empty);
                    int index = Condition.State.Conditions.IndexOf(Condition);
                    // The new condition takes the old one's slot so list order is kept, and the
                    // old condition drops out of the list.
                    Condition.State.Conditions[index] = condition;
                    Condition.State.UpdateToStatesData();
                    // This writes to the parameter assigned to the old condition above, not to the
                    // replacement's.
                    Condition.Param.CreateGUI = false;
                    SingleGameGUIController.Instance.StateNGUIMenu.gameObject.SetActive(false);
                };
                menuDatas.Add(menuData);
            }
            // The menu opens 50 px to the right of the condition, shifted by the state GUI
            // controller's offset.
            SingleGameGUIController.Instance.StateNGUIMenu.Open(menuDatas, new Vector2(Condition.Position.x, Condition.Position.y) + (Vector2)SingleGameGUIController.Instance.StateGUIController.transform.localPosition + new Vector2(50, 0), "条件操作");
        }
    }

    public void Fold(bool fold = false)
    {
        if (fold)
        {
            foreach (var item in _allGUIControls)
            {
                item.Value.gameObject.SetActive(false);
            }
            // Folded, the panel shrinks to a 30 px title strip; unfolding shows the controls again
            // and recomputes the height from the rows.
            Background.height = 30;
        }
        else
        {
            foreach (var item in _allGUIControls)
            {
                item.Value.gameObject.SetActive(true);
            }
            SetBackgroundHeight();
        }
    }
}
