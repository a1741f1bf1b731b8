/*
 * Single-method contract: Init takes an untyped argument array and returns an untyped result.
 */
using UnityEngine;

public interface RelectionInit
{
    object Init(object[] parameters);
}
