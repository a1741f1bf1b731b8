/*
 * The only member, NormalFuBen = 0, is also the enum's default value.
 */
using System.Runtime.CompilerServices;

public enum LevelType
{
	NormalFuBen = 0,	//副本
}
