/// <summary>
/// Item kinds (NewItemData.ItemType) drawn by the random item ids (as ItemType numbers them).
/// </summary>
public enum NewItemType
{
    Card = (int)ItemType.CharacterFlagment,
    EquipMaterial = (int)ItemType.EquipMaterials,
    WuGongMaterial = (int)ItemType.KungFuFlagmemt,
    Material_Xchg = (int)ItemType.ExchangeMaterials,
    CardStepMaterial = (int)ItemType.CardStepMaterials,
}
