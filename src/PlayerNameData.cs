/// <summary>
/// 随机名字素材库: a random name is Name of one row followed by Name2 of another.
/// </summary>
[ReadOnly("文件", @"PlayerNameData.csv")]
public class PlayerNameData : DataBase
{
    [CsvColumn] public string Name { get; set; }
    [CsvColumn] public string Name2 { get; set; }
}
