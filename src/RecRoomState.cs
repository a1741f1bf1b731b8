/*
 * Parses a room snapshot. Slots 0 to 2 become the user id, fight mode and playing flag. Slot 3, a
 * JSON string, is deserialized into the RoomUserInfos array before the dictionary goes to the
 * base.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

/// <summary>
/// 房间状态（参数：0 UserId，1 FightModeType，2 IsPlaying，3 RoomUserInfos的json）
/// </summary>
public class RecRoomState : MsgBase {
    public int UserId;
    /// <summary>
    /// FightModeType
    /// </summary>
    public byte FightModeType;
    /// <summary>
    /// 1为战斗中
    /// </summary>
    public byte IsPlaying;
    public RoomUserInfo[] RoomUserInfos;

    public RecRoomState()
    {
        _msgType = MSG_TYPE.REC_ROOM_STATE;
        _commucationType = MSG_COMMUCATION_TYPE.RECEIVE;
    }

    public override MsgBase BuildMessage (Dictionary<byte, object> param)
    {
        UserId = System.Convert.ToInt32(param[0]);
        FightModeType = System.Convert.ToByte(param[1]);
        IsPlaying = System.Convert.ToByte(param[2]);
        // Slot 3 must hold a string or null; any other type makes the cast throw before
        // deserialization starts.
        RoomUserInfos = JsonConvert.DeserializeObject<RoomUserInfo[]>((string)(param[3]));
        base.BuildMessage (param);
        return this;
    }
}
