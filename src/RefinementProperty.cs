/*
 * Refinable stats with explicit values: Attack 0, Hp 1, Defanse 2.
 */
using UnityEngine;

public enum RefinementProperty
{
    Attack = 0,
    Hp = 1,
    Defanse = 2
};
