public class RecUserLogin : RecWebBase
{
    /// <summary>
    ///     UrlEncode过的RecLogin json
    /// </summary>
    public string UserSave;
}
