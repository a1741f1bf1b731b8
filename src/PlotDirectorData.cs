/// <summary>
/// 剧情导演表: one step of a directed plot. Each step runs the state EventType (with the state
/// parameter text EventParam) on its actor: AvatarId's avatars if set, else Actor (0 or -2 the
/// role, -3 / -4 the first / second partner, another id a spawner of the current wave).
/// RightNowToNext > 0 starts the next step at once instead of after this state ends.
/// </summary>
[ReadOnly("文件", @"PlotDirectorData.csv")]
public class PlotDirectorData : PlotDataBase
{
    [CsvColumn] public string Descript { get; set; }
    [CsvColumn] public int Actor { get; set; }
    [CsvColumn] public StateType EventType { get; set; }
    [CsvColumn] public string EventParam { get; set; }
    [CsvColumn] public int RightNowToNext { get; set; }
    [CsvColumn] public int AvatarId { get; set; }

    public PlotDirectorData Clone()
    {
        return (PlotDirectorData)MemberwiseClone();
    }

    /// <summary>
    /// The row as a CSV line in the order the plot editor reads it back (SaveEditorData):
    /// Id, PlotId, Descript, NextPlotId, Actor, EventType (as a number), EventParam,
    /// RightNowToNext, then AvatarId.
    /// </summary>
    public override string ToString()
    {
        return Id + "," + PlotId + "," + Descript + "," + NextPlotId + "," + Actor + "," + (int)EventType + "," + EventParam + "," + RightNowToNext + "," + AvatarId;
    }
}
