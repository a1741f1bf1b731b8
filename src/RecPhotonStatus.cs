/*
 * Carries a connection status change. BuildMessage converts slot 0 to an int StatusCode, passes
 * the dictionary to the base, and returns the same instance for chaining.
 */
using System.Collections.Generic;

/// <summary>
/// Photon连接状态变化（参数：0 StatusCode）
/// </summary>
public class RecPhotonStatus : MsgBase {
    /// <summary>
    /// ExitGames.Client.Photon.StatusCode
    /// </summary>
    public int StatusCode;

    public RecPhotonStatus()
    {
        _msgType = MSG_TYPE.REC_PHOTON_STATUS;
        _commucationType = MSG_COMMUCATION_TYPE.RECEIVE;
    }

    public override MsgBase BuildMessage (Dictionary<byte, object> param)
    {
        StatusCode = System.Convert.ToInt32(param[0]);
        base.BuildMessage (param);
        return this;
    }
}
