/// <summary>
/// 王者对决关卡组表: the three difficulties of a stage group. Weight is "easy|normal|hard"; the
/// ...CharConfig columns are the enemies of each difficulty as GetGroupEnemyConfig reads them;
/// BuffType1 / BuffParam1 / HaveBaTiBroker are given to every enemy of the group.
/// </summary>
[ReadOnly("文件", @"RoyalDuelGroupData.csv")]
public class RoyalDuelGroupData : DataBase
{
    [CsvColumn] public int Id { get; set; }
    [CsvColumn] public int BattlePalaceLevel { get; set; }
    [CsvColumn] public string Weight { get; set; }
    [CsvColumn] public string EasyCharConfig { get; set; }
    [CsvColumn] public string NormalCharConfig { get; set; }
    [CsvColumn] public string HardCharConfig { get; set; }
    [CsvColumn] public int EasyRecZDL { get; set; }
    [CsvColumn] public int NormalRecZDL { get; set; }
    [CsvColumn] public int HardRecZDL { get; set; }
    [CsvColumn] public BuffType BuffType1 { get; set; }
    [CsvColumn] public string BuffParam1 { get; set; }
    [CsvColumn] public int HaveBaTiBroker { get; set; }

    public override int GetId()
    {
        return Id;
    }
}
