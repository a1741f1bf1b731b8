/*
 * Decodes a skill-attack notice, with a user id in its first four bytes, and publishes it keyed by
 * the message type's name.
 */
using UnityEngine;
using System;

public class RecSkillAttackMsg : SocketMsgBase {

    public RecSkillAttack RecSkillAttack;
    public RecSkillAttackMsg (byte[] data ,SOCKET_MSG_TYPE msgType):base()
    {
        RecSkillAttack = new RecSkillAttack();
        RecSkillAttack.UserId = BitConverter.ToInt32(data, 0);
        MsgType = msgType;
    }

    public override void Broadcast()
    {
        global::Broadcast.BroadcastMsg.Instance.Broadcast<RecSkillAttack>(MsgType.ToString(), RecSkillAttack);

    }
}
