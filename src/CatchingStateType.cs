/// <summary>
/// Three catch states: None at 0, Catching at 1 and Caught at 2.
/// </summary>
public enum CatchingStateType
{
    None = 0,
    Catching = 1,
    Caught = 2,
}
