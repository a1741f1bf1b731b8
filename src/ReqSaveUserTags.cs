/// <summary>
/// 保存一条网络玩家标记（键值）
/// </summary>
public class ReqSaveUserTags : ReqWebBase
{
    public string Key;
    public string Value;

    public ReqSaveUserTags()
    {
    }

    public override void HttpRequest()
    {
        // MustWebServer is left as the caller set it.
        WebMsgType = WEB_MSG_TYPE.REQ_SAVE_USER_TAGS;
        base.HttpRequest();
    }

    public override BestHTTP.HTTPRequest CreateRequest()
    {
        var request = base.CreateRequest();
        // The key and value are sent as given strings, so each request stores a single tag.
        request.AddField("key", Key);
        request.AddField("value", Value);
        return request;
    }
}
