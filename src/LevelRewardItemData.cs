/// <summary>
/// 关卡奖励物品: one item of a level's rewards, built by Common from the level tables (not a
/// table of its own). FirstPass marks first-clear rewards, IsFesDrop festival drops.
/// </summary>
public class LevelRewardItemData
{
    public int ItemId { get; set; }
    public int ItemNum { get; set; }
    public bool FirstPass { get; set; }
    public bool IsFesDrop { get; set; }
}
