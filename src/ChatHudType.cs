/// <summary>
/// A single member, WorldChat, at value 0.
/// </summary>
public enum ChatHudType
{
    WorldChat = 0
}
