/// <summary>
/// 王者对决增益表: Type is a RoyalDuelBuffGroupType value (1 attribute buffs, whose Addition is a
/// '|' list of "attrId;value"); rows of one GroupID are the levels of one buff.
/// </summary>
[ReadOnly("文件", @"RoyalDuelBuffData.csv")]
public class RoyalDuelBuffData : DataBase
{
    [CsvColumn] public int Id { get; set; }
    [CsvColumn] public int GroupID { get; set; }
    [CsvColumn] public int Type { get; set; }
    [CsvColumn] public string Addition { get; set; }
    [CsvColumn] public string RoyalBuffPic { get; set; }

    public override int GetId()
    {
        return Id;
    }
}
