/*
 * Buff groups numbered from 1: Attribute 1, WuXueReset 2.
 */
using UnityEngine;

public enum RoyalDuelBuffGroupType
{
    Attribute = 1,
    WuXueReset = 2,
};
