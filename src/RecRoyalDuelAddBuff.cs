/// <summary>
/// Declares no members of its own; the whole reply comes from RecWebBase.
/// </summary>
public class RecRoyalDuelAddBuff : RecWebBase
{
    //增加buff服务器返回
}
