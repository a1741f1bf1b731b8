/*
 * Edits a heal-over-time buff that restores a percentage of health every Interval seconds. Display
 * binds two immediate-mode text fields straight to the passed parameter. NGUIDisplay instead
 * creates a label and an input pair for each value on the state's GUI item, and OnNGUI later
 * parses them back by the same keys. NGUIParse reads the two values from a flat string array at a
 * shared cursor, after the base class has taken its part.
 */
using UnityEngine;
public class BuffParamGUIAddHealth : BuffParamGUIBase
{
    public override void Display(BuffParamBase buffParam)
    {
        base.Display(buffParam);
        BuffAddHealthParam param = buffParam as BuffAddHealthParam;
        // The label reads "restore {0}% health at each interval", so the value is a percentage,
        // not an absolute amount.
        GUI.Label(new Rect(DataGUI._curHorizonal, DataGUI._curVetical, 600, DataGUI._vetical), string.Format("每一定时间增加{0}%血量", param.AddHealthValue));
        DataGUI.AddVetical(DataGUI._vetical - 10, false);
        // Both fields follow the same pattern: label, a half-row step, the field, then a full-row
        // step.
        param.AddHealthValue = DataGUI.ParseFloat(GUI.TextField(new Rect(DataGUI._curHorizonal, DataGUI._curVetical, 200, 30), param.AddHealthValue.ToString()), param.AddHealthValue);
        DataGUI.AddVetical(DataGUI._vetical, true);

        GUI.Label(new Rect(DataGUI._curHorizonal, DataGUI._curVetical, 600, DataGUI._vetical), string.Format("每{0}秒增加一定血量", param.Interval));
        DataGUI.AddVetical(DataGUI._vetical - 10, false);
        param.Interval = DataGUI.ParseFloat(GUI.TextField(new Rect(DataGUI._curHorizonal, DataGUI._curVetical, 200, 30), param.Interval.ToString()), param.Interval);
        DataGUI.AddVetical(DataGUI._vetical, true);
    }

    public override void NGUIDisplay(StateParamBase stateParam)
    {
        base.NGUIDisplay(stateParam);
        BuffAddHealthParam param = _buffParam as BuffAddHealthParam;
        // Each AddVetical(-1) steps the row cursor before a control, so the two labels and two
        // inputs end up on four separate rows.
        stateParam.AddVetical(-1);
        stateParam.State.StateGUIItem.CreateGUIControl("AddHealthValue_Lbl", GuiControlType.Label, string.Format("每一定时间增加n%血量"), new Vector3(0, stateParam.CurVetical, 0));
        stateParam.AddVetical(-1);
        stateParam.State.StateGUIItem.CreateGUIControl("AddHealthValue", GuiControlType.InputField, param.AddHealthValue.ToString(), new Vector3(0, stateParam.CurVetical, 0));
        stateParam.AddVetical(-1);
        stateParam.State.StateGUIItem.CreateGUIControl("Interval_Lbl", GuiControlType.Label, string.Format("每n秒增加一定血量"), new Vector3(0, stateParam.CurVetical, 0));
        stateParam.AddVetical(-1);
        stateParam.State.StateGUIItem.CreateGUIControl("Interval", GuiControlType.InputField, param.Interval.ToString(), new Vector3(0, stateParam.CurVetical, 0));
    }

    public override void OnNGUI(StateParamBase stateParam)
    {
        base.OnNGUI(stateParam);
        BuffAddHealthParam param = _buffParam as BuffAddHealthParam;
        if (stateParam.State.StateGUIItem != null)
        {
            // The keys here must match those used in NGUIDisplay, and float.Parse throws on empty
            // or non-numeric text.
            param.AddHealthValue = float.Parse(stateParam.State.StateGUIItem.GUI("AddHealthValue"));
            param.Interval = float.Parse(stateParam.State.StateGUIItem.GUI("Interval"));
        }
    }

    public override void NGUIParse(StateParamBase stateParam, string[] strs, ref int index)
    {
        base.NGUIParse(stateParam, strs, ref index);
        BuffAddHealthParam param = _buffParam as BuffAddHealthParam;
        if (strs != null && strs.Length > index)
        {
            // The order is AddHealthValue then Interval, and it must match the order the array was
            // written in; the cursor ends two past where it started.
            param.AddHealthValue = float.Parse(strs[index]); index++;
            param.Interval = float.Parse(strs[index]); index++;
        }
    }
    
}
