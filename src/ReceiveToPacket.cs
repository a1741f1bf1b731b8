/*
 * Reassembles length-prefixed packets from received chunks. AddReceiveData appends each chunk to a
 * growing buffer and cuts every complete packet from the front. Payloads of two or more bytes go
 * to the NetworkManager, and the unfinished tail is shifted to the start for the next call.
 */
using System;
using UnityNetwork;

/// <summary>
/// Cuts the received byte stream into packets. On the wire each packet is a 2-byte
/// little-endian length, then that many bytes: the 2-byte message id and the body.
/// </summary>
public class ReceiveToPacket
{
    private const int HeaderSize = 2;

    private readonly NetworkManager _netMgr;
    private byte[] _buffer = new byte[4096];
    private int _count;

    public ReceiveToPacket(NetworkManager netMgr)
    {
        _netMgr = netMgr;
    }

    public void AddReceiveData(byte[] data, int length)
    {
        if (data == null || length <= 0)
        {
            return;
        }
        lock (this)
        {
            if (_count + length > _buffer.Length)
            {
                // For example, 4000 buffered bytes plus 200 new ones exceed 4096, so the buffer
                // grows to max(8192, 4200) = 8192.
                Array.Resize(ref _buffer, Math.Max(_buffer.Length * 2, _count + length));
            }
            Buffer.BlockCopy(data, 0, _buffer, _count, length);
            _count += length;

            int start = 0;
            while (_count - start >= HeaderSize)
            {
                int size = BitConverter.ToUInt16(_buffer, start);
                // A partial packet stays buffered until later data completes it.
                if (_count - start - HeaderSize < size)
                {
                    break;
                }
                byte[] payload = new byte[size];
                Buffer.BlockCopy(_buffer, start + HeaderSize, payload, 0, size);
                start += HeaderSize + size;
                // Shorter payloads lack a message id and are dropped, but their bytes are still
                // consumed.
                if (size >= 2 && _netMgr != null)
                {
                    _netMgr.AddPacket(new NetPacket { _bytes = payload });
                }
            }
            if (start > 0)
            {
                Buffer.BlockCopy(_buffer, start, _buffer, 0, _count - start);
                _count -= start;
            }
        }
    }
}
