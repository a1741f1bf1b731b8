/*
 * Button states: None -1, then NotAchieve 0, Achieve 1, HasAchieved 2.
 */
using UnityEngine;

public enum RoyalDuelBtnStateType
{
    None = -1,
    NotAchieve  = 0,
    Achieve        = 1,
    HasAchieved  = 2,
};
