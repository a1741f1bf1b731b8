/*
 * Six slots valued 1 through 6, with no zero member.
 */
using UnityEngine;

public enum EquipType
{
    Weapon = 1,
    Armor = 2,
    Shoes = 3,
    Parts1 = 4,
    Parts2 = 5,
    Parts3 = 6
}
