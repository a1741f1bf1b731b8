/*
 * Frames and sends messages on a socket supplied by the caller. The body comes from the message
 * object, the length and id are written in front of it, and the frame goes out in one Send call.
 * When the socket is not connected, the frame would be too long, or the send throws, the error is
 * logged and the message is dropped; nothing is thrown to the caller.
 */
using System;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using PG;

/// <summary>
/// Sends messages on a connected socket, framed as ReceiveToPacket reads them: 2-byte length,
/// 2-byte message id, body. The body is the message struct in its packed layout, followed by
/// any extra bytes.
/// </summary>
public class SocketBase
{
    private readonly Socket _socket;
    private readonly string _address;
    private readonly int _port;

    public SocketBase(Socket socket, string address, int port)
    {
        _socket = socket;
        _address = address;
        _port = port;
    }

    public void SendMessage(SOCKET_MSG_TYPE msgType, object obj, byte[] bytes = null)
    {
        if (_socket == null || !_socket.Connected)
        {
            PGDebug.LogError("socket " + _address + ":" + _port + " is not connected, " + msgType + " not sent");
            return;
        }
        byte[] body = _toBytes(obj);
        int extra = bytes == null ? 0 : bytes.Length;
        // The length counts the 2-byte id, the body and the extra bytes but not itself; for
        // example, a 12-byte struct with no extra bytes gives size 14 and a 16-byte frame.
        int size = 2 + body.Length + extra;
        if (size > ushort.MaxValue)
        {
            PGDebug.LogError("socket message too long: " + msgType);
            return;
        }
        byte[] frame = new byte[2 + size];
        // BitConverter writes in the machine's byte order, which is little-endian on most
        // platforms.
        BitConverter.GetBytes((ushort)size).CopyTo(frame, 0);
        BitConverter.GetBytes((ushort)msgType).CopyTo(frame, 2);
        Buffer.BlockCopy(body, 0, frame, 4, body.Length);
        if (extra > 0)
        {
            Buffer.BlockCopy(bytes, 0, frame, 4 + body.Length, extra);
        }
        try
        {
            _socket.Send(frame);
        }
        catch (Exception e)
        {
            PGDebug.LogError("socket send failed: " + e.Message);
        }
    }

    private static byte[] _toBytes(object obj)
    {
        if (obj == null)
        {
            return new byte[0];
        }
        // A byte array is used as the body as it is; any other object must be a struct that
        // Marshal can lay out.
        byte[] raw = obj as byte[];
        if (raw != null)
        {
            return raw;
        }
        int size = Marshal.SizeOf(obj);
        byte[] result = new byte[size];
        IntPtr ptr = Marshal.AllocHGlobal(size);
        try
        {
            Marshal.StructureToPtr(obj, ptr, false);
            Marshal.Copy(ptr, result, 0, size);
        }
        finally
        {
            Marshal.FreeHGlobal(ptr);
        }
        return result;
    }
}
