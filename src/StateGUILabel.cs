/*
 * An NGUI label control whose displayed text is both the value set and the value read back.
 */
using UnityEngine;

public class StateGUILabel : StateGUIControlBase
{
    public UILabel Lbl;

    public override void Init(string value, Vector2 position)
    {
        base.Init(value, position);
    }

    public override void UpdateUI(string value)
    {
        base.UpdateUI(value);
        Lbl.text = value;
    }

    public override string GUI()
    {
        // Returns whatever the label currently shows.
        return Lbl.text;
    }
}
