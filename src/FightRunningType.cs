/*
 * Run states valued 0 through 6, with None first.
 */
using UnityEngine;

public enum FightRunningType
{
    None = 0,
    Running = 1,
    Over = 2,
    Pause = 3,
	CharPause = 4,
	FightBtnPause = 5,
	ReadyOver = 6,
}
