/*
 * Popup frequency choices for a HuoDong entry, valued 1 to 3 after None = 0.
 */
using System.Runtime.CompilerServices;

public enum HuoDongPopType
{
	None = 0,
	DontPop,
	OncePopEveryDay,
	AlwaysPopEveryDay,
}
