/*
 * Counts down stamina recovery on each LateUpdate while server time is known and stamina is below
 * its maximum. When the timer drops below zero it restarts at the full recovery time and requests
 * one point of stamina.
 */
using UnityEngine;

public class TiLiUpdateScript
{
    public void LateUpdate()
    {
        //校验时间值
        if (!ProxyUser.Instance.HasGetServerTime)
            return;

        if (ProxyUser.Instance.RecLogin == null || ProxyUser.Instance.RecLogin.UserInfo == null)
            return;

        //体力值满了，恢复计时停止
        if (ProxyUser.Instance.RecLogin.UserInfo.TiLi >= Common.GetTiLiMaxValue())
            return;

        //恢复体力倒计时
        ProxyUser.Instance.RecLogin.UserInfo.RecoveryTime -= Time.deltaTime;

        if (ProxyUser.Instance.RecLogin.UserInfo.RecoveryTime < 0)
        {
            ProxyUser.Instance.RecLogin.UserInfo.RecoveryTime = Common.GetTiLiRecoverTime();

            ProxyUser.Instance.ReqAddTiLi(null, 1, true);
        }
    }
}
