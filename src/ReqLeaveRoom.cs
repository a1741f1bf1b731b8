/*
 * Carries a leave-room request for one user, marked as sent. BuildMessage reads the user id from
 * key 0 and SendMessage writes it back under the same key, so both sides must agree on that key.
 */
using System.Collections.Generic;
using UnityEngine;

public class ReqLeaveRoom: MsgBase {
    public int UserId;
    public ReqLeaveRoom()
    {
        _msgType=MSG_TYPE.REQ_LEAVE_ROOM;
        _commucationType=MSG_COMMUCATION_TYPE.SEND;
    }

    public override MsgBase BuildMessage (Dictionary<byte, object> param)
    {
        UserId = (int)(param[0]);
        base.BuildMessage (param);
        return this;
    }

    public override void SendMessage ()
    {
        Dictionary<byte,object> parameters = new Dictionary<byte, object>();
        parameters.Add(0,UserId);
        SendMessage(parameters);
    }
}
