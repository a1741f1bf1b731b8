/*
 * An NGUI state control that keeps one click callback and runs it when clicked. Init, UpdateUI,
 * GUI and SetPosition only forward to the base class. SetDescript also writes the text into its
 * own label.
 */
using UnityEngine;

public class StateGUIButton : StateGUIControlBase
{
    private Callback _callback;

    public UILabel DescriptLbl;

    public override void Init(string value, Vector2 position)
    {
        base.Init(value, position);
    }

    public override void UpdateUI(string valuee)
    {
        base.UpdateUI(valuee);
    }

    public override string GUI()
    {
        return base.GUI();
    }

    public void ClickCallback(Callback callback)
    {
        // Replaces any previously set callback.
        _callback = callback;
    }

    public override void SetPosition(Vector3 position)
    {
        base.SetPosition(position);
    }

    public override void SetDescript(string value)
    {
        base.SetDescript(value);
        DescriptLbl.text = value;
    }

    public void Invoke_Click()
    {
        // A click before any callback has been set does nothing.
        if (_callback != null)
        {
            _callback();
        }
    }
}
