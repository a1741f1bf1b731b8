/*
 * Creates an empty message object for a given message type and fills it from a dictionary of
 * parameters keyed by byte. CreateMsg checks each listed type with its own if statement rather
 * than an else-if chain, so every test runs even after a match, and the last match wins.
 * BuildMessage runs only when some type matched, and the filled object is returned. A type that is
 * not listed returns null, so callers must check for it.
 */
using System.Collections.Generic;
using UnityEngine;

public class MsgReceiver {
    public MsgReceiver()
    {
    }

    public static MsgBase CreateMsg(MSG_TYPE msgType,Dictionary<byte,object> parameters)
    {
        MsgBase msgBase = null;
	    if(msgType == MSG_TYPE.REC_THIS_KOF_ROUND_OVER)
	    {
		    msgBase = new RecThisKofRoundOver();
	    }
	    if(msgType == MSG_TYPE.REC_ADD_BUFF)
	    {
		    msgBase = new RecAddBuff();
	    }
	    if(msgType == MSG_TYPE.REQ_ADD_BUFF)
	    {
		    msgBase = new ReqAddBuff();
	    }
	    if(msgType == MSG_TYPE.REC_PHOTON_STATUS)
	    {
		    msgBase = new RecPhotonStatus();
	    }
	    if(msgType == MSG_TYPE.REC_MATCH_RESULT)
	    {
		    msgBase = new RecMatchResult();
	    }
	    if(msgType == MSG_TYPE.REC_GAME_OVER)
	    {
		    msgBase = new RecGameOver();
	    }
	    if(msgType == MSG_TYPE.REC_CHAR_DEAD)
	    {
		    msgBase = new RecCharDead();
	    }
	    if(msgType == MSG_TYPE.REC_START_BATTLE)
	    {
		    msgBase = new RecStartBattle();
	    }
	    if(msgType == MSG_TYPE.REQ_ROOM_READY)
	    {
		    msgBase = new ReqRoomReady();
	    }
	    if(msgType == MSG_TYPE.REC_ROOM_STATE)
	    {
		    msgBase = new RecRoomState();
	    }
	    if(msgType == MSG_TYPE.REC_ATTACK)
	    {
		    msgBase = new RecAttack();
	    }
	    if(msgType == MSG_TYPE.REQ_CHAR_ATTACK)
	    {
		    msgBase = new ReqCharAttack();
	    }
	    if(msgType == MSG_TYPE.REC_LEAVE_ROOM)
	    {
		    msgBase = new RecLeaveRoom();
	    }
	    if(msgType == MSG_TYPE.REQ_LEAVE_ROOM)
	    {
		    msgBase = new ReqLeaveRoom();
	    }
	    if(msgType == MSG_TYPE.REC_START_SKILL)
	    {
		    msgBase = new RecStartSkill();
	    }
	    if(msgType == MSG_TYPE.REQ_START_SKILL)
	    {
		    msgBase = new ReqStartSkill();
	    }
	    if(msgType == MSG_TYPE.REC_CHAR_MOVE_END)
	    {
		    msgBase = new RecCharMoveEnd();
	    }
	    if(msgType == MSG_TYPE.REC_CHAR_MOVE)
	    {
		    msgBase = new RecCharMove();
	    }
	    if(msgType == MSG_TYPE.REC_JOIN_ROOM)
	    {
		    msgBase = new RecJoinRoom();
	    }
	    if(msgType == MSG_TYPE.REQ_JOIN_ROOM)
	    {
		    msgBase = new ReqJoinRoom();
	    }
	    if(msgType == MSG_TYPE.REQ_CHAR_MOVE_END)
	    {
		    msgBase = new ReqCharMoveEnd();
	    }
	    if(msgType == MSG_TYPE.REQ_CHAR_MOVE)
	    {
		    msgBase = new ReqCharMove();
	    }
	    if(msgBase != null)
        {
		    // The subclasses shown here unbox fixed keys, for example key 0 to int. A missing key,
		    // or a value boxed as a different type, throws at this call and not when the object is
		    // created.
		    msgBase.BuildMessage(parameters);
        }
        return msgBase;
    }
}
