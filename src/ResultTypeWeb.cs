/// <summary>
/// Result codes of the room web replies; 0 is success.
/// </summary>
public enum ResultTypeWeb
{
    STATE_SUCCESS = 0,
}
