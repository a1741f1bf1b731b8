/*
 * An NGUI checkbox control that stores its state as a "True"/"False" string through UpdateUI and
 * GUI.
 */
using UnityEngine;

public class StateGUICheckBox :  StateGUIControlBase
{
    public UIToggle Tgl;
    public UILabel DescriptLbl;

    public override void Init(string value, Vector2 position)
    {
        base.Init(value, position);
    }

    public override void UpdateUI(string value)
    {
        base.UpdateUI(value);
        // bool.Parse accepts only true or false, ignoring case, and throws FormatException for
        // anything else.
        Tgl.value = bool.Parse(value);
    }

    public override string GUI()
    {
        // Returns "True" or "False", which UpdateUI can parse back.
        return Tgl.value.ToString();
    }

    public override void SetDescript(string value)
    {
        base.SetDescript(value);
        DescriptLbl.text = value;
    }
}
