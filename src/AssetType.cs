/// <summary>
/// Three asset kinds valued 0 (None), 1 (Data) and 2 (Character).
/// </summary>
public enum AssetType
{
    None = 0,
    Data = 1,
    Character = 2
}
