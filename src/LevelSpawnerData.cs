/// <summary>
/// Holds one spawner row as twenty auto-properties. Each is tagged [CsvColumn] and the class does
/// no parsing of its own, so filling them is left to whatever code reads that attribute. ToString
/// prints every property as Name=value inside brackets, and placeholders {0} to {19} match the
/// argument list in declaration order. A new property needs both a placeholder and an argument,
/// because a placeholder with no matching argument makes string.Format throw FormatException.
/// </summary>
public class LevelSpawnerData
{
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
    public override string ToString()
    {
        return string.Format("[LevelSpawnerData: Level={0}, StageLevel={1}, PrefabPath={2}, ZombieId={3}, AttackMode={4}, StartX={5}, StartY={6}, StartTime={7}, MinInterval={8}, MaxInterval={9}, DistanceX={10}, DistanceY={11}, SpawnX={12}, SpawnY={13}, Capacity={14}, Count={15}, LootPrefabPath={16}, LootCount={17}, LootValue={18}, Probability={19}]", Level, StageLevel, PrefabPath, ZombieId, AttackMode, StartX, StartY, StartTime, MinInterval, MaxInterval, DistanceX, DistanceY, SpawnX, SpawnY, Capacity, Count, LootPrefabPath, LootCount, LootValue, Probability);
    }
}
