/*
 * Edits a poison buff that removes a percentage of health every Interval seconds. Display binds
 * two immediate-mode text fields to the passed parameter. NGUIDisplay builds a label and an input
 * for each value on the state's GUI item. OnNGUI parses those inputs back by the same keys, and
 * NGUIParse fills both values from a string array at a shared cursor once the base has taken its
 * own entries.
 */
using UnityEngine;
public class BuffParamGUIPoison : BuffParamGUIBase
{
    public override void Display(BuffParamBase buffParam)
    {
        base.Display(buffParam);
        BuffPoisonParam param = buffParam as BuffPoisonParam;
        // The label shows the current percentage; the text field below it is what edits the value.
        GUI.Label(new Rect(DataGUI._curHorizonal, DataGUI._curVetical, 600, DataGUI._vetical), string.Format("每一定时间减少{0}%血量", param.ReduceHealthValue));
        // The step of one row minus 10 puts the field just under its label, and the full-row step
        // after it clears space for the next pair.
        DataGUI.AddVetical(DataGUI._vetical - 10, false);
        param.ReduceHealthValue = DataGUI.ParseFloat(GUI.TextField(new Rect(DataGUI._curHorizonal, DataGUI._curVetical, 200, 30), param.ReduceHealthValue.ToString()), param.ReduceHealthValue);
        DataGUI.AddVetical(DataGUI._vetical, true);

        GUI.Label(new Rect(DataGUI._curHorizonal, DataGUI._curVetical, 600, DataGUI._vetical), string.Format("每{0}秒减少一定血量", param.Interval));
        DataGUI.AddVetical(DataGUI._vetical - 10, false);
        param.Interval = DataGUI.ParseFloat(GUI.TextField(new Rect(DataGUI._curHorizonal, DataGUI._curVetical, 200, 30), param.Interval.ToString()), param.Interval);
        DataGUI.AddVetical(DataGUI._vetical, true);
    }

    public override void NGUIDisplay(StateParamBase stateParam)
    {
        base.NGUIDisplay(stateParam);
        BuffPoisonParam param = _buffParam as BuffPoisonParam;
        // Label and input each get their own row because the cursor steps by -1 before every
        // control.
        stateParam.AddVetical(-1);
        stateParam.State.StateGUIItem.CreateGUIControl("ReduceHealthValue_Lbl", GuiControlType.Label, string.Format("每一定时间减少n%血量"), new Vector3(0, stateParam.CurVetical, 0));
        stateParam.AddVetical(-1);
        stateParam.State.StateGUIItem.CreateGUIControl("ReduceHealthValue", GuiControlType.InputField, param.ReduceHealthValue.ToString(), new Vector3(0, stateParam.CurVetical, 0));
        stateParam.AddVetical(-1);
        stateParam.State.StateGUIItem.CreateGUIControl("Interval_Lbl", GuiControlType.Label, string.Format("每n秒减少一定血量"), new Vector3(0, stateParam.CurVetical, 0));
        stateParam.AddVetical(-1);
        stateParam.State.StateGUIItem.CreateGUIControl("Interval", GuiControlType.InputField, param.Interval.ToString(), new Vector3(0, stateParam.CurVetical, 0));
    }

    public override void OnNGUI(StateParamBase stateParam)
    {
        base.OnNGUI(stateParam);
        BuffPoisonParam param = _buffParam as BuffPoisonParam;
        if (stateParam.State.StateGUIItem != null)
        {
            // Each value is parsed from its input on every call, and float.Parse throws on empty
            // or non-numeric text.
            param.ReduceHealthValue = float.Parse(stateParam.State.StateGUIItem.GUI("ReduceHealthValue"));
            param.Interval = float.Parse(stateParam.State.StateGUIItem.GUI("Interval"));
        }
    }

    public override void NGUIParse(StateParamBase stateParam, string[] strs, ref int index)
    {
        base.NGUIParse(stateParam, strs, ref index);
        BuffPoisonParam param = _buffParam as BuffPoisonParam;
        if (strs != null && strs.Length > index)
        {
            // Reads ReduceHealthValue and then Interval, so the array must hold them in that order
            // right after the base's entries.
            param.ReduceHealthValue = float.Parse(strs[index]); index++;
            param.Interval = float.Parse(strs[index]); index++;
        }
    }



    
}
