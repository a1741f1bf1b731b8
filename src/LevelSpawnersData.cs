/// <summary>
/// Carries the same twenty [CsvColumn] properties as LevelSpawnerData, in the same order, but
/// derives from DataBase and has no ToString override. Nothing here parses text, and the values are
/// set by whatever reads the attribute. A column added to one of these two classes does not appear
/// in the other.
/// </summary>
public class LevelSpawnersData : DataBase
{
    #region #Field And Properties

    [CsvColumn]
    public int Level { get; set; }
    [CsvColumn]
    public int StageLevel { get; set; }
    [CsvColumn]
    public string PrefabPath { get; set; }
    [CsvColumn]
    public int ZombieId { get; set; }
    [CsvColumn]
    public string AttackMode { get; set; }
    [CsvColumn]
    public float StartX { get; set; }
    [CsvColumn]
    public float StartY { get; set; }
    [CsvColumn]
    public float StartTime { get; set; }
    [CsvColumn]
    public float MinInterval { get; set; }
    [CsvColumn]
    public float MaxInterval { get; set; }
    [CsvColumn]
    public float DistanceX { get; set; }
    [CsvColumn]
    public float DistanceY { get; set; }
    [CsvColumn]
    public float SpawnX { get; set; }
    [CsvColumn]
    public float SpawnY { get; set; }
    [CsvColumn]
    public int Capacity { get; set; }
    [CsvColumn]
    public int Count { get; set; }
    [CsvColumn]
    public string LootPrefabPath { get; set; }
    [CsvColumn]
    public int LootCount { get; set; }
    [CsvColumn]
    public int LootValue { get; set; }
    [CsvColumn]
    public float Probability { get; set; }

    #endregion #Field And Properties
}
