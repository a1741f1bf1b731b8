/// <summary>
/// 常量表: numbers the code passes as plain ints.
/// </summary>
public static class ConstantData
{
    /// <summary>
    /// 消耗品 item ids (the ids of the gold and silver items).
    /// </summary>
    public enum ExpendItemType
    {
        JINBI = 1,      //金币 (ItemType.Gold)
        SHELEN = 2,     //银币 (ItemType.Silver)
    }

    /// <summary>
    /// 系统公告 (InformationShare ids given to ProxyFriend.ReqSystemGongGao).
    /// </summary>
    public enum GongGaoType
    {
        GONGGAO_TYPE_RARE_SKIN_GET = 2,     //获得稀有时装
        GONGGAO_TYPE_HIDDEN_WEAPON = 3,     //获得隐藏神兵
    }
}
