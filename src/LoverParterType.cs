/*
 * Slots Head, Chest and Leg valued 1 to 3, with None = 0 as unset.
 */
using System.Runtime.CompilerServices;

public enum LoverParterType
{
	None = 0,
	Head,
	Chest,
	Leg,
}
