/// <summary>
/// 剧情数据基类: the columns the three plot tables (PlotDialogData, PlotStoryData,
/// PlotDirectorData) share. Rows with the same PlotId form one plot; NextPlotId (0 = none) is the
/// plot started after it.
/// </summary>
public class PlotDataBase : DataBase
{
    [CsvColumn] public int Id { get; set; }
    [CsvColumn] public int PlotId { get; set; }
    [CsvColumn] public int NextPlotId { get; set; }

    public override int GetId()
    {
        return Id;
    }
}
