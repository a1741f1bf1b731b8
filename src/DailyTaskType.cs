/// <summary>
/// Task kinds valued 0 through 10; ContinueChargeTaskFinalReward, at 10, has no member in
/// DailyTaskChineseType.
/// </summary>
public enum DailyTaskType
{
    None = 0,
    MeiRiTask = 1,
    XinShouTask = 2,
    RiChangTask = 3,
    ChongZhiTask = 4,
    XinShouChongZhiTask = 5,
    Custom_XiaoHao = 6,
    ContinueChargeTask = 7,
    ZhaoMuTask = 8,
    BigLiBaoTask = 9,
    ContinueChargeTaskFinalReward = 10,
}
