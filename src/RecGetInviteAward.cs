public class RecGetInviteAward : RecWebBase
{
    /// <summary>
    ///     奖励 "id:count;id:count"
    /// </summary>
    public string Awards;

    /// <summary>
    ///     老玩家已被邀请的次数
    /// </summary>
    public int InviteCnt;
}
