/// <summary>
/// 闯关层级宝箱表: a chest of a cave rush level that opens once the player reaches MinFloor;
/// Rewards is a RewardsData id, RewardsShow the items shown for it ("itemId;num|...").
/// </summary>
[ReadOnly("文件", @"CaveFloorRewardsData.csv")]
public class CaveFloorRewardsData : DataBase
{
    [CsvColumn] public int Id { get; set; }
    [CsvColumn] public int CaveRushLevel { get; set; }
    [CsvColumn] public int MinFloor { get; set; }
    [CsvColumn] public int Rewards { get; set; }
    [CsvColumn] public string RewardsShow { get; set; }

    public override int GetId()
    {
        return Id;
    }
}
