using UnityEngine;

public enum SystemBtnType
{
    /// <summary>
    /// None is 0, and the button locations are explicit from 1 to 3.
    /// </summary>
    None = 0,                          //无
    SystemTownUIBtn = 1,      //主界面左上角的按钮
    SystemEntranceUIBtn = 2,    //玩法界面的按钮
    SystemNormalUIBtn = 3,      //其他界面的按钮
};
