/*
 * Edits a buff's percent attack bonus in two editor front ends. Display draws an immediate-mode
 * label and text field bound directly to the passed parameter. NGUIDisplay, OnNGUI and NGUIParse
 * work on the inherited _buffParam: the first builds NGUI controls, the second copies the input
 * text back, and the third reads the value from a string array. Each method runs its base version
 * first.
 */
using UnityEngine;
public class BuffParamGUIAddAttack : BuffParamGUIBase
{
    public override void Display(BuffParamBase buffParam)
    {
        base.Display(buffParam);
        BuffAddAttackParam param = buffParam as BuffAddAttackParam;
        GUI.Label(new Rect(DataGUI._curHorizonal, DataGUI._curVetical, 600, DataGUI._vetical), string.Format("增加{0}%攻击力", param.AddAttackRate));
        DataGUI.AddVetical(DataGUI._vetical - 10, false);
        // The field is seeded with the current rate, and DataGUI.ParseInt gets both the edited
        // text and that current rate; its result is stored every frame.
        param.AddAttackRate = DataGUI.ParseInt(GUI.TextField(new Rect(DataGUI._curHorizonal, DataGUI._curVetical, 200, 30), param.AddAttackRate.ToString()), param.AddAttackRate);
        DataGUI.AddVetical(DataGUI._vetical, true);
    }
    public override void NGUIDisplay(StateParamBase stateParam)
    {
        base.NGUIDisplay(stateParam);
        BuffAddAttackParam param = _buffParam as BuffAddAttackParam;
        stateParam.AddVetical(-1);
        stateParam.State.StateGUIItem.CreateGUIControl("AddAttackRate_Lbl", GuiControlType.Label, "增加攻击力", new Vector3(0, stateParam.CurVetical, 0));
        stateParam.AddVetical(-1);
        // The key "AddAttackRate" must match the name OnNGUI reads back.
        stateParam.State.StateGUIItem.CreateGUIControl("AddAttackRate", GuiControlType.InputField, param.AddAttackRate.ToString(), new Vector3(0, stateParam.CurVetical, 0));
    }

    public override void OnNGUI(StateParamBase stateParam)
    {
        base.OnNGUI(stateParam);
        BuffAddAttackParam param = _buffParam as BuffAddAttackParam;
        if (stateParam.State.StateGUIItem != null)
        {
            // int.Parse throws FormatException on empty or non-integer text, so the assignment
            // only happens when the field holds a whole number.
            param.AddAttackRate = int.Parse(stateParam.State.StateGUIItem.GUI("AddAttackRate"));
        }
    }


    public override void NGUIParse(StateParamBase stateParam, string[] strs, ref int index)
    {
        base.NGUIParse(stateParam, strs, ref index);
        BuffAddAttackParam param = _buffParam as BuffAddAttackParam;
        if (strs != null && strs.Length > index)
        {
            // Reads one entry at the shared index after the base has consumed its own, so the
            // array must list the base's entries first.
            param.AddAttackRate = int.Parse(strs[index]); index++;
        }
    }

   
    
    
}
