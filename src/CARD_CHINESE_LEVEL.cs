/*
 * Five grade names valued 1 to 5, the same values as CARD_LEVEL's S through D.
 */
using UnityEngine;

public enum CARD_CHINESE_LEVEL
{
    S级 = 1,
    A级 = 2,
    B级 = 3,
    C级 = 4,
    D级 = 5
}
