/*
 * Three tabs valued 0, 1 and 2.
 */
using UnityEngine;

public enum HudAccessoryType
{
    Accessory = 0,
    Fragment = 1,
    JingJie = 2
}
