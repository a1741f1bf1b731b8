/*
 * Four public methods each broadcast one HUD success message, using the enum value's name as the
 * message string. The class holds no state, so each call stands alone.
 */
using UnityEngine;

public class WeaponsAnimationAction :  MonoBehaviour {

    public void ShowPolish() {
        Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.Weapons_Polish_SUCCESS.ToString());
    }
    public void ShowForg() {
        Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.Weapons_Forg_SUCCESS.ToString());
    }
    public void ShowActive() {
        Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.Weapons_Active_SUCCESS.ToString());
    }
    public void ShowHeCheng() {
        Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.Weapons_HeCheng_SUCCESS.ToString());
    }

}
