/*
 * Single-recharge item states with explicit values: Charge 0, Get 1, HasGot 2, Enough 3.
 */
using UnityEngine;

public enum SingleChargeItemState
{
    Charge = 0,
    Get = 1,
    HasGot = 2,
    Enough = 3,
};
