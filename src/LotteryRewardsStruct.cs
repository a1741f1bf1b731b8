/// <summary>
/// 抽奖抽中的一项：物品、数量与所在奖池的信息
/// </summary>
public struct LotteryRewardsStruct
{
    public int ItemID;
    /// <summary>
    /// 在奖池列表中的位置
    /// </summary>
    public int IndexID;
    public int GroupID;
    public int Num;
    /// <summary>
    /// 稀有
    /// </summary>
    public bool IsUnCommon;
    public int BroadcastID;

    /// <summary>
    /// Copies each argument into the field of the same name.
    /// </summary>
    public LotteryRewardsStruct(int _itemID, int _indexID, int _groupID, int _num, bool _isUnCommon, int _broadcastID)
    {
        ItemID = _itemID;
        IndexID = _indexID;
        GroupID = _groupID;
        Num = _num;
        IsUnCommon = _isUnCommon;
        BroadcastID = _broadcastID;
    }

    /// <summary>
    /// 是否正卡（整张角色卡；兵器抽奖为整件兵器），而不是碎片等其它物品
    /// </summary>
    public bool IsZhengKa(LotteryType lotteryType)
    {
        // A zero or negative id, as in a default struct, counts as no item, so neither table
        // lookup runs.
        if (ItemID <= 0)
        {
            return false;
        }
        if (lotteryType == LotteryType.Weapon)
        {
            // For weapon draws, any item that has a fashion data row is a whole weapon.
            return DataManager.GetFashionDataByItemId(ItemID) != null;
        }
        // For every other draw type, only the FullHero item type counts.
        return Common.GetItemType(ItemID) == ItemType.FullHero;
    }
}
