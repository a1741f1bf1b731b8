/// <summary>
/// Positions in an [x, y, z, w] array and its length.
/// </summary>
public enum Vector4Index
{
    IndexX = 0,
    IndexY = 1,
    IndexZ = 2,
    IndexW = 3,
    Vector4Length = 4,
}
