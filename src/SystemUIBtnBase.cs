/*
 * Base for the three UI button kinds; SystemBtn calls Init, then SetData.
 */
using UnityEngine;

//系统界面按钮基类（对应SystemBtn）
public class SystemUIBtnBase : MonoBehaviour
{
    protected SystemBtn _systemBtn;
    public virtual void Init(SystemBtn systemBtn)
    {
        _systemBtn = systemBtn;
    }
    public virtual void SetData()
    {

    }
}
