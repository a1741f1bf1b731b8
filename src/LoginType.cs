/*
 * Login method selector with explicit values 0 and 1; LoginByName is the default.
 */
using System.Runtime.CompilerServices;

public enum LoginType
{
	LoginByName = 0,	//用账号名登录
	LoginByUid = 1,		//用微信或其他的uid登录
}
