/// <summary>
/// Pvp机器人AI表: per paragraph id, the AI id a robot uses for each card level (S/A/B/C).
/// </summary>
[ReadOnly("文件", @"PvpRobotAIData.csv")]
public class PvpRobotAIData : DataBase
{
    [CsvColumn] public int Id { get; set; }
    [CsvColumn] public int S_AI { get; set; }
    [CsvColumn] public int A_AI { get; set; }
    [CsvColumn] public int B_AI { get; set; }
    [CsvColumn] public int C_AI { get; set; }

    public override int GetId()
    {
        return Id;
    }
}
