/*
 * Update kinds valued 1 through 3 after None at 0.
 */
using UnityEngine;

public enum HotUpdateType
{
    None = 0,
    Cards = 1,
    Characters = 2,
    Data = 3
}
