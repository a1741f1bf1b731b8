/*
 * Like LevelStateType but without ReadyOver, so Over is 2 here, not 3.
 */
using System.Runtime.CompilerServices;

public enum LevelWaveStateType
{
	None = -1,
	Ready = 0,
	InProgress = 1,
	Over = 2,
}
