/// <summary>
/// One display entry built from three integers, which LotteryDrawData's ShowItem2List reads as item
/// id, show type and line feed.
/// </summary>
public struct ShowItemStruct
{
    public int ItemId;
    /// <summary>
    /// 0 ：隐藏，1：启用
    /// </summary>
    public int ShowType;
    public int LineFeed;
    public ShowItemStruct(int _itemId, int _showType, int _lineFeed)
    {
        ItemId = _itemId;
        ShowType = _showType;
        LineFeed = _lineFeed;
    }
}
