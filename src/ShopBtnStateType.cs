/*
 * Button states -1 to 2, with the same numbers as RoyalDuelBtnStateType.
 */
using UnityEngine;

public enum ShopBtnStateType
{
    None = -1,
    NotAchieve = 0,
    Achieve = 1,
    HasAchieved = 2,
};
