/// <summary>
/// 当前波次是否结束：关卡当前波次的怪是否都已清完，与期望结果比较（不在关卡中视为未结束）。
/// </summary>
public class ConditionIsCurWaveOver : ConditionBase
{
    public override bool Pass()
    {
        bool over = false;
        // Only the single-test fight mode is checked. Any other mode, or a missing level, mode or
        // wave, leaves over false, so IsOver false passes.
        FightModeSingleTest fightMode = FightManager.Instance.CurFightMode as FightModeSingleTest;
        if (fightMode != null && fightMode.LevelManager != null && fightMode.LevelManager.LevelMode != null && fightMode.LevelManager.LevelMode.CurWave != null)
        {
            over = fightMode.LevelManager.LevelMode.CurWave.CheckWaveOver();
        }
        return over == (_param as ConditionIsCurWaveOverParam).IsOver;
    }
}
