/// <summary>
/// 服务器存档列表中的一项
/// </summary>
public class SaveListInfo
{
    /// <summary>
    ///     存档ID
    /// </summary>
    public int Cid;

    /// <summary>
    ///     保存时间
    /// </summary>
    public string SaveTime;

    /// <summary>
    ///     UrlEncode过的RecLogin json
    /// </summary>
    public string Content;
}
