/*
 * Edits a damage-over-time buff that removes a percentage of health every Interval seconds.
 * Display binds two immediate-mode fields to the passed parameter as a BuffGanDianParam. The NGUI
 * methods cast the inherited _buffParam to BuffPoisonParam: NGUIDisplay creates label and input
 * pairs, OnNGUI parses the inputs back by key, and NGUIParse reads the two values from a string
 * array at a shared cursor. Each method runs its base version first.
 */
using UnityEngine;
public class BuffParamGUIGanDian : BuffParamGUIBase
{
    public override void Display(BuffParamBase buffParam)
    {
        base.Display(buffParam);
        BuffGanDianParam param = buffParam as BuffGanDianParam;
        // The label reads "lose {0}% health at each interval".
        GUI.Label(new Rect(DataGUI._curHorizonal, DataGUI._curVetical, 600, DataGUI._vetical), string.Format("每一定时间减少{0}%血量", param.ReduceHealthValue));
        DataGUI.AddVetical(DataGUI._vetical - 10, false);
        // The parsed value replaces ReduceHealthValue each frame the field is drawn.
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
        // If _buffParam is not a BuffPoisonParam, as yields null and the member reads below throw
        // NullReferenceException.
        BuffPoisonParam param = _buffParam as BuffPoisonParam;
        stateParam.AddVetical(-1);
        stateParam.State.StateGUIItem.CreateGUIControl("ReduceHealthValue_Lbl", GuiControlType.Label, string.Format("每一定时间减少n%血量"), new Vector3(0, stateParam.CurVetical, 0));
        stateParam.AddVetical(-1);
        // The key "ReduceHealthValue" and the key "Interval" below are the names OnNGUI uses to
        // read the inputs back.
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
            // float.Parse throws on empty or non-numeric text, so both inputs must hold numbers at
            // every call.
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
            // The order is ReduceHealthValue then Interval, and each read advances the shared
            // cursor by one.
            param.ReduceHealthValue = float.Parse(strs[index]); index++;
            param.Interval = float.Parse(strs[index]); index++;
        }
    }
}
