/// <summary>
/// Socket登录消息的内容（ReqLoginMsg携带）
/// </summary>
public class ReqSocketLogin
{
}
