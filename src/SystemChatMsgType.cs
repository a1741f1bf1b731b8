/// <summary>
/// 聊天的消息类型
/// </summary>
public enum SystemChatMsgType
{
	/// <summary>
	/// System is 0 and GongGao is 1.
	/// </summary>
	System, //系统提示
	GongGao, //来自服务器端的广播
}
