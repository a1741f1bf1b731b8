/*
 * Packet bytes, connection-event error text and source socket; the message ID is the first two
 * bytes, in the machine's byte order as BitConverter uses.
 */
using System;
using System.Net.Sockets;

namespace UnityNetwork
{
    /// <summary>
    /// Socket收到的一个包：前2字节是消息ID，其后是消息体
    /// </summary>
    public class NetPacket
    {
        public byte[] _bytes;

        /// <summary>
        /// 连接事件的说明（连接失败/断开时）
        /// </summary>
        public string _error;

        public Socket _peer;

        public NetPacket()
        {
        }

        /// <summary>
        /// 只含消息ID的包（连接状态）
        /// </summary>
        public void SetIDOnly(ushort msgid)
        {
            // The whole packet is just the 2-byte ID.
            _bytes = BitConverter.GetBytes(msgid);
        }

        public void TOID(out ushort msgid)
        {
            msgid = BitConverter.ToUInt16(_bytes, 0);
        }
    }
}
