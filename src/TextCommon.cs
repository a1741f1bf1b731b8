/*
 * Maps each blacklist category to its tip text. CouldLogin and CP share the same text, and looking
 * up an unlisted category with the indexer throws.
 */
using System.Collections.Generic;

public class TextCommon
{
    public static Dictionary<BlackListType, string> BlackListTips = new Dictionary<BlackListType, string>
    {
        { BlackListType.CouldLogin, "您在黑名单中,请联系客服" },
        { BlackListType.ThreeVsThree, "您在黑名单(武林大会)中,请联系客服" },
        { BlackListType.OneVsOne, "您在黑名单(华山论剑)中,请联系客服" },
        { BlackListType.CP, "您在黑名单中,请联系客服" },
        { BlackListType.ShakeTree, "您的摇钱树数据异常，请联系客服" },
        { BlackListType.RoyalDuel, "您的决战皇宫数据异常，请联系客服" },
        {  BlackListType.TenDraw,"您的十连抽数据异常，请联系客服" }
    };
    
}
