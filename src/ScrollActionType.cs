/*
 * Scroll actions; ResetPosition 0 is the only member.
 */
using UnityEngine;

public enum ScrollActionType
{
    ResetPosition = 0,
}
