/*
 * An NGUI popup list control whose selected entry is the string value passed in by UpdateUI and
 * returned by GUI.
 */
using UnityEngine;

public class StateGUIPopupList : StateGUIControlBase
{
    public UIPopupList PopupList;

    public override void Init(string value, Vector2 position)
    {
        base.Init(value, position);
    }

    public override void UpdateUI(string value)
    {
        base.UpdateUI(value);
        // Sets the current selection to the given value string.
        PopupList.value = value;
    }

    public override string GUI()
    {
        return PopupList.value;
    }
}
