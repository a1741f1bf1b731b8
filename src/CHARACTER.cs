/// <summary>
/// Character ids with a meaning of their own.
/// </summary>
public enum CHARACTER
{
    /// <summary> No character (an unset test team slot). </summary>
    NUllCHA = 0,
}
