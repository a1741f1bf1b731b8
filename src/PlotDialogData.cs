/// <summary>
/// 剧情对话表: one line of a dialogue plot. The Char... columns are '|' lists, one entry per
/// portrait (CharPos/CharScale/CharColor entries follow CharPic); Shake is a '|' list of
/// "a;b;times"; NoIPContent is the line for the non-IP edition.
/// </summary>
[ReadOnly("文件", @"PlotDialogData.csv")]
public class PlotDialogData : PlotDataBase
{
    [CsvColumn] public string Content { get; set; }
    [CsvColumn] public string NoIPContent { get; set; }
    [CsvColumn] public string CharPic { get; set; }
    [CsvColumn] public string CharPos { get; set; }
    [CsvColumn] public string CharScale { get; set; }
    [CsvColumn] public string CharColor { get; set; }
    [CsvColumn] public string CharName { get; set; }
    [CsvColumn] public string Shake { get; set; }
    [CsvColumn] public string MaskEffect { get; set; }
    [CsvColumn] public string SoundClip { get; set; }
}
