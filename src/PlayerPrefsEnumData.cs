/// <summary>
/// 本地存储键表: Id is a PlayerPrefsEnum value, SaveType is "String", "Int" or "Float", and a row
/// with Open 0 is not carried over when the save is corrected.
/// </summary>
[ReadOnly("文件", @"PlayerPrefsEnumData.csv")]
public class PlayerPrefsEnumData : DataBase
{
    [CsvColumn] public int Id { get; set; }
    [CsvColumn] public string SaveType { get; set; }
    [CsvColumn] public int Open { get; set; }

    public override int GetId()
    {
        return Id;
    }
}
