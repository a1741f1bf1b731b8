/// <summary>
/// 王者对决事件结果表: what a choice of an event gives. ResultThings is "itemId;count|...";
/// Resultbuff a '|' list of buffs, named by the same entries of ResultBuffPic1; ResultBargin
/// "itemId;count:moneyType;price|..." (goods offered for sale).
/// </summary>
[ReadOnly("文件", @"RoyalDuelEventsEnd.csv")]
public class RoyalDuelEventsEnd : DataBase
{
    [CsvColumn] public int Id { get; set; }
    [CsvColumn] public string ResultDescribe { get; set; }
    [CsvColumn] public string ResultThings { get; set; }
    [CsvColumn] public string Resultbuff { get; set; }
    [CsvColumn] public string ResultBuffPic1 { get; set; }
    [CsvColumn] public string ResultBargin { get; set; }

    public override int GetId()
    {
        return Id;
    }
}
