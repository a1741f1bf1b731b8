/// <summary>
/// 奖励表: rows sharing an Id form one reward, split into groups; within a group one row is drawn
/// by Weight. Rewards is "itemId;num;...|itemId;num;..." as SplitUtils.ParseToRewardsStruct reads it.
/// </summary>
[ReadOnly("文件", @"RewardsData.csv")]
public class RewardsData : DataBase
{
    [CsvColumn] public int Id { get; set; }
    [CsvColumn] public int Group { get; set; }
    [CsvColumn] public string Rewards { get; set; }
    [CsvColumn] public int Weight { get; set; }

    public override int GetId()
    {
        return Id;
    }
}
