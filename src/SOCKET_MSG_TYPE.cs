/// <summary>
/// 网络消息枚举，下为具体游戏游戏中的消息
/// </summary>
public enum SOCKET_MSG_TYPE
{
	// 登录
	REQ_USER_INFO = 14207,
	REC_BROADCAST_HORN = 14206,
	/// <summary>
	/// Paired codes put the request on an odd number and its reply on the next, e.g.
	/// REQ_BROADCAST_HORN 14205 and REC_BROADCAST_HORN 14206.
	/// </summary>
	REQ_BROADCAST_HORN = 14205,

	// 技能宣言
	REC_SKILL_ATTACK = 13206,
	REQ_SKILL_ATTACK = 13205,

	// 角色状态(1字头)
	REC_CHAR_SKILL = 11020,
	REQ_CHAR_SKILL = 11019,

	// 角色状态(0字头)
	REC_CHAR_MOVE_END = 10016,
	REQ_CHAR_MOVE_END = 10015,
	REC_CHAR_MOVE = 10014,
	REQ_CHAR_MOVE = 10013,

	// ping
	REQ_PING = 7021,
	REC_PING = 7022,

	// 登录游戏服务器
	REC_LOGIN_GAME_SERVER_RESULT = 7002,
	REQ_LOGIN_GAME_SERVER = 7001,

	/// <summary>
	/// REC_SERVER_LIST has no matching request code in this enum, and REQ_USER_INFO has no reply
	/// code.
	/// </summary>
	REC_SERVER_LIST = 1032,

    // 登录
    REC_LOGIN_RESULT = 1002,
    REQ_LOGIN = 1001,
}
