/// <summary>
/// Pairs a JoystickDir value with an integer key index.
/// </summary>
public struct DirKeyTuple
{
    public JoystickDir VjsDir;
    public int KeyIdx;
}
