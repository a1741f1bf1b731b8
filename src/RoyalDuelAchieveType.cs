/*
 * Duel achievement kinds with explicit values 0 to 3, None being 0.
 */
using UnityEngine;

public enum RoyalDuelAchieveType
{
    None = 0,
    GetGoldNextDay = 1,
    BuyDiscountItemAfterBattle = 2,
    JumpBattle = 3,
};
