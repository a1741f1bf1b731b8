/// <summary>
/// 上传装备数据
/// </summary>
public class ReqSendWeaponData : ReqWebBase
{
    public override void HttpRequest()
    {
        // The only step here is tagging the message type before the base call.
        WebMsgType = WEB_MSG_TYPE.REQ_SEND_WEAPON_DATA;
        base.HttpRequest();
    }
}
