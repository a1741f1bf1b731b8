/*
 * Text language choice: Simplified = 1, Traditional = 2, with None = 0 meaning unset.
 */
using System.Runtime.CompilerServices;

public enum LangType
{
	None = 0,
	Simplified = 1,
	Traditional = 2,
}
