/// <summary>
/// 王者对决事件表: Type is a RoyalEventType value. An event is drawn by AppearWeight, at most
/// AppearLimit times a day. ChooseID1 / ChooseID2 are the results of the two choices, as
/// "endId;weight|endId;weight" (RoyalDuelEventsEnd ids); Count is "min;max" of the event's
/// multiplier (empty = 1).
/// </summary>
[ReadOnly("文件", @"RoyalDuelEventsChoose.csv")]
public class RoyalDuelEventsChoose : DataBase
{
    [CsvColumn] public int Id { get; set; }
    [CsvColumn] public int Type { get; set; }
    [CsvColumn] public string Describe { get; set; }
    [CsvColumn] public string Body { get; set; }
    [CsvColumn] public string EventsPic { get; set; }
    [CsvColumn] public string MiniPic { get; set; }
    [CsvColumn] public string FirstChooseDescribe1 { get; set; }
    [CsvColumn] public string SecondChooseDescribe2 { get; set; }
    [CsvColumn] public string ChooseID1 { get; set; }
    [CsvColumn] public string ChooseID2 { get; set; }
    [CsvColumn] public int AppearWeight { get; set; }
    [CsvColumn] public int AppearLimit { get; set; }
    [CsvColumn] public string Count { get; set; }

    public override int GetId()
    {
        return Id;
    }
}
