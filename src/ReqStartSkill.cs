/*
 * Carries a skill-start request: user, character and skill ids, a 16-bit position and a flip flag.
 * BuildMessage reads keys 0 to 5 and SendMessage writes the same keys with the same field types,
 * so a round trip keeps each value's type.
 */
using System.Collections.Generic;
using UnityEngine;

public class ReqStartSkill: MsgBase {
    public int UserId;
    public int CharId;
    public int SkillId;
    public short PosX;
    public short PosY;
    public byte Flipped;
    public ReqStartSkill()
    {
        _msgType = MSG_TYPE.REQ_START_SKILL;
        _commucationType = MSG_COMMUCATION_TYPE.SEND;
    }

    public override MsgBase BuildMessage (Dictionary<byte, object> param)
    {
        UserId = (int)(param[0]);
        // Key 1 is converted to int, so it may hold a boxed int or a boxed byte.
        CharId=System.Convert.ToInt32(param[1]);
        SkillId = (int)(param[2]);
        // Unboxing needs the exact stored type. Keys 3 and 4 must hold boxed shorts and key 5 a
        // boxed byte, or the cast throws InvalidCastException.
        PosX = (short)(param[3]);
        PosY = (short)(param[4]);
        Flipped = (byte)(param[5]);
        base.BuildMessage (param);
        return this;
    }

    public override void SendMessage ()
    {
        Dictionary<byte,object> parameters = new Dictionary<byte, object>();
        parameters.Add(0,UserId);
        parameters.Add(1,CharId);
        parameters.Add(2,SkillId);
        parameters.Add(3,PosX);
        parameters.Add(4,PosY);
        parameters.Add(5,Flipped);
        SendMessage(parameters);
    }


}
