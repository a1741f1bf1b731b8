/// <summary>
/// Adds nothing to WeaponSimpleData and only gives that data a separate type.
/// </summary>
public class MechWeaponData : WeaponSimpleData {

}
