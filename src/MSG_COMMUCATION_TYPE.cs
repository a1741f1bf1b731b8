/*
 * EVERYONE, OTHERS and NODEAL alias SEND, RECEIVE and SINGLE (values 1 to 3), so comparisons
 * cannot tell them apart.
 */
using System.Runtime.CompilerServices;

public enum MSG_COMMUCATION_TYPE
{
	NONE = 0,
	SEND = 1,
	RECEIVE = 2,
	SINGLE = 3,
	EVERYONE = 1,
	OTHERS = 2,
	NODEAL = 3,
};
