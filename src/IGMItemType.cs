/// <summary>
/// Item kinds (NewItemData.ItemType) the level-ready panel treats apart.
/// </summary>
public enum IGMItemType
{
    VitalityCanPackage = 0,
    VitalityCan = 1,
    Game = 2,
    Soul = 3,
}
