/*
 * Sends the entered CD key to the server, then overwrites the input text.
 */
using UnityEngine;

public class DuiHuanLiBaoPanel : SystemSecondPanelBase
{
    public UIInput CDKeyInput;

    public void Invoke_PickCDKey()
    {
        // The request takes the input value as typed, with no trimming or empty check here.
        ProxyUser.Instance.ReqPickCDKey(CDKeyInput.value);
        CDKeyInput.value = " ";
    }
}
