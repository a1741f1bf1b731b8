/*
 * Level lifecycle states with None = -1, so 0 is already Ready, not unset.
 */
using System.Runtime.CompilerServices;

public enum LevelStateType
{
	None = -1,
	Ready = 0,
	InProgress = 1,
	ReadyOver = 2,
	Over = 3,
}
