/*
 * Two hero roles, MainRole at 0 and Assistant at 1.
 */
using UnityEngine;

public enum HeroType
{
    MainRole = 0,
    Assistant = 1
}
