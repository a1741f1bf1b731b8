/// <summary>
/// 洞窟探索关卡表: a level spans the layers BeginLayerID..EndLayerID (rows in ascending order);
/// Rewards is a '|' list of the item ids shown, BgName the background texture.
/// </summary>
[ReadOnly("文件", @"CaveRushLevelData.csv")]
public class CaveRushLevelData : DataBase
{
    [CsvColumn] public int Id { get; set; }
    [CsvColumn] public int BeginLayerID { get; set; }
    [CsvColumn] public int EndLayerID { get; set; }
    [CsvColumn] public string Rewards { get; set; }
    [CsvColumn] public string BgName { get; set; }

    public override int GetId()
    {
        return Id;
    }
}
