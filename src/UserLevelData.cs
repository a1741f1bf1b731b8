/// <summary>
/// 玩家等级表: Id is the level, Exp the experience it needs (rows in ascending order); the Attr
/// columns are the level's base attribute texts that ProxyAttr reads.
/// </summary>
[ReadOnly("文件", @"UserLevelData.csv")]
public class UserLevelData : DataBase
{
    /// <summary>
    /// int.MinValue marks "not parsed yet".
    /// </summary>
    protected int baseAttack = int.MinValue;
    protected int baseDefence = int.MinValue;
    protected int baseHealth = int.MinValue;

    [CsvColumn] public int Id { get; set; }
    [CsvColumn] public int Exp { get; set; }
    [CsvColumn] public string BaseAttackAttr { get; set; }
    [CsvColumn] public string BaseDefenceAttr { get; set; }
    [CsvColumn] public string BaseHealthAttr { get; set; }

    /// <summary>
    /// Parsed once from BaseAttackAttr through ProxyAttr and cached.
    /// </summary>
    public int BaseAttack
    {
        get
        {
            if (baseAttack == int.MinValue)
            {
                baseAttack = ProxyAttr.GetAttrIntValue(BaseAttackAttr);
            }
            return baseAttack;
        }
    }

    public int BaseDefence
    {
        get
        {
            if (baseDefence == int.MinValue)
            {
                baseDefence = ProxyAttr.GetAttrIntValue(BaseDefenceAttr);
            }
            return baseDefence;
        }
    }

    public int BaseHealth
    {
        get
        {
            if (baseHealth == int.MinValue)
            {
                baseHealth = ProxyAttr.GetAttrIntValue(BaseHealthAttr);
            }
            return baseHealth;
        }
    }

    public override int GetId()
    {
        return Id;
    }
}
