/// <summary>
/// 充值档位表: one purchase option per Id and MobileType (the store it is sold in). A row is
/// bought with money (Price, in fen, and the store's PayCode), with GoldCost gold, or with
/// CostItemNum of CostItemId. IsProgress rows count toward the charge activities.
/// </summary>
[ReadOnly("文件", @"BuyData.csv")]
public class BuyData : DataBase
{
    [CsvColumn] public int Id { get; set; }
    [CsvColumn] public int MobileType { get; set; }
    [CsvColumn] public string Name { get; set; }
    [CsvColumn] public float Price { get; set; }                            //分
    [CsvColumn] public string PayCode { get; set; }
    [CsvColumn] public int GoldCost { get; set; }
    [CsvColumn] public int CostItemId { get; set; }
    [CsvColumn] public int CostItemNum { get; set; }
    [CsvColumn] public int AddVipExp { get; set; }
    [CsvColumn] public bool IsProgress { get; set; }

    /// <summary>
    /// A copy of the row, so a caller can change it (e.g. the price unit) without touching the table.
    /// </summary>
    public BuyData Clone()
    {
        return (BuyData)MemberwiseClone();
    }

    public override int GetId()
    {
        return Id;
    }
}
