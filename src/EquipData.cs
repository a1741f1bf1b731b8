/// <summary>
/// 装备表: one row per equipment and grade (Step); the next grade is the row Id + 1. Going up a
/// grade costs UpgradeStepItemNumber of UpgradeStepItemId and StepGoldCost silver. The Attr
/// columns are the grade's attribute texts; the Level...AddRate columns scale the strengthen
/// values of EquipUpgradeData.
/// </summary>
[ReadOnly("文件", @"EquipData.csv")]
public class EquipData : DataBase
{
    /// <summary>
    /// int.MinValue marks "not parsed yet".
    /// </summary>
    protected int attackAdd = int.MinValue;
    protected int defenceAdd = int.MinValue;
    protected int healthAdd = int.MinValue;

    [CsvColumn] public int Id { get; set; }
    [CsvColumn] public string Name { get; set; }
    [CsvColumn] public EquipType EquipType { get; set; }
    [CsvColumn] public QUALITY_EMUM Quality { get; set; }
    [CsvColumn] public int Step { get; set; }
    [CsvColumn] public string SpriteName { get; set; }
    [CsvColumn] public int UnlockLevel { get; set; }                        //解锁等级
    [CsvColumn] public int UpgradeStepItemId { get; set; }
    [CsvColumn] public int UpgradeStepItemNumber { get; set; }
    [CsvColumn] public int StepGoldCost { get; set; }
    [CsvColumn] public string AttackAddAttr { get; set; }
    [CsvColumn] public string DefenceAddAttr { get; set; }
    [CsvColumn] public string HealthAddAttr { get; set; }
    [CsvColumn] public float LevelAttackAddRate { get; set; }
    [CsvColumn] public float LevelDefenceAddRate { get; set; }
    [CsvColumn] public float LevelHealthAddRate { get; set; }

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
