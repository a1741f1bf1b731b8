/// <summary>
/// Holds one door reward entry: type, value, rate and config index, with a ToString listing all
/// four.
/// </summary>
public struct DoorItemData
{
    public int itemType;

    //关门奖励
    //金币值/经验值
    //物品ID  对应物品表
    public int itemInfoValue;

    public int rate;

    public int configIndex;

    public string ToString()
    {
        return string.Format("itemType:{0}   itemInfoValue:{1}    rate:{2}   configIndex:{3}", itemType, itemInfoValue, rate, configIndex);
    }
}
