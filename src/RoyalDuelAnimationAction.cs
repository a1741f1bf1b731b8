/*
 * Turns method calls into broadcasts. Each public method sends one distinct royal-duel MSG_HUD
 * message with no arguments. Listeners such as the level result HUD (ROYALDUES_RESULT_SUCCESS) and
 * the buff panel (ROYALDUES_SHUXINGEANINOTIFY_SUCCESS) react to them.
 */
using UnityEngine;

public class RoyalDuelAnimationAction : MonoBehaviour
{
    public void SaoDang()
    {
        Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.ROYALDUES_SAODANGANINOTIFY_SUCCESS.ToString());
    }

    public void FastBattle()
    {
        Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.ROYALDUES_FASTBATTLEANINOTIFY_SUCCESS.ToString());
    }

    public void ShuXingSelect()
    {
        Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.ROYALDUES_SHUXINGEANINOTIFY_SUCCESS.ToString());
    }

    /// <summary>
    /// 打开关卡结算
    /// </summary>
    public void Result()
    {
        Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.ROYALDUES_RESULT_SUCCESS.ToString());
    }

    public void Event()
    {
        Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.ROYALDUES_EVENTPOP_SUCCESS.ToString());
    }
}
