/// <summary>
/// Item ids used when friends' gifts are added to the bag.
/// </summary>
public enum AddItemContentKGCMType
{
    /// <summary> 体力, item id 4 (ItemType.PhysicalValues). </summary>
    TILI = 4,
}
