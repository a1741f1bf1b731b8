/// <summary>
/// The socket processor a SocketStateObject belongs to; the code keeps it as a reference only.
/// </summary>
public class UdpProcessor
{
}
