/*
 * Edits the buff duration and delay-before-effect values held in a buff parameter object, either
 * as immediate-mode Unity GUI text fields or as NGUI controls. Display stores the passed object in
 * _buffParam and writes parsed edits straight back into it. NGUIParse is the other path that sets
 * _buffParam, rebuilding it through BuffFactory from split text. The four subclasses only forward
 * Display to the base and leave OnNGUI empty.
 */
using UnityEngine;

public class BuffParamGUIBase
{
    /// <summary>
    /// Set by Display or NGUIParse; NGUIDisplay dereferences it, so one of those must run first.
    /// </summary>
    protected BuffParamBase _buffParam;

    public BuffParamGUIBase()
    {
    }

    public BuffParamBase BuffParam { get { return _buffParam; } }


    public virtual void Display(BuffParamBase buffParam)
    {
        _buffParam = buffParam;
        GUI.Label(new Rect(DataGUI._curHorizonal, DataGUI._curVetical, 600, DataGUI._vetical), "buff持续时间");
        // Controls sit at DataGUI's shared static cursor, and each AddVetical call moves it down,
        // so the order of calls fixes the order on screen.
        DataGUI.AddVetical(DataGUI._vetical - 10, false);
        // Empty or non-numeric text keeps the stored value for this pass.
        _buffParam.BuffTime = DataGUI.ParseFloat(GUI.TextField(new Rect(DataGUI._curHorizonal, DataGUI._curVetical, 200, 30), _buffParam.BuffTime.ToString()), _buffParam.BuffTime);
        DataGUI.AddVetical(DataGUI._vetical, true);
        GUI.Label(new Rect(DataGUI._curHorizonal, DataGUI._curVetical, 600, DataGUI._vetical), "buff延迟生效时间");
        DataGUI.AddVetical(DataGUI._vetical - 10, false);
        _buffParam.DelayTime = DataGUI.ParseFloat(GUI.TextField(new Rect(DataGUI._curHorizonal, DataGUI._curVetical, 200, 30), _buffParam.DelayTime.ToString()), _buffParam.DelayTime);
        DataGUI.AddVetical(DataGUI._vetical, true);
    }

    public virtual void NGUIDisplay(StateParamBase stateParam)
    {
        // Each AddVetical advances stateParam.CurVetical, so labels and inputs alternate down one
        // column. The inputs are seeded from _buffParam, and edits are not read back here.
        stateParam.AddVetical();
        stateParam.State.StateGUIItem.CreateGUIControl("BuffTime_Lbl", GuiControlType.Label, "buff持续时间", new Vector3(0, stateParam.CurVetical, 0));
        stateParam.AddVetical();
        stateParam.State.StateGUIItem.CreateGUIControl("BuffTime", GuiControlType.InputField, _buffParam.BuffTime.ToString(), new Vector3(0, stateParam.CurVetical, 0));
        stateParam.AddVetical();
        stateParam.State.StateGUIItem.CreateGUIControl("DelayTime_Lbl", GuiControlType.Label, "buff延迟生效时间", new Vector3(0, stateParam.CurVetical, 0));
        stateParam.AddVetical();
        stateParam.State.StateGUIItem.CreateGUIControl("DelayTime", GuiControlType.InputField, _buffParam.DelayTime.ToString(), new Vector3(0, stateParam.CurVetical, 0));
    }

    public virtual void OnNGUI(StateParamBase stateParam)
    {

    }

    public virtual void NGUIParse(StateParamBase stateParam, string[] strs, ref int index)
    {
        // A null strs, or an index past its end, leaves both _buffParam and index unchanged.
        if (strs != null && strs.Length > index)
        {
            // int.Parse throws on non-integer text, and the value is cast to BuffType without a
            // range check.
            BuffType buffType = (BuffType)int.Parse(strs[index]);
            string buffParamString = string.Empty;
            // Joins, with no separator, every entry from 0 through index, the type entry included:
            // strs {"a","b","c"} with index 1 gives "ab".
            for (int i = 0; i < strs.Length; i++)
            {
                if (index >= i)
                {
                    buffParamString += strs[i];
                }
            }
            _buffParam = BuffFactory.Instance.CreateBuffParam(buffType, buffParamString);
            // Consumes one entry, so the caller's next read starts after it.
            index++;
        }
    }
}

public class BuffParamGUIFixedBody : BuffParamGUIBase
{
    public BuffParamGUIFixedBody():base()
    {
    }

    public override void Display(BuffParamBase buffParam)
    {
        base.Display(buffParam);
    }

    public override void OnNGUI(StateParamBase stateParam)
    {
    }
}

public class BuffParamGUIInvincible : BuffParamGUIBase
{
    public BuffParamGUIInvincible():base()
    {
    }

    public override void Display(BuffParamBase buffParam)
    {
        base.Display(buffParam);
    }

    public override void OnNGUI(StateParamBase stateParam)
    {
    }
}

public class BuffParamGUIBaTi : BuffParamGUIBase
{
    public BuffParamGUIBaTi():base()
    {
    }

    public override void Display(BuffParamBase buffParam)
    {
        base.Display(buffParam);
    }

    public override void OnNGUI(StateParamBase stateParam)
    {
    }
}

public class BuffParamGUIVertigo : BuffParamGUIBase
{
    public BuffParamGUIVertigo():base()
    {
    }

    public override void Display(BuffParamBase buffParam)
    {
        base.Display(buffParam);
    }

    public override void OnNGUI(StateParamBase stateParam)
    {
    }
}
