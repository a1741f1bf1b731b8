/// <summary>
/// 排行榜奖励表: Id is the rank, AwardID the AwardData row given for it.
/// </summary>
[ReadOnly("文件", @"RankAwardData.csv")]
public class RankAwardData : DataBase
{
    [CsvColumn] public int Id { get; set; }
    [CsvColumn] public int AwardID { get; set; }

    public override int GetId()
    {
        return Id;
    }
}
