/// <summary>
/// Item kinds (NewItemData.ItemType) the shop cells draw apart. A card item's id is its card id,
/// so CARD is the card-fragment kind; the others take the next free numbers.
/// </summary>
public enum NewItemTypeEnum
{
    CARD = (int)ItemType.CharacterFlagment,
    CARDFRAG = 0,
    FRAG = 1,
    SHENPO_COMBINE_MATERIAL = 2,
    GODEVIL_COMBINE_MATERIAL = 3,
}
