/// <summary>
/// 洞窟探索层表: Id is the layer. DoorItemInfo and RewardRate are parallel '|' lists (door items
/// and their rates); ThiefWaveIDInfo and ThiefLevelIDInfo are parallel '|' lists of the thief
/// battles; LevelReward is "itemId;num|..."; MessBattleExtraReward is a RewardsData id.
/// </summary>
[ReadOnly("文件", @"CaveRushData.csv")]
public class CaveRushData : DataBase
{
    [CsvColumn] public int Id { get; set; }
    [CsvColumn] public string DoorItemInfo { get; set; }
    [CsvColumn] public string RewardRate { get; set; }
    [CsvColumn] public string ThiefWaveIDInfo { get; set; }
    [CsvColumn] public string ThiefLevelIDInfo { get; set; }
    [CsvColumn] public int BossWaveID { get; set; }
    [CsvColumn] public int BossLevelID { get; set; }
    [CsvColumn] public string LevelReward { get; set; }
    [CsvColumn] public int MessBattleExtraReward { get; set; }

    public override int GetId()
    {
        return Id;
    }
}
