/// <summary>
/// Moves received socket packets into the game each fixed step: the socket thread only queues
/// them, and NetworkManager.Update, run here on the main loop, takes them off the queue.
/// </summary>
public class MsgBroadcastSender
{
    private static MsgBroadcastSender _instance;

    public static MsgBroadcastSender Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new MsgBroadcastSender();
            }
            return _instance;
        }
    }

    public void Update()
    {
        NetworkManager manager = NetworkManager.Instance;
        if (manager != null)
        {
            manager.Update();
        }
    }
}
