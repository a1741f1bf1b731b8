/*
 * Joystick directions as bit flags: six single-bit axes are combined with | into diagonals and
 * axis groups, so a direction is tested with & or HasFlag.
 */
using System;
using System.Runtime.CompilerServices;

[Flags]
public enum JoystickDir
{
	None = 0,
	Right = 1<<0,
	Left = 1<<1,
	Up = 1<<2,
	Down = 1<<3,
	Front = 1<<4,
	Back = 1<<5,
	RightUp = Right|Up,
	RightDown = Right|Down,
	LeftUp = Left|Up,
	LeftDown = Left|Down,
	FrontUp = Front|Up,
	FrontDown = Front|Down,
	BackUp = Back|Up,
	BackDown = Back|Down,
	Vertical = Up|Down,
	/// <summary>
	/// Horizontal covers every non-vertical bit (1 | 2 | 16 | 32 = 51), so Front and Back count as
	/// horizontal.
	/// </summary>
	Horizontal = Right|Left| Front| Back,
	All = Right|Left| Up|Down |Front| Back
}
