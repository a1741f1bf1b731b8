/*
 * Door states in sequence: Close 0, StartOpen 1, Open 2, Over 3.
 */
using UnityEngine;

public enum SceneDoorState
{
    Close       = 0,
    StartOpen   = 1,
    Open        = 2,
    Over        = 3
};
