/*
 * Stage difficulty values from None 0 to Difficult 3.
 */
using UnityEngine;

public enum RoyalDuelStageDiffculty
{
    None                  = 0,
    Easy                  = 1,
    Normal                 = 2,
    Difficult           = 3,
};
