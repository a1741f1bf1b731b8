/// <summary>
/// Holds one shop entry built from two "id;count" strings, one for the gained item and one for the
/// cost. For example, "1001;5" gives ID 1001 and count 5. A string with fewer than two numbers
/// leaves that pair at ID 1, count 1, and numbers after the second are ignored. The parameterless
/// constructor leaves all four values at 0. The setters are private, so the values stay fixed after
/// construction.
/// </summary>
public class SimpleShopItemData
{
    public SimpleShopItemData()
    {

    }

    public SimpleShopItemData(string gainStr,string costStr)
    {
        int[] gainInfo = Util.GetIntArrayFromString(gainStr, ';');
        int[] costInfo = Util.GetIntArrayFromString(costStr, ';');
        GainItemID = 1;
        GainItemNum = 1;
        if (gainInfo.Length >= 2)
        {
            GainItemID = gainInfo[0];
            GainItemNum = gainInfo[1];
        }
        CostItemID = 1;
        CostItemNum = 1;
        if (costInfo.Length >= 2)
        {
            CostItemID = costInfo[0];
            CostItemNum = costInfo[1];
        }
        
    }

    /// <summary>
    /// 获得物品id
    /// </summary>
    public int GainItemID { get { return m_GainItemID; } private set { m_GainItemID = value; } }
    /// <summary>
    /// 获得物品数量
    /// </summary>
    public int GainItemNum { get { return m_GainItemNum; } private set { m_GainItemNum = value; } }
    /// <summary>
    /// 消耗的物品id
    /// </summary>
    public int CostItemID{ get { return m_CostItemID; } private set { m_CostItemID = value; } }
    /// <summary>
    /// 消耗的物品数量
    /// </summary>
    public int CostItemNum{ get{return m_CostItemNum;} private set{m_CostItemNum=value;} }

    private int m_GainItemID;
    private int m_GainItemNum;
    private int m_CostItemID;
    private int m_CostItemNum;

}
