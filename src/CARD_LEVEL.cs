/*
 * Grades S through D are valued 1 to 5, and SSS is implicitly 6.
 */
using UnityEngine;

public enum CARD_LEVEL
{
    S = 1,
    A = 2,
    B = 3,
    C = 4,
    D = 5,
    SSS,
}
