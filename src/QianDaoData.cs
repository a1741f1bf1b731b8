/// <summary>
/// 签到表: one row per month, Id is the month number (1-12).
/// </summary>
[ReadOnly("文件", @"QianDaoData.csv")]
public class QianDaoData : DataBase
{
    [CsvColumn] public int Id { get; set; }

    public override int GetId()
    {
        return Id;
    }
}
