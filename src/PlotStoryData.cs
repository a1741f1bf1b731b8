/// <summary>
/// 剧情旁白表: one text of a story plot, shown at (DescriptPosX, DescriptPosY) for DurationTime
/// seconds. Pivot names a UIWidget.Pivot; FontSize 0 keeps the label's size; DisappearWithId 0
/// fades the text on its own, else it stays until the row with that Id is shown.
/// </summary>
[ReadOnly("文件", @"PlotStoryData.csv")]
public class PlotStoryData : PlotDataBase
{
    [CsvColumn] public string Descript { get; set; }
    [CsvColumn] public string DescriptNoIp { get; set; }
    [CsvColumn] public string Pivot { get; set; }
    [CsvColumn] public int FontSize { get; set; }
    [CsvColumn] public float DescriptPosX { get; set; }
    [CsvColumn] public float DescriptPosY { get; set; }
    [CsvColumn] public float DurationTime { get; set; }
    [CsvColumn] public int DisappearWithId { get; set; }
}
