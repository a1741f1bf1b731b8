/// <summary>
/// Base class for socket messages. By default, Broadcast hands the message to
/// ProxySocket.Instance.UpdateMsg.
/// </summary>
public class SocketMsgBase
{
    public SOCKET_MSG_TYPE MsgType;

	public SocketMsgBase ()
	{

	}

	public SocketMsgBase (byte[] data)
	{
		
	}

	public virtual void Broadcast()
    {
        ProxySocket.Instance.UpdateMsg(this);
    }
}
