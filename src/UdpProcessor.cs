/// <summary>
/// The socket processor a SocketStateObject belongs to.
/// </summary>
public class UdpProcessor
{
}
