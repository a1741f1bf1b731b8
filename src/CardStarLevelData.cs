/// <summary>
/// 卡牌升星材料表: one row per card level and star.
/// </summary>
[ReadOnly("文件", @"CardStarLevelData.csv")]
public class CardStarLevelData : DataBase
{
    [CsvColumn] public CARD_LEVEL Level { get; set; }
    [CsvColumn] public int Star { get; set; }
}
