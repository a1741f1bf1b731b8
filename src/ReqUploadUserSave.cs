/*
 * Uploads a save. CreateRequest URL-encodes the JSON in UserSave before adding it, and HttpRequest
 * forces MustWebServer on.
 */
using System.Web;

/// <summary>
/// 上传存档到服务器
/// </summary>
public class ReqUploadUserSave : ReqWebBase
{
    /// <summary>
    ///     RecLogin json，发送时UrlEncode（读取时UrlDecode）
    /// </summary>
    public string UserSave;

    public ReqUploadUserSave()
    {
    }

    public override void HttpRequest()
    {
        WebMsgType = WEB_MSG_TYPE.REQ_UPLAOD_USERSAVE;
        MustWebServer = true;
        base.HttpRequest();
    }

    public override BestHTTP.HTTPRequest CreateRequest()
    {
        var request = base.CreateRequest();
        // Encoding turns a space into "+" and a brace into "%7b", for example.
        request.AddField("usersave", HttpUtility.UrlEncode(UserSave));
        return request;
    }
}
