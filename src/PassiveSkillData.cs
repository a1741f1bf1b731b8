/// <summary>
/// 被动技能（天赋）表: PassiveSkillParam is the skill's values, '|' / ';' separated; for the Mix
/// type it is a '|' list of other PassiveSkillData ids. Tips is a format string the values fill.
/// </summary>
[ReadOnly("文件", @"PassiveSkillData.csv")]
public class PassiveSkillData : DataBase
{
    [CsvColumn] public int Id { get; set; }
    [CsvColumn] public string Title { get; set; }
    [CsvColumn] public int Level { get; set; }
    [CsvColumn] public string IconName { get; set; }
    [CsvColumn] public string Tips { get; set; }
    [CsvColumn] public PassiveSkillType PassiveSkillType { get; set; }
    [CsvColumn] public string PassiveSkillParam { get; set; }

    public override int GetId()
    {
        return Id;
    }
}
