/*
 * Carries a room-ready request for one user, marked as sent. BuildMessage unboxes key 0 straight
 * to int, and SendMessage writes UserId back under key 0.
 */
using System.Collections.Generic;
using UnityEngine;

public class ReqRoomReady: MsgBase {
    public int UserId;
    public ReqRoomReady()
    {
        _msgType=MSG_TYPE.REQ_ROOM_READY;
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
