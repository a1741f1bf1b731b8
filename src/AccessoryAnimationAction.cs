/*
 * Each public method takes no arguments and only broadcasts one accessory-related MSG_HUD message
 * through the BroadcastMsg singleton, so all reactions happen in whatever listeners are registered
 * under that name. The component keeps no state, so the methods can be called in any order and any
 * number of times.
 */
using UnityEngine;
using Broadcast;

public class AccessoryAnimationAction : MonoBehaviour
{
    public void ShowHeCheng()
    {
        // The message key is the enum member's ToString text, so listeners must register with that
        // same string, and renaming a member changes the key.
        BroadcastMsg.Instance.Broadcast(MSG_HUD.ACCESSORY_SHOWSYNPANEL_SUCCESS.ToString());
    }
    public void CloseHeCheng()
    {
        BroadcastMsg.Instance.Broadcast(MSG_HUD.ACCESSORY_CLOSEHECHENG_SUCCESS.ToString());
    }
    public void ShowRefineLevel()
    {
        BroadcastMsg.Instance.Broadcast(MSG_HUD.ACCESSORY_SHOWLEVELLABLE_SUCCESS.ToString());
    }
    public void ShowDownAttack()
    {
        BroadcastMsg.Instance.Broadcast(MSG_HUD.ACCESSORY_DOWNATTACK_SUCCESS.ToString());
    }
    public void ShowDownDefanse()
    {
        BroadcastMsg.Instance.Broadcast(MSG_HUD.ACCESSORY_DOWNDEFANSE_SUCCESS.ToString());

    }
    public void ShowDownLife()
    {
        BroadcastMsg.Instance.Broadcast(MSG_HUD.ACCESSORY_DOWNLIFE_SUCCESS.ToString());

    }
    public void ShowUpAttack()
    {
        BroadcastMsg.Instance.Broadcast(MSG_HUD.ACCESSORY_UPATTACK_SUCCESS.ToString());

    }
    public void ShowUpDefanse()
    {
        BroadcastMsg.Instance.Broadcast(MSG_HUD.ACCESSORY_UPDEFANSE_SUCCESS.ToString());

    }
    public void ShowUpLife()
    {
        BroadcastMsg.Instance.Broadcast(MSG_HUD.ACCESSORY_UPLIFE_SUCCESS.ToString());

    }
    public void Sure()
    {
        BroadcastMsg.Instance.Broadcast(MSG_HUD.ACCESSORY_SURE_SUCCESS.ToString());

    }
    public void ClearFxObj()
    {
        BroadcastMsg.Instance.Broadcast(MSG_HUD.ACCESSORY_CLEARFXOBJ_SUCCESS.ToString());

    }
    public void AccessoryAwakeFx()
    {
        BroadcastMsg.Instance.Broadcast(MSG_HUD.ACCESSORY_AWAKEFXNOTIFY_SUCCESS.ToString());
    }
}
