public class RecPickCDKey : RecWebBase
{
    /// <summary>
    ///     奖励 "id:count;id:count"
    /// </summary>
    public string Content;
}
