/*
 * Opens the HUD set in hudType on click, or on press-down when pressTrigger is set. Before opening
 * the mail HUD, it registers the device when the user has no id or fails IsReqName.
 */
using UnityEngine;

public class HudButton : MonoBehaviour
{
    public HudType hudType;
    public bool pressTrigger = false;

    public virtual void OnClick()
    {
        if (!pressTrigger)
            MyTrigger();
    }

    public virtual void OnPress(bool isDown)
    {
        if (isDown && pressTrigger)
            MyTrigger();
    }

    public virtual void MyTrigger()
    {
        // UserId -1 or a false IsReqName sends a device registration whose callback opens the HUD;
        // the return keeps it from being opened right away as well.
        if (hudType == HudType.HudMail && (ProxyUser.Instance.UserId == -1 || !ProxyUser.Instance.IsReqName()))
        {
            ProxyUser.Instance.ReqRegDevice(() =>
            {
                HudManager.Instance.OpenHud(hudType, false, null, true, string.Empty);
            },null);
            return;
        }

        HudManager.Instance.OpenHud(hudType, false, null, true, string.Empty);
    }
}
