/*
 * Two members, GOLDSIZE at 1 and GEMSIZE at 2, with no zero member.
 */
using UnityEngine;

public enum Anti_Crack_TYPE
{
    GOLDSIZE = 1,
    GEMSIZE = 2
}
