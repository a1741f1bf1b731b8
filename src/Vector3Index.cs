/// <summary>
/// Length of an [x, y, z] array.
/// </summary>
public enum Vector3Index
{
    Vector3Length = 3,
}
