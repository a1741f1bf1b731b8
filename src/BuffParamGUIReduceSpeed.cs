/*
 * Edits a buff's percent movement slowdown. Display binds an immediate-mode text field to the
 * passed parameter. NGUIDisplay creates an NGUI label and input, OnNGUI parses the input back by
 * the same key, and NGUIParse reads the value from a string array at a shared cursor. Every method
 * runs its base version first.
 */
using UnityEngine;
public class BuffParamGUIReduceSpeed : BuffParamGUIBase
{
    public override void Display(BuffParamBase buffParam)
    {
        base.Display(buffParam);
        BuffReduceSpeedParam param = buffParam as BuffReduceSpeedParam;
        // The label reads "reduce movement speed by {0}%".
        GUI.Label(new Rect(DataGUI._curHorizonal, DataGUI._curVetical, 600, DataGUI._vetical), string.Format("减少{0}%移速", param.ReduceSpeedValue));
        DataGUI.AddVetical(DataGUI._vetical - 10, false);
        param.ReduceSpeedValue = DataGUI.ParseFloat(GUI.TextField(new Rect(DataGUI._curHorizonal, DataGUI._curVetical, 200, 30), param.ReduceSpeedValue.ToString()), param.ReduceSpeedValue);
        DataGUI.AddVetical(DataGUI._vetical, true);
    }
    public override void NGUIDisplay(StateParamBase stateParam)
    {
        base.NGUIDisplay(stateParam);
        BuffReduceSpeedParam param = _buffParam as BuffReduceSpeedParam;
        stateParam.AddVetical(-1);
        // This label text is passed as written, with no string.Format call.
        stateParam.State.StateGUIItem.CreateGUIControl("ReduceSpeedValue_Lbl", GuiControlType.Label, "减少{0}%移速", new Vector3(0, stateParam.CurVetical, 0));
        stateParam.AddVetical(-1);
        stateParam.State.StateGUIItem.CreateGUIControl("ReduceSpeedValue", GuiControlType.InputField, param.ReduceSpeedValue.ToString(), new Vector3(0, stateParam.CurVetical, 0));
    }

    public override void OnNGUI(StateParamBase stateParam)
    {
        base.OnNGUI(stateParam);
        BuffReduceSpeedParam param = _buffParam as BuffReduceSpeedParam;
        if (stateParam.State.StateGUIItem != null)
        {
            // float.Parse throws on empty or non-numeric input.
            param.ReduceSpeedValue = float.Parse(stateParam.State.StateGUIItem.GUI("ReduceSpeedValue"));
        }
    }

    public override void NGUIParse(StateParamBase stateParam, string[] strs, ref int index)
    {
        base.NGUIParse(stateParam, strs, ref index);
        BuffReduceSpeedParam param = _buffParam as BuffReduceSpeedParam;
        if (strs != null && strs.Length > index)
        {
            // Takes one entry after the base's entries and leaves the cursor just past it.
            param.ReduceSpeedValue = float.Parse(strs[index]); index++;
        }
    }
}
