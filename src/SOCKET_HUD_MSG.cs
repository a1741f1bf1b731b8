/// <summary>
/// 图形事件（项目级别）
/// </summary>
public enum SOCKET_HUD_MSG
{
    /// <summary>
    /// Both values are explicit, 0 and 1.
    /// </summary>
    OPEN_TIPS = 0,	//提示界面
    LOGIN_GET_USER_INFO = 1,
};
