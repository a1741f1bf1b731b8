/*
 * Ping reply carrying one int Timer, packed to 4 bytes.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct RecPing
{
    public int Timer;
}
