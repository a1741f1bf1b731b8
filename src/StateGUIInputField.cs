/*
 * An NGUI text input control whose string value is set by UpdateUI and read back unchanged by GUI.
 */
using UnityEngine;

public class StateGUIInputField : StateGUIControlBase
{
    public UIInput Input;

    public override void Init(string value, Vector2 position)
    {
        base.Init(value, position);
    }

    public override void UpdateUI(string value)
    {
        base.UpdateUI(value);
        Input.value = value;
    }

    public override string GUI()
    {
        // Returns the raw text; callers such as the buff editors do their own parsing.
        return Input.value;
    }
}
