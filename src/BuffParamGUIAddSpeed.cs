/*
 * Edits a buff's percent movement speed bonus. Display binds an immediate-mode label and text
 * field to the passed parameter. NGUIDisplay creates an NGUI label and input keyed
 * "AddSpeedValue", OnNGUI parses that input back, and NGUIParse reads the value from a string
 * array.
 */
using UnityEngine;
public class BuffParamGUIAddSpeed : BuffParamGUIBase
{
    public override void Display(BuffParamBase buffParam)
    {
        base.Display(buffParam);
        BuffAddSpeedParam param = buffParam as BuffAddSpeedParam;
        // The label shows "increase movement speed by {0}%" with the current value filled in.
        GUI.Label(new Rect(DataGUI._curHorizonal, DataGUI._curVetical, 600, DataGUI._vetical), string.Format("增加{0}%的移速", param.AddSpeedValue));
        DataGUI.AddVetical(DataGUI._vetical - 10, false);
        param.AddSpeedValue = DataGUI.ParseFloat(GUI.TextField(new Rect(DataGUI._curHorizonal, DataGUI._curVetical, 200, 30), param.AddSpeedValue.ToString()), param.AddSpeedValue);
        DataGUI.AddVetical(DataGUI._vetical, true);
    }

   

    public override void NGUIDisplay(StateParamBase stateParam)
    {
        base.NGUIDisplay(stateParam);
        BuffAddSpeedParam param = _buffParam as BuffAddSpeedParam;
        stateParam.AddVetical(-1);
        // Unlike the Display label, this text is not formatted, so the placeholder stays as
        // written.
        stateParam.State.StateGUIItem.CreateGUIControl("AddSpeedValue_Lbl", GuiControlType.Label, "增加{0}%的移速", new Vector3(0, stateParam.CurVetical, 0));
        stateParam.AddVetical(-1);
        stateParam.State.StateGUIItem.CreateGUIControl("AddSpeedValue", GuiControlType.InputField, param.AddSpeedValue.ToString(), new Vector3(0, stateParam.CurVetical, 0));
    }

    public override void OnNGUI(StateParamBase stateParam)
    {
        base.OnNGUI(stateParam);
        BuffAddSpeedParam param = _buffParam as BuffAddSpeedParam;
        if (stateParam.State.StateGUIItem != null)
        {
            // Runs only once the state has a GUI item; float.Parse throws if the input is not a
            // number.
            param.AddSpeedValue = float.Parse(stateParam.State.StateGUIItem.GUI("AddSpeedValue"));
        }
    }

    /// <summary>
    /// Declared override, so a call through the base type reaches this NGUIParse after the
    /// base one.
    /// </summary>
    public override void NGUIParse(StateParamBase stateParam, string[] strs, ref int index)
    {
        base.NGUIParse(stateParam, strs, ref index);
        BuffAddSpeedParam param = _buffParam as BuffAddSpeedParam;
        if (strs != null && strs.Length > index)
        {
            // One entry is consumed, and the shared cursor then points at whatever comes next.
            param.AddSpeedValue = float.Parse(strs[index]); index++;
        }
    }
}
