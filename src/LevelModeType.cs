/*
 * Level modes numbered 1 to 4; with no zero member, default(LevelModeType) names no mode.
 */
using System.Runtime.CompilerServices;

public enum LevelModeType
{
	Attacking = 1,
	Defence = 2,
	Challenge = 3,
	Plot = 4
};
