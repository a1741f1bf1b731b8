/*
 * Quality grades C through SS valued 0 to 4, with None at -1.
 */
using UnityEngine;

public enum CharQuality
{
    None = -1,
    C=0,
    B=1,
    A=2,
    S=3,
	SS=4,
}
