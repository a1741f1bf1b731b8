/// <summary>
/// Adds no fields; this reply carries only what RecWebBase defines.
/// </summary>
public class RecSaveRoyalDuelEnemyInfo : RecWebBase
{
    // 保存皇家决斗敌人信息
}
