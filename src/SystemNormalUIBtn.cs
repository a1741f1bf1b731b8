using UnityEngine;

//一般系统界面
public class SystemNormalUIBtn : SystemUIBtnBase
{
}
