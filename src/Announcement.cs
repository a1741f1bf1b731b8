/// <summary>
/// Content is the announcement itself, and LoginContent is what the login screen shows.
/// </summary>
public class Announcement
{
    public int ID;
    public string Content;
    /// <summary>
    /// 登录界面内容
    /// </summary>
    public string LoginContent;
}
