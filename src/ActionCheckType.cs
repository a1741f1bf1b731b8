/*
 * Three members: None at -1, Sift at 1 and Filter at 2, with no member at 0.
 */
using UnityEngine;

public enum ActionCheckType
{
    None = -1,
    Sift = 1,
    Filter = 2,
}
