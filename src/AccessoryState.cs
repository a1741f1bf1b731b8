/// <summary>
/// Three states with explicit values 0, 1 and 2.
/// </summary>
public enum AccessoryState
{
    Equip = 0,
    UnEquip = 1,
    Exchange = 2
}
