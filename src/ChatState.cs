/// <summary>
/// Two states, NoRec at 0 and Rec at 1.
/// </summary>
public enum ChatState
{
    NoRec = 0,
    Rec = 1
}
