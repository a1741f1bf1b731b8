/// <summary>
/// 装备强化表: Id is the equipment level; NeedSilverNumber the silver for reaching it; the Attr
/// columns are attribute texts that ProxyAttr reads.
/// </summary>
[ReadOnly("文件", @"EquipUpgradeData.csv")]
public class EquipUpgradeData : DataBase
{
    /// <summary>
    /// int.MinValue marks "not parsed yet".
    /// </summary>
    protected int attackAdd = int.MinValue;
    protected int defenceAdd = int.MinValue;
    protected int healthAdd = int.MinValue;

    [CsvColumn] public int Id { get; set; }
    [CsvColumn] public int NeedSilverNumber { get; set; }
    [CsvColumn] public string AttackAddAttr { get; set; }
    [CsvColumn] public string DefenceAddAttr { get; set; }
    [CsvColumn] public string HealthAddAttr { get; set; }

    /// <summary>
    /// Parsed once from AttackAddAttr through ProxyAttr and cached.
    /// </summary>
    public int AttackAdd
    {
        get
        {
            if (attackAdd == int.MinValue)
            {
                attackAdd = ProxyAttr.GetAttrIntValue(AttackAddAttr);
            }
            return attackAdd;
        }
    }

    public int DefenceAdd
    {
        get
        {
            if (defenceAdd == int.MinValue)
            {
                defenceAdd = ProxyAttr.GetAttrIntValue(DefenceAddAttr);
            }
            return defenceAdd;
        }
    }

    public int HealthAdd
    {
        get
        {
            if (healthAdd == int.MinValue)
            {
                healthAdd = ProxyAttr.GetAttrIntValue(HealthAddAttr);
            }
            return healthAdd;
        }
    }

    public override int GetId()
    {
        return Id;
    }
}
