/*
 * Subclasses set _msgType, read their own fields in BuildMessage and build a parameter table in
 * SendMessage(). The type then serves twice: its byte value is the Photon event code on send, and
 * its name is the broadcast key listeners subscribe to.
 */
using System.Collections.Generic;

/// <summary>
/// Photon房间/战斗消息的基类：收到时由MsgReceiver按参数表BuildMessage，再BroadCast给监听者；发送时由SendMessage组参数表经PhotonSocket发出
/// </summary>
public class MsgBase
{
    protected MSG_TYPE _msgType;
    protected MSG_COMMUCATION_TYPE _commucationType;

    public MsgBase()
    {
    }

    /// <summary>
    /// 从Photon参数表填充消息，子类读完自己的字段后调用
    /// </summary>
    public virtual MsgBase BuildMessage(Dictionary<byte, object> param)
    {
        return this;
    }

    /// <summary>
    /// 组参数表并发送，子类实现
    /// </summary>
    public virtual void SendMessage()
    {
    }

    protected void SendMessage(Dictionary<byte, object> parameters)
    {
        // _msgType must be set before this call, or the default enum value goes out as the event
        // code.
        PhotonSocket.Instance.SendMessage((byte)_msgType, parameters);
    }

    /// <summary>
    /// 以消息类型名广播给本地监听者
    /// </summary>
    public virtual void BroadCast()
    {
        global::Broadcast.BroadcastMsg.Instance.Broadcast<MsgBase>(_msgType.ToString(), this);
    }
}
