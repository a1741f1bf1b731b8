/// <summary>
/// A single shop source label, implicitly 0.
/// </summary>
public enum SourceShopType
{
    节日掉落贡献值商店,
};
