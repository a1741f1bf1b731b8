/// <summary>
/// 王者对决成就表: Id is a RoyalAchieveType value; the achievement unlocks on reaching
/// UnlockLayer. UnlockRewardS is the reward text: an item list for the extra-reward rows, a wave
/// number for the sweep rows.
/// </summary>
[ReadOnly("文件", @"RoyalDuelAchievementData.csv")]
public class RoyalDuelAchievementData : DataBase
{
    [CsvColumn] public int Id { get; set; }
    [CsvColumn] public string Name { get; set; }
    [CsvColumn] public string Describe { get; set; }
    [CsvColumn] public string Icon { get; set; }
    [CsvColumn] public int UnlockLayer { get; set; }
    [CsvColumn] public string UnlockRewardS { get; set; }

    public override int GetId()
    {
        return Id;
    }
}
